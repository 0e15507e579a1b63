/*
 * Handles purchases for the local player. Each request is resolved to package data, and real-money
 * packages go to the real transaction path while virtual ones are paid from the player's currency
 * balance. On success it adjusts resources, logs analytics, notifies the point of purchase, saves
 * the player, raises the completion event and finalizes. A user cancel is logged only; any other
 * failure is logged and then shows a connection-error dialog and hides the storefront. The later
 * callbacks read PointOfPurchase, which MakePurchase stores.
 */
using Alvotia;
using Alvotia.Store;


namespace Beldabex
{
    public class BeldabexStoreCtrl : Store
    {
        protected Player LocalPlayer
        {
            get
            {
                return Singleton<PlayerManager>.Instance.LocalPlayer;
            }
        }

        protected override void InitStoreData()
        {
            StoreData = BeldabexResources.StoreConfigs;
        }

        public override void MakePurchase(IPointOfPurchase pointOfPurchase)
        {
            // Stored before the lookup so the success and failure handlers, which may run later
            // after a real transaction, can look the package up again.
            PointOfPurchase = pointOfPurchase;
            StorePackageData packageData = StoreData.GetStorePackageData(pointOfPurchase.ResourceID, pointOfPurchase.PackageID);

            if (packageData != null)
            {
                if (packageData.IsMonetaryPurchase)
                {
                    if (ActiveStoreFront != null)
                        ActiveStoreFront.SetProcessingPurchase(true);

                    // The storefront is flagged as processing until the transaction reports back;
                    // the sale state picks which purchase ID is sent.
                    AttemptRealTransaction(packageData.IsOnSale() ? packageData.SalePurchaseID : packageData.DefaultPurchaseID);
                }
                else
                {
                    // Sale amount and price replace the defaults as a pair, both chosen by the
                    // same IsOnSale check.
                    float amount = packageData.IsOnSale() ? packageData.SaleAmount : packageData.DefaultAmount;
                    float price = packageData.IsOnSale() ? packageData.SalePrice : packageData.DefaultPrice;

                    int currencyCount = 0;
                    // The result of TryGetCount is ignored; whatever count it writes is compared
                    // with the price.
                    LocalPlayer.Resources.TryGetCount(packageData.CurrencyResourceID, out currencyCount);

                    if (currencyCount >= price)
                    {
                        OnPurchaseSuccessful(packageData.ResourceID, amount, packageData.CurrencyResourceID, price);
                    }
                    else
                    {
                        // Example: a balance of 50 against a price of 80 reports a shortfall of 30
                        // in the currency resource.
                        OnVirtualPurchaseFailed(packageData.CurrencyResourceID, price - currencyCount);
                    }
                }
            }
            else
            {
                string msg = string.Format("Store.MakePurchase: PackageData could not be loaded for PackageID {0} in Catalogue with ResourceID {1}", pointOfPurchase.PackageID, pointOfPurchase.ResourceID);
                if (AllowDebug)
                    UnityEngine.Debug.LogWarning(msg);
                // A package missing from the catalogue is reported as PRODUCT_UNAVAILABLE through
                // the same failure handler used for store errors.
                HandlePurchaseFailed(pointOfPurchase.PackageID, FailReason.PRODUCT_UNAVAILABLE, msg);
            }
        }

