/*
 * Defines the Arrangements resource catalog: a set of string keys for its resources, a static
 * handle to the active catalog, and the catalog properties that override its base class. When
 * OnEnable runs, the object stores itself as the static instance and then calls the LinkFallbacks
 * hook, so the instance is already set when the hook runs. The bundle name is looked up in the
 * global settings' bundle manifest by catalog name the first time it is read, then cached for
 * later reads. The catalog reports no generated elements and returns true for downloaded content
 * in every state.
 */
using MAR;

public partial class ArrangementsCatalog : MAR.Catalogs.ResourceCatalog
{
	#region Constants

	/// <summary>
	/// Catalog name returned by catalogName and passed to the bundle manifest when bundleName is
	/// first resolved, so changing it changes which bundle the catalog maps to. It also matches the
	/// prefix of the keys in ResourceTypes, e.g. "Arrangements" + "_" + "FoliageFern" gives
	/// Arrangements_FoliageFern.
	/// </summary>
	public const string NAME = "Arrangements";

	#endregion

	#region Singleton.

	/// <summary>
	/// Static handle to the most recently enabled catalog. It stays null until OnEnable first runs,
	/// and if two catalogs are enabled the later one overwrites the earlier.
	/// </summary>
	private static ArrangementsCatalog m_Instance;
	/// <summary>
	/// Read-only access to the handle. Callers that read it before any catalog has been enabled get
	/// null, so code that can run that early should check for it.
	/// </summary>
	public static ArrangementsCatalog instance { get { return m_Instance; } }

	#endregion

	#region ResourceTypes

