/*
 * Defines the OverWorld resource catalog: a nested set of string keys, one per resource, plus the
 * catalog's identity and how its bundle is found. When OnEnable runs, the object stores itself as
 * the static instance and then calls the LinkFallbacks hook, so an override of that hook can
 * already reach instance. The catalog name is fixed to NAME. bundleName turns that name into a
 * bundle name through the bundle manifest held by MARSettings and caches the answer in
 * m_BundleName. The catalogs array and the downloaded-content flag are returned as they are, with
 * no lookup.
 */
using MAR.Catalogs;

public partial class OverWorldCatalog : ResourceCatalog
{
    /// <summary>
    /// Holds the resource keys of this catalog as string constants. Each value is exactly the text
    /// of its identifier, so a key read back as a string can be matched against these names
    /// directly. Because they are const, the C# compiler copies each value into every assembly that
    /// uses it, so changing a value means recompiling those callers too. After NONE, the entries
    /// are kept in case-insensitive alphabetical order; put new keys in their sorted place to keep
    /// lookups by eye reliable.
    /// </summary>
    public class ResourceTypes
    {
        /// <summary>
        /// The only key without the "OverWorld_" prefix. Its value is the plain word "NONE", so it
        /// can never collide with a real resource key in this class.
        /// </summary>
        public const string NONE = "NONE";
        /// <summary>
        /// Every key from here down is NAME, then an underscore, then a resource name. For example,
        /// NAME "OverWorld" plus "_Axe" gives "OverWorld_Axe". Related parts of one object share a
        /// stem and differ only in their suffix, as with the Addition and Head pairs for flowers.
        /// </summary>
        public const string OverWorld_AlstroemeriaAddition = "OverWorld_AlstroemeriaAddition";
        public const string OverWorld_AlstroemeriaHead = "OverWorld_AlstroemeriaHead";
        public const string OverWorld_Axe = "OverWorld_Axe";
        public const string OverWorld_Bench = "OverWorld_Bench";
        public const string OverWorld_BridgeBase = "OverWorld_BridgeBase";
        public const string OverWorld_BridgePlank = "OverWorld_BridgePlank";
        public const string OverWorld_BridgePost = "OverWorld_BridgePost";
        public const string OverWorld_BridgePostFront = "OverWorld_BridgePostFront";
        public const string OverWorld_BridgeRail = "OverWorld_BridgeRail";
        public const string OverWorld_BudCircle = "OverWorld_BudCircle";
        public const string OverWorld_BudCluster = "OverWorld_BudCluster";
        public const string OverWorld_BudDroplet = "OverWorld_BudDroplet";
        public const string OverWorld_BudOblong = "OverWorld_BudOblong";
        public const string OverWorld_BudOval = "OverWorld_BudOval";
        public const string OverWorld_BudPentaped = "OverWorld_BudPentaped";
        public const string OverWorld_BudScroll = "OverWorld_BudScroll";
        public const string OverWorld_ButterflyBody = "OverWorld_ButterflyBody";
        public const string OverWorld_ButterflyWingBlue = "OverWorld_ButterflyWingBlue";
        public const string OverWorld_ButterflyWingYellow = "OverWorld_ButterflyWingYellow";
        public const string OverWorld_CallaAddition = "OverWorld_CallaAddition";
        public const string OverWorld_CallaHead = "OverWorld_CallaHead";
        public const string OverWorld_CarnationHead = "OverWorld_CarnationHead";
        public const string OverWorld_ChrysanthemumHead = "OverWorld_ChrysanthemumHead";
        public const string OverWorld_CornCockleAddition = "OverWorld_CornCockleAddition";
        public const string OverWorld_CornCockleHead = "OverWorld_CornCockleHead";
        public const string OverWorld_DahliaHead = "OverWorld_DahliaHead";
        /// <summary>
        /// The Expand keys form three groups of three, one group each for FlowerShop, Greenhouse
        /// and Land. The group name sits directly after "Expand", so all keys in a group sort next
        /// to each other.
        /// </summary>
        public const string OverWorld_ExpandFlowerShopBrick = "OverWorld_ExpandFlowerShopBrick";
        public const string OverWorld_ExpandFlowerShopNail = "OverWorld_ExpandFlowerShopNail";
        public const string OverWorld_ExpandFlowerShopPlank = "OverWorld_ExpandFlowerShopPlank";
        public const string OverWorld_ExpandGreenhouseBeam = "OverWorld_ExpandGreenhouseBeam";
        public const string OverWorld_ExpandGreenhouseGlass = "OverWorld_ExpandGreenhouseGlass";
        public const string OverWorld_ExpandGreenhouseScrew = "OverWorld_ExpandGreenhouseScrew";
        public const string OverWorld_ExpandLandDeed = "OverWorld_ExpandLandDeed";
        public const string OverWorld_ExpandLandMallet = "OverWorld_ExpandLandMallet";
        public const string OverWorld_ExpandLandStake = "OverWorld_ExpandLandStake";
        /// <summary>
        /// A standalone key. Despite the similar spelling it has no link to the Flower keys that
        /// follow; it sorts before them only because "Fla" comes before "Flo".
        /// </summary>
        public const string OverWorld_Flame = "OverWorld_Flame";
        public const string OverWorld_FlowerShop = "OverWorld_FlowerShop";
        public const string OverWorld_FlowerShopAwning = "OverWorld_FlowerShopAwning";
        public const string OverWorld_FlowerShopHangingFlowers = "OverWorld_FlowerShopHangingFlowers";
        public const string OverWorld_FoliageAlstroemeria = "OverWorld_FoliageAlstroemeria";
        public const string OverWorld_FoliageCalaLily = "OverWorld_FoliageCalaLily";
        public const string OverWorld_FoliageCarnation = "OverWorld_FoliageCarnation";
        public const string OverWorld_FoliageChrysanthemum = "OverWorld_FoliageChrysanthemum";
        public const string OverWorld_FoliageCornCockle = "OverWorld_FoliageCornCockle";
        public const string OverWorld_FoliageDahlia = "OverWorld_FoliageDahlia";
        public const string OverWorld_FoliageGardenia = "OverWorld_FoliageGardenia";
        public const string OverWorld_FoliageGerbera = "OverWorld_FoliageGerbera";
        public const string OverWorld_FoliageHydrangea = "OverWorld_FoliageHydrangea";
        public const string OverWorld_FoliageOrchid = "OverWorld_FoliageOrchid";
        public const string OverWorld_FoliageShadow = "OverWorld_FoliageShadow";
        public const string OverWorld_Fountain = "OverWorld_Fountain";
        public const string OverWorld_FountainBase = "OverWorld_FountainBase";
        public const string OverWorld_FountainOrnament = "OverWorld_FountainOrnament";
        public const string OverWorld_FountainShadow = "OverWorld_FountainShadow";
        public const string OverWorld_FountainStand = "OverWorld_FountainStand";
        public const string OverWorld_FountainStandImmersed = "OverWorld_FountainStandImmersed";
        public const string OverWorld_FountainTop = "OverWorld_FountainTop";
        /// <summary>
        /// The numbered water keys are separate literal strings with no arithmetic link between
        /// them. A key built as "OverWorld_FountainWaterHighlight" plus a number matches a constant
        /// only for the numbers 1 to 5. Back and Front exist only with the suffix 1.
        /// </summary>
        public const string OverWorld_FountainWaterBack1 = "OverWorld_FountainWaterBack1";
        public const string OverWorld_FountainWaterFront1 = "OverWorld_FountainWaterFront1";
        public const string OverWorld_FountainWaterHighlight1 = "OverWorld_FountainWaterHighlight1";
        public const string OverWorld_FountainWaterHighlight2 = "OverWorld_FountainWaterHighlight2";
        public const string OverWorld_FountainWaterHighlight3 = "OverWorld_FountainWaterHighlight3";
        public const string OverWorld_FountainWaterHighlight4 = "OverWorld_FountainWaterHighlight4";
        public const string OverWorld_FountainWaterHighlight5 = "OverWorld_FountainWaterHighlight5";
        public const string OverWorld_FountainWaterRippleHighlight = "OverWorld_FountainWaterRippleHighlight";
        public const string OverWorld_FountainWaterRippleShadow = "OverWorld_FountainWaterRippleShadow";
        public const string OverWorld_GachaTopiaryElephants = "OverWorld_GachaTopiaryElephants";
        public const string OverWorld_GachaTopiaryHorse = "OverWorld_GachaTopiaryHorse";
        public const string OverWorld_GachaTopiarySwan = "OverWorld_GachaTopiarySwan";
        public const string OverWorld_GardeniaHead = "OverWorld_GardeniaHead";
        public const string OverWorld_GerberaAddition = "OverWorld_GerberaAddition";
        public const string OverWorld_GerberaHead = "OverWorld_GerberaHead";
        public const string OverWorld_GlowHalo = "OverWorld_GlowHalo";
        public const string OverWorld_GnomeArm = "OverWorld_GnomeArm";
        public const string OverWorld_GnomeBodyLower = "OverWorld_GnomeBodyLower";
        public const string OverWorld_GnomeBodyUpper = "OverWorld_GnomeBodyUpper";
        public const string OverWorld_GnomeHead = "OverWorld_GnomeHead";
        public const string OverWorld_Grass3 = "OverWorld_Grass3";
        public const string OverWorld_GrassCurved = "OverWorld_GrassCurved";
        public const string OverWorld_GrassEdgingSide = "OverWorld_GrassEdgingSide";
        public const string OverWorld_GrassEdgingUpright = "OverWorld_GrassEdgingUpright";
        public const string OverWorld_GrassStraight = "OverWorld_GrassStraight";
        public const string OverWorld_GreenhouseBack = "OverWorld_GreenhouseBack";
        public const string OverWorld_GreenhouseFront = "OverWorld_GreenhouseFront";
        public const string OverWorld_GridSubunit = "OverWorld_GridSubunit";
        public const string OverWorld_House = "OverWorld_House";
        public const string OverWorld_HouseExtension = "OverWorld_HouseExtension";
        public const string OverWorld_HouseExtensionStep = "OverWorld_HouseExtensionStep";
        public const string OverWorld_HydrangeaHead = "OverWorld_HydrangeaHead";
        public const string OverWorld_LilyFoliage = "OverWorld_LilyFoliage";
        public const string OverWorld_LilyHead = "OverWorld_LilyHead";
        public const string OverWorld_LilyStamen = "OverWorld_LilyStamen";
        /// <summary>
        /// Only the suffixes 1, 2 and 3 exist. A key built as "OverWorld_Locked" plus a number has
        /// no constant here for 0 or for anything above 3.
        /// </summary>
        public const string OverWorld_Locked1 = "OverWorld_Locked1";
        public const string OverWorld_Locked2 = "OverWorld_Locked2";
        public const string OverWorld_Locked3 = "OverWorld_Locked3";
        public const string OverWorld_MailboxBodyBack = "OverWorld_MailboxBodyBack";
        public const string OverWorld_MailboxBodyFront = "OverWorld_MailboxBodyFront";
        public const string OverWorld_MailboxDoor = "OverWorld_MailboxDoor";
        public const string OverWorld_MailboxDoorOpen = "OverWorld_MailboxDoorOpen";
        public const string OverWorld_MailboxFlag = "OverWorld_MailboxFlag";
        public const string OverWorld_MailboxFlowerbox = "OverWorld_MailboxFlowerbox";
        public const string OverWorld_MailboxPostBox = "OverWorld_MailboxPostBox";
        public const string OverWorld_OrchidAddition = "OverWorld_OrchidAddition";
        public const string OverWorld_OrchidHead = "OverWorld_OrchidHead";
        public const string OverWorld_Order = "OverWorld_Order";
        public const string OverWorld_Orderboard = "OverWorld_Orderboard";
        public const string OverWorld_OrderboardOrder = "OverWorld_OrderboardOrder";
        public const string OverWorld_OrderboardOrderComplete = "OverWorld_OrderboardOrderComplete";
        public const string OverWorld_OrderPin = "OverWorld_OrderPin";
        public const string OverWorld_OrderRipped = "OverWorld_OrderRipped";
        public const string OverWorld_Package = "OverWorld_Package";
        public const string OverWorld_ParticleShine = "OverWorld_ParticleShine";
        public const string OverWorld_ParticleSmoke = "OverWorld_ParticleSmoke";
        public const string OverWorld_Pickaxe = "OverWorld_Pickaxe";
        public const string OverWorld_PlanterBlack = "OverWorld_PlanterBlack";
        public const string OverWorld_PlanterBlue = "OverWorld_PlanterBlue";
        public const string OverWorld_PlanterBrown = "OverWorld_PlanterBrown";
        public const string OverWorld_PlanterGreen = "OverWorld_PlanterGreen";
        public const string OverWorld_PlanterOrange = "OverWorld_PlanterOrange";
        public const string OverWorld_PlanterPink = "OverWorld_PlanterPink";
        public const string OverWorld_PlanterPurple = "OverWorld_PlanterPurple";
        public const string OverWorld_PlanterRed = "OverWorld_PlanterRed";
        public const string OverWorld_PlanterWhite = "OverWorld_PlanterWhite";
        public const string OverWorld_PlanterYellow = "OverWorld_PlanterYellow";
        public const string OverWorld_PlantShrub = "OverWorld_PlantShrub";
        public const string OverWorld_PlantTreeConiferousLeaves = "OverWorld_PlantTreeConiferousLeaves";
        public const string OverWorld_PlantTreeConiferousTrunk = "OverWorld_PlantTreeConiferousTrunk";
        public const string OverWorld_PlantTreeConiferousTrunkStump = "OverWorld_PlantTreeConiferousTrunkStump";
        public const string OverWorld_PlantTreeDeciduousLeaves = "OverWorld_PlantTreeDeciduousLeaves";
        public const string OverWorld_PlantTreeDeciduousTrunk = "OverWorld_PlantTreeDeciduousTrunk";
        public const string OverWorld_PlantTreeDeciduousTrunkStump = "OverWorld_PlantTreeDeciduousTrunkStump";
        public const string OverWorld_PlantTreeDeciduousTrunkTop = "OverWorld_PlantTreeDeciduousTrunkTop";
        public const string OverWorld_Pot = "OverWorld_Pot";
        public const string OverWorld_RewardsBag = "OverWorld_RewardsBag";
        public const string OverWorld_River = "OverWorld_River";
        public const string OverWorld_RiverRipple = "OverWorld_RiverRipple";
        /// <summary>
        /// Rock suffixes mix a number and a letter: 1 has no letter, 2 has a and b, and 3 has a, b
        /// and c. That makes six keys in all, and a name such as "OverWorld_Rock2c" matches none of
        /// them.
        /// </summary>
        public const string OverWorld_Rock1 = "OverWorld_Rock1";
        public const string OverWorld_Rock2a = "OverWorld_Rock2a";
        public const string OverWorld_Rock2b = "OverWorld_Rock2b";
        public const string OverWorld_Rock3a = "OverWorld_Rock3a";
        public const string OverWorld_Rock3b = "OverWorld_Rock3b";
        public const string OverWorld_Rock3c = "OverWorld_Rock3c";
        public const string OverWorld_RoseFoliage = "OverWorld_RoseFoliage";
        public const string OverWorld_RoseHead = "OverWorld_RoseHead";
        public const string OverWorld_Shears = "OverWorld_Shears";
        public const string OverWorld_Shovel = "OverWorld_Shovel";
        public const string OverWorld_SignPlank = "OverWorld_SignPlank";
        public const string OverWorld_StoreSaleSignChain = "OverWorld_StoreSaleSignChain";
        /// <summary>
        /// Only the numbers 0 and 4 exist for this stem, next to Bottom and Top. So
        /// "OverWorld_TileCobblestone" plus a number matches a constant only for 0 or 4.
        /// </summary>
        public const string OverWorld_TileCobblestone0 = "OverWorld_TileCobblestone0";
        public const string OverWorld_TileCobblestone4 = "OverWorld_TileCobblestone4";
        public const string OverWorld_TileCobblestoneBottom = "OverWorld_TileCobblestoneBottom";
        public const string OverWorld_TileCobblestoneTop = "OverWorld_TileCobblestoneTop";
        public const string OverWorld_TulipFoliage = "OverWorld_TulipFoliage";
        public const string OverWorld_TulipHead = "OverWorld_TulipHead";
        /// <summary>
        /// The Vanity keys run in one block up to VanityTrophyGnome. Several objects are split into
        /// part keys that share a stem, such as the three SolarLightSphere keys or the TikiTorch
        /// Stand, Top and TopLight keys.
        /// </summary>
        public const string OverWorld_VanityBambooCluster = "OverWorld_VanityBambooCluster";
        public const string OverWorld_VanityBirdBath = "OverWorld_VanityBirdBath";
        public const string OverWorld_VanityCascadingFountain = "OverWorld_VanityCascadingFountain";
        public const string OverWorld_VanityFootbridge = "OverWorld_VanityFootbridge";
        public const string OverWorld_VanityGazebo = "OverWorld_VanityGazebo";
        public const string OverWorld_VanityGrassFiller = "OverWorld_VanityGrassFiller";
        public const string OverWorld_VanityLampClassic = "OverWorld_VanityLampClassic";
        public const string OverWorld_VanityLampModernPlant = "OverWorld_VanityLampModernPlant";
        public const string OverWorld_VanityLanternAsianStone = "OverWorld_VanityLanternAsianStone";
        public const string OverWorld_VanityOrnamentFlamingos = "OverWorld_VanityOrnamentFlamingos";
        public const string OverWorld_VanityOrnamentGardenSignA1 = "OverWorld_VanityOrnamentGardenSignA1";
        public const string OverWorld_VanityOrnamentGardenSignA2 = "OverWorld_VanityOrnamentGardenSignA2";
        public const string OverWorld_VanityOrnamentGardenSignB1 = "OverWorld_VanityOrnamentGardenSignB1";
        public const string OverWorld_VanityOrnamentGardenSignB2 = "OverWorld_VanityOrnamentGardenSignB2";
        public const string OverWorld_VanityOrnamentGnome = "OverWorld_VanityOrnamentGnome";
        public const string OverWorld_VanityOrnamentStainedGlassButterfly = "OverWorld_VanityOrnamentStainedGlassButterfly";
        public const string OverWorld_VanityPatioCastIronBrown = "OverWorld_VanityPatioCastIronBrown";
        public const string OverWorld_VanityPatioWoodBlue = "OverWorld_VanityPatioWoodBlue";
        public const string OverWorld_VanityPond = "OverWorld_VanityPond";
        public const string OverWorld_VanityPondLilyPad = "OverWorld_VanityPondLilyPad";
        /// <summary>
        /// The suffix here is the two-digit "01", not "1", so a key built from an unpadded number
        /// will not match this constant.
        /// </summary>
        public const string OverWorld_VanityPondRipple01 = "OverWorld_VanityPondRipple01";
        public const string OverWorld_VanitySolarLightClassic = "OverWorld_VanitySolarLightClassic";
        public const string OverWorld_VanitySolarLightSphereBulb = "OverWorld_VanitySolarLightSphereBulb";
        public const string OverWorld_VanitySolarLightSphereStand = "OverWorld_VanitySolarLightSphereStand";
        public const string OverWorld_VanitySolarLightSphereStandTop = "OverWorld_VanitySolarLightSphereStandTop";
        public const string OverWorld_VanityStatueCherub = "OverWorld_VanityStatueCherub";
        public const string OverWorld_VanityStatuePillar = "OverWorld_VanityStatuePillar";
        public const string OverWorld_VanityStatuePillarRuins = "OverWorld_VanityStatuePillarRuins";
        public const string OverWorld_VanityStatueWoman = "OverWorld_VanityStatueWoman";
        public const string OverWorld_VanitySteppingStoneNatural1 = "OverWorld_VanitySteppingStoneNatural1";
        public const string OverWorld_VanitySteppingStoneNatural2 = "OverWorld_VanitySteppingStoneNatural2";
        public const string OverWorld_VanitySteppingStoneNatural3 = "OverWorld_VanitySteppingStoneNatural3";
        public const string OverWorld_VanitySteppingStoneRound = "OverWorld_VanitySteppingStoneRound";
        public const string OverWorld_VanitySteppingStoneRoundCardinal = "OverWorld_VanitySteppingStoneRoundCardinal";
        public const string OverWorld_VanitySteppingStoneRoundFoliage = "OverWorld_VanitySteppingStoneRoundFoliage";
        public const string OverWorld_VanitySteppingStoneRoundGerbera = "OverWorld_VanitySteppingStoneRoundGerbera";
        public const string OverWorld_VanitySteppingStoneRoundStar = "OverWorld_VanitySteppingStoneRoundStar";
        public const string OverWorld_VanityStonesRelaxation = "OverWorld_VanityStonesRelaxation";
        public const string OverWorld_VanitySunDialClassic = "OverWorld_VanitySunDialClassic";
        public const string OverWorld_VanityTikiTorch = "OverWorld_VanityTikiTorch";
        public const string OverWorld_VanityTikiTorchStand = "OverWorld_VanityTikiTorchStand";
        public const string OverWorld_VanityTikiTorchTop = "OverWorld_VanityTikiTorchTop";
        public const string OverWorld_VanityTikiTorchTopLight = "OverWorld_VanityTikiTorchTopLight";
        public const string OverWorld_VanityTrophyGnome = "OverWorld_VanityTrophyGnome";
        public const string OverWorld_WishingWell = "OverWorld_WishingWell";
        public const string OverWorld_WishingWellBack = "OverWorld_WishingWellBack";
        public const string OverWorld_WishingWellBucket = "OverWorld_WishingWellBucket";
    }

