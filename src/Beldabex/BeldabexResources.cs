/*
 * Keeps the game's catalogs and configs in static fields and builds them from the manifest when
 * Load runs. Load builds the economy converter first, then fills each catalog and config. Most are
 * filled by reading one manifest key, dumping it back to JSON with TinyJSON and passing the string
 * to a matching loader. Flower, tool, display stand, arrangement and decor entries are then priced
 * through the converter, turning abstract scores into coin, gem, prestige or experience amounts.
 * The class also translates between tag strings, BeldabexTag values and catalogs.
 */
namespace Beldabex
{
	using UnityEngine;
    using System;
	using System.Collections.Generic;
    using System.Linq;
	using WELRIVEX;

	public class BeldabexResources : Alvotia.Singleton<BeldabexResources>
	{
	//public
	#region Types

		public enum BeldabexTag
		{
		  	/// <summary>
		  	/// StringToTag returns this for any string it does not know. The other values count up
		  	/// from 0 in declaration order, and GetEntryOfType receives them as plain ints, so
		  	/// inserting a member before the end shifts every tag after it.
		  	/// </summary>
		  	Undefined = -1,
		  	Currency = 0,
		  	OrderSlot,
		  	MapEntity,
		  	Planter,
		  	Boundaries,
		  	Seed,
			Character,
			Tool,
			ExpansionTool,
			DecorBase,
			DecorGift,
			Arrangement,
			ArrangementNode,
			ArrangementStand,
			ArrangementUpgrade,
			MapObstacle,
			Vanity,
			TopiaryVnty,
			Certificate,
			Tutorial,
			// Tags of incoming player state (PlayerStateMergeTool) that no entry here carries.
			GLIM,
			PLTB,
			EUDM,
			EUPL
		}

		/// <summary>
		/// Tool tags, named by ToolEntry.TagToString. Shears are 0: PlanterCtrl asks for tag 0 to
		/// harvest.
		/// </summary>
		public enum Tags
		{
			_SHEARS,
			_PICKAXE,
			_AXE,
			_SHOVEL
		}

		/// <summary>
		/// Path indices of an item's inventory icons.
		/// </summary>
		public enum IconState
		{
			InvIcon = 0,
			InvIconBouq = 1,
			InvIconCard = 2
		}

		/// <summary>
		/// Where a new item shows up, as the matching ItemAquisitionData.NewItemLocation.
		/// </summary>
		public enum EntryLocation
		{
			Planters = (int)ItemAquisitionData.NewItemLocation.CultivationShop,
			Vanities = (int)ItemAquisitionData.NewItemLocation.VanityShop,
			Seeds = (int)ItemAquisitionData.NewItemLocation.SeedShop,
			Tools = (int)ItemAquisitionData.NewItemLocation.ToolShop,
			DecorBases = (int)ItemAquisitionData.NewItemLocation.DecorBase,
			DecorGifts = (int)ItemAquisitionData.NewItemLocation.DecorGift
		}

		public const string k_undefined = "";
		/// <summary>
		/// These are the tag strings that StringToTag and TagToString translate. Some constants
		/// further down, such as the slot, shop and cert ids, take no part in that translation.
		/// </summary>
		public const string k_currency = "econ";
		public const string k_mapEntity = "ent";
		public const string k_planter = "pltr";
		public const string k_boundaries = "bounds";
		public const string k_orderSlot = "slot";
		public const string k_seed = "seed";
		public const string k_character = "char";
		public const string k_tool = "tool";
		public const string k_expnTool = "expnTool";
		public const string k_dcrBase = "dcr_base";
		public const string k_dcrGift = "dcr_gift";
		public const string k_arng = "arng";
		public const string k_arngNode = "arng_node";
		public const string k_arngStand = "stand";
		public const string k_mapObstacle = "map_obstcl";
		public const string k_vanity = "vanity";
		public const string k_topiaryVnty = "topiary_vnty";
		public const string k_arrangementOrderSlot = "arng_slot";
		public const string k_arrangementLayoutSlot = "layout_slot";
		public const string k_arrangementUpgrade = "arng_up";
        /// <summary>
        /// Holds the same string as k_vanityGachaCert, so both constants match the same id.
        /// </summary>
        public const string k_vanityGachaShop = "vanity_gacha_cert";
        public const string k_flowerShop = "flwr_shop";
        public const string k_certificate = "certificate";
		
		/// <summary>
		/// Certificate ids. HarvestRewardTracker counts harvests under the same string as
		/// k_rewardCartCert.
		/// </summary>
		public const string k_flowerShopCert = "flower_shop_cert";
		public const string k_vanityGachaCert = "vanity_gacha_cert";
		public const string k_rewardCartCert = "reward_cart_cert";
		public const string k_orderboardCert = "orderboard_cert";
        public const string k_prestigeLeagueCert = "prestige_league_cert";

		public const string k_tutorial = "tutorial";

		/// <summary>
		/// Keys handed to the EconomyConverter. Time converts minutes to points, while Coins, Gems,
		/// Prestige and Experience convert points into those amounts; coins and gems also serve as
		/// inventory ids in the purchase handlers.
		/// </summary>
		public const string Time = "time";
		public const string Coins = "coins";
		public const string Gems = "gems";
		public const string Tokens = "tokens";
		public const string Prestige = "prestige";
		public const string Experience = "xp";
		public const string Greenhouse = "grnhouse";
		public const string Decor = "decor";
		/// <summary>
		/// Ratio keys. RecipeCostMultiplier is read through GetEconomyRatio, and
		/// FlowerTimeCoinRatio is used as a conversion key by the obsolete flower scorer.
		/// </summary>
		public const string ToolUsedXpRatio = "tool_used_xp_ratio";
		public const string VanityPurchasedRatio = "vanity_purchased_ratio";
		public const string HarvestExperience = "harvExp";
		public const string FlowerTimeCoinRatio = "flwr_cost_ratio";
		public const string SellRatio = "sell_ratio";
		public const string RecipeCostMultiplier = "recipe_cost_mult";
		public const string Bounds = "bounds";

		/// <summary>
		/// Path catalogs assigned in the inspector. Unlike the static data, they belong to the
		/// singleton instance and are read through the instance properties below.
		/// </summary>
		[UnityEngine.SerializeField]
		private Alvotia.Audio.AudioClipCatalog  	  m_audioClipInventory;
		[UnityEngine.SerializeField]
		private FlowerPathCatalog   			  m_flowerPathCatalog;
		[UnityEngine.SerializeField]
		private ToolPathCatalog          m_toolPathCatalog;
		[UnityEngine.SerializeField]
		private EconomyPathCatalog				  m_economyPathCatalog;
		[UnityEngine.SerializeField]
 		private MapEntityPathCatalog			  m_mapEntityPathCatalog;
 		[UnityEngine.SerializeField]
 		private ArrangementPathCatalog m_arrangementPathCatalog;
 		[UnityEngine.SerializeField]
		private ArrangementBasePathCatalog m_arrangementBasePathCatalog;
 		[UnityEngine.SerializeField]
		private ArrangementGiftPathCatalog m_arrangementGiftPathCatalog;
		[UnityEngine.SerializeField]
		private StorePathCatalog				  m_storePathCatalog;
		#endregion

