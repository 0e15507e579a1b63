using UnityEngine;
using Alvotia;
using Alvotia.Parsing;
using SimpleJSON;

namespace Beldabex
{
    /// <summary>
    /// Loads an arrangement type upgrade entry.
    /// </summary>
    public class ArrangementTypeCatalogLoader
    {
        private const string ID = "ID";
        private const string Name = "Name";
        private const string Description = "Description";
        private const string UpgradeDescription = "UpgradeDescription";
        private const string Tag = "Tag";
        private const string BaseVariant = "BaseVariant";
        private const string PrepTime = "PrepTime";
        private const string RewardMultiplier = "RewardMultiplier";
        private const string Capacities = "Capacities";
        private const string UpgradeResourceKey = "UpgradeKey";
        private const string Upgrades = "Upgrades";
        private const string Capacity = "Capacity";
        private const string CostScore = "CostScore";
        private const string CostType = "CostType";
        private const string CoinCost = "CoinCost";
        private const string GemCost = "GemCost";

        /// <summary>
        /// Loads the arrangement type entries from JSON.
        /// </summary>
        public bool Load(WELRIVEX.ILoadable<ArrangementTypeEntry> loadable, string json)
        {
            // A null or unparsable document fails the whole load before any entry is added.
            var entriesNode = JSON.Parse(json);
            if(!JsonUtil.IsNodeValid(entriesNode, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            // The root must be a JSON array; an object root fails here and nothing is added.
            var entriesArray = entriesNode.AsArray;
            if(!JsonUtil.IsNodeValid(entriesArray, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            // Entries are added in array order, and an entry is added even when its fields are
            // missing, falling back to defaults.
            foreach(JSONNode node in entriesArray)
            {
                loadable.Add(CreateEntry(node));
            }

            return true;
        }

        /// <summary>
        /// Creates an arrangement type entry from a JSON node.
        /// </summary>
        protected virtual ArrangementTypeEntry CreateEntry(JSONNode node)
        {
            // A missing ID yields an entry with an empty ID rather than skipping the node, so
            // duplicate or empty IDs reach the loadable unchecked.
            var entry = GetNewEntry(JsonUtil.ValidateString(node[ID], string.Empty));
            entry.Name = JsonUtil.ValidateString(node[Name], string.Empty);
            entry.Description = JsonUtil.ValidateString(node[Description], string.Empty);
            entry.UpgradeDescription = JsonUtil.ValidateString(node[UpgradeDescription], string.Empty);
            // The tag string is converted to an enum and then stored as its integer value.
            entry.Tag = (int)BeldabexResources.StringToTag(JsonUtil.ValidateString(node[Tag], string.Empty));
            entry.BaseVariant = ArrangementData.GetBaseVariantType(node[BaseVariant].AsInt);
            entry.PrepTime = node[PrepTime].AsInt;
            entry.RewardMultiplier = node[RewardMultiplier].AsFloat;

            // A missing Capacities field gives an empty array, so DefaultCapacity is then zero.
            var defaultCapacitiesNode = node[Capacities].AsArray;
            entry.DefaultCapacities = new int[defaultCapacitiesNode.Count];
            for(int i = 0; i < defaultCapacitiesNode.Count; i++)
            {
                entry.DefaultCapacities[i] = defaultCapacitiesNode[i].AsInt;
            }

            entry.UpgradeResourceKey = JsonUtil.ValidateString(node[UpgradeResourceKey], string.Empty);

            // A missing Upgrades field gives an empty array, which makes GetCapacity return only
            // the default capacity.
            var upgradeArray = node[Upgrades].AsArray;
            entry.Upgrades = new ArrangementTypeEntry.Upgrade[upgradeArray.Count];
            for(int i = 0; i < upgradeArray.Count; i++)
            {
                // Keys are copied to a list so optional fields can be told apart from fields
                // present with a zero value.
                var keys = new System.Collections.Generic.List<string>(upgradeArray[i].Keys);
                var upgrade = default(ArrangementTypeEntry.Upgrade);
                // Capacity has no fallback, so a missing value reads as zero.
                upgrade.Capacity = upgradeArray[i][Capacity].AsInt;
                // CostScore falls back to zero only when the key is absent.
                upgrade.CostScore = keys.Contains(CostScore) ? upgradeArray[i][CostScore].AsInt : 0;
                // An absent CostType defaults to "coins"; a present but invalid one falls back to
                // an empty string instead.
                upgrade.CostType = keys.Contains(CostType) ? JsonUtil.ValidateString(upgradeArray[i][CostType], string.Empty) : "coins";

                // The struct is built in a local and then copied into the array, because Upgrade
                // is a value type.
                entry.Upgrades[i] = upgrade;
            }

            return entry;
        }

        /// <summary>
        /// Gets a new instance of an arrangement type entry.
        /// </summary>
        /// <param name="id">The ID to use.</param>
        protected virtual ArrangementTypeEntry GetNewEntry(string id)
        {
            return new ArrangementTypeEntry(id);
        }
    }

    /// <summary>
    /// An arrangement type upgrade catalog entry.
    /// </summary>
    public class ArrangementTypeEntry : WELRIVEX.CatalogEntry
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ArrangementTypeEntry() : this(string.Empty)
        {
        }

        public string UpgradeResourceKey = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">The ID to use.</param>
        public ArrangementTypeEntry(string id) : base(id)
        {
            this.InventoryResourcePath = string.Empty;
        }

        /// <summary>
        /// Gets the base variant of this arrangement type.
        /// </summary>
        public ArrangementData.BaseVariantType BaseVariant { get; set; }

        /// <summary>
        /// Gets the upgrade description.
        /// </summary>
        public string UpgradeDescription { get; set; }

        /// <summary>
        /// Gets the prep time score.
        /// </summary>
        public int PrepTimeScore { get; set; }

        /// <summary>
        /// Gets the prep time in (actual display seconds).
        /// </summary>
        public int PrepTime { get; set; }

        /// <summary>
        /// Gets the coin multiplier.
        /// </summary>
        public float RewardMultiplier { get; set; }

        /// <summary>
        /// Gets the default capacities this arrangement type has.
        /// </summary>
        /// <value>The default capacities.</value>
        public int[] DefaultCapacities { get; set; }

        /// <summary>
        /// Gets the sum of the default capacities.
        /// </summary>
        public int DefaultCapacity
        {
            get
            {
                int capacity = 0;
                for(int i = 0; i < DefaultCapacities.Length; i++)
                {
                    capacity += DefaultCapacities[i];
                }
                return capacity;
            }
        }

        /// <summary>
        /// Sums only the first defaultCapacityCount default capacities. For example, with
        /// capacities [4, 3, 2] and a count of 2 the result is 7; a count larger than the array
        /// just sums all of them.
        /// </summary>
        public int GetDefaultCapacity(int defaultCapacityCount)
        {
            int capacity = 0;
            for(int i = 0; i < DefaultCapacities.Length && i < defaultCapacityCount; i++)
            {
                capacity += DefaultCapacities[i];
            }
            return capacity;
        }

        /// <summary>
        /// Gets the capacities this arrangement type has from upgrades.
        /// </summary>
        /// <value>The upgrade capacities.</value>
        public Upgrade[] Upgrades { get; set; }

        /// <summary>
        /// Gets the capacity of an upgrade count.
        /// </summary>
        /// <param name="upgradeCount">The upgrade count.</param>
        public int GetCapacity(int upgradeCount)
        {
            // Upgrade capacities are added on top of the full default sum. For example, defaults
            // summing to 9 with upgrades of 2 and 3 give 9 at count 0, 11 at count 1 and 14 at
            // count 2 or more.
            int capacity = DefaultCapacity;
            // The loop is bounded by both limits, so counts past the table neither throw nor add
            // more.
            for(int i = 0; i < upgradeCount && i < Upgrades.Length; i++)
            {
                capacity += Upgrades[i].Capacity;
            }
            return capacity;
        }

        /// <summary>
        /// Gets the inventory resource path of this resource.
        /// </summary>
        public string InventoryResourcePath { get; set; }

        /// <summary>
        /// A structure that defines the upgrade options.
        /// </summary>
        public struct Upgrade
        {
            /// <summary>
            /// Gets the capacity.
            /// </summary>
            public int Capacity { get; set; }

            /// <summary>
            /// Gets the cost score.
            /// </summary>
            public int CostScore { get; set; }

            /// <summary>
            /// Gets the cost type.
            /// </summary>
            public string CostType { get; set; }

            /// <summary>
            /// Gets the coin cost.
            /// </summary>
            public int CoinCost { get; set; }

            /// <summary>
            /// Gets the gem cost.
            /// </summary>
            public int GemCost { get; set; }
        }
    }

    /// <summary>
    /// Controls the arrangement upgrade dialog.
    /// </summary>
    public class ArrangementTypeUpgradeCtrl : MonoBehaviour
    {
        /// <summary>
        /// The path to the arrangement upgrade view.
        /// </summary>
        private const string m_dialogFilePath = "Prefabs/Beldabex/Dialogs/UpgradeArrangementDlg";

        /// <summary>
        /// The reference to the upgrade dialog view.
        /// </summary>
        private ArrangementTypeUpgradeView m_viewInstance;

        [SerializeField]
        private ArrangementPathCatalog m_arrangementPathCatalog;

        [SerializeField]
        private EconomyPathCatalog m_economyPathCatalog;

        /// <summary>
        /// The player.
        /// </summary>
        private Player player;

        /// <summary>
        /// The way to show to show a dialog.
        /// </summary>
        /// <param name="view">The dialog instance.</param>
        public delegate void DialogInstanceEffect(IDialog view);

        /// <summary>
        /// The event hook when a dialog instance is closed.
        /// </summary>
        public event DialogInstanceEffect DialogClosedEvent;

        /// <summary>
        /// The way to upgrade.
        /// </summary>
        public delegate void UpgradeDelegate(ArrangementTypeUpgradeCtrl sender, int capacityIncrease);

        /// <summary>
        /// Occurs when an arrangement type needs to be upgraded.
        /// </summary>
        public UpgradeDelegate OnUpgrade;

        /// <summary>
        /// The delta for the upgrade count.
        /// </summary>
        private int upgradeDelta;

        /// <summary>
        /// The the coin cost for the upgrade.
        /// </summary>
        private int coinCost;

        /// <summary>
        /// The gem cost for the upgrade.
        /// </summary>
        private int gemCost;

        /// <summary>
        /// The capacity increase for the supply.
        /// </summary>
        private int capacityIncrease;

        /// <summary>
        /// Gets a value indicating whether the upgrade view exists.
        /// </summary>
        public bool ViewExists
        {
            get
            {
                return m_viewInstance != null;
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            this.player = Singleton<PlayerManager>.Instance.LocalPlayer;
        }

        /// <summary>
        /// Gets the current arrangement type being upgraded.
        /// </summary>
        public ArrangementTypeEntry CurrentArrangementType { get; private set; }

        /// <summary>
        /// Shows the dialog with the supply upgrade count being updated.
        /// </summary>
        /// <param name="arrangementType">The arrangement type.</param>
        /// <param name="targetUpgradeCount">The target upgrade count.</param>
        /// <param name="origin">The origin from the dialog.</param>
        public bool Show(ArrangementTypeEntry arrangementType, int targetUpgradeCount, string origin)
        {
            // Test for invalid upgrade tiers.
            this.CurrentArrangementType = arrangementType;
            // With no player yet both helpers return -1, so Show relies on Start having already
            // run.
            int currentUpgradeCount = arrangementType.GetUpgradeCount(this.player);
            int upgradeMax = arrangementType.GetUpgradeMax(this.player);
            // A target must be strictly above the current count and no higher than the max, so a
            // no-op or a downgrade is rejected before any dialog opens.
            if(targetUpgradeCount <= currentUpgradeCount)
            {
                Debug.LogError($"Cannot upgrade {arrangementType.ID} because the requested upgrade count ({targetUpgradeCount}) is less than or equal to the current upgrade count ({currentUpgradeCount}).");
                return false;
            }
            else if(targetUpgradeCount > upgradeMax)
            {
                Debug.LogError($"Cannot upgrade {arrangementType.ID} because the requested upgrade count ({targetUpgradeCount}) is greater than the max available upgrade count ({upgradeMax}).");
                return false;
            }

            // Analytics to track when entering this upgrade dialog.
            BeldabexAnalytics.Instance.LogArrangementUpgradeDlgEntered(origin);

            // Get the capacity for the arrangement.
            int capacity = arrangementType.GetCapacity(currentUpgradeCount);
            // This increase is what OnUpgrade receives once the purchase succeeds.
            int targetCapacity = arrangementType.GetCapacity(targetUpgradeCount);
            this.capacityIncrease = targetCapacity - capacity;

            // Get cost to upgrade the arrangement.
            this.upgradeDelta = targetUpgradeCount - currentUpgradeCount;
            this.coinCost = 0;
            this.gemCost = 0;
            // The range from the current count to the target reads Upgrades directly, so the
            // target must not exceed Upgrades.Length or this throws, even though it passed the max
            // check.
            for(int i = currentUpgradeCount; i < targetUpgradeCount; i++)
            {
                this.coinCost += arrangementType.Upgrades[i].CoinCost;
                this.gemCost += arrangementType.Upgrades[i].GemCost;
            }

            // Upgrades can be purchased with coins and gems, but always in a single currency. At this time, gems is preferred over coins.
            if(this.gemCost > 0 && this.coinCost > 0)
            {
                // When both currencies are needed, the coin part is converted to gems, rounded
                // half away from zero, and coins are zeroed, so only one currency is ever charged.
                // For example, 150 coins converting to 2.5 gems adds 3 gems.
                this.gemCost += (int)System.Math.Round(BeldabexResources.EconomyConverter.ValueToValue("coins", (float)this.coinCost, "gems"), System.MidpointRounding.AwayFromZero);
                this.coinCost = 0;
            }

            // Get the index of the cost type to use.
            int cost = this.gemCost > 0 ? this.gemCost : this.coinCost;
            // Index 0 selects the coin icon in the view and index 1 the gem icon.
            int costTypeIndex = this.gemCost > 0 ? 1 : 0;

            // Configure the dialog.
            m_viewInstance = DialogManager.Instance.PushDialog(Resources.Load(m_dialogFilePath) as GameObject, "arrangement_upgrade", false) as ArrangementTypeUpgradeView;
            m_viewInstance.SetName(BeldabexResources.FlowerShopConfig.GetUpgradeName(targetUpgradeCount), arrangementType.Name);
            m_viewInstance.AddIcon(BeldabexUIFactory.Instance.CreateUI(arrangementType.ID, m_arrangementPathCatalog, 1).GetUI());
            m_viewInstance.SetCapacity(capacity, targetCapacity);
            m_viewInstance.SetCost(cost, costTypeIndex);
            m_viewInstance.SetCoins(this.player.Resources.GetCount("coins"));
            // These handlers are removed again in handleViewClosed, which keeps a recycled view
            // from calling into this controller.
            m_viewInstance.OnClose += this.handleViewClosed;
            m_viewInstance.OnPurchaseClicked += this.handlePurchaseClicked;

            return true;
        }

        /// <summary>
        /// When the view is closed,
        /// </summary>
        private void handleViewClosed(ArrangementTypeUpgradeView sender)
        {
            if(m_viewInstance != null)
            {
                m_viewInstance.OnClose -= this.handleViewClosed;
                m_viewInstance.OnPurchaseClicked -= this.handlePurchaseClicked;
                m_viewInstance = null;
            }

            // Call closed event.
            if(this.DialogClosedEvent != null)
            {
                // m_viewInstance has already been cleared above, so listeners always receive null
                // here.
                this.DialogClosedEvent(m_viewInstance);
            }
        }

        /// <summary>
        /// When the purchase button is clicked.
        /// </summary>
        private void handlePurchaseClicked(ArrangementTypeUpgradeView sender)
        {
            // Clicks from a view other than the current one are ignored, such as one left over
            // from an earlier Show.
            if(sender != m_viewInstance)
            {
                return;
            }

            if(this.upgradeDelta > 0)
            {
                // Get the relevant cost type to use.
                string costType = this.gemCost > 0 ? "gems" : "coins";
                int cost = this.gemCost > 0 ? this.gemCost : this.coinCost;

                // Check for sufficient currency.
                int playerCoins = this.player.Resources.GetCount(costType);
                // When the player cannot afford it, the purchase is deferred to the
                // missing-resources flow, and the upgrade is granted only if that purchase reports
                // success.
                if(playerCoins < cost)
                {
                    MissingResourcesCtrl m_missingResourcesCtrl = MissingResourcesCtrl.Instance;
                    m_missingResourcesCtrl.SetPurchaseListener(result =>
                    {
                        if(result)
                        {
                            // Records the fraction of the cost the player held before buying. For
                            // example, 30 coins against a cost of 120 gives 0.25.
                            float valueAmount = cost > 0 ? (float)playerCoins / cost : 0.0f;
                            // This runs after the missing currency has been bought, so the full
                            // cost is taken from the topped-up balance.
                            this.player.Resources.IncrementCount(costType, -cost);
                            this.player.Resources.IncrementCount(this.CurrentArrangementType.UpgradeResourceKey, this.upgradeDelta);
                            // The inventory is marked dirty only after both the charge and the
                            // grant have been applied.
                            this.player.MarkComponentDirty(Player.PlayerComponent.Inventory);

                            BeldabexAnalytics.Instance.LogArrangementSupplimentPurchase(this.CurrentArrangementType.UpgradeResourceKey, cost, valueAmount, m_missingResourcesCtrl.SupplimentCost);

                            if(this.OnUpgrade != null)
                            {
                                this.OnUpgrade(this, this.capacityIncrease);
                            }
                        }
                    });

                    CurrencyEntry currency = BeldabexResources.CurrencyCatalog[costType];
                    m_missingResourcesCtrl.PurchaseMissingResource("arrangement_upgrade", currency, cost);
                }
                else
                {
                    // The ratio is at least 1 on this path because the balance already covers the
                    // cost.
                    float valueAmount = cost > 0 ? (float)this.player.Resources[costType].Count / cost : 0.0f;
                    BeldabexAnalytics.Instance.LogArrangemenSoftPurchase(this.CurrentArrangementType.UpgradeResourceKey, cost, valueAmount);

                    this.player.Resources.IncrementCount(costType, -cost);
                    this.player.Resources.IncrementCount(this.CurrentArrangementType.UpgradeResourceKey, this.upgradeDelta);
                    this.player.MarkComponentDirty(Player.PlayerComponent.Inventory);

                    if(this.OnUpgrade != null)
                    {
                        this.OnUpgrade(this, this.capacityIncrease);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the store front closed event.
        /// <param name="storeFront">The store front.</param>
        /// </summary>
        private void handleStoreFrontClosed(Alvotia.Store.StoreFront storeFront)
        {
            // Unbind event.
            storeFront.OnStoreFrontClosedEvent -= this.handleStoreFrontClosed;

            // Refresh the coin count on the upgrade view.
            m_viewInstance.SetCoins(this.player.Resources.GetCount("coins"));
        }
    }

    /// <summary>
    /// Arrangement type upgrade extensions.
    /// </summary>
    public static class ArrangementTypeUpgradeExtensions
    {
        /// <summary>
        /// Gets the upgrade count for the arrangement type.
        /// </summary>
        /// <param name="player">The player.</param>
        public static int GetUpgradeCount(this ArrangementTypeEntry entry, Player player)
        {
            // -1 marks the absence of a player; Show depends on this value being checked upstream.
            if(player == null)
            {
                return -1;
            }

            int count = 0;
            // An untracked key leaves the count at zero.
            player.Resources.TryGetCount(entry.UpgradeResourceKey, out count);
            return count;
        }

        /// <summary>
        /// Gets the max upgrade count for this arrangement type.
        /// </summary>
        /// <param name="entry">The arrangement type</param>
        /// <param name="player">The player.</param>
        public static int GetUpgradeMax(this ArrangementTypeEntry entry, Player player)
        {
            if(player == null)
            {
                return -1;
            }

            int count = 0;
            player.Resources.TryGetMax(entry.UpgradeResourceKey, out count);
            return count;
        }

        /// <summary>
        /// Gets the required upgrade count for a specific flower count.
        /// </summary>
        /// <param name="entry">The arrangement type.</param>
        /// <param name="flowerCount">The flower count.</param>
        public static int GetRequiredUpgradeCount(this ArrangementTypeEntry entry, int flowerCount)
        {
            // Returns the fewest upgrades whose total capacity holds flowerCount. For example,
            // with a default of 5 and upgrades of 3 and 4, a count of 5 needs 0, 6 needs 1, 9
            // needs 2, and anything beyond that is capped at Upgrades.Length.
            int upgradeCount = 0;
            int capacity = entry.DefaultCapacity;
            for(; upgradeCount < entry.Upgrades.Length; upgradeCount++)
            {
                if(flowerCount <= capacity)
                {
                    break;
                }

                capacity += entry.Upgrades[upgradeCount].Capacity;
            }

            return upgradeCount;
        }
    }
}