    /// <summary>
    /// The catalog's fixed name, returned by catalogName and therefore the key passed to the
    /// manifest lookup in bundleName. It is also the prefix of every ResourceTypes key except NONE.
    /// Changing it changes which bundle is looked up, and it will no longer match those key
    /// prefixes.
    /// </summary>
    public const string NAME = "OverWorld";

    /// <summary>
    /// Static, so one slot is shared by every OverWorldCatalog object. It is null until OnEnable
    /// runs on some object. After that it holds whichever object ran OnEnable most recently;
    /// earlier ones are replaced without notice.
    /// </summary>
    private static OverWorldCatalog m_Instance;

    /// <summary>
    /// Returns the stored reference as it is. It neither creates an object nor checks for null, so
    /// a read before any OnEnable gives null.
    /// </summary>
    public static OverWorldCatalog instance { get { return m_Instance; } }

    /// <summary>
    /// The order of these two steps matters. m_Instance is set first, so an override of
    /// LinkFallbacks that reads instance already sees this object. An override of OnEnable should
    /// call this base version to keep both the registration and the hook call.
    /// </summary>
    protected virtual void OnEnable()
    {
        m_Instance = this;
        LinkFallbacks();
    }

    /// <summary>
    /// An empty hook here; subclasses can override it. It runs on every OnEnable call, not just the
    /// first, so an override may run more than once on the same object.
    /// </summary>
    protected virtual void LinkFallbacks()
    { }

