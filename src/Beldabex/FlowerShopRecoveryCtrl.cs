/*
 * Keeps the local player's flower-shop recovery record in step with the arrangement being edited.
 * SetArrangement swaps the tracked ArrangementData and copies it and the order id into
 * player.FlowerShopRecovery. It then subscribes to the arrangement's change events and saves at
 * once. Every change event goes to handleChange, which saves immediately and then opens a cooldown
 * of m_saveFrequency seconds; changes during the cooldown only set m_changeFlag. The SaveDelay
 * coroutine, or OnDisable, writes such pending changes once. Awake must run before SetArrangement,
 * because Awake fetches the player.
 */
using UnityEngine;
using System.Collections;

using Alvotia;

namespace Beldabex
{
    public class FlowerShopRecoveryCtrl : MonoBehaviour
    {
        [SerializeField]
        private bool m_allowDebug;
        [SerializeField]
        private float m_saveFrequency = 5f;
        /// <summary>
        /// True when a change arrived during the cooldown and has not been saved yet.
        /// </summary>
        private bool m_changeFlag;
        private Player m_player;
        private ArrangementData m_arrangementData;
        public ArrangementData arrangement
        {
            get { return m_arrangementData; }
        }
        public void ClearArrangement()
        {
            SetArrangement(null, null);
        }
        public void SetArrangement(ArrangementData arrangement, OrderData orderData)
        {
            // This is a reference comparison. Passing the current arrangement again causes no
            // unsubscribe, no write and no save.
            if (arrangement == m_arrangementData)
            {
                return;
            }
            if (m_allowDebug)
            {
                Debug.Log("Setting arrangement for Recovery Ctrl to " + (arrangement != null ? arrangement.id : "null"));
            }
            // A pending cooldown is dropped here because the save below writes the full new state
            // anyway.
            if (m_saveDelay != null)
            {
                StopCoroutine(m_saveDelay);
                m_saveDelay = null;
            }
            if (m_arrangementData != null)
            {
                // The old arrangement is unsubscribed first so that its edits no longer trigger
                // saves once it has left the recovery record.
                m_arrangementData.OnBaseChanged -= handleBaseChanged;
                m_arrangementData.OnGiftChanged -= handleGiftChanged;
                m_arrangementData.OnFlowerAdded -= handleFlowerChanged;
                m_arrangementData.OnFlowerChanged -= handleFlowerChanged;
                m_arrangementData.OnFlowersRemoved -= handleFlowersRemoved;
            }
            m_arrangementData = arrangement;
            m_player.FlowerShopRecovery.arrangementInProgress = m_arrangementData;
            // With no order the id becomes empty rather than null, which is the same value
            // FlowerShopRecoveryData.Clear sets.
            m_player.FlowerShopRecovery.orderIdInProgress = (orderData != null) ? orderData.m_id : string.Empty;
            if (m_arrangementData != null)
            {
                m_arrangementData.OnBaseChanged += handleBaseChanged;
                m_arrangementData.OnGiftChanged += handleGiftChanged;
                m_arrangementData.OnFlowerAdded += handleFlowerChanged;
                m_arrangementData.OnFlowerChanged += handleFlowerChanged;
                m_arrangementData.OnFlowersRemoved += handleFlowersRemoved;
            }
            // The swap is saved right away, even when clearing to null. The flag is then reset
            // because nothing is pending.
            SaveChanges();
            m_changeFlag = false;
        }
        private void handleBaseChanged(ArrangementData sender)
        {
            handleChange();
        }
        private void handleGiftChanged(ArrangementData sender)
        {
            handleChange();
        }
        private void handleFlowerChanged(ArrangementData sender, ArrangementData.FlowerData flowerData)
        {
            handleChange();
        }
        private void handleFlowersRemoved(ArrangementData sender, ArrangementData.FlowerData[] flowerData)
        {
            handleChange();
        }
        private OrderData m_orderData;
        public OrderData orderData
        {
            get { return m_orderData; }
            set { m_orderData = value; }
        }

        private void Awake()
        {
            m_player = PlayerManager.Instance.LocalPlayer;
        }
        private void OnEnable()
        {
        }
        private void OnDisable()
        {
            if (m_saveDelay != null)
            {
                if (m_allowDebug)
                {
                    Debug.Log(this.name + " is being disabled while the delay coroutine is running.  Shutting it down now.");
                }
                StopCoroutine(m_saveDelay);
                m_saveDelay = null;
                // Changes flagged during the cooldown are written here, because the stopped
                // coroutine will never reach its own save.
                if (m_changeFlag)
                {
                    if (m_allowDebug)
                    {
                        Debug.Log("Changes were made during the delay, so saving them now.");
                    }
                    SaveChanges();
                    m_changeFlag = false;
                }
            }
        }

        private Coroutine m_saveDelay;
        /// <summary>
        /// Example with the default 5 s: changes at 0 s, 1 s and 3 s give a save at 0 s, set the
        /// flag twice, and give one more save at about 5 s.
        /// </summary>
        private void handleChange()
        {
            if (m_saveDelay != null)
            {
                if (m_allowDebug)
                {
                    Debug.Log("Change detected but changes were recently saved so we'll save later.");
                }
                m_changeFlag = true;
            }
            else
            {
                if (m_allowDebug)
                {
                    Debug.Log("Change detected.");
                }
                SaveChanges();
                m_changeFlag = false;
                m_saveDelay = StartCoroutine(SaveDelay());
            }
        }
        private System.Collections.IEnumerator SaveDelay()
        {
            if (m_allowDebug)
            {
                Debug.Log(string.Format("Waiting {0} seconds before attempting to save further changes.", m_saveFrequency));
            }
            yield return new WaitForSeconds(m_saveFrequency);
            // The handle is cleared before the check, so the next change after this point saves
            // immediately. The save below does not open a new cooldown.
            m_saveDelay = null;
            if (m_changeFlag)
            {
                if (m_allowDebug)
                {
                    Debug.Log("Done waiting.  Changes were made during the delay, so saving them now.");
                }
                SaveChanges();
                m_changeFlag = false;
            }
            else if (m_allowDebug)
            {
                Debug.Log("Done waiting.");
            }
        }

        private void SaveChanges()
        {
            // Without a player nothing is marked or saved, but callers still reset m_changeFlag.
            if (m_player == null)
            {
                return;
            }
            if (m_allowDebug)
            {
                Debug.Log("Saving Recovery Data.");
            }
            m_player.MarkComponentDirty(Player.PlayerComponent.Recovery);
            m_player.Save();
        }
    }
}