	/// <summary>
	/// Resource keys as compile-time constants whose values equal their identifiers, so code refers
	/// to a key by name and a misspelt name fails to compile instead of failing a lookup. Because
	/// they are const, the values are copied into calling assemblies at compile time, so changing a
	/// value means rebuilding those callers too.
	/// </summary>
	public class ResourceTypes
	{
		/// <summary>
		/// NONE is the only key without the Arrangements_ prefix.
		/// </summary>
		public const string NONE = "NONE";
		/// <summary>
		/// Broad basket bases come in four shapes (Short or Tall, Narrow or Wide), each with a
		/// plain key plus Cast and Tint variants sharing the same stem, e.g.
		/// BaseBasketBroadShortNarrow, BaseBasketBroadShortNarrowCast and
		/// BaseBasketBroadShortNarrowTint.
		/// </summary>
		public const string Arrangements_BaseBasketBroadShortNarrow = "Arrangements_BaseBasketBroadShortNarrow";
		public const string Arrangements_BaseBasketBroadShortNarrowCast = "Arrangements_BaseBasketBroadShortNarrowCast";
		public const string Arrangements_BaseBasketBroadShortNarrowTint = "Arrangements_BaseBasketBroadShortNarrowTint";
		public const string Arrangements_BaseBasketBroadShortWide = "Arrangements_BaseBasketBroadShortWide";
		public const string Arrangements_BaseBasketBroadShortWideCast = "Arrangements_BaseBasketBroadShortWideCast";
		public const string Arrangements_BaseBasketBroadShortWideTint = "Arrangements_BaseBasketBroadShortWideTint";
		public const string Arrangements_BaseBasketBroadTallNarrow = "Arrangements_BaseBasketBroadTallNarrow";
		public const string Arrangements_BaseBasketBroadTallNarrowCast = "Arrangements_BaseBasketBroadTallNarrowCast";
		public const string Arrangements_BaseBasketBroadTallNarrowTint = "Arrangements_BaseBasketBroadTallNarrowTint";
		public const string Arrangements_BaseBasketBroadTallWide = "Arrangements_BaseBasketBroadTallWide";
		public const string Arrangements_BaseBasketBroadTallWideCast = "Arrangements_BaseBasketBroadTallWideCast";
		public const string Arrangements_BaseBasketBroadTallWideTint = "Arrangements_BaseBasketBroadTallWideTint";
		/// <summary>
		/// Thin basket bases have only the plain key for each of the four shapes, with no Cast or
		/// Tint variants.
		/// </summary>
		public const string Arrangements_BaseBasketThinShortNarrow = "Arrangements_BaseBasketThinShortNarrow";
		public const string Arrangements_BaseBasketThinShortWide = "Arrangements_BaseBasketThinShortWide";
		public const string Arrangements_BaseBasketThinTallNarrow = "Arrangements_BaseBasketThinTallNarrow";
		public const string Arrangements_BaseBasketThinTallWide = "Arrangements_BaseBasketThinTallWide";
		/// <summary>
		/// Default bases pair each of the four shapes with a Texture key; TallWide alone also has a
		/// Cast key.
		/// </summary>
		public const string Arrangements_BaseDefaultShortNarrow = "Arrangements_BaseDefaultShortNarrow";
		public const string Arrangements_BaseDefaultShortNarrowTexture = "Arrangements_BaseDefaultShortNarrowTexture";
		public const string Arrangements_BaseDefaultShortWide = "Arrangements_BaseDefaultShortWide";
		public const string Arrangements_BaseDefaultShortWideTexture = "Arrangements_BaseDefaultShortWideTexture";
		public const string Arrangements_BaseDefaultTallNarrow = "Arrangements_BaseDefaultTallNarrow";
		public const string Arrangements_BaseDefaultTallNarrowTexture = "Arrangements_BaseDefaultTallNarrowTexture";
		public const string Arrangements_BaseDefaultTallWide = "Arrangements_BaseDefaultTallWide";
		public const string Arrangements_BaseDefaultTallWideCast = "Arrangements_BaseDefaultTallWideCast";
		public const string Arrangements_BaseDefaultTallWideTexture = "Arrangements_BaseDefaultTallWideTexture";
		/// <summary>
		/// Dinnerware bases give each of the four shapes five keys (plain, Cast, Spots,
		/// StripesBroad and StripesZebra), so 20 keys in all.
		/// </summary>
		public const string Arrangements_BaseDinnerwareShortNarrow = "Arrangements_BaseDinnerwareShortNarrow";
		public const string Arrangements_BaseDinnerwareShortNarrowCast = "Arrangements_BaseDinnerwareShortNarrowCast";
		public const string Arrangements_BaseDinnerwareShortNarrowSpots = "Arrangements_BaseDinnerwareShortNarrowSpots";
		public const string Arrangements_BaseDinnerwareShortNarrowStripesBroad = "Arrangements_BaseDinnerwareShortNarrowStripesBroad";
		public const string Arrangements_BaseDinnerwareShortNarrowStripesZebra = "Arrangements_BaseDinnerwareShortNarrowStripesZebra";
		public const string Arrangements_BaseDinnerwareShortWide = "Arrangements_BaseDinnerwareShortWide";
		public const string Arrangements_BaseDinnerwareShortWideCast = "Arrangements_BaseDinnerwareShortWideCast";
		public const string Arrangements_BaseDinnerwareShortWideSpots = "Arrangements_BaseDinnerwareShortWideSpots";
		public const string Arrangements_BaseDinnerwareShortWideStripesBroad = "Arrangements_BaseDinnerwareShortWideStripesBroad";
		public const string Arrangements_BaseDinnerwareShortWideStripesZebra = "Arrangements_BaseDinnerwareShortWideStripesZebra";
		public const string Arrangements_BaseDinnerwareTallNarrow = "Arrangements_BaseDinnerwareTallNarrow";
		public const string Arrangements_BaseDinnerwareTallNarrowCast = "Arrangements_BaseDinnerwareTallNarrowCast";
		public const string Arrangements_BaseDinnerwareTallNarrowSpots = "Arrangements_BaseDinnerwareTallNarrowSpots";
		public const string Arrangements_BaseDinnerwareTallNarrowStripesBroad = "Arrangements_BaseDinnerwareTallNarrowStripesBroad";
		public const string Arrangements_BaseDinnerwareTallNarrowStripesZebra = "Arrangements_BaseDinnerwareTallNarrowStripesZebra";
		public const string Arrangements_BaseDinnerwareTallWide = "Arrangements_BaseDinnerwareTallWide";
		public const string Arrangements_BaseDinnerwareTallWideCast = "Arrangements_BaseDinnerwareTallWideCast";
		public const string Arrangements_BaseDinnerwareTallWideSpots = "Arrangements_BaseDinnerwareTallWideSpots";
		public const string Arrangements_BaseDinnerwareTallWideStripesBroad = "Arrangements_BaseDinnerwareTallWideStripesBroad";
		public const string Arrangements_BaseDinnerwareTallWideStripesZebra = "Arrangements_BaseDinnerwareTallWideStripesZebra";
		/// <summary>
		/// Glass keys share one Rim key, then give each of three shapes (ShortWide, TallNarrow,
		/// TallWide) a Base and a Shadow key.
		/// </summary>
		public const string Arrangements_BaseGlassRim = "Arrangements_BaseGlassRim";
		public const string Arrangements_BaseGlassShortWideBase = "Arrangements_BaseGlassShortWideBase";
		public const string Arrangements_BaseGlassShortWideShadow = "Arrangements_BaseGlassShortWideShadow";
		public const string Arrangements_BaseGlassTallNarrowBase = "Arrangements_BaseGlassTallNarrowBase";
		public const string Arrangements_BaseGlassTallNarrowShadow = "Arrangements_BaseGlassTallNarrowShadow";
		public const string Arrangements_BaseGlassTallWideBase = "Arrangements_BaseGlassTallWideBase";
		public const string Arrangements_BaseGlassTallWideShadow = "Arrangements_BaseGlassTallWideShadow";
		public const string Arrangements_BaseHandleBroad = "Arrangements_BaseHandleBroad";
		public const string Arrangements_BaseHandleCurly = "Arrangements_BaseHandleCurly";
		/// <summary>
		/// Medieval keys do not follow the full shape grid: NarrowCast and Wide carry no height,
		/// Short and Tall exist only for Narrow, and Stand has its own plain and Tint keys.
		/// </summary>
		public const string Arrangements_BaseMedievalNarrowCast = "Arrangements_BaseMedievalNarrowCast";
		public const string Arrangements_BaseMedievalShortNarrow = "Arrangements_BaseMedievalShortNarrow";
		public const string Arrangements_BaseMedievalShortNarrowTint = "Arrangements_BaseMedievalShortNarrowTint";
		public const string Arrangements_BaseMedievalStand = "Arrangements_BaseMedievalStand";
		public const string Arrangements_BaseMedievalStandTint = "Arrangements_BaseMedievalStandTint";
		public const string Arrangements_BaseMedievalTallNarrow = "Arrangements_BaseMedievalTallNarrow";
		public const string Arrangements_BaseMedievalTallNarrowTint = "Arrangements_BaseMedievalTallNarrowTint";
		public const string Arrangements_BaseMedievalWide = "Arrangements_BaseMedievalWide";
		public const string Arrangements_BaseMedievalWideCast = "Arrangements_BaseMedievalWideCast";
		public const string Arrangements_BaseMedievalWideTint = "Arrangements_BaseMedievalWideTint";
		public const string Arrangements_BaseRectangularBase = "Arrangements_BaseRectangularBase";
		public const string Arrangements_BaseRectangularCast = "Arrangements_BaseRectangularCast";
		public const string Arrangements_BaseRectangularShadow = "Arrangements_BaseRectangularShadow";
		public const string Arrangements_BaseShadow = "Arrangements_BaseShadow";
		public const string Arrangements_BaseShadowFlat = "Arrangements_BaseShadowFlat";
		/// <summary>
		/// Victorian bases vary only by height, Short or Tall, each with Base, Floral and Metallic
		/// keys.
		/// </summary>
		public const string Arrangements_BaseVictorianShortBase = "Arrangements_BaseVictorianShortBase";
		public const string Arrangements_BaseVictorianShortFloral = "Arrangements_BaseVictorianShortFloral";
		public const string Arrangements_BaseVictorianShortMetallic = "Arrangements_BaseVictorianShortMetallic";
		public const string Arrangements_BaseVictorianTallBase = "Arrangements_BaseVictorianTallBase";
		public const string Arrangements_BaseVictorianTallFloral = "Arrangements_BaseVictorianTallFloral";
		public const string Arrangements_BaseVictorianTallMetallic = "Arrangements_BaseVictorianTallMetallic";
		public const string Arrangements_BeadBase = "Arrangements_BeadBase";
		public const string Arrangements_BeadShadow = "Arrangements_BeadShadow";
		public const string Arrangements_CircularBase = "Arrangements_CircularBase";
		public const string Arrangements_CircularGradientDarker = "Arrangements_CircularGradientDarker";
		public const string Arrangements_CircularGradientLighter = "Arrangements_CircularGradientLighter";
		public const string Arrangements_FlowerShopBackground = "Arrangements_FlowerShopBackground";
		public const string Arrangements_FlowerShopBackgroundTable = "Arrangements_FlowerShopBackgroundTable";
		public const string Arrangements_FlowerShopBackgroundTableTexture = "Arrangements_FlowerShopBackgroundTableTexture";
		public const string Arrangements_FlowershopStand = "Arrangements_FlowershopStand";
		public const string Arrangements_FlowershopStandPole = "Arrangements_FlowershopStandPole";
		/// <summary>
		/// Foliage keys name pieces by position; the Curvy cluster and Curvy leaf keys each cover
		/// LeftBottom, LeftTop, RightBottom and RightTop.
		/// </summary>
		public const string Arrangements_FoliageArc = "Arrangements_FoliageArc";
		public const string Arrangements_FoliageClusterBottom = "Arrangements_FoliageClusterBottom";
		public const string Arrangements_FoliageClusterCurvyLeftBottom = "Arrangements_FoliageClusterCurvyLeftBottom";
		public const string Arrangements_FoliageClusterCurvyLeftTop = "Arrangements_FoliageClusterCurvyLeftTop";
		public const string Arrangements_FoliageClusterCurvyRightBottom = "Arrangements_FoliageClusterCurvyRightBottom";
		public const string Arrangements_FoliageClusterCurvyRightTop = "Arrangements_FoliageClusterCurvyRightTop";
		public const string Arrangements_FoliageClusterTop = "Arrangements_FoliageClusterTop";
		public const string Arrangements_FoliageEucalyptus = "Arrangements_FoliageEucalyptus";
		public const string Arrangements_FoliageFern = "Arrangements_FoliageFern";
		public const string Arrangements_FoliageFernExtension = "Arrangements_FoliageFernExtension";
		public const string Arrangements_FoliageLeafBottom = "Arrangements_FoliageLeafBottom";
		public const string Arrangements_FoliageLeafCurvyLeftBottom = "Arrangements_FoliageLeafCurvyLeftBottom";
		public const string Arrangements_FoliageLeafCurvyLeftTop = "Arrangements_FoliageLeafCurvyLeftTop";
		public const string Arrangements_FoliageLeafCurvyRightBottom = "Arrangements_FoliageLeafCurvyRightBottom";
		public const string Arrangements_FoliageLeafCurvyRightTop = "Arrangements_FoliageLeafCurvyRightTop";
		public const string Arrangements_FoliageLeafLongBottom = "Arrangements_FoliageLeafLongBottom";
		public const string Arrangements_FoliageLeafLongTop = "Arrangements_FoliageLeafLongTop";
		public const string Arrangements_FoliageLeafTop = "Arrangements_FoliageLeafTop";
		public const string Arrangements_FoliagePosy = "Arrangements_FoliagePosy";
		public const string Arrangements_GemShadow = "Arrangements_GemShadow";
		public const string Arrangements_GiftBowBase = "Arrangements_GiftBowBase";
		public const string Arrangements_GiftBowShadow = "Arrangements_GiftBowShadow";
		/// <summary>
		/// Gift items mostly come as a Base key plus a Shadow key for the same piece, e.g.
		/// GiftCandlePillarBase with GiftCandlePillarShadow.
		/// </summary>
		public const string Arrangements_GiftCandleFlame = "Arrangements_GiftCandleFlame";
		public const string Arrangements_GiftCandleinContainerBase = "Arrangements_GiftCandleinContainerBase";
		public const string Arrangements_GiftCandleinContainerShadow = "Arrangements_GiftCandleinContainerShadow";
		public const string Arrangements_GiftCandlePillarBase = "Arrangements_GiftCandlePillarBase";
		public const string Arrangements_GiftCandlePillarRibbonBase = "Arrangements_GiftCandlePillarRibbonBase";
		public const string Arrangements_GiftCandlePillarRibbonShadow = "Arrangements_GiftCandlePillarRibbonShadow";
		public const string Arrangements_GiftCandlePillarShadow = "Arrangements_GiftCandlePillarShadow";
		public const string Arrangements_GiftCandleTeaLightBase = "Arrangements_GiftCandleTeaLightBase";
		public const string Arrangements_GiftCandleTeaLightShadow = "Arrangements_GiftCandleTeaLightShadow";
		public const string Arrangements_GiftCandleTeaLightTopBase = "Arrangements_GiftCandleTeaLightTopBase";
		public const string Arrangements_GiftCandleWick = "Arrangements_GiftCandleWick";
		public const string Arrangements_GiftCardDesignBalloon = "Arrangements_GiftCardDesignBalloon";
		public const string Arrangements_GiftCardDesignCakeSides = "Arrangements_GiftCardDesignCakeSides";
		public const string Arrangements_GiftCardDesignCakeTop = "Arrangements_GiftCardDesignCakeTop";
		public const string Arrangements_GiftCardDesignCandle = "Arrangements_GiftCardDesignCandle";
		public const string Arrangements_GiftCardDesignCandleFlame = "Arrangements_GiftCardDesignCandleFlame";
		public const string Arrangements_GiftCardDesignHeart = "Arrangements_GiftCardDesignHeart";
		public const string Arrangements_GiftCardDesignSandalBase = "Arrangements_GiftCardDesignSandalBase";
		public const string Arrangements_GiftCardDesignSandalDiamond = "Arrangements_GiftCardDesignSandalDiamond";
		public const string Arrangements_GiftCardDesignSandalStrap = "Arrangements_GiftCardDesignSandalStrap";
		public const string Arrangements_GiftCardDesignSandalSun = "Arrangements_GiftCardDesignSandalSun";
		public const string Arrangements_GiftCardFront = "Arrangements_GiftCardFront";
		public const string Arrangements_GiftCardShadow = "Arrangements_GiftCardShadow";
		public const string Arrangements_GiftCardSides = "Arrangements_GiftCardSides";
		public const string Arrangements_GiftCupcake = "Arrangements_GiftCupcake";
		public const string Arrangements_GiftCupcakeCup = "Arrangements_GiftCupcakeCup";
		public const string Arrangements_GiftCupcakeCupBack = "Arrangements_GiftCupcakeCupBack";
		public const string Arrangements_GiftCupcakeIcingBase = "Arrangements_GiftCupcakeIcingBase";
		public const string Arrangements_GiftCupcakeIcingShadow = "Arrangements_GiftCupcakeIcingShadow";
		public const string Arrangements_GiftCupcakeIcingTopBase = "Arrangements_GiftCupcakeIcingTopBase";
		public const string Arrangements_GiftCupcakeIcingTopShadow = "Arrangements_GiftCupcakeIcingTopShadow";
		/// <summary>
		/// Plush keys split into per-animal head, head shadow and nose keys for Bear, Bunny, Cat
		/// and Dog, and shared keys for the body, sitting body, collar and tag.
		/// </summary>
		public const string Arrangements_GiftPlushBearHeadBase = "Arrangements_GiftPlushBearHeadBase";
		public const string Arrangements_GiftPlushBearHeadShadow = "Arrangements_GiftPlushBearHeadShadow";
		public const string Arrangements_GiftPlushBearNoseBase = "Arrangements_GiftPlushBearNoseBase";
		public const string Arrangements_GiftPlushBodyBase = "Arrangements_GiftPlushBodyBase";
		public const string Arrangements_GiftPlushBodyShadow = "Arrangements_GiftPlushBodyShadow";
		public const string Arrangements_GiftPlushBodySitBase = "Arrangements_GiftPlushBodySitBase";
		public const string Arrangements_GiftPlushBodySitShadow = "Arrangements_GiftPlushBodySitShadow";
		public const string Arrangements_GiftPlushBunnyHeadBase = "Arrangements_GiftPlushBunnyHeadBase";
		public const string Arrangements_GiftPlushBunnyHeadShadow = "Arrangements_GiftPlushBunnyHeadShadow";
		public const string Arrangements_GiftPlushBunnyNoseBase = "Arrangements_GiftPlushBunnyNoseBase";
		public const string Arrangements_GiftPlushCatHeadBase = "Arrangements_GiftPlushCatHeadBase";
		public const string Arrangements_GiftPlushCatHeadShadow = "Arrangements_GiftPlushCatHeadShadow";
		public const string Arrangements_GiftPlushCatNoseBase = "Arrangements_GiftPlushCatNoseBase";
		public const string Arrangements_GiftPlushCollarBase = "Arrangements_GiftPlushCollarBase";
		public const string Arrangements_GiftPlushDogHeadBase = "Arrangements_GiftPlushDogHeadBase";
		public const string Arrangements_GiftPlushDogHeadShadow = "Arrangements_GiftPlushDogHeadShadow";
		public const string Arrangements_GiftPlushDogNoseBase = "Arrangements_GiftPlushDogNoseBase";
		public const string Arrangements_GiftPlushTagBase = "Arrangements_GiftPlushTagBase";
		public const string Arrangements_RewardsBag = "Arrangements_RewardsBag";
		public const string Arrangements_GiftPlusSDogHeadBase = "Arrangements_GiftPlusSDogHeadBase";
		public const string Arrangements_GiftPlusSDogHeadShadow = "Arrangements_GiftPlusSDogHeadShadow";
		public const string Arrangements_GiftPlusSDogNoseBase = "Arrangements_GiftPlusSDogNoseBase";
	}

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Sets the static handle first and only then calls LinkFallbacks, so an override of
	/// LinkFallbacks can already reach ArrangementsCatalog.instance. A subclass that overrides
	/// OnEnable must call this version to keep both steps and their order. It runs on every enable,
	/// so the handle is reassigned and the hook is called each time.
	/// </summary>
	protected virtual void OnEnable()
	{
		m_Instance = this;
		LinkFallbacks();
	}