    /// <summary>
    /// Returns the m_Catalogs array itself rather than a copy, since arrays are reference types.
    /// Any change a caller makes to its elements changes this catalog's array.
    /// </summary>
    public override CatalogElement[] catalogs { get { return m_Catalogs; } }
    /// <summary>
    /// Always NAME, so every OverWorldCatalog object reports the same name whatever its own state.
    /// </summary>
    public override string catalogName { get { return NAME; } }
    /// <summary>
    /// Resolves the bundle name lazily and then reuses it.
    /// </summary>
    public override string bundleName
    {
        get
        {
            // Only a null or empty cached value triggers the lookup. If the manifest itself
            // returns null or "" for this catalog, nothing useful is cached, and the lookup runs
            // again on every access. Once it returns a non-empty name, later reads skip it.
            if (string.IsNullOrEmpty(m_BundleName))
            {
                // Asks the manifest for the bundle belonging to catalogName, which is "OverWorld".
                // If MARSettings.instance or its bundleManifest is null when this line first runs,
                // the member access throws instead of returning a name. Example: if the manifest
                // maps "OverWorld" to some bundle name, the first read stores that name and later
                // reads return it without asking the manifest again.
                m_BundleName = MAR.MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
            }

            return m_BundleName;
        }
    }
    /// <summary>
    /// Reports true for every object whatever its state; no check is made against m_BundleName or
    /// the catalogs array.
    /// </summary>
    public override bool hasDownloadedContent { get { return true; } }

}