		public BeldabexResources()
		{
		}

		#region Fields

    	/// <summary>
    	/// Second condition of AllowDebug: debug logging needs both this flag and a debug build.
    	/// </summary>
    	public static bool m_allowDebug = false;

		public static ushort 	SecondsPerMinute = 60;

		public static string BrillianceSprite  				= "Prefabs/Beldabex/Arrangements/R&D/Characteristics/BrillianceSprite";
		public static string FragranceSprite				= "Prefabs/Beldabex/Arrangements/R&D/Characteristics/FragranceSprite";		
		public static string LongevitySprite				= "Prefabs/Beldabex/Arrangements/R&D/Characteristics/LongevitySprite";
		public static string FootprintCell					= "Prefabs/Beldabex/MapEntities/FootprintCell";

		/// <summary>
		/// Null until Load builds it. Every Calc method and the tool sell values need it, so Load
		/// creates it before any catalog is filled.
		/// </summary>
		private static Alvotia.Economy.EconomyConverter m_economyConverter = null;
		/// <summary>
		/// Starts as an empty config so RateMeConfigs is not null before Load; LoadRateMeConfigs
		/// replaces it with a freshly loaded instance.
		/// </summary>
		private static RateMeConfigs m_rateMeConfigs = new RateMeConfigs();
		private static ScoreProviderCatalogue m_scoreProviderCatalogue = null;
		/// <summary>
		/// Catalogs are created empty and filled in place by their loaders. Load skips any catalog
		/// whose Count is above 0, so a second Load leaves already loaded catalogs as they are.
		/// </summary>
		private static Catalog<AdCatalogEntry> m_adCatalog = new Catalog<AdCatalogEntry>();
		private static Catalog<CertificateEntry> m_certificateCatalog = new Catalog<CertificateEntry>();
		private static Catalog<CurrencyEntry> m_currencyCatalog = new Catalog<CurrencyEntry>();
		private static Catalog<LootCatalogEntry> m_lootCatalog = new Catalog<LootCatalogEntry>();
		private static Catalog<FlowerEntry> m_flowerCatalogue = new Catalog<FlowerEntry>();
		private static Catalog<BoundaryEntry> m_boundariesCatalog = new Catalog<BoundaryEntry>();
		private static Catalog<MapEntityEntry> m_mapEntityCatalog = new Catalog<MapEntityEntry>();
		private static Catalog<ToolEntry> m_toolCatalog = new Catalog<ToolEntry>();
		/// <summary>
		/// Configs stay null until their loader runs. Most stay null when there is no manifest,
		/// since their loaders only act under hasManifest; the word filter is built either way.
		/// </summary>
		private static OrderConfigs m_orderConfigs = null;
		private static VanityGachaConfigs m_gachaConfigs = null;
		private static Alvotia.ServicesConfig m_servicesConfig = null;
		private static SocialConfig m_socialConfig = null;
		private static PlayerConfigs m_playerConfigs = null;
		private static Catalog<DisplayStandEntry> m_displayStandCatalog = new Catalog<DisplayStandEntry>();
		private static Catalog<ArrangementTypeEntry> m_arrangementTypeCatalog = new Catalog<ArrangementTypeEntry>();
		private static Catalog<DecorEntry> m_decorBaseCatalog = new Catalog<DecorEntry>();
		private static Catalog<DecorEntry> m_decorGiftCatalog = new Catalog<DecorEntry>();
		private static FlowerShopConfig m_flowerShopConfig = null;
		private static DecorConfig m_decorConfig = null;
		private static GestureConfig m_gestureConfig = null;
		private static TooltipConfig m_tooltipConfig = null;
		private static ToolConfigs m_toolConfigs = null;
		private static PrestigeLeagueConfigs m_prestigeLeagueConfigs = null;
		private static Alvotia.Store.StoreData m_storeConfigs = null;
		private static TutorialConfig m_tutorialConfig = null;
		private static Alvotia.Utils.WordFilter m_wordFilter = null;
		private static AnalyticsConfigs m_analyticsConfigs = null;

		/// <summary>
		/// When one of these is set, the matching catalog is read from a text asset under Resources
		/// instead of the manifest. All four start false, and the local read still sits inside the
		/// hasManifest check.
		/// </summary>
		private static bool UseLocalDisplayStandCatalog = false;
		private static bool UseLocalArrangementTypeCatalog = false;
		private static bool UseLocalDecorBaseCatalog = false;
		private static bool UseLocalDecorGiftCatalog = false;
		#endregion

        public const float k_decayConstant = 2.7182f;

		/// <summary>
		/// Manipulation keys for GetDecayedScore: decor shipping time, flower growth time and
		/// arrangement prep time each use their own key.
		/// </summary>
		public const string k_depRatio_decor = "dcr";
		public const string k_depRatio_flowers = "flwrs";
		public const string k_depRatio_arrangementPrep = "arrangement_prep";

		/// <summary>
		/// True only in a debug build with m_allowDebug set. It gates the per-entry score logs and
		/// the local-catalog warnings.
		/// </summary>
		public static bool AllowDebug 
		{ 
			get
			{
				return UnityEngine.Debug.isDebugBuild && m_allowDebug;
			}
		}

		#region StaticMethods
		/// <summary>
		/// Unknown strings and null fall to default and give Undefined, and no string maps to the
		/// trailing merge-only tags. Every other tag round-trips: TagToString(StringToTag(s))
		/// returns s for each string listed in this switch.
		/// </summary>
		public static BeldabexTag StringToTag(string stringTag)
		{
			switch (stringTag)
      		{

      			case k_currency:
      				return BeldabexTag.Currency;
      			case k_mapEntity:
      				return BeldabexTag.MapEntity;
      			case k_planter:
      				return BeldabexTag.Planter;
      			case k_boundaries:
      				return BeldabexTag.Boundaries;
      			case k_orderSlot:
      				return BeldabexTag.OrderSlot;
      			case k_seed:
      				return BeldabexTag.Seed;
				case k_character:
					return BeldabexTag.Character;
				case k_tool:
					return BeldabexTag.Tool;
				case k_expnTool:
					return BeldabexTag.ExpansionTool;
				case k_dcrBase:
					return BeldabexTag.DecorBase;
				case k_dcrGift:
					return BeldabexTag.DecorGift;
				case k_arng:
					return BeldabexTag.Arrangement;
				case k_arngNode:
					return BeldabexTag.ArrangementNode;
				case k_arngStand:
					return BeldabexTag.ArrangementStand;
				case k_arrangementUpgrade:
					return BeldabexTag.ArrangementUpgrade;
				case k_mapObstacle:
					return BeldabexTag.MapObstacle;
				case k_vanity:
					return BeldabexTag.Vanity;
				case k_topiaryVnty:
					return BeldabexTag.TopiaryVnty;
				case k_certificate:
					return BeldabexTag.Certificate;
				case k_tutorial:
					return BeldabexTag.Tutorial;
      			default:
      				return BeldabexTag.Undefined;
      		}
		}

