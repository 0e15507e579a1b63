/*
 * Singleton that notifies a single listener when the local player's next decor shipment arrives.
 * It mirrors the player's shipments in a list sorted so the soonest is last, and re-sorts on adds,
 * removals and ship-time changes. One coroutine sleeps until the soonest shipment is due and then
 * calls the listener. The coroutine runs only while a listener is set and shipments exist, and
 * restarts when the soonest shipment changes, fast mode toggles or the app regains focus.
 * DecorShipmentTimerListener components claim and release the listener slot as they are enabled
 * and disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alvotia;

namespace Beldabex
{
    public class DecorShipmentTimer : Singleton<DecorShipmentTimer>
    {
        [SerializeField] bool m_allowDebug;

        public delegate void DecorArrivedDelegate(DecorShipmentData decorShipment);
        DecorArrivedDelegate m_decorArrivedListener;

        /// <summary>
        /// Kept in descending order of shipTimeRemaining, so the last element is the next to
        /// arrive.
        /// </summary>
        List<DecorShipmentData> decorShipmentsArriving = new List<DecorShipmentData>();

        public Player player { get; private set; }

        public FlowerShopData flowerShopData { get; private set; }

        /// <summary>
        /// The running TimeCheck coroutine, or null; StartTimeCheck relies on this to never start a
        /// second one.
        /// </summary>
        Coroutine timeCheck;

        

        private void SortDecorShipments()
        {
            // Insertion sort, descending: remaining times 5, 20, 10 become 20, 10, 5.
            for (int i = 1; i < decorShipmentsArriving.Count; i++)
            {
                var eventTocheck = decorShipmentsArriving[i];
                int j = i - 1;
                while (j >= 0 && decorShipmentsArriving[j].shipTimeRemaining < eventTocheck.shipTimeRemaining)
                {
                    decorShipmentsArriving[j + 1] = decorShipmentsArriving[j];
                    j--;
                }

                decorShipmentsArriving[j + 1] = eventTocheck;
            }
        }

        public DecorShipmentData getNextDecorShipment()
        {
            return decorShipmentsArriving.Count > 0 ? decorShipmentsArriving[decorShipmentsArriving.Count - 1] : null;
        }

        IEnumerator Start()
        {
            if (m_allowDebug) Debug.Log("DecorShipmentTimer: waiting to access the Local Player's Flower Shop Data.");
            // PlayerManager may not exist yet when this starts, so the coroutine polls once per
            // frame until it does.
            while (Singleton<PlayerManager>.Instance == null)
            {
                yield return null;
            }

            Singleton<PlayerManager>.Instance.LocalPlayerSetEvent += handlePlayerSetOrReset;
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
                handlePlayerSetOrReset(Singleton<PlayerManager>.Instance.LocalPlayer);
        }

        void handlePlayerSetOrReset(Player localPlayer)
        {
            if (m_allowDebug) Debug.Log("DecorShipmentTimer: local player set or reset; resetting event listeners and timer.");

            // Everything tied to the previous player is torn down first, so an old player's
            // shipments and events cannot feed this state.
            StopTimeCheck();
            decorShipmentsArriving.Clear();

            if (player != null)
                player.PlayerResetEvent -= handlePlayerSetOrReset;

            if (flowerShopData != null)
            {
                flowerShopData.OnDecorShipmentAdded -= handleDecorShipmentAdded;
                flowerShopData.OnDecorShipmentRemoved -= handleDecorShipmentRemoved;
                for (int i = 0; i < flowerShopData.decorShipmentData.Count; i++)
                {
                    flowerShopData.decorShipmentData[i].OnShipTimeChanged -= handleDecorShipmentShipTimeChanged;
                }
                flowerShopData = null;
            }

            // Reads the local player from PlayerManager rather than the argument, so the same
            // handler serves the set event, the reset event and OnEnable.
            player = Singleton<PlayerManager>.Instance.LocalPlayer;

            if (player == null)
            {
                if (m_allowDebug) Debug.Log("DecorShipmentTimer: local player set to null.");
                return;
            }

            player.PlayerResetEvent += handlePlayerSetOrReset;
            flowerShopData = player.FlowerShopData;
            flowerShopData.OnDecorShipmentAdded += handleDecorShipmentAdded;
            flowerShopData.OnDecorShipmentRemoved += handleDecorShipmentRemoved;

            if (flowerShopData.decorShipmentData.Count > 0)
            {
                if (m_allowDebug) Debug.Log("DecorShipmentTimer: Adding existing decor shipments to the list.");
                for (int i = 0; i < flowerShopData.decorShipmentData.Count; i++)
                {
                    flowerShopData.decorShipmentData[i].OnShipTimeChanged += handleDecorShipmentShipTimeChanged;
                    decorShipmentsArriving.Add(flowerShopData.decorShipmentData[i]);
                }

                SortDecorShipments();

                StartTimeCheck();
            }
        }

        void OnApplicationFocus(bool focus)
        {
            // WaitForSeconds counts game time, which may not advance while the app is unfocused,
            // so the wait is recomputed on return.
            if (focus)
                ResetTimeCheck();
        }

        void OnEnable()
        {
            BeldabexDebug.OnFastModeChanged += handleDebugFastModeChanged;

            // Shipments added or removed while disabled went unheard, so the list, its handlers
            // and the shop's events are rebuilt from the player's data and the timing restarts.
            if (flowerShopData != null)
            {
                handlePlayerSetOrReset(player);
            }
        }

        void OnDisable()
        {
            BeldabexDebug.OnFastModeChanged -= handleDebugFastModeChanged;

            if (flowerShopData != null)
            {
                flowerShopData.OnDecorShipmentAdded -= handleDecorShipmentAdded;
                flowerShopData.OnDecorShipmentRemoved -= handleDecorShipmentRemoved;
            }
        }

        /// <summary>
        /// Fast mode changes what shipTime returns, so the pending wait is recomputed.
        /// </summary>
        void handleDebugFastModeChanged(bool value)
        {
            ResetTimeCheck();
        }

        void handleDecorShipmentAdded(DecorShipmentData decorShipment)
        {
            if (m_allowDebug) Debug.Log("DecorShipmentTimer.handleDecorShipmentAdded: decorShipment.id=" + decorShipment.id);

            decorShipment.OnShipTimeChanged += handleDecorShipmentShipTimeChanged;
            decorShipmentsArriving.Add(decorShipment);
            SortDecorShipments();

            // Restarts only when the new shipment became the soonest; otherwise the current wait
            // is still right.
            if (getNextDecorShipment() == decorShipment)
                ResetTimeCheck();
        }

        void handleDecorShipmentShipTimeChanged(DecorShipmentData decorShipment)
        {
            if (m_allowDebug) Debug.Log("DecorShipmentTimer.handleDecorShipmentShipTimeChanged: ship time changed to " + decorShipment.shipTimeRemaining + " for decorShipment.id=" + decorShipment.id);

            // The soonest shipment is captured before sorting so that a change of leader can be
            // detected.
            var curShip = getNextDecorShipment();
            SortDecorShipments();

            // Restarts when the changed shipment was the one being waited on, since its wait is
            // stale, or when the sort put another shipment in front.
            if (curShip == decorShipment || curShip != getNextDecorShipment())
                ResetTimeCheck();
        }

        void handleDecorShipmentRemoved(DecorShipmentData decorShipment)
        {
            if (m_allowDebug) Debug.Log("DecorShipmentTimer.handleDecorShipmentRemoved: decorShipment.id=" + decorShipment.id);

            // Checked before removal, since afterwards getNextDecorShipment would return a
            // different shipment.
            bool resetTimeCheck = (decorShipment == getNextDecorShipment());

            decorShipment.OnShipTimeChanged -= handleDecorShipmentShipTimeChanged;
            decorShipmentsArriving.Remove(decorShipment);

            if (resetTimeCheck)
                ResetTimeCheck();
        }
        
        /// <summary>
        /// Only one listener is held; setting one starts the coroutine if shipments exist, and
        /// clearing it stops the coroutine.
        /// </summary>
        public DecorArrivedDelegate decorArrivedListener
        {
            get { return m_decorArrivedListener; }
            set
            {
                m_decorArrivedListener = value;
                if (m_decorArrivedListener != null)
                    StartTimeCheck();
                else
                    StopTimeCheck();
            }
        }

        void StartTimeCheck()
        {
            // Starts only with shop data, at least one shipment, a listener and no coroutine
            // already running.
            if (flowerShopData == null) return;
            if (flowerShopData.decorShipmentData.Count == 0) return;

            if (m_decorArrivedListener == null) return;

            if (timeCheck == null)
            {
                if (m_allowDebug) Debug.Log("DecorShipmentTimer.TimeCheck coroutine started");
                timeCheck = StartCoroutine(TimeCheck());
            }
        }

        void StopTimeCheck()
        {
            if (timeCheck != null)
            {
                StopCoroutine(timeCheck);
                timeCheck = null;
                if (m_allowDebug) Debug.Log("DecorShipmentTimer.TimeCheck coroutine stopped");
            }
        }

        void ResetTimeCheck()
        {
            // Stopping first clears timeCheck, so StartTimeCheck begins a fresh wait based on the
            // current soonest shipment.
            StopTimeCheck();
            StartTimeCheck();
        }

        IEnumerator TimeCheck()
        {
            while (flowerShopData != null && flowerShopData.decorShipmentData.Count > 0)
            {
                float waitMinutes = getNextDecorShipment().shipTimeRemaining;
                // Remaining minutes become seconds for WaitForSeconds; a shipment 1.5 minutes out
                // waits 90 seconds.
                float waitSeconds = 60.0f * waitMinutes;

                if (m_allowDebug) Debug.Log(string.Format("DecorShipmentTimer.TimeCheck will wait for {0} minutes before the arriving the decor shipment.", waitMinutes));

                yield return new WaitForSeconds(waitSeconds);
                yield return null;

                if (getNextDecorShipment().shipTimeRemaining > 0.0f)
                {
                    if (m_allowDebug) Debug.Log(string.Format("DecorShipmentTimer.TimeCheck waited {0} minutes for the decor shipment to arrive, but there is still {1} minutes remaining.  Resetting TimeCheck.", waitMinutes, getNextDecorShipment().shipTimeRemaining));

                    // Cleared first because StartTimeCheck would otherwise see a running coroutine
                    // and do nothing.
                    timeCheck = null;
                    StartTimeCheck();
                    yield break;
                }

                if (m_allowDebug) Debug.Log("DecorShipmentTimer.TimeCheck now notifying the listener of the sale of decorShipment.id=" + getNextDecorShipment().id);

                // The loop then waits again for whichever shipment is now soonest.
                m_decorArrivedListener(getNextDecorShipment());
            }

            if (m_allowDebug) Debug.Log("DecorShipmentTimer.TimeCheck: no more decor shipments are arriving.");

            // Cleared so that a later StartTimeCheck can start a new coroutine.
            timeCheck = null;
        }
    }

    /// <summary>
    /// Base for components that hold the timer's single listener slot while enabled and handle
    /// arrivals in handleDecorShipmentArrived.
    /// </summary>
    public abstract class DecorShipmentTimerListener : MonoBehaviour
    {
        public Player player { get; private set; }

        public virtual bool listenOnEnable { get { return true; } }

        public bool listening
        {
            // True only when this component's own handler fills the slot; delegate equality
            // compares both target and method.
            get { return Singleton<DecorShipmentTimer>.Instance != null && Singleton<DecorShipmentTimer>.Instance.decorArrivedListener == handleDecorShipmentArrived; }
        }

        public void StartListening()
        {
            if (!listening && Singleton<DecorShipmentTimer>.Instance != null)
            {
                // Another component already holds the slot, so this one logs a warning instead of
                // replacing it.
                if (Singleton<DecorShipmentTimer>.Instance.decorArrivedListener != null)
                    Debug.LogWarning("DecorShipmentTimer already has an decorArrivedListener.  Only one can be assigned at a time.", this);
                else
                    Singleton<DecorShipmentTimer>.Instance.decorArrivedListener = handleDecorShipmentArrived;
            }
        }

        public void StopListening()
        {
            // Clears the slot only if this component owns it, so disabling one listener never
            // removes another's.
            if (Singleton<DecorShipmentTimer>.Instance != null && Singleton<DecorShipmentTimer>.Instance.decorArrivedListener == handleDecorShipmentArrived)
                Singleton<DecorShipmentTimer>.Instance.decorArrivedListener = null;
        }

        protected virtual void Start()
        {
            player = Singleton<PlayerManager>.Instance.LocalPlayer;
        }

        protected virtual void OnEnable()
        {
            if (listenOnEnable)
                StartListening();
        }

        protected virtual void OnDisable()
        {
            StopListening();
        }

        protected abstract void handleDecorShipmentArrived(DecorShipmentData decorShipment);
    }
}