	#endregion

	#region Fallbacks.

	/// <summary>
	/// Empty hook for subclasses. Since OnEnable calls it on each enable, an override must cope
	/// with being called more than once on the same object.
	/// </summary>
	protected virtual void LinkFallbacks() {}

	#endregion


	#region Catalog

	/// <summary>
	/// The catalog's generated elements; this catalog lists none.
	/// </summary>
	static MAR.Catalogs.CatalogElement[] m_Catalogs = new MAR.Catalogs.CatalogElement[0];

	/// <summary>
	/// Returns the same static zero-length array on every call, shared by all instances, so callers
	/// iterate over no elements and no array is allocated per read.
	/// </summary>
	public override MAR.Catalogs.CatalogElement[] catalogs { get { return m_Catalogs; } }
	
	/// <summary>
	/// Comes from NAME, so it is fixed for the class; bundleName uses it as the manifest lookup
	/// key.
	/// </summary>
	public override string catalogName { get { return NAME; } }

	/// <summary>
	/// Resolves the bundle name on first read and caches it, so the manifest lookup runs once as
	/// long as it returns a non-empty name.
	/// </summary>
	public override string bundleName
	{
		get
		{
			// Checks for empty as well as null, so a lookup that returns null or an empty name is
			// not kept and is repeated on the next read.
			if (string.IsNullOrEmpty(m_BundleName))
			{
				// Needs MARSettings.instance and its bundleManifest to be available the first time
				// this property is read, since the lookup goes through both.
				m_BundleName = MAR.MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
			}
			return m_BundleName;
		}
	}

	/// <summary>
	/// Returns true for every instance and state, whatever bundle name has or has not been
	/// resolved.
	/// </summary>
	public override bool hasDownloadedContent { get { return true; } }

	#endregion
}