        /// <summary>
        /// Amounts are cast to int, so 2.9 becomes 2; removal is applied as a negative increment.
        /// newBalance is the post-add count of the granted resource, or 0 when nothing is added.
        /// </summary>
        protected override void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0)
        {
            int newBalance = 0;

            if (addResourceID != string.Empty && addAmount > 0)
            {
                newBalance = LocalPlayer.Resources.IncrementCount(addResourceID, (int)addAmount, PointOfPurchase.PurchaseOrigin);
            }

            if (removeResourceID != string.Empty && removeAmount > 0)
            {
                LocalPlayer.Resources.IncrementCount(removeResourceID, (int)-removeAmount);
            }

            if (PointOfPurchase != null)
            {
                StorePackageData storePackageData = StoreData.GetStorePackageData(PointOfPurchase.ResourceID, PointOfPurchase.PackageID);
                float price                        = storePackageData.IsOnSale() ? storePackageData.SalePrice : storePackageData.DefaultPrice;
                string purchaseId                  = storePackageData.IsOnSale() ? storePackageData.SalePurchaseID : storePackageData.DefaultPurchaseID;
                // Milliseconds since the last transaction, sent with the confirmed-purchase
                // analytics event.
                double lastTransactionTime         = LastTransactionTimeDelta.TotalMilliseconds;
                Singleton<BeldabexAnalytics>.Instance.LogPlayerPurchase(purchaseId, storePackageData.IsOnSale(), price, PointOfPurchase.PackageID, lastTransactionTime, BeldabexAnalytics.PurchaseState.Confirmed);

                PointOfPurchase.OnPurchaseSuccessful(addResourceID, addAmount, removeResourceID, removeAmount);
            }

            // The player is saved here and again by SaveChanges in FinalizePurchase, after the
            // completion event has fired.
            LocalPlayer.ForceSave();

            FireOnPurchaseCompleteEvent(addResourceID, newBalance);
            FinalizePurchase();
        }

        protected override void FinalizePurchase()
        {
            // The inventory is marked dirty and saved before the base finalization runs.
            SaveChanges();
            base.FinalizePurchase();
        }

        protected void SaveChanges()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
                LocalPlayer.Save();
            }
        }

        public override void HandlePurchaseFailed(string productID, FailReason failReason, string details)
        {
            // The base handling runs first; analytics here log the default purchase ID whether or
            // not the package is on sale.
            base.HandlePurchaseFailed(productID, failReason, details);
            StorePackageData storePackageData = null;
            float price = 0f;
            switch (failReason)
            {
                // A cancel only logs; no dialog is shown and the storefront stays open.
                case FailReason.USER_CANCELLED:
                    if (PointOfPurchase != null)
                    {
                        storePackageData = StoreData.GetStorePackageData(PointOfPurchase.ResourceID, PointOfPurchase.PackageID);
                        price = storePackageData.IsOnSale() ? storePackageData.SalePrice : storePackageData.DefaultPrice;
                        Singleton<BeldabexAnalytics>.Instance.LogPlayerPurchase(storePackageData.DefaultPurchaseID, storePackageData.IsOnSale(), price, PointOfPurchase.PackageID, (double)0, BeldabexAnalytics.PurchaseState.Cancelled);
                    }
                    break;
                default:
                    if (PointOfPurchase != null)
                    {
                        storePackageData = StoreData.GetStorePackageData(PointOfPurchase.ResourceID, PointOfPurchase.PackageID);
                        price = storePackageData.IsOnSale() ? storePackageData.SalePrice : storePackageData.DefaultPrice;
                        Singleton<BeldabexAnalytics>.Instance.LogPlayerPurchase(storePackageData.DefaultPurchaseID, storePackageData.IsOnSale(), price, PointOfPurchase.PackageID, (double)0, BeldabexAnalytics.PurchaseState.Failed);
                    }
                    // Every non-cancel reason shows the same connection-error text and then hides
                    // the active storefront.
                    var dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "generic");
                    dialog.Title = "Oops!";
                    dialog.SubTitle = "Connection Error";
                    dialog.Description = "Your purchase could not be completed. Please check your internet connection and ensure you are signed into a valid purchasing account.";
                    dialog.OnOkSelectedEvent += OnOkSelected;

                    if (ActiveStoreFront != null)
                        ActiveStoreFront.Hide();
                    break;
            }
        }

        /// <summary>
        /// Subscribed to the dialog's OK event; dismissing the dialog needs no further action.
        /// </summary>
        protected void OnOkSelected(IDialog dialog)
        {
        }

    }
}
