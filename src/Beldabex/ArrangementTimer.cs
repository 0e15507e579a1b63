/*
 * Keeps the local player's arrangements in a list sorted so that the one with the least
 * prepTimeRemaining sits last. One coroutine sleeps in real time until that arrangement is due and
 * then hands it to the single arrangementSoldListener. Start waits for PlayerManager, then
 * handlePlayerSetOrReset binds to the current player's FlowerShopData and to its add, remove and
 * prep time events. Every event that can change which arrangement is due next, and also focus
 * regain and fast mode toggles, goes through ResetTimeCheck, which stops and restarts the
 * coroutine so the wait is worked out again. Checking only runs while shop data, at least one
 * arrangement and a listener all exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Alvotia;

namespace Beldabex {
  /// <summary>
  /// Class that handles the logic of the time management for selling Arrangements to the World.
  /// </summary>
  /// <remarks>
  /// This component keeps the local player's Flower Shop arrangements (FlowerShopData.arrangementData) sorted by their preparation time left.  It then uses a WaitForSecondsRealtime coroutine to wake when the next Arrangement is ready and notifies the assigned arrangementSoldListener, so that it may take further action such as awarding Rewards.
  /// </remarks>
  public class ArrangementTimer : Singleton <ArrangementTimer> {
    #region Members

    [SerializeField]
    private bool m_allowDebug = false;

    /// <summary>
    /// Holds the same arrangements as flowerShopData.arrangementData, but in the sorted order.
    /// </summary>
    private List<ArrangementData> arrangementsForSale = new List<ArrangementData> ();

    private ArrangementSoldDelegate m_arrangementSoldListener;
    /// <summary>
    /// Null means no TimeCheck is running. StartTimeCheck relies on this to avoid running two at
    /// once.
    /// </summary>
    private Coroutine timeCheck;
    #endregion

    #region Properties
    public Player player { get; private set; }
    public FlowerShopData flowerShopData { get; private set; }
    #endregion

    /// <summary>
    /// Insertion sort into descending prepTimeRemaining order. For example, times 5, 2, 8 become 8,
    /// 5, 2, so the next arrangement to sell is the one with 2.
    /// </summary>
    private void SortArrangementsForSale() {
      for (int i = 1; i < arrangementsForSale.Count; i++) {
        ArrangementData key = arrangementsForSale[i];
        int j = i - 1;

        // The strict less-than keeps arrangements with equal times in their current order.
        for(; j >= 0 && arrangementsForSale[j].prepTimeRemaining < key.prepTimeRemaining; j--) {
          arrangementsForSale[j + 1] = arrangementsForSale[j];
        }

        arrangementsForSale[ j + 1] = key;
      }
    }

    /// <summary>
    /// Returns null when the list is empty.
    /// </summary>
    private ArrangementData getNextArrangementToSell() {
      return arrangementsForSale.Count > 0 ? arrangementsForSale[arrangementsForSale.Count - 1] : null;
    }

    private IEnumerator Start() {
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer: waiting to access the Local Player's Flower Shop Data.");
      }
      // Polls once per frame until the PlayerManager singleton exists.
      while (PlayerManager.Instance == null) {
        yield return null;
      }

      PlayerManager.Instance.LocalPlayerSetEvent += handlePlayerSetOrReset;

      // Handles a local player that was already set before this handler subscribed.
      if (null != PlayerManager.Instance.LocalPlayer) {
        handlePlayerSetOrReset (PlayerManager.Instance.LocalPlayer);
      }
    }

    private void handlePlayerSetOrReset(Player localPlayer) {
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer: local player set or reset; resetting event listeners and timer.");
      }
      // Stops the coroutine and empties the list first, so nothing keeps running against the old
      // arrangements.
      StopTimeCheck ();
      arrangementsForSale.Clear ();

      // A reset of the same player also arrives here. Removing every old subscription before
      // adding new ones keeps the handlers from being attached twice.
      if (null != player) {
        player.PlayerResetEvent -= handlePlayerSetOrReset;
      }

      if (null != flowerShopData) {
        flowerShopData.OnArrangementAdded -= handleArrangementAdded;
        flowerShopData.OnArrangementRemoved -= handleArrangementRemoved;
        for (int i = 0; i < flowerShopData.arrangementData.Count; i++) {
          flowerShopData.arrangementData [i].OnPrepTimeChanged -= handleArrangementPrepTimeChanged;
        }

        flowerShopData = null;
      }

      // Reads the current LocalPlayer from PlayerManager rather than using the argument.
      player = PlayerManager.Instance.LocalPlayer;
      if (null == player) {
        if (m_allowDebug) {
          Debug.Log ("ArrangementTimer: local player set to null.");
        }
        return;
      }
      player.PlayerResetEvent += handlePlayerSetOrReset;      
      flowerShopData = player.FlowerShopData;
      flowerShopData.OnArrangementAdded += handleArrangementAdded;
      flowerShopData.OnArrangementRemoved += handleArrangementRemoved;
      // With no arrangements the coroutine is not started here; handleArrangementAdded starts it
      // later.
      if (flowerShopData.arrangementData.Count > 0) {
        if (m_allowDebug) {
          Debug.Log ("ArrangementTimer: Adding exiting arrangements to the list of arrangements for sale.");
        }
        for (int i = 0; i < flowerShopData.arrangementData.Count; i++) {
          flowerShopData.arrangementData [i].OnPrepTimeChanged += handleArrangementPrepTimeChanged;
          arrangementsForSale.Add (flowerShopData.arrangementData [i]);
        }

        SortArrangementsForSale ();

        StartTimeCheck ();
      }
     
    }

    /// <summary>
    /// Regaining focus makes the wait be worked out again from the current remaining times.
    /// </summary>
    private void OnApplicationFocus(bool focus) {
      if (focus) {
        ResetTimeCheck();
      }
    }

    private void OnEnable() {
      BeldabexDebug.OnFastModeChanged += handleDebugFastModeChanged;
    }

    private void OnDisable() {
      BeldabexDebug.OnFastModeChanged -= handleDebugFastModeChanged;
    }

    private void handleDebugFastModeChanged(bool value) {
      ResetTimeCheck ();
    }

    private void handleArrangementAdded (ArrangementData arrangement) {
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer.handleArrangementAdded: arrangement.id=" + arrangement.id);
      }
      arrangement.OnPrepTimeChanged += handleArrangementPrepTimeChanged;
      arrangementsForSale.Add (arrangement);

      SortArrangementsForSale ();

      // Resets only if the new arrangement is now last. Otherwise the running wait already targets
      // an arrangement that is due sooner. If the list was empty, the new one is last, so this
      // also starts checking.
      if (arrangement == getNextArrangementToSell ()) {
        ResetTimeCheck ();
      }
    }

    private void handleArrangementPrepTimeChanged (ArrangementData arrangement) {
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer.handleArrangementPrepTimeChanged: prep time changed to " + arrangement.prepTimeRemaining + " for arrangement.id=" + arrangement.id);
      }
      // A prep time change can reorder the list, so the next arrangement and its wait are worked
      // out again.
      SortArrangementsForSale ();
      ResetTimeCheck ();
    }

    private void handleArrangementRemoved (ArrangementData arrangement) {
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer.handleArrangementRemoved: arrangement.id=" + arrangement.id);
      }
      // Captured before Remove, because afterwards getNextArrangementToSell returns a different
      // arrangement.
      bool isNextArrangement = (arrangement == getNextArrangementToSell ());
      arrangement.OnPrepTimeChanged -= handleArrangementPrepTimeChanged;
      arrangementsForSale.Remove (arrangement);
      if (isNextArrangement) {
        ResetTimeCheck ();
      }
    }

    public ArrangementSoldDelegate arrangementSoldListener {
      get {
        return m_arrangementSoldListener;
      }
      // Assigning a listener starts checking, and assigning null stops it.
      set {
        m_arrangementSoldListener = value;
        if (m_arrangementSoldListener != null) {
          StartTimeCheck ();
        } else {
          StopTimeCheck ();
        }
      }
    }

    /// <summary>
    /// Starts the coroutine only when there is shop data, at least one arrangement and a listener,
    /// and no check is already running.
    /// </summary>
    private void StartTimeCheck () {
      if (flowerShopData == null) {
        return;
      }
      if (flowerShopData.arrangementData.Count == 0) {
        return;
      }

      if (m_arrangementSoldListener == null) {
        return;
      }

      if (timeCheck == null) {
        if (m_allowDebug) {
          Debug.Log ("ArrangementTimer.TimeCheck coroutine started");
        }
        timeCheck = StartCoroutine (TimeCheck ());
      }
    }

    private void StopTimeCheck () {
      if (timeCheck != null) {
        StopCoroutine (timeCheck);
        timeCheck = null;
        if (m_allowDebug) {
          Debug.Log ("ArrangementTimer.TimeCheck coroutine stopped");
        }
      }
    }

    private void ResetTimeCheck() {
      StopTimeCheck ();
      StartTimeCheck ();
    }
      
    private IEnumerator TimeCheck() {
      while (flowerShopData.arrangementData.Count > 0) {
        // The remaining time is in minutes. For example, 2.5 minutes gives a 150 second real-time
        // wait.
        float waitMinutes = getNextArrangementToSell ().prepTimeRemaining;
        float waitSeconds = 60.0f * waitMinutes;
        if (m_allowDebug) {
          Debug.Log (string.Format ("ArrangementTimer.TimeCheck will wait for {0} minutes before selling the arrangement.", waitMinutes));
        }

        yield return new WaitForSecondsRealtime (waitSeconds);
        yield return null; // wait for other coroutines to process time-dependent tasks after this coroutine resumes

        // If the arrangement is still not ready after waking, checking starts again with a fresh
        // wait. timeCheck is cleared first because StartTimeCheck only starts a coroutine when it
        // is null.
        if (getNextArrangementToSell ().prepTimeRemaining > 0) {
          if (m_allowDebug) {
            Debug.Log (string.Format ("ArrangementTimer.TimeCheck waited {0} minutes for the arrangement to complete, but there is still {1} minutes remaining.  Resetting TimeCheck.", waitMinutes, getNextArrangementToSell ().prepTimeRemaining));
          }
          timeCheck = null;
          StartTimeCheck ();
          yield break;
        } else {
          if (m_allowDebug) {
            Debug.Log ("ArrangementTimer.TimeCheck now notifying the listener of the sale of arrangement.id=" + getNextArrangementToSell ().id);
          }
          // The next pass reads the last arrangement again, so it moves on only after the sold
          // arrangement has left arrangementsForSale, for example through
          // handleArrangementRemoved.
          m_arrangementSoldListener (getNextArrangementToSell ());
        }
      }
      if (m_allowDebug) {
        Debug.Log ("ArrangementTimer.TimeCheck: no more arrangements are for sale.");
      }
      // Clears the handle so a later StartTimeCheck can start a new check.
      timeCheck = null;
    }

    public delegate void ArrangementSoldDelegate(ArrangementData arrangementData);
  }
}
