/*
 * Defines the "Store" resource catalog: a fixed set of 28 PNG textures, each registered at three
 * tiers labelled HD, SD and UD, for 84 static CatalogElement entries in all. Each entry gets its
 * resource name, its tier label and an asset path of the form Assets/Libraries/MAR/Textures/Asset
 * Bundles/Store/<tier>/<name>_<tier>.png. The entries are gathered into one static array, which
 * the overridden catalogs property hands to the ResourceCatalog base. The nested ResourceTypes
 * class holds the 28 bare names as string constants for lookups. The asset bundle name is fetched
 * from the MAR settings' bundle manifest on first use and cached. OnEnable publishes the object as
 * the static instance and then calls the LinkFallbacks hook, which does nothing here.
 */
using System;
using MAR.Catalogs;

/// <summary>
/// Marked serializable so the runtime serializer can persist the object's instance fields,
/// including those inherited from ResourceCatalog. The static members below are not serialized;
/// they are rebuilt when the type is initialized.
/// </summary>
[Serializable]
public class StoreCatalog : ResourceCatalog
{
	/// <summary>
	/// The catalog's identifier. catalogName returns it, and bundleName passes it to the bundle
	/// manifest, so renaming it changes which bundle is looked up.
	/// </summary>
	public const string NAME = "Store";

	/// <summary>
	/// Being const, the value is copied into any code compiled against it. That code keeps the old
	/// value until it is rebuilt, even if this line changes. The hasDownloadedContent override
	/// reads it, so this class always reports true.
	/// </summary>
	public const bool HAS_DOWNLOADED_CONTENT = true;

	/// <summary>
	/// Only OnEnable writes this. It stays null until some instance has been enabled, and the last
	/// one enabled replaces any earlier one.
	/// </summary>
	static StoreCatalog m_Instance;

	/// <summary>
	/// Parameterless and empty, so construction runs only the base constructor and the field
	/// initializers. Instance state is left to serialization or to OnEnable.
	/// </summary>
	public StoreCatalog()
	{
	}

	/// <summary>
	/// Read-only access to the object published by OnEnable. Callers get null if no StoreCatalog
	/// has been enabled yet, so they should check before use.
	/// </summary>
	public static StoreCatalog instance { get { return m_Instance; } }

	/// <summary>
	/// Virtual so a subclass can extend enabling. An override that does not call this version
	/// leaves instance unset and skips LinkFallbacks.
	/// </summary>
	protected virtual void OnEnable()
	{
		// Publishing happens before LinkFallbacks runs, so an override of that hook can already
		// reach the catalog through the static instance property.
		m_Instance = this;
		// Runs on every enable, not just the first, so an override must tolerate being called
		// again on the same object.
		LinkFallbacks ();
	}

	#region Mapped Variables
	
	//  Texture2D(HD)

	//  Package Bag