		/// <summary>
		/// Inverse of StringToTag. Undefined and the four merge-only tags have no string and return
		/// string.Empty.
		/// </summary>
		public static string TagToString(BeldabexTag beldabexTag)
		{
			switch (beldabexTag)
			{
				case BeldabexTag.Currency:
					return k_currency;
				case BeldabexTag.MapEntity:
					return k_mapEntity;
				case BeldabexTag.Planter:
					return k_planter;
				case BeldabexTag.Boundaries:
					return k_boundaries;
				case BeldabexTag.OrderSlot:
					return k_orderSlot;
				case BeldabexTag.Seed:
					return k_seed;
				case BeldabexTag.Character:
					return k_character;
				case BeldabexTag.Tool:
					return k_tool;
				case BeldabexTag.ExpansionTool:
					return k_expnTool;
				case BeldabexTag.DecorBase:
					return k_dcrBase;
				case BeldabexTag.DecorGift:
					return k_dcrGift;
				case BeldabexTag.Arrangement:
					return k_arng;
				case BeldabexTag.ArrangementNode:
					return k_arngNode;
				case BeldabexTag.ArrangementStand:
					return k_arngStand;
				case BeldabexTag.ArrangementUpgrade:
					return k_arrangementUpgrade;
				case BeldabexTag.MapObstacle:
					return k_mapObstacle;
				case BeldabexTag.Vanity:
					return k_vanity;
				case BeldabexTag.TopiaryVnty:
					return k_topiaryVnty;
				case BeldabexTag.Certificate:
					return k_certificate;
				case BeldabexTag.Tutorial:
					return k_tutorial;
			}

			return string.Empty;
		}

