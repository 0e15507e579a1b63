/*
 * Turns gameplay happenings into analytics events for Unity Analytics, the Magic AnalyticsAPI and,
 * for confirmed purchases, Facebook. Most public Log methods follow one fixed sequence. They write
 * a debug line, then return unless their category bit is set in m_activeAnalytics. Otherwise they
 * rebuild the shared parameter dictionary through InitCoreEventData, add their own keys with
 * AddEventParameter, set category1 on the shared MagicEventData and pass both to LogCustomEvent.
 * LogCustomEvent checks each service against the server whitelist and, for Magic, flattens the
 * parameter values into a string array under a shortened event name. The dictionary and Magic
 * payload are single shared instances, so InitCoreEventData must run before any parameter of an
 * event is added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using System.Text;
using Alvotia.Inventory;
using Facebook.Unity;

namespace Beldabex
{
	/// <summary>
	/// Reached through Alvotia.Singleton as one instance. Per-event state lives in instance fields
	/// that every Log method reuses, while the version string, the category shortname table and the
	/// event count map are static and shared by any instance. Calls are expected one at a time,
	/// since each event overwrites the same dictionary and Magic payload.
	/// </summary>
	public class BeldabexAnalytics : Alvotia.Singleton<BeldabexAnalytics>
	{
		// ##############################
		// SECTION: Magic Analytics 
		// Wrapper used to contain some magic analytics related info to be used by BeldabexAnalytics / Magic SDK.
		public class MagicEventData 
		{
			/// <summary>
			/// Overwritten by LogCustomEvent with the shortened event name just before sending, so
			/// a value set by a caller does not survive.
			/// </summary>
			public string 		m_eventName = string.Empty; 
			/// <summary>
			/// The Log methods in this class set only category1, from GetCatagory1Shortname.
			/// Categories 2 and 3 and m_value stay empty after Reset unless a caller fills them.
			/// </summary>
			public string 		m_catagory1 = string.Empty; 
			public string 		m_catagory2 = string.Empty;
			public string 		m_catagory3 = string.Empty;
			public string 		m_value = string.Empty;
			/// <summary>
			/// LogCustomEvent appends one string per event parameter value. Reset must empty the
			/// list between events, or values from earlier events would be sent again alongside the
			/// new ones. The initial capacity of ten covers the five core values plus the five or
			/// six event-specific ones.
			/// </summary>
			public List<string>	m_params = new List<string>(10);			// This list is converted to a string[] when it is passed to AnalyticsAPI.SendAnalyticsEvent.
		
			public MagicEventData()
			{
			}

			/// <summary>
			/// Returns every field to empty so the one shared instance can carry the next event. A
			/// null parameter list is replaced rather than cleared, so later Add calls and the
			/// ToArray in LogCustomEvent have a list to work on.
			/// </summary>
			public void Reset()
			{
				m_eventName = string.Empty; 
				m_catagory1 = string.Empty; 
				m_catagory2 = string.Empty;
				m_catagory3 = string.Empty;
				m_value = string.Empty;

				if( m_params == null )
					m_params = new List<string>();
				else
					m_params.Clear();
			}
		} //end MagicEventData class

		// Failed to get this code to see this enum in another assembly.  Visibility rules.
		[System.Flags]
		protected enum ActiveAnalytics {
			/// <summary>
			/// Each member is a distinct single bit, bits 0 through 17. Several categories can
			/// therefore be combined in m_activeAnalytics and tested one at a time with a bitwise
			/// AND.
			/// </summary>
			Obstacles	= (1 << 0),
			/// <summary>
			/// Gates the largest group of events: arrangements, the decor shop, flower and
			/// arrangement purchases, shipment and arrangement speed-ups, all-stands-filled and
			/// screen captures.
			/// </summary>
			FlowerShop	= (1 << 1),
			Orderboard	= (1 << 2),
			/// <summary>
			/// Gates store entry and real-money purchase events.
			/// </summary>
			Store		= (1 << 3),
			/// <summary>
			/// Gates the gacha opened, token purchase and supplement purchase events.
			/// </summary>
			VanityGacha	= (1 << 4),
			/// <summary>
			/// Gates the general shop purchases. Its Magic shortname is the k_shop value rather
			/// than an abbreviation.
			/// </summary>
			Shop		= (1 << 5),
			/// <summary>
			/// Gates greenhouse open, sale, upgrade and full events.
			/// </summary>
			Greenhouse	= (1 << 6),
			Achievements= (1 << 7),
			WelcomeDialog=(1 << 8),
			/// <summary>
			/// Gates the rate-me closed and opt-in events. LogRateMeDlgEntered performs no check
			/// and sends nothing.
			/// </summary>
			RateMe		= (1 << 9),
			MissingResources=(1<<10),
			/// <summary>
			/// Gates the level-up event from LogPlayerLeveledUp.
			/// </summary>
			LevelUpDialog=(1<<11),
			Social		= (1 << 12),
			Tutorials	= (1 << 13),
			/// <summary>
			/// Gates only the flower speed-up event.
			/// </summary>
			Planting	= (1 << 14),
			Prestige	= (1 << 15),
			/// <summary>
			/// Gates the load-time and reward-earned events.
			/// </summary>
			GameCore	= (1 << 16),
			Recipe		= (1 << 17),
		}

		// V5 constants.  These will be deprecated when we move off of V5 to V8.
		// Param keys
		public const string k_overworld = "overworld";
		/// <summary>
		/// Value strings rather than dictionary keys. Within this class only k_shop (as the Shop
		/// shortname), k_arrangementOrder and k_flowerOrder are read.
		/// </summary>
		public const string k_generic = "generic";
		public const string k_sneakPeek = "sneak_peek";
		public const string k_orderArrived = "order_arrived";
		public const string k_tournamentRewards = "tournament_rewards";
		public const string k_tournamentLeaderboard = "tournament_leaderboard";
		public const string k_decorStorageUpgrade = "decor_storage_upgrade";
		public const string k_settings = "settings";
		public const string k_pushedRateMe = "pushed_rate_me";
		public const string k_missingResources = "missing_resources";
		public const string k_gemStand = "gem_stand";
		public const string k_planting = "planting";
		public const string k_obstacles = "obstacles";
		public const string k_vanityGacha = "vanity_gacha";
		public const string k_freemiumBar = "freemium_bar";
		public const string k_saleBanner = "sale_banner";
		public const string k_recipePurchaseDlg = "recipe_purchase_dlg";
		public const string k_shop = "shop";
		public const string k_decorShop = "decor_shop";
		public const string k_decorShopFull = "decor_shop_full";
		public const string k_decorShopUpgrade = "decor_shop_upgrade";
		public const string k_coinStore = "coin_store";
		public const string k_gemStore = "gem_store";
		public const string k_flowerShop = "flower_shop";
		public const string k_flowerShopOrder = "flower_shop_order";
		public const string k_flowerShopNotOrder = "flower_shop_not_order";
		public const string k_arrangementCreation = "arrangement_creation";
		public const string k_displayStandPurchase = "display_stand_purchase";
		public const string k_greenhouse = "greenhouse";
		public const string k_greenhouseFull = "greenhouseFull";
		public const string k_greenhouseUpgrade = "greenhouse_upgrade";
		public const string k_greenhouseStorage = "greenhouse_storage";
		public const string k_orderboard = "order_board";
		public const string k_flowerOrder = "flower_order";
		public const string k_arrangementOrder = "arrangement_order";
		public const string k_arrangementUpgrade = "arrangement_upgrade";
		public const string k_speedingFlower = "speeding_flower";
		public const string k_speedingPrep = "speeding_prep";
		public const string k_speedingShip = "speeding_ship";
		public const string k_speedingOrder = "speeding_order";
		public const string k_screenCaptureDialog = "screen_capture_dialog";
		public const string k_levelUpDialog = "level_up_dialog";
		public const string k_welcomeDialog = "welcome_dialog";
		public const string k_connectionErrorDialog = "connection_error_dialog";
		public const string k_purchaseRecipeDialog = "purchase_recipe_dialog";
		public const string k_rateMeDialog = "rate_me_dialog";
		public const string k_prestigeRewardsDialog = "prestige_rewards_dialog";
		public const string k_profileDialog = "player_profile_dialog";

		/// <summary>
		/// Parameter keys added by the Log methods. Unity and Facebook receive them with their
		/// values. The Magic path sends only the values, in enumeration order, so these names
		/// matter only to the services that get the dictionary.
		/// </summary>
		public const string k_param_dialog_choice = "dialog_choice";
		public const string k_param_level = "level";
		public const string k_param_loadTime = "loadTime";
		public const string k_param_totalTimePlayed = "total_time_played";
		public const string k_param_timeSinceLastLevelUp = "time_delta";
		public const string k_param_flowerOrdersCompleted = "flower_orders_delta";
		public const string k_param_arrangementOrdersCompleted = "arrangement_orders_delta";
		public const string k_param_personalArrangementsCompleted = "personal_arrangement_delta";
		public const string k_param_itemID = "item_id";
		public const string k_param_baseID = "base_id";
		public const string k_param_giftID = "gift_id";
		public const string k_param_wasForced = "was_forced";
		public const string k_param_wasOrder = "was_order";
		public const string k_param_score = "score";
		public const string k_param_coinsReward = "coins_reward";
		public const string k_param_experienceReward = "experience_reward";
		public const string k_param_prestigeReward = "prestige_reward";
		public const string k_param_prepTime = "prep_time";
		public const string k_param_adsWatched = "ads_watched";
		public const string k_param_origin = "origin";
		public const string k_param_orderDifficulty = "order_difficulty";
		public const string k_param_orderType = "order_type";
		public const string k_param_requestedFlwrCount = "requested_flower_count";
		public const string k_param_totalFlwrCount = "total_flower_count";
		public const string k_param_totalStands = "total_stands";
		public const string k_param_packageID = "package_id";
		public const string k_param_onSale = "sale";
		public const string k_param_sellValue = "item_sell_value";
		public const string k_param_cost = "cost";
		public const string k_param_costPCT = "cost_percentage";
		public const string k_param_tokens = "tokens_count";
		public const string k_param_gemsAmount = "gems_amount";
		public const string k_param_gemsUsed = "was_gems_used";
		public const string k_param_upgradeToolPercentage = "tools_percentage";
		public const string k_param_limit_percentage = "limit_percentage";
		public const string k_param_limit_max = "storage_limit_max";
		public const string k_param_tutorial_ver = "tutorial_version";
		public const string k_param_tutorial_id = "tutorial_id";
		public const string k_param_tutorial_step_id = "tutorial_step_id";
		public const string k_param_delta_time = "delta_time";
		public const string k_param_complete_time = "time_to_complete";
		public const string k_param_league_id = "league_id";
		public const string k_param_rank = "rank";
		public const string k_param_bracket = "bracket";

		/// <summary>
		/// Selects which of the three store purchase events LogPlayerPurchase sends. Only Confirmed
		/// also reports to Facebook and to the Magic purchase call.
		/// </summary>
		public enum PurchaseState { Confirmed, Cancelled, Failed }

		// Event keys
		public const string k_event_levelUp = "player_leveled_up";
		/// <summary>
		/// Event names go to Unity unchanged. Magic receives them shortened by GenerateShortName,
		/// for example order_board_entered becomes ord_boa_ent. This name has no underscore, so its
		/// Magic short name is just pla.
		/// </summary>
		public const string k_event_playerLoaded = "playerLoaded";
		public const string k_event_obstacleRemoved = "obstacles_removed";
		public const string k_event_shopOpened = "shop_opened";
		public const string k_event_shopSoftPurchase = "shop_soft_purchased";
		public const string k_event_shopSupplimentPurchase = "shop_suppliment_purchase";
		public const string k_event_shopHardPurchase = "shop_hard_purchased";
		public const string k_event_recipeSoftPurchase = "recipe_soft_purchased";
		public const string k_event_recipeSupplimentPurchase = "recipe_suppliment_purchase";
		public const string k_event_order_speed_up = "order_speed_up";
		public const string k_event_flower_speed_up = "flower_speed_up";
		public const string k_event_shipment_speed_up = "shipment_speed_up";
		public const string k_event_arrangement_speed_up = "arrangement_speed_up";
		public const string k_event_OrderboardEntered = "order_board_entered";
		public const string k_event_OrderboardOrderCompleted = "order_completed";
		public const string k_event_OrderboardOrderTrashed = "order_trashed";
		public const string k_event_rewardEarned = "resource_earned";
		public const string k_event_coinStoreEntered = "coins_store_entered";
		public const string k_event_coinStoreClosed = "coins_store_closed";
		public const string k_event_gemStoreEntered = "gems_store_entered";
		public const string k_event_gemStoreClosed = "gems_store_closed";
		public const string k_event_purchaseConfirmed = "store_purchase_confirmed";
		public const string k_event_purchaseCancelled = "store_purchase_cancelled";
		public const string k_event_purchaseFailed = "store_purchase_failed";
		public const string k_event_vanityGachaClosed = "vanity_gacha_closed";
		public const string k_event_vanityGachaOpened = "vanity_gacha_entered";
		public const string k_event_vanityTokenPurchase = "vanity_token_purchased";
		public const string k_event_vanitySupplimentPurchase = "vanity_suppliment_purchase";
		public const string k_event_greenhouseOpened = "greenhouse_opened";
		public const string k_event_greenhouseClosed = "greenhouse_closed";
		public const string k_event_greenhouseItemSold = "greenhouse_item_sold";
		public const string k_event_greenhouseUpgradeDlgEntered = "greenhouse_upgrade_entered";
		public const string k_event_greenhouseUpgradeConfirmed = "greenhouse_upgrade_confirmed";
		public const string k_event_greenhouseFullEntered = "greenhouse_full_entered";
		public const string k_event_missingResourcesEntered = "missing_resources_entered";
		public const string k_event_missingResourcesConfirmed = "missing_resources_confirmed";
		public const string k_event_rate_me_entered = "rate_me_entered";
		public const string k_event_rate_me_closed = "rate_me_closed";
		public const string k_event_opt_in_rate_me = "opt_in_rate_us";
		public const string k_event_flowerShopEntered = "flower_shop_entered";
		public const string k_event_arrangementCompleted = "arrangement_completed";
		public const string k_event_arrangementSold = "arrangement_sold";
		public const string k_event_allStandsFilled = "all_stands_filled";
		public const string k_event_decorShopEntered = "decor_shop_entered";
		public const string k_event_decorUpgradeEntered = "decor_shop_upgrade_entered";
		public const string k_event_decorUpgradeConfirmed = "decor_shop_upgrade_confirmed";
		public const string k_event_decorFullEntered = "decor_shop_full_entered";
		public const string k_event_decor_shop_soft_purchase = "decor_shop_soft_purchase";
		public const string k_event_decor_shop_suppliment_purchase = "decor_shop_suppliment_purchase";
		public const string k_event_decor_shop_hard_purchase = "decor_shop_hard_purchase";
		public const string k_event_flowerSoftPurchase = "flower_shop_soft_purchase";
		public const string k_event_flowerSupplimentPurchase = "flower_shop_suppliment_purchase";
		public const string k_event_flowerHardPurchase = "flower_shop_hard_purchase";
		public const string k_event_arrangementUpgradeEntered = "arrangement_upgrade_entered";
		public const string k_event_arrangementSoftPurchase = "arrangement_soft_purchased";
		public const string k_event_arrangementSupplimentPurchase = "arrangement_suppliment_purchased";
		public const string k_event_arrangement_pic_taken = "arrangement_pic_taken";
		public const string k_event_tutorial_began = "tutorial_started";
		public const string k_event_tutorial_step_complete = "tutorial_step_ended";
		public const string k_event_tutorial_complete = "tutorial_ended";
		public const string k_event_prestige_league_opened = "prestige_league_opened";
		public const string k_event_prestige_league_ended = "prestige_league_ended";

		/// <summary>
		/// Mask of enabled categories, set in the inspector. Start overwrites it in release builds
		/// and in debug builds with m_allowDebug off. Each Log method compares it against a single
		/// bit.
		/// </summary>
		[SerializeField, Alvotia.Utils.AlvotiaEnum, Tooltip("Specify which types of events should be sent.\nNOTE: Only applies to debug builds with Allow Debug = true. Release builds always log, debug builds with Allow Debug = false never log.")] private ActiveAnalytics	 	m_activeAnalytics;
		/// <summary>
		/// Also gates most console output in this class. The exceptions are the duplicate-key
		/// warning in AddEventParameter, which depends on Debug.isDebugBuild, and the
		/// missing-shortname error, which is logged in every build.
		/// </summary>
		[SerializeField, Tooltip("When selected, any request to send an analytic event be logged, even if it is not an Active Analytic. To log analytics calls without sending them, set Allow Debug to true and Active Analytics to Nothing.")] protected bool			m_allowDebug = true;
		/// <summary>
		/// Converted to a hex RGB string and used as a rich-text color tag around debug lines.
		/// </summary>
		[SerializeField] protected Color			m_debugLogColor = Color.magenta;

		// HACK: Prior to this bool being added, Unity was not subscribed to the whitelist and Magic was.  Setting this to true will make Facebook and Magic fallback on that behavior.
		private bool m_unityUsesWhitelist = true;
		/// <summary>
		/// Both flags keep these defaults until LogCustomEvent first sees non-null AnalyticsConfigs
		/// and replaces them with the server's managed-service settings. With the defaults, Unity
		/// sends only events that configs allow, and with no configs it sends none. Magic sends
		/// every event it receives data for.
		/// </summary>
		private bool m_magicUsesWhitelist = false;

		/// <summary>
		/// Reused by every Log method. InitCoreEventData empties the previous instance before
		/// assigning a new one, so a reference to an earlier event's dictionary held elsewhere ends
		/// up empty. LogPlayerPurchase casts this field to Dictionary, which holds because only
		/// Dictionary instances are assigned here.
		/// </summary>
		protected IDictionary<string, object> m_sharedParameterDictionary = new Dictionary<string, object>(10);
		/// <summary>
		/// Item IDs already reported by CheckArrangmentForAnalyticEventCall. It is created on first
		/// use and never cleared here, so each ID is reported at most once for the life of this
		/// instance.
		/// </summary>
		protected List<string> m_arrangementsSold;
		/// <summary>
		/// Single Magic payload reused across events. InitCoreEventData resets it, the Log method
		/// sets category1, and LogCustomEvent fills the name and parameter values.
		/// </summary>
		private MagicEventData m_sharedMagicEventData = new MagicEventData();

		/// <summary>
		/// Key for the build version, added to every event's core parameters.
		/// </summary>
		protected static string k_param_versionNumber = "version";
		/// <summary>
		/// Key under which the local player's playerID is sent with every event.
		/// </summary>
		protected static string k_param_v5_id = "v5_id";
		/// <summary>
		/// Maps each single category bit to the category1 text sent to Magic. All 18 enum members
		/// have an entry, so GetCatagory1Shortname falls back only for values that are not a single
		/// member, such as combined bits.
		/// </summary>
		protected static readonly Dictionary<ActiveAnalytics, string> k_catagory1Shortnames = new Dictionary<ActiveAnalytics, string>()
		{
			{ ActiveAnalytics.Obstacles, 		"obstcl" },
			{ ActiveAnalytics.FlowerShop, 		"flwrshp" },
			{ ActiveAnalytics.Orderboard, 		"ordrbrd" },
			{ ActiveAnalytics.Store,			"store" },
			{ ActiveAnalytics.VanityGacha,		"vgcha" },
			{ ActiveAnalytics.Shop,				k_shop },
			{ ActiveAnalytics.Greenhouse,		"grnhse" },
			{ ActiveAnalytics.Achievements,		"achv" },
			{ ActiveAnalytics.WelcomeDialog,	"wlcm" },
			{ ActiveAnalytics.RateMe,			"rate" },
			{ ActiveAnalytics.MissingResources,	"misrsrc" },
			{ ActiveAnalytics.LevelUpDialog,	"lvldlg" },
			{ ActiveAnalytics.Social,			"soc" },
			{ ActiveAnalytics.Tutorials,		"tutrl" },
			{ ActiveAnalytics.Planting,			"plnt" },
			{ ActiveAnalytics.Prestige,			"prstg" },
			{ ActiveAnalytics.GameCore,			"core" },
			{ ActiveAnalytics.Recipe,			"recpe" },
		};


		/// <summary>
		/// Static, so it is shared by any instance. It stays "0" until Start copies
		/// Application.version, so events logged before Start report version 0.
		/// </summary>
		protected static string m_versionNumber = "0";

		/// <summary>
		/// Lazily filled cache behind the LocalPlayer property.
		/// </summary>
		protected Player m_localPlayer;

		/// <summary>
		/// Becomes true once server analytics configs have been read. Until then LogCustomEvent
		/// retries the read on every call.
		/// </summary>
		private bool m_analyticConfigsSet;

		// Dictionary mapping unlimited event names to a count integer to track how many times the event has occured this session
		private static Dictionary<string, int> m_unlimitedEventCounts;

		/// <summary>
		/// Logs all events to the Unity console when Debug Mode is on, regardless if analytics are enabled or not. Use this flag to verify the data being passed to each LogEvent method.
		/// </summary>
		private void LogEvent(string logString)
		{
			// The output is prefixed with BeldabexAnalytics. and wrapped in a color tag. With the
			// default magenta this gives
			// <color=#FF00FF>BeldabexAnalytics.LogOptInRateMe()</color>.
			if (m_allowDebug)
			{
				var htmlColor = ColorUtility.ToHtmlStringRGB(m_debugLogColor);
				Debug.Log(string.Format("<color=#{0}>BeldabexAnalytics.{1}</color>", htmlColor, logString));
			}
		}

		/// <summary>
		/// LogEvent equivalent to string.Format().
		/// </summary>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		private void LogEventFormat(string logString, params object[] args)
		{
			// Checked here as well, so the string.Format work is skipped entirely when debug
			// output is off.
			if (m_allowDebug)
				LogEvent(string.Format(logString, args));
		}

		/// <summary>
		/// Enables analytics reporting for all analytic types.
		/// If a build is not set to Debug, it will always be enabled.
		/// </summary>
		public void EnableAnalytics()
		{
			// Casting int.MaxValue sets every bit below the sign bit. That covers all 18
			// categories and also bits that name no member.
			m_activeAnalytics = (ActiveAnalytics)int.MaxValue;
		}

		/// <summary>
		/// Enables analytics reporting for an enoun after authoring it as a string. Example usage: EnableAnalytic('Obstacles').
		/// An empty type enables all analytics.
		/// </summary>
		public void EnableAnalytics(string analyticsType)
		{
			// Null or empty means every category, mirroring DisableAnalytics(string).
			if (string.IsNullOrEmpty(analyticsType))
			{
				EnableAnalytics();
				return;
			}

			try
			{
				// Enum.Parse accepts a member name, a comma-separated list of names or a number,
				// so "Store, Shop" sets bits 8 and 32 together. The match is case-sensitive. An
				// unknown name such as "obstacles" throws, is caught below, and leaves the mask
				// unchanged.
				var analytic = (ActiveAnalytics)(int)Enum.Parse(typeof(ActiveAnalytics), analyticsType);
				m_activeAnalytics |= analytic;
			}
			catch (Exception ex)
			{
				// Parse errors are reported only when debug output is allowed. In release builds,
				// where Start turns m_allowDebug off, a bad name is ignored silently.
				if(m_allowDebug)
					Debug.LogError(ex.Message);
			}
		}

		/// <summary>
		/// Sets Active Analytics to Nothing.
		/// </summary>
		public void DisableAnalytics()
		{
			// Zero clears every bit, so each gated Log method returns right after its debug line.
			m_activeAnalytics = 0;
		}

		/// <summary>
		/// Disables analytics reporting for an enoun after authoring it as a string. Example usage: DisableAnalytic('Obstacles').
		/// An empty type disables all analytics.
		/// </summary>
		public void DisableAnalytics(string analyticsType)
		{
			if (string.IsNullOrEmpty(analyticsType))
			{
				DisableAnalytics();
				return;
			}

			try
			{
				var analytic = (ActiveAnalytics)(int)Enum.Parse(typeof(ActiveAnalytics), analyticsType);
				// ANDing with the complement clears only the parsed bits. For example, a mask of 9
				// (Obstacles and Store) with Store removed leaves 1.
				m_activeAnalytics &= ~analytic;
			}
			catch (Exception ex)
			{
				if (m_allowDebug)
					Debug.LogError(ex.Message);
			}
		}

		/// <summary>
		/// Cashes the local player, where m_localPlayer = PlayerManager.Instance.LocalPlayer
		/// </summary>
		public Player LocalPlayer
		{
			get 
			{
				// PlayerManager is asked again on every access while the cache is null. The first
				// non-null player is then kept for the life of this instance.
				if (m_localPlayer == null)
					m_localPlayer = PlayerManager.Instance.LocalPlayer;
				
				return m_localPlayer;
			}
		}

		/// <summary>
		/// Release builds force debug output off and every category on, whatever the inspector
		/// says. Debug builds with m_allowDebug off get every category off. Debug builds with it on
		/// keep the inspector mask as set.
		/// </summary>
		protected virtual void Start()
		{
			// If we are a release build, make sure we're always enabled
			if (!Debug.isDebugBuild)
			{
				m_allowDebug = false;
				EnableAnalytics();
			}
			else if(!m_allowDebug)
				DisableAnalytics();

			// The version is captured here, and events logged before Start carry the initial
			// value.
			m_versionNumber = Application.version;
		}

		/// <summary>
		/// Sends one event to Unity Analytics and, if magicEventData is given, to Magic. Each
		/// service is checked against the whitelist separately, so an event can reach one service
		/// and not the other.
		/// </summary>
		public virtual void LogCustomEvent(string customEventName, IDictionary<string, object> eventParameters, BeldabexAnalytics.MagicEventData magicEventData)
		{
			// Set whitelisting flags from server configs if we haven't already
			if (!m_analyticConfigsSet)
			{
				// Configs may not be loaded on early calls. The flags then keep their defaults,
				// and the read is attempted again on the next event.
				if (BeldabexResources.AnalyticsConfigs != null)
				{
					// Whether a service is managed decides whether it obeys the per-event
					// whitelist through ShouldLogEvent.
					m_unityUsesWhitelist = BeldabexResources.AnalyticsConfigs.IsManagedService(AnalyticsConfigs.AnalyticsServices.Unity);
					m_magicUsesWhitelist = BeldabexResources.AnalyticsConfigs.IsManagedService(AnalyticsConfigs.AnalyticsServices.Magic);
					m_analyticConfigsSet = true;
				}
			}

			// Handle Unity
			if (!m_unityUsesWhitelist || (BeldabexResources.AnalyticsConfigs != null && BeldabexResources.AnalyticsConfigs.ShouldLogEvent(customEventName)))
			{
				// Unity receives the full key/value dictionary, including the five core keys added
				// by InitCoreEventData.
				AnalyticsResult unityResult = Analytics.CustomEvent(customEventName, eventParameters);
				if (m_allowDebug)
					Debug.LogFormat("BeldabexAnalytics.LogCustomEvent: {0}", new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName(), unityResult);
			}
			else if (m_allowDebug)
				Debug.LogFormat("BeldabexAnalytics.LogCustomEvent: {0} was not whitelisted for Unity", customEventName);

			
			// Handle Magic
			if(magicEventData != null && (!m_magicUsesWhitelist || BeldabexResources.AnalyticsConfigs.ShouldLogEvent(customEventName)))
			{
				// Magic is skipped entirely when magicEventData is null. Otherwise each parameter
				// value is appended in the dictionary's enumeration order with its key dropped,
				// and null values become empty strings. Booleans therefore arrive as
				// "True"/"False" and floats in their ToString form.
				if(magicEventData.m_params != null)
				{
					foreach (var parameter in eventParameters)
						magicEventData.m_params.Add(parameter.Value == null ? string.Empty : parameter.Value.ToString());
				}

				// Overwrites any name already on the payload with the shortened form of the full
				// event name.
				magicEventData.m_eventName = GenerateShortName(customEventName);
				
				// Post event
				Jalnodor.Libraries.Magic.Analytics.AnalyticsAPI.Instance.SendAnalyticsEvent(
					magicEventData.m_eventName,
					magicEventData.m_catagory1,
					magicEventData.m_catagory2,
					magicEventData.m_catagory3,
					magicEventData.m_value,
					magicEventData.m_params != null ? magicEventData.m_params.ToArray() : new string[] { string.Empty });				// Note that the magic SDK takes a string array, and not a param list...
			}
			else if (m_allowDebug)
				Debug.LogFormat("BeldabexAnalytics.LogCustomEvent: {0} was not whitelisted for Magic", customEventName);
		}

		// Not doing the random names from old design.
		private StringBuilder m_shortNameBuilder = new StringBuilder();
		/// <summary>
		/// Splits on underscores, keeps up to three characters of each piece and rejoins them with
		/// underscores. For example, store_purchase_confirmed becomes sto_pur_con. A piece shorter
		/// than three characters is kept whole, so player_leveled_up gives pla_lev_up. All calls
		/// share one StringBuilder field, which is cleared first.
		/// </summary>
		private string GenerateShortName(string regularName)
		{
			m_shortNameBuilder.Clear();
			var nameSegments = regularName.Split('_');
			for (int i = 0, ni = nameSegments.Length; i < ni; ++i)
			{
				// Mathf.Min keeps Substring in range for short pieces, including empty pieces
				// produced by doubled underscores.
				var nameLength = Mathf.Min(nameSegments[i].Length, 3);			// grab first three chars if we can.
				m_shortNameBuilder.Append(nameSegments[i].Substring(0, nameLength));
				// The separator goes only between pieces, so no trailing underscore is added.
				if (i < ni - 1)
					m_shortNameBuilder.Append('_');
			}

			return m_shortNameBuilder.ToString();
		}

		/// <summary>
		/// The dictionary itself is never reassigned here. A null dictionary makes the call do
		/// nothing.
		/// </summary>
		private void AddEventParameter(ref IDictionary<string, object> eventParameters, string key, object value)
		{
			if (eventParameters != null)
			{
				if (eventParameters.ContainsKey(key))
				{

					// Duplicate keys are reported only in debug builds, regardless of
					// m_allowDebug. In every build the later value replaces the earlier one.
					if (Debug.isDebugBuild)
					{
						Debug.LogError("WARNING: The key \"" + key + "\"" + 
							" already exists with the value " + "\"" + eventParameters[key] + "\"" +
							".  Overriding it with the new value " + "\"" + value + "\"" + ".");
					}

					eventParameters[key] = value;

				}
				else
				{

					eventParameters.Add(key, value);

				}
			}
		}
	
		// A collection of parameters that should be added to every event for tracking. Must be called before the custom and shared params are set. Also resets the Magic Data reference object.
		public void InitCoreEventData(ref IDictionary<string, object> eventParameters)
		{
			// With no local player this returns without touching anything, so the dictionary and
			// Magic payload keep whatever the previous event left in them.
			Player localPlayer = LocalPlayer;
			if (localPlayer != null)
			{
				if (m_sharedMagicEventData != null) {
					m_sharedMagicEventData.Reset (); 
				}

				// The old dictionary is emptied before being replaced, so each event starts from
				// exactly the five core keys: version, level, gems, coins and v5_id.
				if (eventParameters != null)
					eventParameters.Clear();

				eventParameters = new Dictionary<string, object>(4);

				AddEventParameter(ref eventParameters, k_param_versionNumber, m_versionNumber);
				// The level is read from the player's experience at the moment of logging.
				AddEventParameter(ref eventParameters, k_param_level, localPlayer.Experience.Level);

				int resourceCount = 0;
				// The out value is sent whether or not the lookup succeeds. On failure it is
				// whatever TryGetCount assigns. The same variable is reused for coins.
				localPlayer.Resources.TryGetCount("gems", out resourceCount);
				AddEventParameter(ref eventParameters, "gems", resourceCount);

				localPlayer.Resources.TryGetCount("coins", out resourceCount);
				AddEventParameter(ref eventParameters, "coins", resourceCount);

				// Ties every event to the player under v5_id.
				AddEventParameter(ref eventParameters, k_param_v5_id, localPlayer.playerID);
			}
		}

		// Apps as Services needs to track the load time of the game as the main KPI.
		public virtual void LogGameLoaded(float loadTime)
		{
			// The debug line is written before the category check, so calls in disabled categories
			// still show in the console.
			LogEventFormat("LogGameLoaded(loadTime:{0})", loadTime);

			// Gated on GameCore. A clear bit means nothing is built or sent.
			if ((m_activeAnalytics & ActiveAnalytics.GameCore) != ActiveAnalytics.GameCore)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The load time is sent as the float received, with no unit conversion.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_loadTime, loadTime);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.GameCore);
			LogCustomEvent(k_event_playerLoaded, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// The M_0100_gardenobstaclequestionremove should use this call to track the use of gems for obstacle removal
		public virtual void LogObstacleRemoved(string itemID, int gemsUsed, int gemsAmount)
		{
			LogEventFormat("LogObstacleRemoved(itemID:{0}, gemsUsed:{1}, gemsAmount:{2})", itemID, gemsUsed, gemsAmount);

			if ((m_activeAnalytics & ActiveAnalytics.Obstacles) != ActiveAnalytics.Obstacles)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsUsed, gemsUsed);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Obstacles);
			LogCustomEvent(k_event_obstacleRemoved, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This is the common routine to be used for any time we award a resource.
		public virtual void LogRewardEarned(string origin, string resourceID, int amount)
		{
			LogEventFormat("LogRewardEarned(origin:{0}, resourceID:{1}, amount:{2})", origin, resourceID, amount);

			// Gated on the general GameCore bit rather than a per-resource category. Only origin
			// is added beyond the core keys.
			if( (m_activeAnalytics & ActiveAnalytics.GameCore) != ActiveAnalytics.GameCore)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.GameCore);
			LogCustomEvent(k_event_rewardEarned, m_sharedParameterDictionary, m_sharedMagicEventData);
		}


		// This should be sent when the flower shop scene is loaded.  Clouds at M_0020_gardenentryenter.
		public virtual void LogFlowerShopEntered()
		{
			// Sends only the core parameters, under the FlowerShop category.
			LogEvent("LogFlowerShopEntered()");

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_flowerShopEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Now would be the time that we are confident in completing the arrangement, this could be called when the preview is hit or when the sell is hit.
		public virtual void LogArrangementCompleted(string itemID, string baseID, string giftID, bool wasOrder, float score)
		{
			LogEventFormat("LogArrangementCompleted(itemID:{0}, baseID:{1}, giftID:{2}, wasOrder:{3}, score:{4})", itemID, baseID, giftID, wasOrder, score);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_baseID, baseID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_giftID, giftID);
			// Booleans go in here as 1 or 0, so Magic receives "1"/"0". LogStoreEntered and
			// LogPlayerPurchase add raw bools, which Magic receives as "True"/"False".
			AddEventParameter(ref m_sharedParameterDictionary, k_param_wasOrder, wasOrder ? 1 : 0);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_score, score);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangementCompleted, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// The Arrangement is now going to be added to inventory, so now is the time to say it has sold.
		protected virtual void LogArrangementSold(string itemID, float prepTime, int adsWatched, int gemsAmount, bool gemsUsed, float score)
		{
			// Reached from CheckArrangmentForAnalyticEventCall, which filters out item IDs already
			// reported. Like other gem flags in this file, gemsUsed is sent as 1 or 0.
			LogEventFormat("LogArrangementSold(itemID:{0}, prepTime:{1}, adsWatched:{2}, gemsAmount:{3}, gemsUsed:{4}, score:{5})", itemID, prepTime, adsWatched, gemsAmount, gemsUsed, score);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_prepTime, prepTime);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_adsWatched, adsWatched);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsUsed, gemsUsed ? 1 : 0);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_score, score);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangementSold, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// I don't see a way that a personal comes in here.  I only see arrangement orders from PlayGifted.
		public virtual void CheckArrangmentForAnalyticEventCall(string itemID, float prepTime, int adsWatched, int gemsAmount, bool gemsUsed, float score)
		{
			// The debug line is written even for repeat IDs that are filtered out below.
			LogEventFormat("CheckArrangmentForAnalyticEventCall(itemID:{0}, prepTime:{1}, adsWatched:{2}, gemsAmount:{3}, gemsUsed:{4}, score:{5})", itemID, prepTime, adsWatched, gemsAmount, gemsUsed, score);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			// Both branches send the event and then record the ID, so the first call and any call
			// with an unseen ID behave the same way. For example, IDs a, b, a send two events.
			if (m_arrangementsSold == null)
			{
				m_arrangementsSold = new List<string>();

				LogArrangementSold(itemID, prepTime, adsWatched, gemsAmount, gemsUsed, score);
				m_arrangementsSold.Add(itemID);
			}
			else if (!m_arrangementsSold.Contains(itemID))
			{
				LogArrangementSold(itemID, prepTime, adsWatched, gemsAmount, gemsUsed, score);
				m_arrangementsSold.Add(itemID);
			}
		}

		// The POP has requested that we track each time that all stands are filled.
		// This should just be tied to the local player in one way or another M0110_gardenstanddetailbackclosed.CompleteClicked
		public virtual void LogAllStandsFilled(int totalStands)
		{
			LogEventFormat("LogAllStandsFilled(totalStands:{0})", totalStands);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The stand count is passed through unchanged under total_stands.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_totalStands, totalStands);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_allStandsFilled, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// The opening of this scene M0210_decorstorage.UpdateFlowerCount should fire this call
		public virtual void LogDecorShopEntered()
		{
			LogEvent("LogDecorShopEntered()");

			// The decor shop has no category of its own and uses the FlowerShop bit and shortname.
			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decorShopEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This will occur when we open the upgrade dialog from the area with gems
		public virtual void LogDecorUpgradeDlgEntered(float limitPCT, string origin)
		{
			LogEventFormat("LogDecorUpgradeDlgEntered(limitPCT:{0}, origin:{1})", limitPCT, origin);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The limit percentage is passed through unscaled, followed by origin.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_percentage, limitPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decorUpgradeEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This would occur when a user upgrades the size of their decor storage
		public virtual void LogDecorUpgradeConfirmed(float decorUpgradeToolPCT, int gemsUsed, int gemsAmount, long maxStorage)
		{
			LogEventFormat("LogDecorUpgradeConfirmed(decorUpgradeToolPCT:{0}, gemsUsed:{1}, gemsAmount:{2}, maxStorage:{3})", decorUpgradeToolPCT, gemsUsed, gemsAmount, maxStorage);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Sends the tool percentage, both gem values and the new storage maximum. maxStorage
			// is a long, so Unity gets the long and Magic its string form.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_upgradeToolPercentage, decorUpgradeToolPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsUsed, gemsUsed);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);
			AddEventParameter(ref m_sharedParameterDictionary,k_param_limit_max, maxStorage);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decorUpgradeConfirmed, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This would occur when they get the Decor full notification
		public virtual void LogDecorStorageFullEntered(int storageMax)
		{
			LogEventFormat("LogDecorStorageFullEntered(storageMax:{0})", storageMax);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Uses the same storage_limit_max key as the upgrade event, here filled from an int.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_max, storageMax);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decorFullEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Log purchase from decor shop.
		public virtual void LogDecorSoftPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogDecorSoftPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			// All soft, supplement and hard purchase methods in this file share one pattern,
			// whether for decor, flowers, arrangements, the shop or recipes. Each sends item_id,
			// cost and cost_percentage. The supplement versions also add gems_amount. They differ
			// only in event name and category bit.
			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decor_shop_soft_purchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogDecorSupplimentPurchase(string itemID, int cost, float costPCT, int gemsAmount)
		{
			LogEventFormat("LogDecorSupplimentPurchase(itemID:{0}, cost:{1}, costPCT:{2}, gemsAmount:{3})", itemID, cost, costPCT, gemsAmount);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Adds the gem amount on top of the soft-purchase keys.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decor_shop_suppliment_purchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogDecorHardPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogDecorHardPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Uses the same keys as the soft purchase. Only the event name differs.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_decor_shop_hard_purchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogFlowerSoftPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogFlowerSoftPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			// Flower purchases are gated under FlowerShop, like the decor purchases above.
			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_flowerSoftPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogFlowerSupplimentPurchase(string itemID, int cost, float costPCT, int gemsAmount)
		{
			LogEventFormat("LogFlowerSupplimentPurchase(itemID:{0}, cost:{1}, costPCT:{2}, gemsAmount:{3})", itemID, cost, costPCT, gemsAmount);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Adds gems_amount after the three common purchase keys.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_flowerSupplimentPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogFlowerHardPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogFlowerHardPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Uses the same keys as the flower soft purchase, under the hard-purchase event name.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_flowerHardPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// A new (unknown) dialog is entered to upgrade the arrangement limit.
		public virtual void LogArrangementUpgradeDlgEntered(string origin)
		{
			LogEventFormat("LogArrangementUpgradeDlgEntered(origin:{0})", origin);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Only origin is added beyond the core keys.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangementUpgradeEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogArrangemenSoftPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogArrangemenSoftPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			// Arrangement purchases use the FlowerShop bit rather than a category of their own.
			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangementSoftPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogArrangementSupplimentPurchase(string itemID, int cost, float costPCT, int gemsAmount)
		{
			LogEventFormat("LogArrangementSupplimentPurchase(itemID:{0}, cost:{1}, costPCT:{2}, gemsAmount:{3})", itemID, cost, costPCT, gemsAmount);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Supplement form of the arrangement purchase, with gems_amount appended.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangementSupplimentPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogStoreEntered(string store, string origin, bool wasForced)
		{
			LogEventFormat("LogStoreEntered(store:{0}, origin:{1}, wasForced:{2})", store, origin, wasForced);

			// The store argument picks the event name and is not itself added as a parameter.
			if ((m_activeAnalytics & ActiveAnalytics.Store) != ActiveAnalytics.Store)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);
			// wasForced goes in as a raw bool, so Magic receives True or False.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_wasForced, wasForced);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Store);

			// Only "coins" and "gems" match, case-sensitively. Any other store string still
			// rebuilds the dictionary and resets the Magic payload, but sends nothing.
			switch (store)
			{
			case "coins":
				LogCustomEvent(k_event_coinStoreEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
				break;
			case "gems":
				LogCustomEvent(k_event_gemStoreEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
				break;
			}
		}

		public virtual void LogPlayerPurchase(string SKU, bool onSale, float cost, string packageID, double milliseconds, PurchaseState state)
		{
			LogEventFormat("LogPlayerPurchase(SKU:{0}, onSale:{1}, cost:{2}), state:{3})", SKU, onSale, cost, state);

			if ((m_activeAnalytics & ActiveAnalytics.Store) != ActiveAnalytics.Store)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The SKU is stored under item_id, alongside the package ID. onSale is added as a raw
			// bool.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, SKU);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_onSale, onSale);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_packageID, packageID);

			// Null-checked here, unlike the other Log methods, which set category1 directly.
			if (m_sharedMagicEventData != null)
				m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Store);

			switch (state)
			{
			case PurchaseState.Confirmed:
				// The custom event runs first. On the Magic path this means m_params already holds
				// the parameter values when SendPurchaseEvent reads them below.
				LogCustomEvent(k_event_purchaseConfirmed, m_sharedParameterDictionary, m_sharedMagicEventData);

				// Facebook receives the same dictionary, with cost as the amount and USD as the
				// currency code.
				FB.LogPurchase(cost, "USD", (Dictionary<string, object>)m_sharedParameterDictionary);

				// milliseconds is truncated to an int before conversion to a string, so 1534.9
				// becomes "1534".
				if (m_sharedMagicEventData != null)
					Jalnodor.Libraries.Magic.Analytics.AnalyticsAPI.Instance.SendPurchaseEvent(packageID, cost, ((int)milliseconds).ToString(), SKU, m_sharedMagicEventData.m_params.ToArray());
				break;
			// Cancelled and Failed send only their custom event.
			case PurchaseState.Cancelled:
				LogCustomEvent(k_event_purchaseCancelled, m_sharedParameterDictionary, m_sharedMagicEventData);
				break;
			case PurchaseState.Failed:
				LogCustomEvent(k_event_purchaseFailed, m_sharedParameterDictionary, m_sharedMagicEventData);
				break;
			}
		}

		// This should be called when the orderboard scene first loads but only the first time it is loaded.  We want to know there is an active player and this may not happen until PB.
		public virtual void LogOrderboardEntered()
		{
			LogEvent("LogOrderboardEntered()");

			if ((m_activeAnalytics & ActiveAnalytics.Orderboard) != ActiveAnalytics.Orderboard)
				return;

			// Sends only the core parameters, under the Orderboard category.
			InitCoreEventData(ref m_sharedParameterDictionary);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Orderboard);
			LogCustomEvent(k_event_OrderboardEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// When we end an order we call this
		public virtual void LogOrderboardOrderEnded(bool completed, int score, OrderData.Difficulty difficulty, bool argOrder, int uniqueFlwrCount, int totalFlwrAmt)
		{
			LogEventFormat("LogOrderboardOrderEnded(completed:{0}, score:{1}, difficulty:{2}, argOrder:{3}, uniqueFlwrCount:{4}, totalFlwrAmt:{5})", completed, score, difficulty, argOrder, uniqueFlwrCount, totalFlwrAmt);

			if ((m_activeAnalytics & ActiveAnalytics.Orderboard) != ActiveAnalytics.Orderboard)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_score, score);
			// Difficulty is sent as its enum name. The order type is arrangement_order or
			// flower_order, chosen by argOrder.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_orderDifficulty, difficulty.ToString());
			AddEventParameter(ref m_sharedParameterDictionary, k_param_orderType, argOrder ? k_arrangementOrder : k_flowerOrder);
			// uniqueFlwrCount is stored under requested_flower_count and totalFlwrAmt under
			// total_flower_count.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_requestedFlwrCount, uniqueFlwrCount);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_totalFlwrCount, totalFlwrAmt);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Orderboard);

			// Send separate events to keep funnels clean.
			if (completed)
				LogCustomEvent(k_event_OrderboardOrderCompleted, m_sharedParameterDictionary, m_sharedMagicEventData);
			else
				LogCustomEvent(k_event_OrderboardOrderTrashed, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Fire this when the vanity / avatar collection gacha is entered
		public virtual void LogVanityGachaOpened(int tokenCount)
		{
			LogEventFormat("LogVanityGachaOpened(tokenCount:{0})", tokenCount);

			if ((m_activeAnalytics & ActiveAnalytics.VanityGacha) != ActiveAnalytics.VanityGacha)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The token count goes under tokens_count.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tokens, tokenCount);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.VanityGacha);
			LogCustomEvent(k_event_vanityGachaOpened, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void TokenPurchase(string id, int cost, float costPCT)
		{
			LogEventFormat("TokenPurchase(id:{0}, cost:{1}, costPCT:{2})", id, cost, costPCT);

			// The name lacks the Log prefix, but the method follows the same gated pattern under
			// VanityGacha, with id sent as item_id.
			if ((m_activeAnalytics & ActiveAnalytics.VanityGacha) != ActiveAnalytics.VanityGacha)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, id);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.VanityGacha);
			LogCustomEvent(k_event_vanityTokenPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void SupplimentPurchase(string id, int cost, float costPCT, int gems)
		{
			LogEventFormat("SupplimentPurchase(id:{0}, cost:{1}, costPCT:{2}, gems:{3})", id, cost, costPCT, gems);

			if ((m_activeAnalytics & ActiveAnalytics.VanityGacha) != ActiveAnalytics.VanityGacha)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Gacha supplement purchase, with gems sent as gems_amount.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, id);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.VanityGacha);
			LogCustomEvent(k_event_vanitySupplimentPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Open of shop.  Happens on off of PB main menu button
		public virtual void LogShopOpened(bool wasForced)
		{
			// Writes only the debug line. There is no category check and no event.
			LogEventFormat("LogShopOpened(wasForced:{0}) was ignored", wasForced);
			// Shop Entered replaces this.
		}

		// This shop is the general shop pulled from the PB menu.
		public virtual void LogShopSoftPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogShopSoftPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			// Gated and categorized under Shop, whose Magic shortname is the k_shop value.
			if ((m_activeAnalytics & ActiveAnalytics.Shop) != ActiveAnalytics.Shop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Shop);
			LogCustomEvent(k_event_shopSoftPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogShopSupplimentPurchase(string itemID, int cost, float costPCT, int gems)
		{
			LogEventFormat("LogShopSupplimentPurchase(itemID:{0}, cost:{1}, costPCT:{2}, gems:{3})", itemID, cost, costPCT, gems);

			if ((m_activeAnalytics & ActiveAnalytics.Shop) != ActiveAnalytics.Shop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Shop supplement purchase, with gems appended as gems_amount.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Shop);
			LogCustomEvent(k_event_shopSupplimentPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogShopHardPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogShopHardPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			if ((m_activeAnalytics & ActiveAnalytics.Shop) != ActiveAnalytics.Shop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Same three keys as the shop soft purchase.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Shop);
			LogCustomEvent(k_event_shopHardPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogRecipeSoftPurchase(string itemID, int cost, float costPCT)
		{
			LogEventFormat("LogRecipeSoftPurchase(itemID:{0}, cost:{1}, costPCT:{2})", itemID, cost, costPCT);

			// Recipe purchases have their own Recipe bit, separate from Shop.
			if ((m_activeAnalytics & ActiveAnalytics.Recipe) != ActiveAnalytics.Recipe)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Recipe);
			LogCustomEvent(k_event_recipeSoftPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogRecipeSupplimentPurchase(string itemID, int cost, float costPCT, int gems)
		{
			LogEventFormat("LogRecipeSupplimentPurchase(itemID:{0}, cost:{1}, costPCT:{2}, gems:{3})", itemID, cost, costPCT, gems);

			if ((m_activeAnalytics & ActiveAnalytics.Recipe) != ActiveAnalytics.Recipe)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Recipe supplement purchase, with gems appended as gems_amount.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, itemID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_cost, cost);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Recipe);
			LogCustomEvent(k_event_recipeSupplimentPurchase, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Track when the greenhouse is entered.
		public virtual void LogGreenhouseOpened()
		{
			LogEvent("LogGreenhouseOpened()");

			if ((m_activeAnalytics & ActiveAnalytics.Greenhouse) != ActiveAnalytics.Greenhouse)
				return;

			// Sends only the core parameters, under the Greenhouse category.
			InitCoreEventData(ref m_sharedParameterDictionary);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Greenhouse);
			LogCustomEvent(k_event_greenhouseOpened, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// When an item is sold
		public virtual void LogGreenhouseItemSold(float capPCT, string id, int sellVal)
		{
			LogEventFormat("LogGreenhouseItemSold(capPCT:{0}, id:{1}, sellVal:{2})", capPCT, id, sellVal);

			if ((m_activeAnalytics & ActiveAnalytics.Greenhouse) != ActiveAnalytics.Greenhouse)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// capPCT goes under limit_percentage and the sell value under item_sell_value.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_percentage, capPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, id);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_sellValue, sellVal);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Greenhouse);
			LogCustomEvent(k_event_greenhouseItemSold, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This will occur when they hit the button to load an ad for the tools in the greenhouse.
		// This would be hit in the greenhouse
		public virtual void LogGreenhouseUpgradeDlgEntered(float pct, string origin)
		{
			LogEventFormat("LogGreenhouseUpgradeDlgEntered(pct:{0}, origin:{1})", pct, origin);

			if ((m_activeAnalytics & ActiveAnalytics.Greenhouse) != ActiveAnalytics.Greenhouse)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Shares the limit_percentage and origin keys with the decor upgrade dialog event. The
			// category distinguishes them.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_percentage, pct);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Greenhouse);
			LogCustomEvent(k_event_greenhouseUpgradeDlgEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This will occur when the "Upgrade" button is clicked in the App Center
		public virtual void LogGreenhouseUpgradeConfirmed(float upgradeToolPCT, int gemUsed, int gemsAmount, long maxStorage)
		{
			LogEventFormat("LogGreenhouseUpgradeConfirmed(upgradeToolPCT:{0}, gemUsed:{1}, gemsAmount:{2}, maxStorage:{3})", upgradeToolPCT, gemUsed, gemsAmount, maxStorage);

			if ((m_activeAnalytics & ActiveAnalytics.Greenhouse) != ActiveAnalytics.Greenhouse)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Same four keys as the decor upgrade confirmation. maxStorage is sent as a long.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_upgradeToolPercentage, upgradeToolPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsUsed, gemUsed);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gemsAmount);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_max, maxStorage);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Greenhouse);
			LogCustomEvent(k_event_greenhouseUpgradeConfirmed, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// When a user is prompted that they can't fit any more planting in their inventory.
		public virtual void LogGreenhouseFullEntered(int storageMax)
		{
			LogEventFormat("LogGreenhouseFullEntered(storageMax:{0})", storageMax);

			if ((m_activeAnalytics & ActiveAnalytics.Greenhouse) != ActiveAnalytics.Greenhouse)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The greenhouse capacity is sent under the same storage_limit_max key as the decor
			// storage events.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_limit_max, storageMax);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Greenhouse);
			LogCustomEvent(k_event_greenhouseFullEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// speeding the order up
		// Track when the player is speeding up their order.
		public virtual void LogSpeedUpOrder(float costPCT, int gems)
		{
			LogEventFormat("LogSpeedUpOrder(costPCT:{0}, gems:{1})", costPCT, gems);

			// Speed-up events are split across categories: orders under Orderboard, flowers under
			// Planting, and shipments and arrangements under FlowerShop.
			if ((m_activeAnalytics & ActiveAnalytics.Orderboard) != ActiveAnalytics.Orderboard)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Orderboard);
			LogCustomEvent(k_event_order_speed_up, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// speeding flower up
		// Track when the player is speeding up the flowers.
		public virtual void LogSpeedUpFlower(float costPCT, int gems)
		{
			LogEventFormat("LogSpeedUpFlower(costPCT:{0}, gems:{1})", costPCT, gems);

			// Gated on Planting, the only event using that bit.
			if ((m_activeAnalytics & ActiveAnalytics.Planting) != ActiveAnalytics.Planting)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Planting);
			LogCustomEvent(k_event_flower_speed_up, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// shipment speeding
		// speeding the shipment of a flower order
		public virtual void LogSpeedUpShipment(float costPCT, int gems)
		{
			LogEventFormat("LogSpeedUpShipment(costPCT:{0}, gems:{1})", costPCT, gems);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Sends the cost percentage and the gem count, under the FlowerShop category.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_shipment_speed_up, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// arrangement speeding
		// speeding an arrangement
		public virtual void LogSpeedUpArrangement(float costPCT, int gems)
		{
			LogEventFormat("LogSpeedUpArrangement(costPCT:{0}, gems:{1})", costPCT, gems);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Same keys as the shipment speed-up, under its own event name.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangement_speed_up, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This would happen upon the pop up appearing 
		public virtual void LogRateMeDlgEntered(string origin, bool wasForced)
		{
			// Writes only the debug line. There is no category check and no event.
			LogEventFormat("LogRateMeDlgEntered(origin:{0}, wasForced:{1}) was ignored", origin, wasForced);
		}

		// Track where they clicked when the rate me dialog was visible
		public virtual void LogRateMeDlgClosed(string closeChoice)
		{
			LogEventFormat("LogRateMeDlgClosed(closeChoice:{0})", closeChoice);

			if ((m_activeAnalytics & ActiveAnalytics.RateMe) != ActiveAnalytics.RateMe)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// closeChoice is passed through as free text under dialog_choice.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_dialog_choice, closeChoice);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.RateMe);
			LogCustomEvent(k_event_rate_me_closed, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This should be called when they choose to not be reminded about rate me.  This is implied that they really don't care to rate.
		public virtual void LogOptInRateMe()
		{
			LogEvent("LogOptInRateMe()");

			if ((m_activeAnalytics & ActiveAnalytics.RateMe) != ActiveAnalytics.RateMe)
				return;

			// Sends only the core parameters, under the RateMe category.
			InitCoreEventData(ref m_sharedParameterDictionary);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.RateMe);
			LogCustomEvent(k_event_opt_in_rate_me, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This should be called when the player wasn't able to fill an order because they are missing flowers or arrangements.  It happens when the missing flowers dialog is shown and seen.
		public virtual void LogMissingResourcesDlgEntered(string origin)
		{
			LogEventFormat("LogMissingResourcesDlgEntered(origin:{0})", origin);

			if ((m_activeAnalytics & ActiveAnalytics.MissingResources) != ActiveAnalytics.MissingResources)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// origin is the only added key.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.MissingResources);
			LogCustomEvent(k_event_missingResourcesEntered, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// This should be called when the player chooses the [FRESH FLOWERS] button in the missing resources dialog.  It doesn't matter if they agree to pay or not.
		public virtual void LogMissingResourcesDlgConfirmed(int gems, string origin, float costPCT)
		{
			LogEventFormat("LogMissingResourcesDlgConfirmed(gems:{0}, origin:{1}, costPCT:{2})", gems, origin, costPCT);

			if ((m_activeAnalytics & ActiveAnalytics.MissingResources) != ActiveAnalytics.MissingResources)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The gem amount, origin and cost percentage are sent together whether or not the
			// player pays.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_gemsAmount, gems);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_origin, origin);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_costPCT, costPCT);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.MissingResources);
			LogCustomEvent(k_event_missingResourcesConfirmed, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Heart of the design calls for this being tracked when a player levels up.
		public void LogPlayerLeveledUp(PlayerStats playerStats)
		{
			// Not virtual, unlike the other Log methods. The debug line reads playerStats before
			// any check, so playerStats must be non-null even when the category is disabled.
			LogEventFormat("LogPlayerLeveledUp(TotalTimePlayed:{0}, TimeSinceLastLevelUp:{1}, FlowerOrdersCompleted:{2}, ArrangementOrdersCompletedThisLevel:{3}, PersonalArrangementsCompletedThisLevel:{4})", playerStats.TotalTimePlayed, playerStats.TimeSinceLastLevelUp, playerStats.FlowerOrdersCompleted, playerStats.ArrangementOrdersCompletedThisLevel, playerStats.PersonalArrangementsCompletedThisLevel);
			
			// Gated on the LevelUpDialog bit.
			if ((m_activeAnalytics & ActiveAnalytics.LevelUpDialog) != ActiveAnalytics.LevelUpDialog)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// Both times are divided by 60 before sending, so 5400 becomes 90. The three order
			// counts go through unchanged.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_totalTimePlayed, playerStats.TotalTimePlayed / 60f);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_timeSinceLastLevelUp, playerStats.TimeSinceLastLevelUp / 60f);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_flowerOrdersCompleted, playerStats.FlowerOrdersCompleted);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_arrangementOrdersCompleted, playerStats.ArrangementOrdersCompletedThisLevel);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_personalArrangementsCompleted, playerStats.PersonalArrangementsCompletedThisLevel);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.LevelUpDialog);
			LogCustomEvent(k_event_levelUp, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		// Logs the beginning of the next in-game tutorial
		public virtual void LogTutorialBegan(string tutorialName)
		{
			LogEventFormat("LogTutorialBegan(tutorialName:{0})", tutorialName);

			if ((m_activeAnalytics & ActiveAnalytics.Tutorials) != ActiveAnalytics.Tutorials)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_id, tutorialName);
			// The version is read from the player's settings through PlayerManager directly rather
			// than the cached LocalPlayer property, with -1 passed as the fallback.
			int tutorialVer = PlayerManager.Instance.LocalPlayer.Settings.GetFlag(k_param_tutorial_ver, -1);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_ver, tutorialVer);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Tutorials);
			LogCustomEvent(k_event_tutorial_began, m_sharedParameterDictionary, m_sharedMagicEventData);
		}
		public virtual void LogTutorialStepComplete(string tutorialName, int stepIndex, TimeSpan stepTime)
		{
			LogEventFormat("LogTutorialStepComplete(tutorialName:{0}, stepIndex:{1}, stepTime:{2})", tutorialName, stepIndex, stepTime);

			if ((m_activeAnalytics & ActiveAnalytics.Tutorials) != ActiveAnalytics.Tutorials) 
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);
			
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_id, tutorialName);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_step_id, stepIndex);
			// TotalMinutes is fractional, so a 90-second step sends 1.5.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_complete_time, stepTime.TotalMinutes);
			int tutorialVer = PlayerManager.Instance.LocalPlayer.Settings.GetFlag(k_param_tutorial_ver, -1);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_ver, tutorialVer);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Tutorials);
			LogCustomEvent(k_event_tutorial_step_complete, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogTutorialComplete(string tutorialName, TimeSpan completionTime)
		{
			LogEventFormat("LogTutorialComplete(tutorialName:{0}, completionTime:{1})", tutorialName, completionTime);

			if ((m_activeAnalytics & ActiveAnalytics.Tutorials) != ActiveAnalytics.Tutorials) 
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_id, tutorialName);
			// The same time_to_complete key as the step event, here covering the whole tutorial in
			// fractional minutes.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_complete_time, completionTime.TotalMinutes);
			int tutorialVer = PlayerManager.Instance.LocalPlayer.Settings.GetFlag(k_param_tutorial_ver, -1);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_tutorial_ver, tutorialVer);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Tutorials);
			LogCustomEvent(k_event_tutorial_complete, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogPrestigeLeagueOpened(string leagueID, int rank)
		{
			LogEventFormat("LogPrestigeLeagueEntered(leagueID:{0}, rank:{1})", leagueID, rank);

			if ((m_activeAnalytics & ActiveAnalytics.Prestige) != ActiveAnalytics.Prestige)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The league ID and the current rank are added.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_league_id, leagueID);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_rank, rank);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Prestige);
			LogCustomEvent(k_event_prestige_league_opened, m_sharedParameterDictionary, m_sharedMagicEventData);
		}
		public virtual void LogPrestigeLeagueEnded(string leagueID, int prestige, string bracket, int arrangementOrdersCompleted, int personalArrangementsCompleted)
		{
			LogEventFormat("LogPrestigeLeagueEnded(leagueID:{0}, prestige:{1}, bracket:{2}, arrangementOrdersCompleted:{3}, personalArrangementsCompleted:{4})", leagueID, prestige, bracket, arrangementOrdersCompleted, personalArrangementsCompleted);

			if ((m_activeAnalytics & ActiveAnalytics.Prestige) != ActiveAnalytics.Prestige)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			AddEventParameter(ref m_sharedParameterDictionary, k_param_league_id, leagueID);
			// prestige goes under prestige_reward. The two arrangement counts reuse the keys of
			// the level-up event.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_prestigeReward, prestige);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_bracket, bracket);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_arrangementOrdersCompleted, arrangementOrdersCompleted);
			AddEventParameter(ref m_sharedParameterDictionary, k_param_personalArrangementsCompleted, personalArrangementsCompleted);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.Prestige);
			LogCustomEvent(k_event_prestige_league_ended, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		public virtual void LogArrangementScreenCaptured(string arrangementTypeId)
		{
			LogEventFormat("LogArrangementScreenCaptured(arrangementTypeId:{0})", arrangementTypeId);

			if ((m_activeAnalytics & ActiveAnalytics.FlowerShop) != ActiveAnalytics.FlowerShop)
				return;

			InitCoreEventData(ref m_sharedParameterDictionary);

			// The arrangement type ID is sent under item_id.
			AddEventParameter(ref m_sharedParameterDictionary, k_param_itemID, arrangementTypeId);

			m_sharedMagicEventData.m_catagory1 = GetCatagory1Shortname(ActiveAnalytics.FlowerShop);
			LogCustomEvent(k_event_arrangement_pic_taken, m_sharedParameterDictionary, m_sharedMagicEventData);
		}

		private void OnPlayerResourceInvChanged(string id, int count, GameObject origin, Inventory<ItemData> inventory)
		{
		}

		private void OnPlayerGreenhouseInvChanged(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory)
		{
		}

		protected string GetCatagory1Shortname(ActiveAnalytics analytic)
		{
			// Missing keys log an error in every build and fall back to the enum's own name. For
			// example, a combined Obstacles|Store value yields "Obstacles, Store".
			if (k_catagory1Shortnames.ContainsKey(analytic))
				return k_catagory1Shortnames[analytic];

			var analyticName = analytic.ToString();
			Debug.LogErrorFormat("Catagory 1 shortname does not exist for analytic \"{0}\". Using catagory 1 shortname \"{1}\"", analyticName, analyticName);
			return analyticName;
		}
	} //end BeldabexAnalytics class
} //end Beldabex namespace