	public static CatalogElement Store_PackageBag_HD = new CatalogElement(true, "Store_PackageBag", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageBag_HD.png");

	//  Package Bag Coins

	public static CatalogElement Store_PackageBagCoins_HD = new CatalogElement(true, "Store_PackageBagCoins", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageBagCoins_HD.png");

	//  Package Bag Gems

	public static CatalogElement Store_PackageBagGems_HD = new CatalogElement(true, "Store_PackageBagGems", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageBagGems_HD.png");

	//  Package Chest

	public static CatalogElement Store_PackageChest_HD = new CatalogElement(true, "Store_PackageChest", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChest_HD.png");

	//  Package Chest Bag1

	public static CatalogElement Store_PackageChestBag1_HD = new CatalogElement(true, "Store_PackageChestBag1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestBag1_HD.png");

	//  Package Chest Bag2

	public static CatalogElement Store_PackageChestBag2_HD = new CatalogElement(true, "Store_PackageChestBag2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestBag2_HD.png");

	//  Package Chest Coins1

	public static CatalogElement Store_PackageChestCoins1_HD = new CatalogElement(true, "Store_PackageChestCoins1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestCoins1_HD.png");

	//  Package Chest Coins2

	public static CatalogElement Store_PackageChestCoins2_HD = new CatalogElement(true, "Store_PackageChestCoins2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestCoins2_HD.png");

	//  Package Chest Coins3

	public static CatalogElement Store_PackageChestCoins3_HD = new CatalogElement(true, "Store_PackageChestCoins3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestCoins3_HD.png");

	//  Package Chest Coins Pile

	public static CatalogElement Store_PackageChestCoinsPile_HD = new CatalogElement(true, "Store_PackageChestCoinsPile", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestCoinsPile_HD.png");

	//  Package Chest Gems 1

	public static CatalogElement Store_PackageChestGems1_HD = new CatalogElement(true, "Store_PackageChestGems1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestGems1_HD.png");

	//  Package Chest Gems 2

	public static CatalogElement Store_PackageChestGems2_HD = new CatalogElement(true, "Store_PackageChestGems2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestGems2_HD.png");

	//  Package Chest Gems 3

	public static CatalogElement Store_PackageChestGems3_HD = new CatalogElement(true, "Store_PackageChestGems3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestGems3_HD.png");

	//  Package Chest Gems Pile

	public static CatalogElement Store_PackageChestGemsPile_HD = new CatalogElement(true, "Store_PackageChestGemsPile", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestGemsPile_HD.png");

	//  Package Chest Shadow

	public static CatalogElement Store_PackageChestShadow_HD = new CatalogElement(true, "Store_PackageChestShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageChestShadow_HD.png");

	//  Package Handful Gems

	public static CatalogElement Store_PackageHandfulGems_HD = new CatalogElement(true, "Store_PackageHandfulGems", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageHandfulGems_HD.png");

	//  Package Key 1

	public static CatalogElement Store_PackageKey1_HD = new CatalogElement(true, "Store_PackageKey1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey1_HD.png");

	//  Package Key 2

	public static CatalogElement Store_PackageKey2_HD = new CatalogElement(true, "Store_PackageKey2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey2_HD.png");

	//  Package Key 3

	public static CatalogElement Store_PackageKey3_HD = new CatalogElement(true, "Store_PackageKey3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey3_HD.png");

	//  Package Key 4

	public static CatalogElement Store_PackageKey4_HD = new CatalogElement(true, "Store_PackageKey4", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey4_HD.png");

	//  Package Key 5

	public static CatalogElement Store_PackageKey5_HD = new CatalogElement(true, "Store_PackageKey5", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey5_HD.png");

	//  Package Key 6

	public static CatalogElement Store_PackageKey6_HD = new CatalogElement(true, "Store_PackageKey6", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageKey6_HD.png");

	//  Package Pile of Coins

	public static CatalogElement Store_PackagePileCoins_HD = new CatalogElement(true, "Store_PackagePileCoins", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackagePileCoins_HD.png");

	//  Package Pile of Gems

	public static CatalogElement Store_PackagePileGems_HD = new CatalogElement(true, "Store_PackagePileGems", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackagePileGems_HD.png");

	//  Package Pot

	public static CatalogElement Store_PackagePot_HD = new CatalogElement(true, "Store_PackagePot", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackagePot_HD.png");

	//  Package Pot Coins

	public static CatalogElement Store_PackagePotCoins_HD = new CatalogElement(true, "Store_PackagePotCoins", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackagePotCoins_HD.png");

	//  Package Pot Gems

	public static CatalogElement Store_PackagePotGems_HD = new CatalogElement(true, "Store_PackagePotGems", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackagePotGems_HD.png");

	//  Package Stack Coins

	public static CatalogElement Store_PackageStackCoins_HD = new CatalogElement(true, "Store_PackageStackCoins", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/HD/Store_PackageStackCoins_HD.png");

	//  Texture2D(SD)

	//  Package Bag

	public static CatalogElement Store_PackageBag_SD = new CatalogElement(true, "Store_PackageBag", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageBag_SD.png");

	//  Package Bag Coins

	public static CatalogElement Store_PackageBagCoins_SD = new CatalogElement(true, "Store_PackageBagCoins", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageBagCoins_SD.png");

	//  Package Bag Gems

	public static CatalogElement Store_PackageBagGems_SD = new CatalogElement(true, "Store_PackageBagGems", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageBagGems_SD.png");

	//  Package Chest

	public static CatalogElement Store_PackageChest_SD = new CatalogElement(true, "Store_PackageChest", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChest_SD.png");

	//  Package Chest Bag1

	public static CatalogElement Store_PackageChestBag1_SD = new CatalogElement(true, "Store_PackageChestBag1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestBag1_SD.png");

	//  Package Chest Bag2

	public static CatalogElement Store_PackageChestBag2_SD = new CatalogElement(true, "Store_PackageChestBag2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestBag2_SD.png");

	//  Package Chest Coins1

	public static CatalogElement Store_PackageChestCoins1_SD = new CatalogElement(true, "Store_PackageChestCoins1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestCoins1_SD.png");

	//  Package Chest Coins2

	public static CatalogElement Store_PackageChestCoins2_SD = new CatalogElement(true, "Store_PackageChestCoins2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestCoins2_SD.png");

	//  Package Chest Coins3

	public static CatalogElement Store_PackageChestCoins3_SD = new CatalogElement(true, "Store_PackageChestCoins3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestCoins3_SD.png");

	//  Package Chest Coins Pile

	public static CatalogElement Store_PackageChestCoinsPile_SD = new CatalogElement(true, "Store_PackageChestCoinsPile", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestCoinsPile_SD.png");

	//  Package Chest Gems 1

	public static CatalogElement Store_PackageChestGems1_SD = new CatalogElement(true, "Store_PackageChestGems1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestGems1_SD.png");

	//  Package Chest Gems 2

	public static CatalogElement Store_PackageChestGems2_SD = new CatalogElement(true, "Store_PackageChestGems2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestGems2_SD.png");

	//  Package Chest Gems 3

	public static CatalogElement Store_PackageChestGems3_SD = new CatalogElement(true, "Store_PackageChestGems3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestGems3_SD.png");

	//  Package Chest Gems Pile

	public static CatalogElement Store_PackageChestGemsPile_SD = new CatalogElement(true, "Store_PackageChestGemsPile", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestGemsPile_SD.png");

	//  Package Chest Shadow

	public static CatalogElement Store_PackageChestShadow_SD = new CatalogElement(true, "Store_PackageChestShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageChestShadow_SD.png");

	//  Package Handful Gems

	public static CatalogElement Store_PackageHandfulGems_SD = new CatalogElement(true, "Store_PackageHandfulGems", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageHandfulGems_SD.png");

	//  Package Key 1

	public static CatalogElement Store_PackageKey1_SD = new CatalogElement(true, "Store_PackageKey1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey1_SD.png");

	//  Package Key 2

	public static CatalogElement Store_PackageKey2_SD = new CatalogElement(true, "Store_PackageKey2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey2_SD.png");

	//  Package Key 3

	public static CatalogElement Store_PackageKey3_SD = new CatalogElement(true, "Store_PackageKey3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey3_SD.png");

	//  Package Key 4

	public static CatalogElement Store_PackageKey4_SD = new CatalogElement(true, "Store_PackageKey4", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey4_SD.png");

	//  Package Key 5

	public static CatalogElement Store_PackageKey5_SD = new CatalogElement(true, "Store_PackageKey5", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey5_SD.png");

	//  Package Key 6

	public static CatalogElement Store_PackageKey6_SD = new CatalogElement(true, "Store_PackageKey6", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageKey6_SD.png");

	//  Package Pile of Coins

	public static CatalogElement Store_PackagePileCoins_SD = new CatalogElement(true, "Store_PackagePileCoins", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackagePileCoins_SD.png");

	//  Package Pile of Gems

	public static CatalogElement Store_PackagePileGems_SD = new CatalogElement(true, "Store_PackagePileGems", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackagePileGems_SD.png");

	//  Package Pot

	public static CatalogElement Store_PackagePot_SD = new CatalogElement(true, "Store_PackagePot", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackagePot_SD.png");

	//  Package Pot Coins

	public static CatalogElement Store_PackagePotCoins_SD = new CatalogElement(true, "Store_PackagePotCoins", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackagePotCoins_SD.png");

	//  Package Pot Gems

	public static CatalogElement Store_PackagePotGems_SD = new CatalogElement(true, "Store_PackagePotGems", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackagePotGems_SD.png");

	//  Package Stack Coins

	public static CatalogElement Store_PackageStackCoins_SD = new CatalogElement(true, "Store_PackageStackCoins", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/SD/Store_PackageStackCoins_SD.png");

	//  Texture2D(UD)

	//  Package Bag

	public static CatalogElement Store_PackageBag_UD = new CatalogElement(true, "Store_PackageBag", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageBag_UD.png");

	//  Package Bag Coins

	public static CatalogElement Store_PackageBagCoins_UD = new CatalogElement(true, "Store_PackageBagCoins", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageBagCoins_UD.png");

	//  Package Bag Gems

	public static CatalogElement Store_PackageBagGems_UD = new CatalogElement(true, "Store_PackageBagGems", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageBagGems_UD.png");

	//  Package Chest

	public static CatalogElement Store_PackageChest_UD = new CatalogElement(true, "Store_PackageChest", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChest_UD.png");

	//  Package Chest Bag1

	public static CatalogElement Store_PackageChestBag1_UD = new CatalogElement(true, "Store_PackageChestBag1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestBag1_UD.png");

	//  Package Chest Bag2

	public static CatalogElement Store_PackageChestBag2_UD = new CatalogElement(true, "Store_PackageChestBag2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestBag2_UD.png");

	//  Package Chest Coins1

	public static CatalogElement Store_PackageChestCoins1_UD = new CatalogElement(true, "Store_PackageChestCoins1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestCoins1_UD.png");

	//  Package Chest Coins2

	public static CatalogElement Store_PackageChestCoins2_UD = new CatalogElement(true, "Store_PackageChestCoins2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestCoins2_UD.png");

	//  Package Chest Coins3

	public static CatalogElement Store_PackageChestCoins3_UD = new CatalogElement(true, "Store_PackageChestCoins3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestCoins3_UD.png");

	//  Package Chest Coins Pile

	public static CatalogElement Store_PackageChestCoinsPile_UD = new CatalogElement(true, "Store_PackageChestCoinsPile", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestCoinsPile_UD.png");

	//  Package Chest Gems 1

	public static CatalogElement Store_PackageChestGems1_UD = new CatalogElement(true, "Store_PackageChestGems1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestGems1_UD.png");

	//  Package Chest Gems 2

	public static CatalogElement Store_PackageChestGems2_UD = new CatalogElement(true, "Store_PackageChestGems2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestGems2_UD.png");

	//  Package Chest Gems 3

	public static CatalogElement Store_PackageChestGems3_UD = new CatalogElement(true, "Store_PackageChestGems3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestGems3_UD.png");

	//  Package Chest Gems Pile

	public static CatalogElement Store_PackageChestGemsPile_UD = new CatalogElement(true, "Store_PackageChestGemsPile", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestGemsPile_UD.png");

	//  Package Chest Shadow

	public static CatalogElement Store_PackageChestShadow_UD = new CatalogElement(true, "Store_PackageChestShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageChestShadow_UD.png");

	//  Package Handful Gems

	public static CatalogElement Store_PackageHandfulGems_UD = new CatalogElement(true, "Store_PackageHandfulGems", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageHandfulGems_UD.png");

	//  Package Key 1

	public static CatalogElement Store_PackageKey1_UD = new CatalogElement(true, "Store_PackageKey1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey1_UD.png");

	//  Package Key 2

	public static CatalogElement Store_PackageKey2_UD = new CatalogElement(true, "Store_PackageKey2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey2_UD.png");

	//  Package Key 3

	public static CatalogElement Store_PackageKey3_UD = new CatalogElement(true, "Store_PackageKey3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey3_UD.png");

	//  Package Key 4

	public static CatalogElement Store_PackageKey4_UD = new CatalogElement(true, "Store_PackageKey4", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey4_UD.png");

	//  Package Key 5

	public static CatalogElement Store_PackageKey5_UD = new CatalogElement(true, "Store_PackageKey5", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey5_UD.png");

	//  Package Key 6

	public static CatalogElement Store_PackageKey6_UD = new CatalogElement(true, "Store_PackageKey6", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageKey6_UD.png");

	//  Package Pile of Coins

	public static CatalogElement Store_PackagePileCoins_UD = new CatalogElement(true, "Store_PackagePileCoins", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackagePileCoins_UD.png");

	//  Package Pile of Gems

	public static CatalogElement Store_PackagePileGems_UD = new CatalogElement(true, "Store_PackagePileGems", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackagePileGems_UD.png");

	//  Package Pot

	public static CatalogElement Store_PackagePot_UD = new CatalogElement(true, "Store_PackagePot", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackagePot_UD.png");

	//  Package Pot Coins

	public static CatalogElement Store_PackagePotCoins_UD = new CatalogElement(true, "Store_PackagePotCoins", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackagePotCoins_UD.png");

	//  Package Pot Gems

	public static CatalogElement Store_PackagePotGems_UD = new CatalogElement(true, "Store_PackagePotGems", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackagePotGems_UD.png");

	//  Package Stack Coins

	public static CatalogElement Store_PackageStackCoins_UD = new CatalogElement(true, "Store_PackageStackCoins", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Store/UD/Store_PackageStackCoins_UD.png");
	
	#endregion Mapped Variables

	/// <summary>
	/// String constants matching the second constructor argument of each element above, one per
	/// texture, without the tier suffix. Code can name a resource here instead of typing a literal.
	/// NONE is an extra value that matches no element in this catalog.
	/// </summary>
	public class ResourceTypes
	{
		#region Mapped Types
		
		//  Texture2D(HD)

		public const string NONE = "NONE";
		
		/// <summary>
		/// Each name here is shared by three elements that differ only in tier. For example,
		/// Store_PackageBag appears as Store_PackageBag_HD, Store_PackageBag_SD and
		/// Store_PackageBag_UD. Their paths differ only in the tier folder and file suffix.
		/// </summary>
		public const string Store_PackageBag = "Store_PackageBag";
		public const string Store_PackageBagCoins = "Store_PackageBagCoins";
		public const string Store_PackageBagGems = "Store_PackageBagGems";
		/// <summary>
		/// Chest and the Chest-prefixed entries after it are separate resources, each with its own
		/// three tiers. Nothing in this class links a chest image to its bag, coin, gem or shadow
		/// variants.
		/// </summary>
		public const string Store_PackageChest = "Store_PackageChest";
		public const string Store_PackageChestBag1 = "Store_PackageChestBag1";
		public const string Store_PackageChestBag2 = "Store_PackageChestBag2";
		public const string Store_PackageChestCoins1 = "Store_PackageChestCoins1";
		public const string Store_PackageChestCoins2 = "Store_PackageChestCoins2";
		public const string Store_PackageChestCoins3 = "Store_PackageChestCoins3";
		/// <summary>
		/// The pile variants carry no number and are listed after the numbered ones in the same
		/// family, matching the order used in the catalog array.
		/// </summary>
		public const string Store_PackageChestCoinsPile = "Store_PackageChestCoinsPile";
		public const string Store_PackageChestGems1 = "Store_PackageChestGems1";
		public const string Store_PackageChestGems2 = "Store_PackageChestGems2";
		public const string Store_PackageChestGems3 = "Store_PackageChestGems3";
		public const string Store_PackageChestGemsPile = "Store_PackageChestGemsPile";
		public const string Store_PackageChestShadow = "Store_PackageChestShadow";
		public const string Store_PackageHandfulGems = "Store_PackageHandfulGems";
		/// <summary>
		/// The key images run from 1 to 6 as six independent names. Adding a seventh means adding
		/// this constant, three element fields and three array entries.
		/// </summary>
		public const string Store_PackageKey1 = "Store_PackageKey1";
		public const string Store_PackageKey2 = "Store_PackageKey2";
		public const string Store_PackageKey3 = "Store_PackageKey3";
		public const string Store_PackageKey4 = "Store_PackageKey4";
		public const string Store_PackageKey5 = "Store_PackageKey5";
		public const string Store_PackageKey6 = "Store_PackageKey6";
		/// <summary>
		/// The Pile and Pot families follow the chest and key groups in alphabetical order. That
		/// order also holds inside each tier block of m_Catalogs.
		/// </summary>
		public const string Store_PackagePileCoins = "Store_PackagePileCoins";
		public const string Store_PackagePileGems = "Store_PackagePileGems";
		public const string Store_PackagePot = "Store_PackagePot";
		public const string Store_PackagePotCoins = "Store_PackagePotCoins";
		public const string Store_PackagePotGems = "Store_PackagePotGems";
		/// <summary>
		/// The final name in each tier block. The array ends with its UD element, making 28 names
		/// times 3 tiers, 84 entries.
		/// </summary>
		public const string Store_PackageStackCoins = "Store_PackageStackCoins";

		#endregion Mapped Types
	}

	#region Catalog

	/// <summary>
	/// Static fields initialize in textual order, so all 84 element fields already hold objects
	/// when this array is built. If this declaration moved above them, it would capture nulls. The
	/// array keeps the references it held at that moment, so a later assignment to one of the
	/// public static element fields does not reach it. The layout is all 28 HD entries, then all 28
	/// SD, then all 28 UD, each block in the same name order. An element added above also has to be
	/// listed here, or the catalog will not expose it.
	/// </summary>
	static CatalogElement[] m_Catalogs = new CatalogElement[] { Store_PackageBag_HD, Store_PackageBagCoins_HD, Store_PackageBagGems_HD, Store_PackageChest_HD, Store_PackageChestBag1_HD, Store_PackageChestBag2_HD, Store_PackageChestCoins1_HD, Store_PackageChestCoins2_HD, Store_PackageChestCoins3_HD, Store_PackageChestCoinsPile_HD, Store_PackageChestGems1_HD, Store_PackageChestGems2_HD, Store_PackageChestGems3_HD, Store_PackageChestGemsPile_HD, Store_PackageChestShadow_HD, Store_PackageHandfulGems_HD, Store_PackageKey1_HD, Store_PackageKey2_HD, Store_PackageKey3_HD, Store_PackageKey4_HD, Store_PackageKey5_HD, Store_PackageKey6_HD, Store_PackagePileCoins_HD, Store_PackagePileGems_HD, Store_PackagePot_HD, Store_PackagePotCoins_HD, Store_PackagePotGems_HD, Store_PackageStackCoins_HD, Store_PackageBag_SD, Store_PackageBagCoins_SD, Store_PackageBagGems_SD, Store_PackageChest_SD, Store_PackageChestBag1_SD, Store_PackageChestBag2_SD, Store_PackageChestCoins1_SD, Store_PackageChestCoins2_SD, Store_PackageChestCoins3_SD, Store_PackageChestCoinsPile_SD, Store_PackageChestGems1_SD, Store_PackageChestGems2_SD, Store_PackageChestGems3_SD, Store_PackageChestGemsPile_SD, Store_PackageChestShadow_SD, Store_PackageHandfulGems_SD, Store_PackageKey1_SD, Store_PackageKey2_SD, Store_PackageKey3_SD, Store_PackageKey4_SD, Store_PackageKey5_SD, Store_PackageKey6_SD, Store_PackagePileCoins_SD, Store_PackagePileGems_SD, Store_PackagePot_SD, Store_PackagePotCoins_SD, Store_PackagePotGems_SD, Store_PackageStackCoins_SD, Store_PackageBag_UD, Store_PackageBagCoins_UD, Store_PackageBagGems_UD, Store_PackageChest_UD, Store_PackageChestBag1_UD, Store_PackageChestBag2_UD, Store_PackageChestCoins1_UD, Store_PackageChestCoins2_UD, Store_PackageChestCoins3_UD, Store_PackageChestCoinsPile_UD, Store_PackageChestGems1_UD, Store_PackageChestGems2_UD, Store_PackageChestGems3_UD, Store_PackageChestGemsPile_UD, Store_PackageChestShadow_UD, Store_PackageHandfulGems_UD, Store_PackageKey1_UD, Store_PackageKey2_UD, Store_PackageKey3_UD, Store_PackageKey4_UD, Store_PackageKey5_UD, Store_PackageKey6_UD, Store_PackagePileCoins_UD, Store_PackagePileGems_UD, Store_PackagePot_UD, Store_PackagePotCoins_UD, Store_PackagePotGems_UD, Store_PackageStackCoins_UD };
	
	/// <summary>
	/// Overrides the base to expose the static table. Every StoreCatalog object therefore shares
	/// one element list rather than holding its own.
	/// </summary>
	public override CatalogElement[] catalogs
	{
		// Builds nothing on access. The getter is just a field read, so calling it often costs
		// nothing.
		get
		{
			// Returns the shared array itself rather than a copy. Any write a caller makes to a
			// slot is seen by every other user of this catalog.
			return m_Catalogs;
		}
	}

	#endregion Catalog

	#region Resource Methods

	/// <summary>
	/// Gives the base class and the bundle lookup the fixed identifier "Store" through the NAME
	/// constant.
	/// </summary>
	public override string catalogName
	{
		// The getter never varies, so the name is the same for every instance and on every call.
		get
		{
			// Returns the constant rather than the type name, so renaming the class does not
			// change the catalog's identity.
			return NAME;
		}
	}

	/// <summary>
	/// Resolves which asset bundle holds this catalog's textures. It looks the name up lazily and
	/// caches it in the m_BundleName field inherited from the base.
	/// </summary>
	public override string bundleName
	{
		// The first access needs MAR.MARSettings.instance and its bundleManifest to be available.
		// Later accesses do not touch them once a name is cached.
		get
		{
			// Both null and an empty string count as not yet resolved. If the manifest returns
			// either, the lookup runs again on the next access instead of being cached.
			if (string.IsNullOrEmpty(m_BundleName))
			{

				// Asks the manifest for the bundle mapped to catalogName, which is "Store". The
				// result is stored on this instance, so each StoreCatalog object resolves and
				// caches its own copy.
				m_BundleName = MAR.MARSettings.instance.bundleManifest.GetBundleNameForCatalog (catalogName);
			}
			// After the first successful lookup this returns the cached value, so a manifest
			// change made later is not seen by this instance.
			return m_BundleName;
		}
	}

	/// <summary>
	/// Reports to the base and its callers that this catalog's content is downloaded. The flag is
	/// fixed by the constant rather than by checking any state.
	/// </summary>
	public override bool hasDownloadedContent
	{
		// Always true for StoreCatalog, since no instance data is consulted.
		get
		{
			// Reads the compile-time constant, so a subclass wanting a different answer must
			// override this property rather than change a field.
			return HAS_DOWNLOADED_CONTENT;
		}
	}

	/// <summary>
	/// A hook run by OnEnable right after instance is set. It is empty here, so enabling does
	/// nothing more. A subclass may override it to attach fallback resources, knowing it can run on
	/// every enable.
	/// </summary>
	protected virtual void LinkFallbacks()
	{

	}

	#endregion Resource Methods
}
