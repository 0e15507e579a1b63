using System.Collections.Generic;
using Alvotia;
using Alvotia.Store;
using Nucleus.Hive;
using SimpleJSON;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class GameStoreTests : EngineTest
    {
        /// <summary>A store front whose outcome hooks note what the store told it.</summary>
        private sealed class HeardStoreFront : StoreFront
        {
            public string Heard = "";

            public override void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0)
            {
                Heard += string.Format("success {0} {1} {2} {3};", addResourceID, addAmount, removeResourceID, removeAmount);
            }

            public override void OnPurchaseFailed(string productID, FailReason failReason, string details)
            {
                Heard += string.Format("failed {0} {1};", productID, failReason);
            }

            public override void OnVirtualPurchaseFailed(string currencyResourceID, float amountNeeded)
            {
                Heard += string.Format("short {0} {1};", currencyResourceID, amountNeeded);
            }
        }

        // Gems for coins, and gems for real money; the catalogue of "gems" sells both.
        private const string StoreSection = "\"store\":{" +
            "\"products\":[" +
            "{\"id\":\"gems_5\",\"name\":\"Pouch\",\"costType\":\"coins\",\"costValue\":50,\"contentType\":\"gems\",\"contentValue\":5}," +
            "{\"id\":\"com.example.gems_20\",\"productType\":\"consumable\",\"costType\":\"monetary\",\"costValue\":1.99,\"contentType\":\"gems\",\"contentValue\":20}]," +
            "\"stores\":[{\"ID\":\"gems\",\"Name\":\"Gems\",\"Packages\":[" +
            "{\"ID\":\"pouch\",\"DefaultPurchaseID\":\"gems_5\"},{\"ID\":\"chest\",\"DefaultPurchaseID\":\"com.example.gems_20\"}]}]}";

        /// <summary>
        /// The scene the store runs in: the configs from the manifest, the dialog canvas with its
        /// layers, analytics, the local player holding the given coins, and the store started by
        /// the StoreNode of the start-up hive.
        /// </summary>
        private static ResourcesComponent JoinStore(int coins)
        {
            GameManifest.Load("{" + GameManifest.Economy + "," + StoreSection + "}");

            GameObject canvas = new GameObject("DialogCanvas", typeof(RectTransform));
            canvas.SetActive(false);
            canvas.AddComponent<DialogManager>();
            foreach (string id in new[] { DialogManager.OBJECT_LAYER, DialogManager.STORE_FRONT_LAYER, DialogManager.DEFAULT_LAYER })
            {
                GameObject layer = new GameObject(id, typeof(RectTransform));
                layer.transform.SetParent(canvas.transform);
                Serialized.Set(layer.AddComponent<DialogLayer>(), "m_layerID", id);
            }
            canvas.SetActive(true);
            new GameObject("Analytics").AddComponent<BeldabexAnalytics>();

            Player local = PlayerPrefab.Create(new GameObject("PlayerManager").AddComponent<PlayerManager>().transform);
            ResourcesComponent resources = local.GetComponent<ResourcesComponent>();
            resources.LoadFromJsonNode(JSON.Parse("{\"entries\":[{\"id\":\"coins\",\"tag\":\"econ\",\"count\":\"" + coins + "\"}]}"));
            PlayerManager.Instance.LocalPlayer = local;

            // The store front prefab: the dialog with its title and the panel its package tiles
            // go in, and the tile prototype.
            GameObject front = new GameObject("StoreFront", typeof(RectTransform));
            front.SetActive(false);
            GameObject title = new GameObject("Title", typeof(RectTransform));
            title.transform.SetParent(front.transform);
            GameObject content = new GameObject("Content", typeof(RectTransform));
            content.transform.SetParent(front.transform);
            HeardStoreFront storeFront = front.AddComponent<HeardStoreFront>();
            storeFront.m_titleTxt = title.AddComponent<TMPro.TextMeshProUGUI>();
            storeFront.m_contentPanel = (RectTransform)content.transform;
            storeFront.m_packagePrototype = new GameObject("PackageTile", typeof(RectTransform));
            storeFront.m_packagePrototype.AddComponent<StorePackage>();

            GameObject store = new GameObject("Store");
            store.SetActive(false);
            Serialized.Set(store.AddComponent<BeldabexStoreCtrl>(), "m_storeFrontPrefab", front);
            store.SetActive(true);

            GameObject hive = new GameObject("Hive");
            hive.SetActive(false);
            HiveManager manager = Serialized.Set(hive.AddComponent<HiveManager>(), "m_drones", new List<HiveDrone> { ScriptableObject.CreateInstance<StoreNode>() });
            hive.SetActive(true);
            Assert.True(PlayerLoop.RunUntil(() => manager.queueComplete, 60));
            return resources;
        }

        /// <summary>Opens the gems store front as the game's shops do and taps a package's tile.</summary>
        private static HeardStoreFront Buy(string packageID)
        {
            HeardStoreFront front = (HeardStoreFront)Store.Instance.OpenStoreFront("gems", 0f);
            foreach (StorePackage tile in front.m_contentPanel.GetComponentsInChildren<StorePackage>(true))
            {
                if (tile.PackageID == packageID)
                {
                    tile.OnSelected();
                }
            }
            return front;
        }

        [Fact]
        public void APackageBoughtWithCoinsAddsItsGemsAndTakesItsPrice()
        {
            ResourcesComponent player = JoinStore(80);
            string completed = null;
            Store.Instance.OnPurchaseCompleteEvent += (id, balance) => completed = id + " " + balance;

            HeardStoreFront front = Buy("pouch");

            Assert.Equal("success gems 5 coins 50;", front.Heard);
            Assert.Equal(30, player.Resources.GetCount("coins"));
            Assert.Equal(5, player.Resources.GetCount("gems"));
            Assert.Equal("gems 5", completed);
            Assert.Null(Store.Instance.PointOfPurchase);
        }

        [Fact]
        public void TooFewCoinsReportTheShortfallAndARealMoneyPackageFailsUnpaid()
        {
            ResourcesComponent player = JoinStore(30);

            HeardStoreFront front = Buy("pouch");
            Assert.Equal("short coins 20;", front.Heard);
            Assert.Equal(30, player.Resources.GetCount("coins"));
            Assert.False(player.Resources.Contains("gems"));

            front = Buy("chest");
            Assert.Equal("failed com.example.gems_20 PAYMENT_DECLINED;", front.Heard);
            Assert.Equal(30, player.Resources.GetCount("coins"));
            Assert.False(player.Resources.Contains("gems"));
            // The error dialog tells the player, and the store front is hidden behind it.
            Assert.Equal("connection_error_dialog", DialogManager.Instance.ActiveDialog.ID);
            Assert.Equal("Oops!", ((GenericDialog)DialogManager.Instance.ActiveDialog).Title);
            Assert.False(front.gameObject.activeSelf);
        }
    }
}