		/// <summary>
		/// Turns a duration in minutes into points. The converter first manipulates the minutes
		/// under thresholdsKey, the result is floored, and that whole number is converted from the
		/// Time key to points. If the manipulation gives 12.7, the value converted is 12. The same
		/// path serves flower growth, decor shipping and arrangement prep, each under its own key;
		/// converter must not be null.
		/// </summary>
		public static float GetDecayedScore(float minutes, string thresholdsKey, Alvotia.Economy.EconomyConverter converter)
		{
			var manipulated = UnityEngine.Mathf.Floor(converter.ManipulatePoints(thresholdsKey, minutes));
			return converter.ValueToPoints(BeldabexResources.Time, manipulated);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Instance accessors, reached through BeldabexResources.Instance, because the fields are
		/// inspector-assigned on the singleton.
		/// </summary>
		public Alvotia.Audio.AudioClipCatalog AudioClipCatalog
		{get{return m_audioClipInventory;}}

		public FlowerPathCatalog FlowerPathCatalog
		{get{return m_flowerPathCatalog;}}

		public ToolPathCatalog ToolPathCatalog
		{get{return m_toolPathCatalog;}}

		public EconomyPathCatalog EconomyPathCatalog
		{get{return m_economyPathCatalog;}}

		public MapEntityPathCatalog MapEntityPathCatalog
		{get{return m_mapEntityPathCatalog;}}

		public ArrangementPathCatalog ArrangementPathCatalog
		{get{ return m_arrangementPathCatalog;}}

		public ArrangementBasePathCatalog ArrangementBasePathCatalog
		{get { return m_arrangementBasePathCatalog; } }

		public ArrangementGiftPathCatalog ArrangementGiftPathCatalog
		{get { return m_arrangementGiftPathCatalog; } }

		public StorePathCatalog StorePathCatalog
		{get{ return m_storePathCatalog;}}
		#endregion

		/// <summary>
		/// Null until Load has run; the purchase handlers read their prices through it.
		/// </summary>
		public static Alvotia.Economy.EconomyConverter EconomyConverter
		{get{return m_economyConverter;}}

		/// <summary>
		/// Maps a numeric BeldabexTag to the catalog that holds the item. Planter, vanity and topiary
		/// items all live in the map entity catalog, and both tool tags use the tool catalog. Tags
		/// with no catalog, including Undefined, return null.
		/// </summary>
		public static CatalogEntry GetEntryOfType(string id, int tag)
		{
            CatalogEntry entry = null;
            switch ((BeldabexTag)tag)
            {
                case BeldabexTag.Currency:
                    // Currency, map entity, seed, tool and decor lookups go straight to the
                    // catalog indexer without a key check.
                    entry = CurrencyCatalog[id];
                    break;
                case BeldabexTag.MapEntity:
                case BeldabexTag.Planter:
                case BeldabexTag.Vanity:
                case BeldabexTag.TopiaryVnty:
                    entry = MapEntityCatalog[id];
                    break;
                case BeldabexTag.Seed:
                    entry = FlowerCatalogue[id];
                    break;
                case BeldabexTag.Tool:
                    entry = ToolCatalog[id];
                    break;
                case BeldabexTag.ExpansionTool:
                    entry = ToolCatalog[id];
                    break;
                case BeldabexTag.DecorBase:
                    entry = DecorBaseCatalog[id];
                    break;
                case BeldabexTag.DecorGift:
                    entry = DecorGiftCatalog[id];
                    break;
                case BeldabexTag.Arrangement:
                    // Arrangement and stand ids are checked first, so an unknown id gives null
                    // here instead of reaching the catalog indexer.
                    if (ArrangementTypeCatalog.ContainsKey(id))
                    {
                        entry = ArrangementTypeCatalog[id];
                    }
                    break;
                case BeldabexTag.ArrangementStand:
                    if (DisplayStandCatalog.ContainsKey(id))
                    {
                        entry = DisplayStandCatalog[id];
                    }
                    break;
                case BeldabexTag.ArrangementUpgrade:
                    // An upgrade id names its arrangement type before the first underscore. A
                    // hypothetical "tulip_3" looks up "tulip", and an id with no underscore is
                    // used whole.
                    id = id.Split('_')[0];
                    if (ArrangementTypeCatalog.ContainsKey(id))
                    {
						entry = ArrangementTypeCatalog[id];
                    }
                    break;
                default:
                    break;
            }

            return entry;
		}

		/// <summary>
		/// Static accessors over the loaded data. The catalog accessors never return null, while
		/// most config accessors return null until Load has filled them.
		/// </summary>
		public static RateMeConfigs RateMeConfigs { get { return m_rateMeConfigs; } }
		public static ScoreProviderCatalogue ScoreProviderCatalogue { get { return m_scoreProviderCatalogue; } }
		public static Catalog<AdCatalogEntry> AdCatalog { get { return m_adCatalog; } }
		public static Catalog<CertificateEntry> CertificateCatalog { get { return m_certificateCatalog; } }
		public static Catalog<CurrencyEntry> CurrencyCatalog { get { return m_currencyCatalog; } }
		public static Catalog<LootCatalogEntry> LootCatalog { get { return m_lootCatalog; } }
		public static Catalog<FlowerEntry> FlowerCatalogue {get{return m_flowerCatalogue;}}
		public static Catalog<BoundaryEntry> BoundariesCatalog {get{return m_boundariesCatalog;}}
		public static Catalog<MapEntityEntry> MapEntityCatalog {get{return m_mapEntityCatalog;}}
		public static Catalog<ToolEntry> ToolCatalog {get{return m_toolCatalog;}}
		public static OrderConfigs OrderConfigs { get{return m_orderConfigs;} }
        public static VanityGachaConfigs GachaConfigs { get { return m_gachaConfigs; } }
		public static Alvotia.ServicesConfig ServicesConfig { get { return m_servicesConfig; } }
		public static SocialConfig SocialConfig { get { return m_socialConfig; } }
        public static PlayerConfigs PlayerConfigs { get { return m_playerConfigs; } }
        public static Catalog<DisplayStandEntry> DisplayStandCatalog { get { return m_displayStandCatalog; } }
		public static Catalog<ArrangementTypeEntry> ArrangementTypeCatalog { get { return m_arrangementTypeCatalog; } }
		public static Catalog<DecorEntry> DecorBaseCatalog { get { return m_decorBaseCatalog; } }
		public static Catalog<DecorEntry> DecorGiftCatalog { get { return m_decorGiftCatalog; } }
		public static FlowerShopConfig FlowerShopConfig { get { return m_flowerShopConfig; } }
		public static DecorConfig DecorConfig { get { return m_decorConfig; } }
		public static GestureConfig GestureConfig { get { return m_gestureConfig; } }
		public static TooltipConfig TooltipConfig { get { return m_tooltipConfig; } }
        public static ToolConfigs ToolConfigs { get { return m_toolConfigs; } }
        public static PrestigeLeagueConfigs PrestigeLeagueConfigs { get { return m_prestigeLeagueConfigs; } }
		public static Alvotia.Store.StoreData StoreConfigs { get { return m_storeConfigs; } }
		public static TutorialConfig TutorialConfig { get { return m_tutorialConfig; } }
		public static Alvotia.Utils.WordFilter WordFilter { get { return m_wordFilter; } }
		public static AnalyticsConfigs AnalyticsConfigs { get { return m_analyticsConfigs; } }
		#region Methods
		//----PUBLIC-METHODS----
		public static void Load()
		{
			Alvotia.StringFormatter.Instance.FormatterDelegate = new BeldabexStringFormatter();

			LoadScoreProviderCatalogue();

			// Built only once, and before the catalogs, because flower, tool, stand, arrangement
			// and decor loading all convert scores through it.
			if (m_economyConverter == null)
			{
				m_economyConverter = ManifestEconomyConverterSerializer.CreateConverter(Jalnodor.Libraries.Magic.Manifest.Instance);
			}

	        // Catalogs load only while empty, so calling Load again keeps what is already there.
	        // The configs below have no such guard and are rebuilt on each call.
	        if (m_currencyCatalog.Count <= 0)
	        {
	            LoadCurrencyCatalog();
	        }

	        if (m_flowerCatalogue.Count <= 0)
	        {
	            LoadFlowerCatalog();
	        }

	        if (m_boundariesCatalog.Count <= 0)
	        {
	        	LoadBoundariesCatalog();
	        }

	        if (m_certificateCatalog.Count <= 0)
	        {
	        	LoadCertificateCatalog();
	        }

            if (m_mapEntityCatalog.Count <= 0)
            {
            	LoadMapEntityCatalog();
            }

            if (m_toolCatalog.Count <= 0)
            {
            	LoadToolCatalog();
            }

	        LoadOrderConfigs();
			
            LoadGachaConfigs();

            LoadPlayerConfigs();

            // Stand, arrangement and decor catalogs are priced while loading, so they also depend
            // on the converter built above.
            if (m_displayStandCatalog.Count <= 0)
            {
                LoadDisplayStandCatalog();
            }

            if (m_arrangementTypeCatalog.Count <= 0)
            {
                LoadArrangementTypeCatalog();
            }
            
            if (m_decorBaseCatalog.Count <= 0)
            {
            	LoadDecorBaseCatalog();
            }

            if (m_decorGiftCatalog.Count <= 0)
            {
            	LoadDecorGiftCatalog();
            }

			if (m_lootCatalog.Count <= 0)
			{
				LoadLootCatalog();
			}

            LoadFlowerShopConfig();

            LoadDecorConfig();

			LoadGestureConfig();

			LoadTooltipConfig();

			LoadToolConfigs();

            LoadPrestigeLeagueConfig();

            LoadStoreData();

			LoadTutorialConfig();

			// LoadTutorials does nothing until a TutorialManager exists, so whether tutorials load
			// here depends on that manager being set up first.
			LoadTutorials();

			LoadSocialConfig();

			// Must precede LoadWordFilter and LoadTips, which skip their remote parts while
			// m_servicesConfig is null.
			LoadServicesConfig();

			LoadWordFilter();

			LoadTips();

			LoadRateMeConfigs();
			LoadAnalyticsConfigs();

            // The ad catalog is the last catalog filled and, like the others, is filled only while
            // empty.
            if (m_adCatalog.Count <= 0)
            {
            	LoadAdCatalog();
            }

		Alvotia.DateTimeHelper.DefaultFormat = "{0}<size=75%>u</size>";

		//We are using (re)instantiation as a way to reset the state of the floating text, so all we need to do is set the new prefab url here, instead of modifying the contents of the service itself that would
		//require a huge merge transaction
	    Alvotia.UserInterface.FloatingTextManager.PrefabFilePath = "Prefabs/Beldabex/UserInterface/Generic/FloatingTextPrefab";
		}

		/// <summary>
		/// Shared pattern of the manifest loaders: read one key from the manifest root, dump that
		/// object back to a JSON string and let the matching loader parse it. Without a manifest
		/// nothing runs, and the field keeps its previous value.
		/// </summary>
		private static void LoadServicesConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				// This config supplies the root and the list URLs that LoadWordFilter and LoadTips
				// read.
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "services" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new Alvotia.ServicesConfigLoader();
				m_servicesConfig = loader.CreateConfigFromJson(json);
			}
		}

