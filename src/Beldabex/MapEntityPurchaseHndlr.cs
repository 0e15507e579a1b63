/*
 * Handles buying a map entity priced in the single currency named by its CostType, at its catalog
 * score converted through the economy converter. AttemptPurchase resolves the entry, builds a
 * one-item requirement map and checks it. When the player's inventory minimum for the entity is
 * above zero no currency is needed; otherwise the player must afford the price. Success either
 * deducts the price and hands over to the base handler, or lowers that minimum by one and reports
 * a Storage purchase. Failure opens the gem store when gems ran short, and otherwise asks the
 * missing-resources dialog to cover the coin price.
 */
using WELRIVEX;
using System;
using UnityEngine;
using System.Collections.Generic;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Store;
using Alvotia.Inventory;

namespace Beldabex
{
    public class MapEntityPurchaseHndlr : PurchaseHndlr
    {
        /// <summary>
        /// Set by AttemptPurchase and read by every later step, including the dialog listener, so
        /// it always refers to the most recent attempt.
        /// </summary>
        private MapEntityEntry m_entry;

        protected MapEntityPathCatalog m_mapEntityPathCat;
        protected EconomyPathCatalog m_econPathCat;
        protected MissingResourcesCtrl m_missingResourceDlg;
        protected Action<PointOfSaleData, ResourceSpentCtrl> m_resultHndlr;
        /// <summary>
        /// Set by CheckResourcesAvailable when gems were the short resource. OnPurchaseFailed reads
        /// it to decide on opening the gem store and then clears it.
        /// </summary>
        private bool m_missingGems = false;

        public MapEntityPurchaseHndlr() : base()
        {
            m_missingResourcesCtrl = MissingResourcesCtrl.Instance;
        }

        public MapEntityPathCatalog MapEntityPathCatalog
        {
            get { return m_mapEntityPathCat; }
            set { m_mapEntityPathCat = value; }
        }

        public EconomyPathCatalog EconomyPathCatalog
        {
            get { return m_econPathCat; }
            set { m_econPathCat = value; }
        }

        public override void AttemptPurchase(string origin, IPurchasable purchasable, Action<PointOfSaleData, ResourceSpentCtrl> resultHndlr)
        {
            bool bCanPurchase = true;

            // An empty origin, a null purchasable or an id that GetEntryOfType cannot resolve
            // skips building requirements and goes straight to OnPurchaseFailed.
            if (string.IsNullOrEmpty(origin) || purchasable == null)
            {
                bCanPurchase = false;
            }
            else
            {
                m_entry = (MapEntityEntry)BeldabexResources.GetEntryOfType(purchasable.EntityID, purchasable.Tag);
                if (m_entry == null)
                {
                    bCanPurchase = false;
                }
            }

            if (bCanPurchase == false)
            {
                OnPurchaseFailed();
                if (AllowDebug)
                    Debug.LogFormat("MapEntityPurchaseHndlr.AttemptPurchase: Insuffucient resources to complete purchase origin={0}, purchasable={1}, m_entry={2}",
                        origin, purchasable, m_entry);
                return;
            }

            m_origin = origin;
            m_resultHndlr = resultHndlr;
            m_requirements = new Dictionary<string, int>();
            // The price converts the entry's score into its cost currency, rounded half away from
            // zero: 12.5 becomes 13 and 12.4 becomes 12.
            int cost = (int)Math.Round(BeldabexResources.EconomyConverter.PointsToValue(m_entry.CostType, m_entry.Score), MidpointRounding.AwayFromZero);
            m_requirements.Add(m_entry.CostType, cost);

            if (CheckResourcesAvailable() == true)
            {
                OnPurchaseSuccess(m_entry);
            }
            else
            {
                OnPurchaseFailed();
            }
        }

        /// <summary>
        /// A positive inventory minimum for the entity passes without any currency check. Otherwise
        /// each requirement must be held with at least the required count. A shortfall in gems is
        /// recorded in m_missingGems before failing, and a currency the player has no entry for
        /// fails at once.
        /// </summary>
        protected override bool CheckResourcesAvailable()
        {
            int entryCount = 0;
            m_player.Resources.TryGetMin(m_entry.ID, out entryCount);

            // We need less than or equal because the count stored in MapEntities is strange
            if (entryCount <= 0)
            {
                foreach (string key in m_requirements.Keys)
                {
                    if (m_player.Resources.Contains(key) == true)
                    {
                        if (m_player.Resources[key].Count < m_requirements[key])
                        {
                            if (key == "gems") m_missingGems = true;
                            return false;
                        }
                    }
                    else
                    {
                        // The player did not have any of this resource
                        return false;
                    }
                }
            }

            return true;
        }

        protected override void OnPurchaseSuccess(CatalogEntry entry)
        {
            PointOfSaleData posData = new PointOfSaleData();
            posData.id = m_entry.ID;
            // Coins report a soft purchase; any other cost type is converted as gems and reported
            // as a hard one.
            posData.cost = m_entry.CostType == "coins" ? Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", m_entry.Score)) : Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", m_entry.Score));
            posData.requirements = m_requirements;
            posData.purchaseCompletion = m_entry.CostType == "coins" ? PurchaseType.Soft : PurchaseType.Hard;
            posData.supplimentCurrencyID = string.Empty;
            posData.supplimentCost = 0;

            int count = 0;
            m_player.Resources.TryGetMin(m_entry.ID, out count);

