/*
 * Handles buying a flower from its catalog entry. AttemptPurchase builds m_requirements, a map
 * from resource id to amount. A base flower needs its coin cultivation cost; a spliced one needs
 * its parent flowers in their splice ratios. If the player holds everything, OnPurchaseSuccess
 * deducts it and reports a soft purchase. Otherwise open touches are cancelled and
 * OnPurchaseFailed opens the missing-resources dialog, whose later answer deducts the requirements
 * and reports a supplement or a failure.
 */
using WELRIVEX;
using System;
using UnityEngine;
using System.Collections.Generic;
using Alvotia;
using TouchScript;

namespace Beldabex
{
    public class FlowerPurchaseHndlr : PurchaseHndlr
    {
        /// <summary>
        /// Stored by AttemptPurchase and invoked once an outcome is known, which may be later, from
        /// the missing-resources listener.
        /// </summary>
        protected System.Action<PointOfSaleData, ResourceSpentCtrl> m_resultHndlr;
        protected MissingResourcesCtrl m_missingResourceDlg;
        protected FlowerEntry m_flwrEntry;
        protected FlowerPathCatalog m_flwrPathCat;
        protected EconomyPathCatalog m_econPathCat;

        /// <summary>
        /// Id whose icon stands in for a requirement of 0 in CreateResourceSpentObject, shown
        /// without an amount; an empty value turns that case off.
        /// </summary>
        public string SeedID = "seed";

        public FlowerPurchaseHndlr() : base()
        {
            // The missing-resources controller is the one inherited from PurchaseHndlr, filled
            // here from its singleton.
            m_missingResourcesCtrl = MissingResourcesCtrl.Instance;
        }

        /// <summary>
        /// Write-only. Both catalogs must be set before a purchase completes, since
        /// CreateResourceSpentObject builds its icons from them.
        /// </summary>
        public FlowerPathCatalog FlowerPathCatalog
        {
            set { m_flwrPathCat = value; }
        }

        public EconomyPathCatalog EconomyPathCatalog
        {
            set { m_econPathCat = value; }
        }

        /// <summary>
        /// id and tag must resolve to a FlowerEntry: the cast throws for another entry type, and a
        /// null entry fails on the SpliceData read below.
        /// </summary>
        public override void AttemptPurchase(string origin, string id, int tag, System.Action<PointOfSaleData, ResourceSpentCtrl> resultHndlr)
        {
            m_origin = origin;
            m_flwrEntry = (FlowerEntry)BeldabexResources.GetEntryOfType(id, tag);
            m_resultHndlr = resultHndlr;
            // A fresh map per attempt, so requirements never carry over from an earlier purchase.
            m_requirements = new Dictionary<string, int>();

            if (m_flwrEntry.SpliceData.Count == 0)
            {
                //No splice requirements, default to a coin purchase
                m_requirements.Add("coins", m_flwrEntry.CultivationCost);
            }
            else
            {
                //Add all Splice Requirements
                for (int i = 0; i < m_flwrEntry.SpliceData.Count; ++i)
                {
                    // Each parent flower is required in its splice ratio, for example two of one
                    // parent and one of another. Dictionary.Add throws if SpliceData names the
                    // same parent twice.
                    m_requirements.Add(m_flwrEntry.SpliceData[i].m_flowerID, m_flwrEntry.SpliceData[i].m_ratio);
                }
            }

            if (CheckResourcesAvailable() == true)
            {
                OnPurchaseSuccess(m_flwrEntry);
            }
            else
            {
                // Every active touch is cancelled before the dialog opens, so a touch that began
                // the purchase does not carry on once the purchase fails.
                ITouchManager touchMgr = TouchManager.Instance;

                for(int i = 0; i < touchMgr.NumberOfTouches; i++)
                {
                    int touchId = touchMgr.TouchAtIndex(i).Id;

                    touchMgr.CancelTouch(touchId);
                }

                OnPurchaseFailed();
            }
        }

        /// <summary>
        /// Checks each requirement against the greenhouse when its key is a flower id, or against
        /// resources when it is a currency id. A missing entry or a count below the requirement
        /// stops at once with false. Keys in neither catalog are not checked and count as
        /// available.
        /// </summary>
        protected override bool CheckResourcesAvailable()
        {
            bool bCanPurchase = true;

            foreach (string key in m_requirements.Keys)
            {
                if (BeldabexResources.FlowerCatalogue.ContainsKey(key))
                {
                    //Check if player has enough of each flower requirement
                    if (m_player.Greenhouse.Contains(key) == false ||
                        m_player.Greenhouse[key].Count < m_requirements[key])
                    {
                        bCanPurchase = false;
                        break;
                    }
                }
                else if (BeldabexResources.CurrencyCatalog.ContainsKey(key))
                {
                    //Check if player has enough of each currency requirement
                    if (m_player.Resources.Contains(key) == false ||
                        m_player.Resources[key].Count < m_requirements[key])
                    {
                        bCanPurchase = false;
                        break;
                    }
                }
            }

            return bCanPurchase;
        }

