/*
 * Tracks the shipping state of one decor item, named by decorId, and switches child GameObjects to
 * match. Setting decorId looks up the local player's decor shipment for that id. While a shipment
 * is held and the component is active and enabled, a coroutine reports Shipping or Arrived each
 * frame from the shipment's remaining time. The player's shipment-added and shipment-removed
 * events attach or drop the shipment. Every state update is raised through
 * DecorShipmentArrivalStateChanged; the class also formats a decor entry's shipping time and
 * speed-up cost.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using Alvotia.UserInterface;
using Alvotia.Audio;

namespace Beldabex
{
    public class DecorShipmentArrivalState : MonoBehaviour
    {
        public enum ShipState
        {
            NoShipment,
            Shipping,
            Arrived,
        }

        /// <summary>
        /// Raised on every updateGameObjects call, so listeners receive the same state once per
        /// frame while the coroutine runs.
        /// </summary>
        public event Action<ShipState> DecorShipmentArrivalStateChanged = null;

        [SerializeField]
        private GameObject m_viewObject = null;

        [SerializeField]
        private GameObject m_noShipmentGameObject = null;

        [SerializeField]
        private GameObject m_shippingGameObject = null;

        [SerializeField]
        private GameObject m_arrivedGameObject = null;

        [SerializeField]
        private TMPro.TMP_Text m_inventoryTMP = null;

        [SerializeField]
        private UnityEngine.UI.Text m_inventoryText = null;

        private string m_decorId = null;
        private DecorShipmentData m_decorShipment = null;
        private Player m_player = null;
        /// <summary>
        /// Handle of the running CheckShipmentStatus coroutine; it must be null before a new one is
        /// started.
        /// </summary>
        private Coroutine updateCoroutine = null;

        private void updateGameObjects(ShipState shipState)
        {
            if(m_viewObject != null)
            {
                // The main view hides only while shipping and shows for both NoShipment and
                // Arrived.
                m_viewObject.SetActive(shipState != ShipState.Shipping);
            }

            if(m_noShipmentGameObject != null)
            {
                m_noShipmentGameObject.SetActive(shipState == ShipState.NoShipment);
            }

            if(m_shippingGameObject != null)
            {
                m_shippingGameObject.SetActive(shipState == ShipState.Shipping);
            }

            if(m_arrivedGameObject != null)
            {
                m_arrivedGameObject.SetActive(shipState == ShipState.Arrived);
            }

            if(DecorShipmentArrivalStateChanged != null)
            {
                DecorShipmentArrivalStateChanged(shipState);
            }
        }

        public string decorId
        {
            get
            {
                return m_decorId;
            }

            set
            {
                // Clearing first stops any coroutine and shows NoShipment, so a new id never shows
                // the old shipment's state. The lookup needs m_player, which is set in Awake, so
                // an id set before Awake finds no shipment.
                decorShipment = null;
                m_decorId = value;

                if (m_player != null && string.IsNullOrEmpty(m_decorId) == false)
                {
                    decorShipment = m_player.FlowerShopData.GetDecorShipmentData(m_decorId);
                }
            }
        }

        public DecorShipmentData decorShipment
        {
            get
            {
                return m_decorShipment;
            }

            private set
            {
                m_decorShipment = value;

                if (m_decorShipment != null)
                {
                    // When the component is inactive or disabled, OnEnable starts the coroutine
                    // instead.
                    if (updateCoroutine == null && isActiveAndEnabled)
                    {
                        updateCoroutine = StartCoroutine(CheckShipmentStatus());
                    }
                }
                else
                {
                    if (updateCoroutine != null)
                    {
                        StopCoroutine(updateCoroutine);
                        updateCoroutine = null;
                    }

                    updateGameObjects(ShipState.NoShipment);
                }
            }
        }

        private DecorEntry GetDecorEntry(string decorId)
        {
            if (string.IsNullOrEmpty(decorId) == true)
            {
                return null;
            }

            DecorEntry returnDecorEntry = null;

            // The base catalog wins; the gift catalog is searched only when the id has no base
            // entry.
            BeldabexResources.DecorBaseCatalog.TryGetValue(decorId, out returnDecorEntry);

            if (returnDecorEntry == null)
            {
                BeldabexResources.DecorGiftCatalog.TryGetValue(decorId, out returnDecorEntry);
            }

            return returnDecorEntry;
        }

        public string GetShipTimeRemainingString(DecorEntry decorEntry)
        {
            if (decorEntry == null)
            {
                return string.Empty;
            }

            // Formats the entry's ShippingTime through DateTimeHelper; a null entry gives an empty
            // string.
            return DateTimeHelper.GetTimeDisplayString((float)decorEntry.ShippingTime, false, null);
        }

        public string GetSpeedUpCostString(DecorEntry decorEntry, string currency = "gems")
        {
            if (decorEntry == null)
            {
                return string.Empty;
            }

            // Cost is the currency value of the entry's ShippingScore times its ShippingTime,
            // rounded up and at least 1. For example, a value of 0.25 times 10 gives 2.5, shown as
            // 3, and a value of 0 gives 1.
            int cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue(currency, decorEntry.ShippingScore) * decorEntry.ShippingTime);

            return Mathf.Max(1, cost).ToString();
        }

        private void Awake()
        {
            m_player = PlayerManager.Instance.LocalPlayer;
        }

        private void OnEnable()
        {
            m_player.FlowerShopData.OnDecorShipmentAdded += handleDecorShipmentAdded;
            m_player.FlowerShopData.OnDecorShipmentRemoved += handleDecorShipmentRemoved;

            if (m_decorShipment != null)
            {
                // Resumes polling for a shipment that is still held from before or was attached
                // while disabled.
                updateCoroutine = StartCoroutine(CheckShipmentStatus());
            }
            else
            {
                updateGameObjects(ShipState.NoShipment);
            }
        }

        private void OnDisable()
        {
            // Only the handle is cleared, so the next OnEnable or shipment assignment starts a
            // fresh coroutine.
            updateCoroutine = null;

            if (m_player != null && m_player.FlowerShopData != null)
            {
                m_player.FlowerShopData.OnDecorShipmentAdded -= handleDecorShipmentAdded;
                m_player.FlowerShopData.OnDecorShipmentRemoved -= handleDecorShipmentRemoved;
            }
        }

        private void handleDecorShipmentAdded(DecorShipmentData decorShipment)
        {
            // string.CompareTo returns nonzero for a null argument, so no shipment matches while
            // decorId is null.
            if (decorShipment.id.CompareTo(m_decorId) == 0)
            {
                this.decorShipment = decorShipment;
            }
        }

        private void handleDecorShipmentRemoved(DecorShipmentData decorShipment)
        {
            // Reference comparison: only the exact shipment object this component holds is
            // dropped, and the inventory labels then show the player's current count for that
            // decor id.
            if (decorShipment == this.decorShipment)
            {
                this.decorShipment = null;

                if (m_inventoryTMP != null)
                {
                    m_inventoryTMP.text = m_player.DecorInventory.GetCount(decorShipment.id).ToString();
                }

                if (m_inventoryText != null)
                {
                    m_inventoryText.text = m_player.DecorInventory.GetCount(decorShipment.id).ToString();
                }

                updateGameObjects(ShipState.NoShipment);
            }
        }

        private IEnumerator CheckShipmentStatus()
        {
            // Ends on its own once decorShipment becomes null; remaining time above zero means
            // Shipping, and zero or below means Arrived.
            while (decorShipment != null)
            {
                updateGameObjects(decorShipment.shipTimeRemaining > 0 ? ShipState.Shipping : ShipState.Arrived);
                yield return null;
            }

            updateCoroutine = null;
        }
    }
}