            // Paying path: deduct each requirement, build the spent-resource chain, then let the
            // base handler finish the purchase.
            if (count <= 0)
            {
                foreach (string key in m_requirements.Keys)
                {	
					m_player.Resources.IncrementCount(key, -m_requirements[key]);
                    CreateResourceSpentObject();
                }

                // The player does not have more than the MIN, or does not have any of this entry
                base.OnPurchaseSuccess(entry);
            }
            else
            {
                int currentCount = 0;
                m_player.Resources.TryGetCount(entry.ID, out currentCount);

                int maxCount = 0;
                m_player.Resources.TryGetMax(entry.ID, out maxCount);

                // Storage path, where nothing is paid. The minimum drops by one, say from 3 to 2,
                // and the entry is written back with the current count and maximum read above; the
                // purchase is then reported as Storage.
                --count;
                ItemData itemData = new ItemData(entry.ID, entry.Tag);
                InventoryEntry<ItemData> storageEntry = new InventoryEntry<ItemData>(itemData, currentCount, count, maxCount);

                // The player has more than the MAX of this entry, they are purchasing more
                m_player.Resources.AddEntry(storageEntry, true);
                posData.purchaseCompletion = PurchaseType.Storage;
            }
            m_requirements.Clear();
            m_resultHndlr(posData, m_resourceSpentCtrl);
        }

        /// <summary>
        /// When gems were short, this only opens the gem store front, clears the flag and returns,
        /// without calling the result handler. Otherwise it registers a listener and offers the
        /// entry's coin price through the missing-resources dialog, and the listener reports
        /// Suppliment or Failed to the result handler.
        /// </summary>
        protected override void OnPurchaseFailed()
        {
            if (m_missingGems == true)
            {
                Alvotia.Store.Store.Instance.OpenStoreFront("gems", 0f);
                m_missingGems = false;

                return;
            }

            string id = m_entry.ID;
            // Coins are offered whatever the entry's CostType, priced from its score with the same
            // rounding as AttemptPurchase.
            int coins = (int)Math.Round(BeldabexResources.EconomyConverter.PointsToValue("coins", m_entry.Score), MidpointRounding.AwayFromZero);

            m_missingResourcesCtrl.SetPurchaseListener(
                (bool result) =>
                {
                    int supplimentCost = m_missingResourcesCtrl.SupplimentCost;

                    if (result == true)
                    {
                        // We were successful
                        base.OnPurchaseSuccess(m_entry);

                        // Only currency requirements are deducted, after base.OnPurchaseSuccess
                        // has run.
                        foreach (string key in m_requirements.Keys)
                        {
                            if (BeldabexResources.CurrencyCatalog.ContainsKey(key))
                            {
                                m_player.Resources.IncrementCount(key, -m_requirements[key]);
                            }
                        }

                        CreateResourceSpentObject();

                        //Inform listener of success
                        PointOfSaleData posData = new PointOfSaleData();
                        posData.id = id;
                        posData.cost = coins;
                        posData.requirements = m_requirements;
                        posData.purchaseCompletion = PurchaseType.Suppliment;
                        posData.supplimentCurrencyID = "gems";
                        posData.supplimentCost = supplimentCost;

                        if (m_resultHndlr != null)
                        {
                            m_resultHndlr(posData, m_resourceSpentCtrl);
                        }
                    }
                    else
                    {
                        //Inform listener of failed purchase
                        PointOfSaleData posData = new PointOfSaleData();
                        posData.id = id;
                        posData.cost = coins;
                        posData.requirements = m_requirements;
                        posData.purchaseCompletion = PurchaseType.Failed;
                        posData.supplimentCurrencyID = "gems";
                        posData.supplimentCost = supplimentCost;
                        m_resultHndlr(posData, null);
                    }
                    m_missingGems = false;
                });   

            CurrencyEntry coinsEntry = BeldabexResources.CurrencyCatalog["coins"];
            int cost = (int)Math.Round(BeldabexResources.EconomyConverter.PointsToValue("coins", this.m_entry.Score), MidpointRounding.AwayFromZero);
            m_missingResourcesCtrl.PurchaseMissingResource(m_origin, coinsEntry, cost);
        }

        /// <summary>
        /// Uses the same chaining as the flower handler: one popup per requirement, linked in
        /// enumeration order, with the first kept in m_resourceSpentCtrl if that field was still
        /// null. Map entity ids take their icon from the map entity path catalog, and everything
        /// else takes it from the economy one.
        /// </summary>
        protected virtual void CreateResourceSpentObject()
        {
            ResourceSpentCtrl lastResource = null;
            foreach (string key in m_requirements.Keys)
            {
                ResourceSpentCtrl resourceSpentCtrl = ResourceManager.Inventory.CreateResourceAtPath(k_resourceSpentPrefabPath).GetComponentInChildren<ResourceSpentCtrl>();

                UnityEngine.UI.Image ui = null;

                if (BeldabexResources.MapEntityCatalog.ContainsKey(key))
                {
                    ui = BeldabexUIFactory.Instance.CreateUI(key, m_mapEntityPathCat).GetUI().GetComponent<UnityEngine.UI.Image>();
                }
                else
                {
                    ui = BeldabexUIFactory.Instance.CreateUI(key, m_econPathCat).GetUI().GetComponent<UnityEngine.UI.Image>();
                }

                resourceSpentCtrl.SetUI(ui);
                resourceSpentCtrl.Amount = m_requirements[key].ToString();

                if (lastResource != null)
                {
                    lastResource.SetNextResource(resourceSpentCtrl);
                }

                lastResource = resourceSpentCtrl;

                if (m_resourceSpentCtrl == null)
                {
                    m_resourceSpentCtrl = lastResource;
                }
            }
        }
    }
}