        /// <summary>
        /// Deducts each requirement from the greenhouse when the player holds that id there,
        /// otherwise from resources, then reports a soft purchase to the result handler. The
        /// reported cost is RecipeCost converted from points to coins and rounded up.
        /// </summary>
        protected override void OnPurchaseSuccess(CatalogEntry entry)
        { //Remove all necessary requirements
            foreach (string key in m_requirements.Keys)
            {
                int requirement = m_requirements[key];
                if (m_player.Greenhouse.Contains(key))
                {
                    m_player.Greenhouse.IncrementCount(key, -requirement);
                }
                else
                {
                    m_player.Resources.IncrementCount(key, -requirement);
                }

                CreateResourceSpentObject();
            }

            //Clear dictionary
            m_requirements.Clear();

            //Create PointOfSale Data to return to caller
            PointOfSaleData posData = new PointOfSaleData();
            posData.id = m_flwrEntry.ID;
            posData.cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", m_flwrEntry.RecipeCost));
            posData.requirements = m_requirements;
            posData.purchaseCompletion = PurchaseType.Soft;
            posData.supplimentCurrencyID = string.Empty;
            posData.supplimentCost = 0;

            m_resultHndlr.Invoke(posData, m_resourceSpentCtrl);
        }

        /// <summary>
        /// Registers the listener first and then opens the dialog. A spliced flower is offered as
        /// one unit of the flower itself, and a base flower as its cultivation cost in coins. On
        /// success the listener deducts the flower and currency requirements and reports a gem
        /// supplement costing the dialog's SupplimentCost. On refusal it reports Failed with no
        /// spent-resources chain.
        /// </summary>
        protected override void OnPurchaseFailed()
        {
            m_missingResourcesCtrl.SetPurchaseListener(
                (bool result) =>
                {

                    // These are read when the dialog answers, not when it opens, so they reflect
                    // m_flwrEntry as it is at that moment.
                    string id = m_flwrEntry.ID;
                    int cost = m_flwrEntry.RecipeCost;
                    int supplimentCost = m_missingResourcesCtrl.SupplimentCost;

                    if (result == true)
                    {
                        //Remove requirements for player and clear supplied requirements
                        foreach (string key in m_requirements.Keys)
                        {
                            if (BeldabexResources.FlowerCatalogue.ContainsKey(key))
                            {
                                m_player.Greenhouse.IncrementCount(key, -m_requirements[key]);
                            }
                            else if (BeldabexResources.CurrencyCatalog.ContainsKey(key))
                            {
                                m_player.Resources.IncrementCount(key, -m_requirements[key]);
                            }
                        }

                        CreateResourceSpentObject();

                        //Inform listener of success
                        PointOfSaleData posData = new PointOfSaleData();
                        posData.id = id;
                        posData.cost = cost;
                        posData.requirements = m_requirements;
                        posData.purchaseCompletion = PurchaseType.Suppliment;
                        posData.supplimentCurrencyID = "gems";
                        posData.supplimentCost = supplimentCost;

                        m_resultHndlr(posData, m_resourceSpentCtrl);
                    }
                    else
                    {
                        //Inform listener of failed purchase
                        PointOfSaleData posData = new PointOfSaleData();
                        posData.id = id;
                        posData.cost = cost;
                        posData.requirements = m_requirements;
                        posData.purchaseCompletion = PurchaseType.Failed;
                        posData.supplimentCurrencyID = "gems";
                        posData.supplimentCost = supplimentCost;

                        m_resultHndlr(posData, null);
                    }
                });

            if (m_flwrEntry.SpliceData.Count > 0)
            {
                m_missingResourcesCtrl.PurchaseMissingResource(m_origin, m_flwrEntry, 1);
            }
            else
            { //Purchase coins
                CurrencyEntry coinsEntry = BeldabexResources.CurrencyCatalog["coins"];
                m_missingResourcesCtrl.PurchaseMissingResource(m_origin, coinsEntry, m_flwrEntry.CultivationCost);
            }
        }

        /// <summary>
        /// Builds one ResourceSpentCtrl per requirement and links each to the next through
        /// SetNextResource, forming a chain in the dictionary's enumeration order. The first one
        /// built becomes m_resourceSpentCtrl only when that field is still null, and that head is
        /// what the result handler receives.
        /// </summary>
        protected virtual void CreateResourceSpentObject()
        {
            ResourceSpentCtrl lastResource = null;
            foreach(string key in m_requirements.Keys)
            {
                int requirement = m_requirements[key];

                ResourceSpentCtrl resourceSpentCtrl = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(k_resourceSpentPrefabPath).GetComponentInChildren<ResourceSpentCtrl>();

                UnityEngine.UI.Image ui = null;
                bool bSetAmount = false;
                // A zero requirement shows the SeedID icon with a blank amount instead of the
                // key's own icon and count.
                if (requirement == 0 && string.IsNullOrEmpty(SeedID) == false)
                {
                    ui = BeldabexUIFactory.Instance.CreateUI(SeedID, m_flwrPathCat).GetUI().GetComponent<UnityEngine.UI.Image>();
                    bSetAmount = true;
                }
                else if (BeldabexResources.FlowerCatalogue.ContainsKey(key))
                {
                    // Flower ids take their icon from the flower path catalog; anything else, such
                    // as coins, takes it from the economy path catalog.
                    ui = BeldabexUIFactory.Instance.CreateUI(key, m_flwrPathCat).GetUI().GetComponent<UnityEngine.UI.Image>();
                }
                else
                {
                    ui = BeldabexUIFactory.Instance.CreateUI(key, m_econPathCat).GetUI().GetComponent<UnityEngine.UI.Image>(); 
                }
           

                    resourceSpentCtrl.SetUI(ui);
                    resourceSpentCtrl.Amount = bSetAmount == true ? string.Empty : m_requirements[key].ToString();

                    if(lastResource != null)
                    {
                        lastResource.SetNextResource(resourceSpentCtrl);
                    }

                    lastResource = resourceSpentCtrl;

                    if(m_resourceSpentCtrl == null)
                    {
                        m_resourceSpentCtrl = lastResource;
                    }
            }
        }

    }
}