		private static void LoadSocialConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "social_config" });
				var json = TinyJSON.JSON.Dump(configDict);
				var loader = new SocialConfigLoader();
				m_socialConfig = loader.CreateConfigFromJSON(json);
			}
		}

		private static void LoadScoreProviderCatalogue()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "score_provider_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);
				var loader = new ScoreProviderCatalogueLoader();
				m_scoreProviderCatalogue = loader.Deserialize(json);
			}
		}

		private static void LoadAdCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				// Catalog keys hold JSON arrays of entries and are read as List<object>; config
				// keys hold objects and are read as dictionaries.
				var configDict = manifest.GetValue<List<object>>(null, new string[] { "ad_ctlg" });
            	var json = TinyJSON.JSON.Dump(configDict);
            	var loader = new AdCatalogLoader<AdCatalogEntry>();
            	loader.Load(m_adCatalog, json);
			}
		}

		private static void LoadRateMeConfigs()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "rate_me_configs" });
				var json = TinyJSON.JSON.Dump(configDict);
				// A new instance replaces the current one before parsing, so settings from an
				// earlier Load are not mixed in.
				m_rateMeConfigs = new RateMeConfigs();
				m_rateMeConfigs.LoadConfigs(json);
			}
		}

		private static void LoadAnalyticsConfigs()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "analytics" });
				var json = TinyJSON.JSON.Dump(configDict);

				m_analyticsConfigs = AnalyticsConfigsLoader.LoadConfigs(json);
			}
		}

		/// <summary>
		/// Seeds the filter from the bundled blacklist and whitelist assets. When services are
		/// configured, it then passes the filter with the remote list URLs to a WordFilterLoader
		/// for a second load.
		/// </summary>
		private static void LoadWordFilter()
		{
			var serializer = new Alvotia.Utils.WordFilterSerializer();
			m_wordFilter = new Alvotia.Utils.WordFilter();

			// Resources.Load returns null for a missing asset; that case becomes an empty string
			// just below instead of failing.
			TextAsset blacklistAsset = Resources.Load<UnityEngine.TextAsset>("Data/Beldabex/Social/blacklist");
			TextAsset whitelistAsset = Resources.Load<UnityEngine.TextAsset>("Data/Beldabex/Social/whitelist");

			string blacklistJson = blacklistAsset == null ? string.Empty : blacklistAsset.text;
			string whitelistJson = whitelistAsset == null ? string.Empty : whitelistAsset.text;

			// Passed by ref, so the serializer can replace m_wordFilter rather than only fill it.
			serializer.Deserialize(ref m_wordFilter, blacklistJson, whitelistJson);

			// Without a services config, only the bundled lists are used.
			if (m_servicesConfig != null)
			{
				var blacklistURL = m_servicesConfig.GetURL("blacklist");
				var whitelistURL = m_servicesConfig.GetURL("whitelist");

				var loader = Alvotia.Utils.WordFilterLoader.Create();
				loader.Load(ref m_wordFilter, serializer, blacklistURL, whitelistURL);
			}
		}

		/// <summary>
		/// Needs the services config. It sets TipManager's root URL and loads tips from the "tips"
		/// URL, skipping the load when that URL is null or empty.
		/// </summary>
		private static void LoadTips()
		{
			if (m_servicesConfig == null)
			{
				return;
			}

			// The root URL is set even when no tips URL follows.
			Alvotia.Singleton<Alvotia.Tutorials.TipManager>.Instance.RootURL = m_servicesConfig.Root;
			var tipsUrl = m_servicesConfig.GetURL("tips");
			if (!string.IsNullOrEmpty(tipsUrl))
			{
				Alvotia.Singleton<Alvotia.Tutorials.TipManager>.Instance.LoadFromURL(tipsUrl, new Alvotia.Tutorials.TipLoader(), new BeldabexTutorialLoader(), null);
			}
		}

		private static void LoadCertificateCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "certificate_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new CertificateCatalogLoader<CertificateEntry>();
				loader.Load(m_certificateCatalog, json);
			}
		}

		private static void LoadCurrencyCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "currency_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new CurrencyCatalogLoader<CurrencyEntry>();
				loader.Load(m_currencyCatalog, json);
			}
		}

		private static void LoadLootCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "loot_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new LootCatalogLoader<LootCatalogEntry>();
				loader.Load(m_lootCatalog, json);
			}
		}

		private static void LoadFlowerCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "flower_catalog" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new SeedCatalogLoader<FlowerEntry>();
				loader.Load(m_flowerCatalogue, json);
				
				// Scoring uses the converter, which Load builds before this loader. Entries whose
				// score arrived non-zero from the manifest keep it.
				CalcFlowerFinalScores(ref m_flowerCatalogue, m_economyConverter);
			}
		}
		
		private static void LoadBoundariesCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "boundaries_catalog" });
				var json = TinyJSON.JSON.Dump(configDict);
	
				var loader = new BoundariesCatalogLoader<BoundaryEntry>();
				loader.Load(m_boundariesCatalog, json);				
			}
		}

		private static void LoadMapEntityCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "mapentity_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);
	
				var loader = new MapEntityCatalogLoader<MapEntityEntry>();
				loader.Load(m_mapEntityCatalog, json);				
			}
		}

		private static void LoadToolCatalog()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "tool_ctlg" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new ToolCatalogLoader<ToolEntry>();

				loader.Load(m_toolCatalog, json);				
				
				// Each tool's sell value: its score is manipulated under the "tools" key,
				// converted from points to coins and rounded up, so 12.1 coins becomes 13. This
				// replaces whatever SellVal the loader set.
				foreach (ToolEntry entry in m_toolCatalog.Values)
				{
					float manipulatedPoints = m_economyConverter.ManipulatePoints("tools", entry.Score);
					entry.SellVal = UnityEngine.Mathf.CeilToInt(m_economyConverter.PointsToValue(Coins, manipulatedPoints));
				}
			}			
		}
		
		private static void LoadOrderConfigs()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "order_configs" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new OrderConfigsLoader();
				m_orderConfigs = loader.CreateConfigsFromJson(json);
			}
		}
		private static void LoadGachaConfigs()
		{
		    Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "gacha_configs" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new VanityGachaConfigsLoader();
				m_gachaConfigs = loader.CreateConfigsFromJson(json);
			}
		}
		
		private static void LoadPlayerConfigs()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "player_configs" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new PlayerConfigsLoader();
				m_playerConfigs = loader.Load(json);
			}
		}
		
		/// <summary>
		/// Reads from a local text asset when UseLocalDisplayStandCatalog is set, otherwise from
		/// the manifest. On the local path the asset must exist, because its text is read directly.
		/// </summary>
		private static void LoadDisplayStandCatalog()
        {
        	Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				string json;
				if (UseLocalDisplayStandCatalog)
				{
					if (AllowDebug)
					{
						Debug.LogWarning("Loading Display Stand Catalog from local file instead of server.");
					}
					
					TextAsset catalogAsset = Resources.Load<TextAsset>("Data/Beldabex/FlowerShop/stand_ctlg");
					json = catalogAsset.text;
				}
				else
				{
					var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "stand_ctlg" });
					json = TinyJSON.JSON.Dump(configDict);
				}	  
	
				var loader = new DisplayStandCatalogLoader();
				loader.Load(m_displayStandCatalog, json);
				
				// Costs are derived right after parsing, so every stand carries its coin and gem
				// costs from the moment the catalog is filled.
				CalcDisplayStandScores(ref m_displayStandCatalog, m_economyConverter);
        	}
        }

        /// <summary>
        /// Makes the same local-or-manifest choice as the display stand loader; afterwards each
        /// type gets its prep time score and upgrade costs.
        /// </summary>
        private static void LoadArrangementTypeCatalog()
		{
        	Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				string json;
				if (UseLocalArrangementTypeCatalog)
				{
					if (AllowDebug)
					{
						Debug.LogWarning("Loading Arrangement Type Catalog from local file instead of server.");
					}

					TextAsset catalogAsset = Resources.Load<TextAsset>("Data/Beldabex/FlowerShop/arrangement_ctlg");
					json = catalogAsset.text;
				}
				else
				{
					var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "arrangement_ctlg" });
					json = TinyJSON.JSON.Dump(configDict);
				}

				var loader = new ArrangementTypeCatalogLoader();
				loader.Load(m_arrangementTypeCatalog, json);

				// Prep time scores and upgrade costs are derived right after parsing.
				CalcArrangementTypeScores(ref m_arrangementTypeCatalog, m_economyConverter);
			}
		}

        /// <summary>
        /// Base and gift decor share DecorCatalogLoader and CalcDecorScores. They differ only in
        /// the manifest key, the local asset and the target catalog.
        /// </summary>
        private static void LoadDecorBaseCatalog()
        {
        	Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
        	if (manifest.hasManifest)
        	{
				string json;
				if (UseLocalDecorBaseCatalog)
				{
					if (AllowDebug)
					{
						Debug.LogWarning("Loading Decor Base Catalog from local file instead of server.");
					}
	        		
	        		TextAsset catalogAsset = Resources.Load<TextAsset>("Data/Beldabex/FlowerShop/decor_base_ctlg");
	        		json = catalogAsset.text;
				}
	        	else
	        	{
					var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "decor_base_ctlg" });
					json = TinyJSON.JSON.Dump(configDict);
				}
			
				var loader = new DecorCatalogLoader();
				loader.Load(m_decorBaseCatalog, json);
				
				// Shipping scores, costs and rewards are filled right after parsing.
				CalcDecorScores(ref m_decorBaseCatalog, m_economyConverter);
			}		
        }

    	private static void LoadDecorGiftCatalog()
        {
        	Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
        	if (manifest.hasManifest)
        	{
				string json;
				if (UseLocalDecorGiftCatalog)
				{
					if (AllowDebug)
					{
						Debug.LogWarning("Loading Decor Gift Catalog from local file instead of server.");
					}
	        		
	        		TextAsset catalogAsset = Resources.Load<TextAsset>("Data/Beldabex/FlowerShop/decor_gift_ctlg");
	        		json = catalogAsset.text;
				}
	        	else
	        	{
					var configDict = manifest.GetValue<List<System.Object>>(null, new string[] { "decor_gift_ctlg" });
					json = TinyJSON.JSON.Dump(configDict);
				}
			
				var loader = new DecorCatalogLoader();
				loader.Load(m_decorGiftCatalog, json);
				
				CalcDecorScores(ref m_decorGiftCatalog, m_economyConverter);
			}	
        }
        
		private static void LoadFlowerShopConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "flowershop_config" });
				var json = TinyJSON.JSON.Dump(configDict);
				var loader = new FlowerShopConfigLoader();
				m_flowerShopConfig = loader.CreateConfigFromJson(json);
			}
		}

		private static void LoadDecorConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "decor_config" });
				// Unlike most loaders, this one checks for a missing key; without it,
				// m_decorConfig keeps its previous value.
				if (configDict != null) {
					var json = TinyJSON.JSON.Dump(configDict);
					var loader = new DecorConfigLoader();
					m_decorConfig = loader.CreateConfigFromJson(json);
				}
			}
		}

		private static void LoadGestureConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "gesture_config" });
				// A missing key gives a default GestureConfig, so once a manifest is present
				// GestureConfig is not null afterwards.
				if (configDict != null) {
					var json = TinyJSON.JSON.Dump(configDict);
					var loader = new GestureConfigLoader();
					m_gestureConfig = loader.CreateConfigFromJson(json);
				}else{
					m_gestureConfig = new GestureConfig();
				}
			}
		}

		private static void LoadToolConfigs()
        {
            Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
            if (manifest.hasManifest)
            {
                var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "tool_configs" });
                var json = TinyJSON.JSON.Dump(configDict);
                var loader = new ToolConfigsLoader();
                m_toolConfigs = loader.CreateConfigFromJson(json);
            }
        }

		private static void LoadTooltipConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "tooltip_config" });
				var json = TinyJSON.JSON.Dump(configDict);
				var loader = new TooltipConfigLoader();
				m_tooltipConfig = loader.CreateConfigFromJson(json);
			}
		}

        private static void LoadPrestigeLeagueConfig()
        {
            Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
            if (manifest.hasManifest)
            {
                var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "league_configs" });
                var json = TinyJSON.JSON.Dump(configDict);
                var loader = new PrestigeLeagueConfigLoader();
                m_prestigeLeagueConfigs = loader.CreateConfigFromJson(json);
            }
        }

		private static void LoadStoreData()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "store" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new StoreDataLoader();
				m_storeConfigs = loader.CreateConfigFromJson(json);				
			}
		}

		private static void LoadTutorialConfig()
		{
			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { "tutorial_config" });
				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new TutorialConfigLoader();
				m_tutorialConfig = loader.CreateConfigFromJSON(json);				
			}
		}

		/// <summary>
		/// Runs only when a TutorialManager already exists and the manifest has a tutorial key; the
		/// data then goes to that manager through BeldabexTutorialLoader.
		/// </summary>
		private static void LoadTutorials()
		{
			if(Alvotia.Tutorials.TutorialManager.Instance == null)
			{
				return;
			}

			Jalnodor.Libraries.Magic.Manifest manifest = Jalnodor.Libraries.Magic.Manifest.Instance;
			if (manifest.hasManifest)
			{
				var configDict = manifest.GetValue<Dictionary<string, System.Object>>(null, new string[] { k_tutorial });
				if (configDict == null)
				{
					return;
				}

				var json = TinyJSON.JSON.Dump(configDict);

				var loader = new BeldabexTutorialLoader();
				Alvotia.Tutorials.TutorialManager.Instance.Load(loader, json);					
			}
		}

		// This method doesn't really belong in this class, especially since it takes a catalog argument. Maybe refactor
		// it into the appropriate Entry class somehow. MakeScoredEntry() was once designed to do the conversion
		// from minutes to economy scores, but later that method was removed because the value needs to be passed
		// through a manipulator function (decayed).

		// NEW METHOD - Same as previous CalcFlowerFinalScores() except no fractional value is used to calc
		// points. Instead logarithmic decay is used for flower time.
        public static void CalcFlowerFinalScores(ref WELRIVEX.Catalog<FlowerEntry> catalog, Alvotia.Economy.EconomyConverter converter)
        {
            // Scores every flower in place through CalcFlowerFinalScore. When an entry has a
            // positive recipe cost score, that score is scaled by the recipe cost multiplier
            // ratio, rounded up, and converted into RecipeCost in the entry's own recipe currency.
            // The recipe step reads the static EconomyConverter, which Load sets before this runs.
            var it = catalog.GetEnumerator();
            while (it.MoveNext())
			{
				var entry = it.Current.Value;
				entry.Score = CalcFlowerFinalScore(entry, catalog, converter);
				if (entry.RecipeCostScore > 0)
				{
					// A score of 10 with a multiplier of 1.25 becomes ceil(12.5) = 13.
					entry.RecipeCostScore = UnityEngine.Mathf.CeilToInt(EconomyConverter.GetEconomyRatio(RecipeCostMultiplier) * entry.RecipeCostScore);
					// Max(1, …) keeps a recipe with a positive score from converting to a cost of
					// 0.
					entry.RecipeCost = UnityEngine.Mathf.Max(1, UnityEngine.Mathf.CeilToInt(EconomyConverter.PointsToValue(entry.RecipeCostType, entry.RecipeCostScore)));
				}
				if (AllowDebug)
				{
					Debug.Log(entry.ToString());
				}
				
			}
        }

        // OLD METHOD - Don't use!!!

		// Additional notes:
		// The intent of this method was also to return the cost to the player.
		// If we simply don't support planting direct flowers, which we don't
		// should, and movements no longer require that they have an input, then
		// we can move towards a design simular to how we implemented planters (which also relied on the FlowerEntry.
		// This method and everything that uses "FinalScore" can and should be replaced with new methods using
		// a scaled fractional value for flower time score. Any flower time that supports direct planting should be
		// handled in the orderboard. PS: This was done
		[Obsolete]
        public static int CalcFlowerFinalScore_OLD(FlowerEntry entry, WELRIVEX.Catalog<FlowerEntry> entries, Alvotia.Economy.EconomyConverter converter)
        {
        	// Differs from CalcFlowerFinalScore in three ways. Growth time goes straight from Time
        	// to points with no decay, parent scores are added without their ratio, and a base
        	// flower's cultivation cost is derived from its own score through FlowerTimeCoinRatio.
        	float finalScore = 0f;
            if (entry != null)
            {
            	finalScore = entry.Score;
	            if (finalScore == 0)
	            {
					finalScore = converter.ValueToPoints(BeldabexResources.Time, entry.GrowthTime);
					var numCompiles = entry.SpliceData.Count;
					if (numCompiles > 0)
					{
						for (int i = 0; i < numCompiles; i++)
						{
							var baseEntry = entries[entry.SpliceData[i].m_flowerID];
							if (baseEntry != null)
							{
								//I don't find it necessary to consider the ratio here (yet), since they
								//always come in 1/2's.
								var baseScore = baseEntry.Score;
								finalScore += (baseScore > 0 ? baseScore : CalcFlowerFinalScore(baseEntry, entries, converter));
							}
						}
					}
					else
					{
						//CalcFlowerFinalScore uses coin value for cultivation cost, instead of scored value
						float cultivationScore = converter.PointsToValue(FlowerTimeCoinRatio, finalScore);
						entry.CultivationCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, cultivationScore), System.MidpointRounding.AwayFromZero); 
						//Update the cost of the finalScore calculation, since the backup method accounts for this
						//as a final score cost, instead of adding it to the cost property
						finalScore += cultivationScore;
					}
				}
	        }
	        return (int)System.Math.Round(finalScore, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns the entry's stored score, rounded half away from zero, unless that score is 0.
        /// In that case it builds a score from the decayed growth-time score plus one of two parts:
        /// each parent's score times its splice ratio, or, for a flower with no parents, its
        /// cultivation cost score. A parent without a score is scored recursively, but that result
        /// is not stored on the parent. A null entry gives 0.
        /// </summary>
        public static int CalcFlowerFinalScore(FlowerEntry entry, WELRIVEX.Catalog<FlowerEntry> entries, Alvotia.Economy.EconomyConverter converter)
		{
			float finalScore = 0;
            if (entry != null)
            {
            	finalScore = entry.Score;
	            if (finalScore == 0)
	            {
			        // Rounded on its own before parents are added, so a decayed score of 7.5
			        // contributes 8.
			        finalScore = (int)System.Math.Round(GetDecayedScore(entry.GrowthTime, k_depRatio_flowers, converter), System.MidpointRounding.AwayFromZero);

					var numCompiles = entry.SpliceData.Count;
					if (numCompiles > 0)
					{
						for (int i = 0; i < numCompiles; i++)
						{
							// A null parent lookup is skipped and adds nothing.
							var baseEntry = entries[entry.SpliceData[i].m_flowerID];
							if (baseEntry != null)
							{
								var baseScore = baseEntry.Score;
								baseScore = baseScore > 0 ? baseScore : CalcFlowerFinalScore(baseEntry, entries, converter);

								// The ratio is how many of that parent the splice takes, as the
								// flower purchase handler requires; a parent scored 20 with ratio
								// 2 adds 40.
								finalScore += baseScore * entry.SpliceData[i].m_ratio;
							}
						}
					}
					else
					{
						//CalcFlowerFinalScore uses coin value for cultivation cost, instead of scored value
						entry.CultivationCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, entry.CultivationCostScore), System.MidpointRounding.AwayFromZero);
						//Update the cost of the finalScore calculation, since the backup method accounts for this
						//as a final score cost, instead of adding it to the cost property
						finalScore += entry.CultivationCostScore;
					}

					// A zero result is only logged, and only when AllowDebug is on; the entry
					// still ends up with score 0.
					if (finalScore == 0 && AllowDebug)
					{
						Debug.LogWarning(string.Format("Calculated score for {0} returned zero.", entry.ID));
					}
				}
	        }

	        var roundedScore = System.Math.Round(finalScore, System.MidpointRounding.AwayFromZero);
	        return (int)roundedScore;
		}

		/// <summary>
		/// Prices each stand in place; the catalog's entries are modified, not replaced.
		/// </summary>
		public static void CalcDisplayStandScores(ref WELRIVEX.Catalog<DisplayStandEntry> catalog, Alvotia.Economy.EconomyConverter converter)
        {
            var it = catalog.GetEnumerator();
            while (it.MoveNext())
			{
				var entry = it.Current.Value;
				CalcDisplayStandScore (entry, converter);
			}
        }

        /// <summary>
        /// Sets one of CoinCost and GemCost and zeroes the other. Gems are used when CostType
        /// equals "gems" and coins for any other cost type. Each is converted from CostScore and
        /// rounded half away from zero, so 2.5 becomes 3.
        /// </summary>
        public static void CalcDisplayStandScore(DisplayStandEntry displayStandEntry, Alvotia.Economy.EconomyConverter converter)
        {
        	if (displayStandEntry.CostType.CompareTo(Gems) == 0)
        	{
        		displayStandEntry.CoinCost = 0;
				displayStandEntry.GemCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Gems, displayStandEntry.CostScore), System.MidpointRounding.AwayFromZero);
			}
			else
			{
				displayStandEntry.CoinCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, displayStandEntry.CostScore), System.MidpointRounding.AwayFromZero);
				displayStandEntry.GemCost = 0;
			}
        }

        public static void CalcArrangementTypeScores(ref WELRIVEX.Catalog<ArrangementTypeEntry> catalog, Alvotia.Economy.EconomyConverter converter)
        {
            var it = catalog.GetEnumerator();
            while (it.MoveNext())
			{
				var entry = it.Current.Value;
				CalcArrangementTypeScore (entry, converter);
			}
        }

        /// <summary>
        /// Prep time becomes a decayed score under the arrangement prep key, and each upgrade gets
        /// the same coin-or-gem split as a display stand.
        /// </summary>
        public static void CalcArrangementTypeScore(ArrangementTypeEntry arrangementTypeEntry, Alvotia.Economy.EconomyConverter converter)
        {
        	arrangementTypeEntry.PrepTimeScore = (int)System.Math.Round(GetDecayedScore(arrangementTypeEntry.PrepTime, k_depRatio_arrangementPrep, converter), System.MidpointRounding.AwayFromZero);

        	// Upgrades is walked by index, and each element is written in place; an empty array
        	// leaves only the prep score set.
        	for (int i = 0; i < arrangementTypeEntry.Upgrades.Length; i++)
        	{
	        	if (arrangementTypeEntry.Upgrades[i].CostType.CompareTo(Gems) == 0)
	        	{
	        		arrangementTypeEntry.Upgrades[i].CoinCost = 0;
					arrangementTypeEntry.Upgrades[i].GemCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Gems, arrangementTypeEntry.Upgrades[i].CostScore), System.MidpointRounding.AwayFromZero);
				}
				else
				{
					arrangementTypeEntry.Upgrades[i].CoinCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, arrangementTypeEntry.Upgrades[i].CostScore), System.MidpointRounding.AwayFromZero);
					arrangementTypeEntry.Upgrades[i].GemCost = 0;
				}
			}
        }

        public static void CalcDecorScores(ref WELRIVEX.Catalog<DecorEntry> catalog, Alvotia.Economy.EconomyConverter converter)
        {
            var it = catalog.GetEnumerator();
            while (it.MoveNext())
			{
				var entry = it.Current.Value;
				CalcDecorScore (entry, converter);
			}
        }

        /// <summary>
        /// Derives three things from the entry: its shipping score from ShippingTime, a coin or gem
        /// cost split as for display stands, and a reward from Score. The reward is paid in exactly
        /// one of prestige, experience or coins, with coins as the default for any other
        /// RewardType.
        /// </summary>
        public static void CalcDecorScore(DecorEntry decorEntry, Alvotia.Economy.EconomyConverter converter)
        {
        	decorEntry.ShippingScore = (int)System.Math.Round(GetDecayedScore(decorEntry.ShippingTime, k_depRatio_decor, converter), System.MidpointRounding.AwayFromZero);

        	if (decorEntry.CostType.CompareTo(Gems) == 0)
        	{
        		decorEntry.CoinCost = 0;
				decorEntry.GemCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Gems, decorEntry.CostScore), System.MidpointRounding.AwayFromZero);
			}
			else
			{
				decorEntry.CoinCost = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, decorEntry.CostScore), System.MidpointRounding.AwayFromZero);
				decorEntry.GemCost = 0;
			}

			// A RewardType of "xp", for instance, fails this test and takes the next branch, which
			// converts Score through the Experience key and zeroes the coin and prestige rewards.
			if (decorEntry.RewardType.CompareTo(Prestige) == 0)
        	{
        		decorEntry.CoinReward = 0;
        		decorEntry.ExperienceReward = 0;
				decorEntry.PrestigeReward = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Prestige, decorEntry.Score), System.MidpointRounding.AwayFromZero);
			}
			else if (decorEntry.RewardType.CompareTo(Experience) == 0)
			{
				decorEntry.CoinReward = 0;
				decorEntry.ExperienceReward = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Experience, decorEntry.Score), System.MidpointRounding.AwayFromZero);
				decorEntry.PrestigeReward = 0;
			}
			else
			{
				decorEntry.CoinReward = (int)System.Math.Round(converter.PointsToValue(BeldabexResources.Coins, decorEntry.Score), System.MidpointRounding.AwayFromZero);
				decorEntry.ExperienceReward = 0;
				decorEntry.PrestigeReward = 0;
			}
			
			if (AllowDebug)
			{
				Debug.Log("Decor item " + decorEntry.ID + 
					", Score=" + decorEntry.Score +
					", GemCost=" + decorEntry.GemCost +
					", CoinCost=" + decorEntry.CoinCost +
					", PrestigeReward=" + decorEntry.PrestigeReward +
					", ExperienceReward=" + decorEntry.ExperienceReward +
					", CoinReward=" + decorEntry.CoinReward);
			}
        }
        #endregion
    }
}
