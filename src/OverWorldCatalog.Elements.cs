using System.Xml.Serialization;
using MAR.AssetBundles;
using MAR.Catalogs;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class OverWorldCatalog : ResourceCatalog
{
	public static CatalogElement OverWorld_AlstroemeriaAddition_HD = new CatalogElement(true, "OverWorld_AlstroemeriaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_AlstroemeriaAddition_HD.png");
	public static CatalogElement OverWorld_AlstroemeriaHead_HD = new CatalogElement(true, "OverWorld_AlstroemeriaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_AlstroemeriaHead_HD.png");
	public static CatalogElement OverWorld_Axe_HD = new CatalogElement(true, "OverWorld_Axe", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Axe_HD.png");
	public static CatalogElement OverWorld_Bench_HD = new CatalogElement(true, "OverWorld_Bench", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Bench_HD.png");
	public static CatalogElement OverWorld_BridgeBase_HD = new CatalogElement(true, "OverWorld_BridgeBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BridgeBase_HD.png");
	public static CatalogElement OverWorld_BridgePlank_HD = new CatalogElement(true, "OverWorld_BridgePlank", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BridgePlank_HD.png");
	public static CatalogElement OverWorld_BridgePost_HD = new CatalogElement(true, "OverWorld_BridgePost", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BridgePost_HD.png");
	public static CatalogElement OverWorld_BridgePostFront_HD = new CatalogElement(true, "OverWorld_BridgePostFront", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BridgePostFront_HD.png");
	public static CatalogElement OverWorld_BridgeRail_HD = new CatalogElement(true, "OverWorld_BridgeRail", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BridgeRail_HD.png");
	public static CatalogElement OverWorld_BudCircle_HD = new CatalogElement(true, "OverWorld_BudCircle", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudCircle_HD.png");
	public static CatalogElement OverWorld_BudCluster_HD = new CatalogElement(true, "OverWorld_BudCluster", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudCluster_HD.png");
	public static CatalogElement OverWorld_BudDroplet_HD = new CatalogElement(true, "OverWorld_BudDroplet", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudDroplet_HD.png");
	public static CatalogElement OverWorld_BudOblong_HD = new CatalogElement(true, "OverWorld_BudOblong", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudOblong_HD.png");
	public static CatalogElement OverWorld_BudOval_HD = new CatalogElement(true, "OverWorld_BudOval", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudOval_HD.png");
	public static CatalogElement OverWorld_BudPentaped_HD = new CatalogElement(true, "OverWorld_BudPentaped", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudPentaped_HD.png");
	public static CatalogElement OverWorld_BudScroll_HD = new CatalogElement(true, "OverWorld_BudScroll", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_BudScroll_HD.png");
	public static CatalogElement OverWorld_ButterflyBody_HD = new CatalogElement(true, "OverWorld_ButterflyBody", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ButterflyBody_HD.png");
	public static CatalogElement OverWorld_ButterflyWingBlue_HD = new CatalogElement(true, "OverWorld_ButterflyWingBlue", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ButterflyWingBlue_HD.png");
	public static CatalogElement OverWorld_ButterflyWingYellow_HD = new CatalogElement(true, "OverWorld_ButterflyWingYellow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ButterflyWingYellow_HD.png");
	public static CatalogElement OverWorld_CallaAddition_HD = new CatalogElement(true, "OverWorld_CallaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_CallaAddition_HD.png");
	public static CatalogElement OverWorld_CallaHead_HD = new CatalogElement(true, "OverWorld_CallaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_CallaHead_HD.png");
	public static CatalogElement OverWorld_CarnationHead_HD = new CatalogElement(true, "OverWorld_CarnationHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_CarnationHead_HD.png");
	public static CatalogElement OverWorld_ChrysanthemumHead_HD = new CatalogElement(true, "OverWorld_ChrysanthemumHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ChrysanthemumHead_HD.png");
	public static CatalogElement OverWorld_CornCockleAddition_HD = new CatalogElement(true, "OverWorld_CornCockleAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_CornCockleAddition_HD.png");
	public static CatalogElement OverWorld_CornCockleHead_HD = new CatalogElement(true, "OverWorld_CornCockleHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_CornCockleHead_HD.png");
	public static CatalogElement OverWorld_DahliaHead_HD = new CatalogElement(true, "OverWorld_DahliaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_DahliaHead_HD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopBrick_HD = new CatalogElement(true, "OverWorld_ExpandFlowerShopBrick", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandFlowerShopBrick_HD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopNail_HD = new CatalogElement(true, "OverWorld_ExpandFlowerShopNail", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandFlowerShopNail_HD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopPlank_HD = new CatalogElement(true, "OverWorld_ExpandFlowerShopPlank", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandFlowerShopPlank_HD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseBeam_HD = new CatalogElement(true, "OverWorld_ExpandGreenhouseBeam", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandGreenhouseBeam_HD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseGlass_HD = new CatalogElement(true, "OverWorld_ExpandGreenhouseGlass", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandGreenhouseGlass_HD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseScrew_HD = new CatalogElement(true, "OverWorld_ExpandGreenhouseScrew", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandGreenhouseScrew_HD.png");
	public static CatalogElement OverWorld_ExpandLandDeed_HD = new CatalogElement(true, "OverWorld_ExpandLandDeed", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandLandDeed_HD.png");
	public static CatalogElement OverWorld_ExpandLandMallet_HD = new CatalogElement(true, "OverWorld_ExpandLandMallet", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandLandMallet_HD.png");
	public static CatalogElement OverWorld_ExpandLandStake_HD = new CatalogElement(true, "OverWorld_ExpandLandStake", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ExpandLandStake_HD.png");
	public static CatalogElement OverWorld_Flame_HD = new CatalogElement(true, "OverWorld_Flame", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Flame_HD.png");
	public static CatalogElement OverWorld_FlowerShop_HD = new CatalogElement(true, "OverWorld_FlowerShop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FlowerShop_HD.png");
	public static CatalogElement OverWorld_FlowerShopAwning_HD = new CatalogElement(true, "OverWorld_FlowerShopAwning", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FlowerShopAwning_HD.png");
	public static CatalogElement OverWorld_FlowerShopHangingFlowers_HD = new CatalogElement(true, "OverWorld_FlowerShopHangingFlowers", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FlowerShopHangingFlowers_HD.png");
	public static CatalogElement OverWorld_FoliageAlstroemeria_HD = new CatalogElement(true, "OverWorld_FoliageAlstroemeria", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageAlstroemeria_HD.png");
	public static CatalogElement OverWorld_FoliageCalaLily_HD = new CatalogElement(true, "OverWorld_FoliageCalaLily", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageCalaLily_HD.png");
	public static CatalogElement OverWorld_FoliageCarnation_HD = new CatalogElement(true, "OverWorld_FoliageCarnation", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageCarnation_HD.png");
	public static CatalogElement OverWorld_FoliageChrysanthemum_HD = new CatalogElement(true, "OverWorld_FoliageChrysanthemum", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageChrysanthemum_HD.png");
	public static CatalogElement OverWorld_FoliageCornCockle_HD = new CatalogElement(true, "OverWorld_FoliageCornCockle", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageCornCockle_HD.png");
	public static CatalogElement OverWorld_FoliageDahlia_HD = new CatalogElement(true, "OverWorld_FoliageDahlia", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageDahlia_HD.png");
	public static CatalogElement OverWorld_FoliageGardenia_HD = new CatalogElement(true, "OverWorld_FoliageGardenia", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageGardenia_HD.png");
	public static CatalogElement OverWorld_FoliageGerbera_HD = new CatalogElement(true, "OverWorld_FoliageGerbera", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageGerbera_HD.png");
	public static CatalogElement OverWorld_FoliageHydrangea_HD = new CatalogElement(true, "OverWorld_FoliageHydrangea", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageHydrangea_HD.png");
	public static CatalogElement OverWorld_FoliageOrchid_HD = new CatalogElement(true, "OverWorld_FoliageOrchid", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageOrchid_HD.png");
	public static CatalogElement OverWorld_FoliageShadow_HD = new CatalogElement(true, "OverWorld_FoliageShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FoliageShadow_HD.png");
	public static CatalogElement OverWorld_Fountain_HD = new CatalogElement(true, "OverWorld_Fountain", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Fountain_HD.png");
	public static CatalogElement OverWorld_FountainBase_HD = new CatalogElement(true, "OverWorld_FountainBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainBase_HD.png");
	public static CatalogElement OverWorld_FountainOrnament_HD = new CatalogElement(true, "OverWorld_FountainOrnament", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainOrnament_HD.png");
	public static CatalogElement OverWorld_FountainShadow_HD = new CatalogElement(true, "OverWorld_FountainShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainShadow_HD.png");
	public static CatalogElement OverWorld_FountainStand_HD = new CatalogElement(true, "OverWorld_FountainStand", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainStand_HD.png");
	public static CatalogElement OverWorld_FountainStandImmersed_HD = new CatalogElement(true, "OverWorld_FountainStandImmersed", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainStandImmersed_HD.png");
	public static CatalogElement OverWorld_FountainTop_HD = new CatalogElement(true, "OverWorld_FountainTop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainTop_HD.png");
	public static CatalogElement OverWorld_FountainWaterBack1_HD = new CatalogElement(true, "OverWorld_FountainWaterBack1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterBack1_HD.png");
	public static CatalogElement OverWorld_FountainWaterFront1_HD = new CatalogElement(true, "OverWorld_FountainWaterFront1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterFront1_HD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight1_HD = new CatalogElement(true, "OverWorld_FountainWaterHighlight1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterHighlight1_HD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight2_HD = new CatalogElement(true, "OverWorld_FountainWaterHighlight2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterHighlight2_HD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight3_HD = new CatalogElement(true, "OverWorld_FountainWaterHighlight3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterHighlight3_HD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight4_HD = new CatalogElement(true, "OverWorld_FountainWaterHighlight4", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterHighlight4_HD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight5_HD = new CatalogElement(true, "OverWorld_FountainWaterHighlight5", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterHighlight5_HD.png");
	public static CatalogElement OverWorld_FountainWaterRippleHighlight_HD = new CatalogElement(true, "OverWorld_FountainWaterRippleHighlight", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterRippleHighlight_HD.png");
	public static CatalogElement OverWorld_FountainWaterRippleShadow_HD = new CatalogElement(true, "OverWorld_FountainWaterRippleShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_FountainWaterRippleShadow_HD.png");
	public static CatalogElement OverWorld_GachaTopiaryElephants_HD = new CatalogElement(true, "OverWorld_GachaTopiaryElephants", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GachaTopiaryElephants_HD.png");
	public static CatalogElement OverWorld_GachaTopiaryHorse_HD = new CatalogElement(true, "OverWorld_GachaTopiaryHorse", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GachaTopiaryHorse_HD.png");
	public static CatalogElement OverWorld_GachaTopiarySwan_HD = new CatalogElement(true, "OverWorld_GachaTopiarySwan", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GachaTopiarySwan_HD.png");
	public static CatalogElement OverWorld_GardeniaHead_HD = new CatalogElement(true, "OverWorld_GardeniaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GardeniaHead_HD.png");
	public static CatalogElement OverWorld_GerberaAddition_HD = new CatalogElement(true, "OverWorld_GerberaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GerberaAddition_HD.png");
	public static CatalogElement OverWorld_GerberaHead_HD = new CatalogElement(true, "OverWorld_GerberaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GerberaHead_HD.png");
	public static CatalogElement OverWorld_GlowHalo_HD = new CatalogElement(true, "OverWorld_GlowHalo", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GlowHalo_HD.png");
	public static CatalogElement OverWorld_GnomeArm_HD = new CatalogElement(true, "OverWorld_GnomeArm", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GnomeArm_HD.png");
	public static CatalogElement OverWorld_GnomeBodyLower_HD = new CatalogElement(true, "OverWorld_GnomeBodyLower", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GnomeBodyLower_HD.png");
	public static CatalogElement OverWorld_GnomeBodyUpper_HD = new CatalogElement(true, "OverWorld_GnomeBodyUpper", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GnomeBodyUpper_HD.png");
	public static CatalogElement OverWorld_GnomeHead_HD = new CatalogElement(true, "OverWorld_GnomeHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GnomeHead_HD.png");
	public static CatalogElement OverWorld_Grass3_HD = new CatalogElement(true, "OverWorld_Grass3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Grass3_HD.jpg");
	public static CatalogElement OverWorld_GrassCurved_HD = new CatalogElement(true, "OverWorld_GrassCurved", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GrassCurved_HD.png");
	public static CatalogElement OverWorld_GrassEdgingSide_HD = new CatalogElement(true, "OverWorld_GrassEdgingSide", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GrassEdgingSide_HD.png");
	public static CatalogElement OverWorld_GrassEdgingUpright_HD = new CatalogElement(true, "OverWorld_GrassEdgingUpright", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GrassEdgingUpright_HD.png");
	public static CatalogElement OverWorld_GrassStraight_HD = new CatalogElement(true, "OverWorld_GrassStraight", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GrassStraight_HD.png");
	public static CatalogElement OverWorld_GreenhouseBack_HD = new CatalogElement(true, "OverWorld_GreenhouseBack", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GreenhouseBack_HD.png");
	public static CatalogElement OverWorld_GreenhouseFront_HD = new CatalogElement(true, "OverWorld_GreenhouseFront", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GreenhouseFront_HD.png");
	public static CatalogElement OverWorld_GridSubunit_HD = new CatalogElement(true, "OverWorld_GridSubunit", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_GridSubunit_HD.png");
	public static CatalogElement OverWorld_House_HD = new CatalogElement(true, "OverWorld_House", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_House_HD.png");
	public static CatalogElement OverWorld_HouseExtension_HD = new CatalogElement(true, "OverWorld_HouseExtension", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_HouseExtension_HD.png");
	public static CatalogElement OverWorld_HouseExtensionStep_HD = new CatalogElement(true, "OverWorld_HouseExtensionStep", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_HouseExtensionStep_HD.png");
	public static CatalogElement OverWorld_HydrangeaHead_HD = new CatalogElement(true, "OverWorld_HydrangeaHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_HydrangeaHead_HD.png");
	public static CatalogElement OverWorld_LilyFoliage_HD = new CatalogElement(true, "OverWorld_LilyFoliage", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_LilyFoliage_HD.png");
	public static CatalogElement OverWorld_LilyHead_HD = new CatalogElement(true, "OverWorld_LilyHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_LilyHead_HD.png");
	public static CatalogElement OverWorld_LilyStamen_HD = new CatalogElement(true, "OverWorld_LilyStamen", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_LilyStamen_HD.png");
	public static CatalogElement OverWorld_Locked1_HD = new CatalogElement(true, "OverWorld_Locked1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Locked1_HD.png");
	public static CatalogElement OverWorld_Locked2_HD = new CatalogElement(true, "OverWorld_Locked2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Locked2_HD.png");
	public static CatalogElement OverWorld_Locked3_HD = new CatalogElement(true, "OverWorld_Locked3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Locked3_HD.png");
	public static CatalogElement OverWorld_MailboxBodyBack_HD = new CatalogElement(true, "OverWorld_MailboxBodyBack", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxBodyBack_HD.png");
	public static CatalogElement OverWorld_MailboxBodyFront_HD = new CatalogElement(true, "OverWorld_MailboxBodyFront", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxBodyFront_HD.png");
	public static CatalogElement OverWorld_MailboxDoor_HD = new CatalogElement(true, "OverWorld_MailboxDoor", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxDoor_HD.png");
	public static CatalogElement OverWorld_MailboxDoorOpen_HD = new CatalogElement(true, "OverWorld_MailboxDoorOpen", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxDoorOpen_HD.png");
	public static CatalogElement OverWorld_MailboxFlag_HD = new CatalogElement(true, "OverWorld_MailboxFlag", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxFlag_HD.png");
	public static CatalogElement OverWorld_MailboxFlowerbox_HD = new CatalogElement(true, "OverWorld_MailboxFlowerbox", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxFlowerbox_HD.png");
	public static CatalogElement OverWorld_MailboxPostBox_HD = new CatalogElement(true, "OverWorld_MailboxPostBox", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_MailboxPostBox_HD.png");
	public static CatalogElement OverWorld_OrchidAddition_HD = new CatalogElement(true, "OverWorld_OrchidAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrchidAddition_HD.png");
	public static CatalogElement OverWorld_OrchidHead_HD = new CatalogElement(true, "OverWorld_OrchidHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrchidHead_HD.png");
	public static CatalogElement OverWorld_Order_HD = new CatalogElement(true, "OverWorld_Order", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Order_HD.png");
	public static CatalogElement OverWorld_Orderboard_HD = new CatalogElement(true, "OverWorld_Orderboard", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Orderboard_HD.png");
	public static CatalogElement OverWorld_OrderboardOrder_HD = new CatalogElement(true, "OverWorld_OrderboardOrder", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrderboardOrder_HD.png");
	public static CatalogElement OverWorld_OrderboardOrderComplete_HD = new CatalogElement(true, "OverWorld_OrderboardOrderComplete", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrderboardOrderComplete_HD.png");
	public static CatalogElement OverWorld_OrderPin_HD = new CatalogElement(true, "OverWorld_OrderPin", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrderPin_HD.png");
	public static CatalogElement OverWorld_OrderRipped_HD = new CatalogElement(true, "OverWorld_OrderRipped", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_OrderRipped_HD.png");
	public static CatalogElement OverWorld_Package_HD = new CatalogElement(true, "OverWorld_Package", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Package_HD.png");
	public static CatalogElement OverWorld_ParticleShine_HD = new CatalogElement(true, "OverWorld_ParticleShine", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ParticleShine_HD.png");
	public static CatalogElement OverWorld_ParticleSmoke_HD = new CatalogElement(true, "OverWorld_ParticleSmoke", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_ParticleSmoke_HD.png");
	public static CatalogElement OverWorld_Pickaxe_HD = new CatalogElement(true, "OverWorld_Pickaxe", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Pickaxe_HD.png");
	public static CatalogElement OverWorld_PlanterBlack_HD = new CatalogElement(true, "OverWorld_PlanterBlack", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterBlack_HD.png");
	public static CatalogElement OverWorld_PlanterBlue_HD = new CatalogElement(true, "OverWorld_PlanterBlue", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterBlue_HD.png");
	public static CatalogElement OverWorld_PlanterBrown_HD = new CatalogElement(true, "OverWorld_PlanterBrown", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterBrown_HD.png");
	public static CatalogElement OverWorld_PlanterGreen_HD = new CatalogElement(true, "OverWorld_PlanterGreen", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterGreen_HD.png");
	public static CatalogElement OverWorld_PlanterOrange_HD = new CatalogElement(true, "OverWorld_PlanterOrange", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterOrange_HD.png");
	public static CatalogElement OverWorld_PlanterPink_HD = new CatalogElement(true, "OverWorld_PlanterPink", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterPink_HD.png");
	public static CatalogElement OverWorld_PlanterPurple_HD = new CatalogElement(true, "OverWorld_PlanterPurple", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterPurple_HD.png");
	public static CatalogElement OverWorld_PlanterRed_HD = new CatalogElement(true, "OverWorld_PlanterRed", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterRed_HD.png");
	public static CatalogElement OverWorld_PlanterWhite_HD = new CatalogElement(true, "OverWorld_PlanterWhite", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterWhite_HD.png");
	public static CatalogElement OverWorld_PlanterYellow_HD = new CatalogElement(true, "OverWorld_PlanterYellow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlanterYellow_HD.png");
	public static CatalogElement OverWorld_PlantShrub_HD = new CatalogElement(true, "OverWorld_PlantShrub", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantShrub_HD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousLeaves_HD = new CatalogElement(true, "OverWorld_PlantTreeConiferousLeaves", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeConiferousLeaves_HD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunk_HD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunk", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeConiferousTrunk_HD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunkStump_HD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunkStump", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeConiferousTrunkStump_HD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousLeaves_HD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousLeaves", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeDeciduousLeaves_HD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunk_HD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunk", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeDeciduousTrunk_HD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkStump_HD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkStump", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeDeciduousTrunkStump_HD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkTop_HD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkTop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_PlantTreeDeciduousTrunkTop_HD.png");
	public static CatalogElement OverWorld_Pot_HD = new CatalogElement(true, "OverWorld_Pot", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Pot_HD.png");
	public static CatalogElement OverWorld_RewardsBag_HD = new CatalogElement(true, "OverWorld_RewardsBag", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_RewardsBag_HD.png");
	public static CatalogElement OverWorld_River_HD = new CatalogElement(true, "OverWorld_River", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_River_HD.png");
	public static CatalogElement OverWorld_RiverRipple_HD = new CatalogElement(true, "OverWorld_RiverRipple", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_RiverRipple_HD.png");
	public static CatalogElement OverWorld_Rock1_HD = new CatalogElement(true, "OverWorld_Rock1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock1_HD.png");
	public static CatalogElement OverWorld_Rock2a_HD = new CatalogElement(true, "OverWorld_Rock2a", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock2a_HD.png");
	public static CatalogElement OverWorld_Rock2b_HD = new CatalogElement(true, "OverWorld_Rock2b", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock2b_HD.png");
	public static CatalogElement OverWorld_Rock3a_HD = new CatalogElement(true, "OverWorld_Rock3a", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock3a_HD.png");
	public static CatalogElement OverWorld_Rock3b_HD = new CatalogElement(true, "OverWorld_Rock3b", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock3b_HD.png");
	public static CatalogElement OverWorld_Rock3c_HD = new CatalogElement(true, "OverWorld_Rock3c", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Rock3c_HD.png");
	public static CatalogElement OverWorld_RoseFoliage_HD = new CatalogElement(true, "OverWorld_RoseFoliage", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_RoseFoliage_HD.png");
	public static CatalogElement OverWorld_RoseHead_HD = new CatalogElement(true, "OverWorld_RoseHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_RoseHead_HD.png");
	public static CatalogElement OverWorld_Shears_HD = new CatalogElement(true, "OverWorld_Shears", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Shears_HD.png");
	public static CatalogElement OverWorld_Shovel_HD = new CatalogElement(true, "OverWorld_Shovel", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_Shovel_HD.png");
	public static CatalogElement OverWorld_SignPlank_HD = new CatalogElement(true, "OverWorld_SignPlank", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_SignPlank_HD.png");
	public static CatalogElement OverWorld_StoreSaleSignChain_HD = new CatalogElement(true, "OverWorld_StoreSaleSignChain", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_StoreSaleSignChain_HD.png");
	public static CatalogElement OverWorld_TileCobblestone0_HD = new CatalogElement(true, "OverWorld_TileCobblestone0", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TileCobblestone0_HD.png");
	public static CatalogElement OverWorld_TileCobblestone4_HD = new CatalogElement(true, "OverWorld_TileCobblestone4", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TileCobblestone4_HD.png");
	public static CatalogElement OverWorld_TileCobblestoneBottom_HD = new CatalogElement(true, "OverWorld_TileCobblestoneBottom", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TileCobblestoneBottom_HD.png");
	public static CatalogElement OverWorld_TileCobblestoneTop_HD = new CatalogElement(true, "OverWorld_TileCobblestoneTop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TileCobblestoneTop_HD.png");
	public static CatalogElement OverWorld_TulipFoliage_HD = new CatalogElement(true, "OverWorld_TulipFoliage", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TulipFoliage_HD.png");
	public static CatalogElement OverWorld_TulipHead_HD = new CatalogElement(true, "OverWorld_TulipHead", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_TulipHead_HD.png");
	public static CatalogElement OverWorld_VanityBambooCluster_HD = new CatalogElement(true, "OverWorld_VanityBambooCluster", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityBambooCluster_HD.png");
	public static CatalogElement OverWorld_VanityBirdBath_HD = new CatalogElement(true, "OverWorld_VanityBirdBath", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityBirdBath_HD.png");
	public static CatalogElement OverWorld_VanityCascadingFountain_HD = new CatalogElement(true, "OverWorld_VanityCascadingFountain", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityCascadingFountain_HD.png");
	public static CatalogElement OverWorld_VanityFootbridge_HD = new CatalogElement(true, "OverWorld_VanityFootbridge", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityFootbridge_HD.png");
	public static CatalogElement OverWorld_VanityGazebo_HD = new CatalogElement(true, "OverWorld_VanityGazebo", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityGazebo_HD.png");
	public static CatalogElement OverWorld_VanityGrassFiller_HD = new CatalogElement(true, "OverWorld_VanityGrassFiller", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityGrassFiller_HD.png");
	public static CatalogElement OverWorld_VanityLampClassic_HD = new CatalogElement(true, "OverWorld_VanityLampClassic", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityLampClassic_HD.png");
	public static CatalogElement OverWorld_VanityLampModernPlant_HD = new CatalogElement(true, "OverWorld_VanityLampModernPlant", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityLampModernPlant_HD.png");
	public static CatalogElement OverWorld_VanityLanternAsianStone_HD = new CatalogElement(true, "OverWorld_VanityLanternAsianStone", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityLanternAsianStone_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentFlamingos_HD = new CatalogElement(true, "OverWorld_VanityOrnamentFlamingos", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentFlamingos_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA1_HD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentGardenSignA1_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA2_HD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentGardenSignA2_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB1_HD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentGardenSignB1_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB2_HD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentGardenSignB2_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentGnome_HD = new CatalogElement(true, "OverWorld_VanityOrnamentGnome", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentGnome_HD.png");
	public static CatalogElement OverWorld_VanityOrnamentStainedGlassButterfly_HD = new CatalogElement(true, "OverWorld_VanityOrnamentStainedGlassButterfly", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityOrnamentStainedGlassButterfly_HD.png");
	public static CatalogElement OverWorld_VanityPatioCastIronBrown_HD = new CatalogElement(true, "OverWorld_VanityPatioCastIronBrown", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityPatioCastIronBrown_HD.png");
	public static CatalogElement OverWorld_VanityPatioWoodBlue_HD = new CatalogElement(true, "OverWorld_VanityPatioWoodBlue", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityPatioWoodBlue_HD.png");
	public static CatalogElement OverWorld_VanityPond_HD = new CatalogElement(true, "OverWorld_VanityPond", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityPond_HD.png");
	public static CatalogElement OverWorld_VanityPondLilyPad_HD = new CatalogElement(true, "OverWorld_VanityPondLilyPad", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityPondLilyPad_HD.png");
	public static CatalogElement OverWorld_VanityPondRipple01_HD = new CatalogElement(true, "OverWorld_VanityPondRipple01", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityPondRipple01_HD.png");
	public static CatalogElement OverWorld_VanitySolarLightClassic_HD = new CatalogElement(true, "OverWorld_VanitySolarLightClassic", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySolarLightClassic_HD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereBulb_HD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereBulb", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySolarLightSphereBulb_HD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStand_HD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStand", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySolarLightSphereStand_HD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStandTop_HD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStandTop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySolarLightSphereStandTop_HD.png");
	public static CatalogElement OverWorld_VanityStatueCherub_HD = new CatalogElement(true, "OverWorld_VanityStatueCherub", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityStatueCherub_HD.png");
	public static CatalogElement OverWorld_VanityStatuePillar_HD = new CatalogElement(true, "OverWorld_VanityStatuePillar", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityStatuePillar_HD.png");
	public static CatalogElement OverWorld_VanityStatuePillarRuins_HD = new CatalogElement(true, "OverWorld_VanityStatuePillarRuins", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityStatuePillarRuins_HD.png");
	public static CatalogElement OverWorld_VanityStatueWoman_HD = new CatalogElement(true, "OverWorld_VanityStatueWoman", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityStatueWoman_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural1_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural1", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneNatural1_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural2_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural2", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneNatural2_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural3_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural3", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneNatural3_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRound_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRound", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneRound_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundCardinal_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundCardinal", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneRoundCardinal_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundFoliage_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundFoliage", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneRoundFoliage_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundGerbera_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundGerbera", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneRoundGerbera_HD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundStar_HD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundStar", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySteppingStoneRoundStar_HD.png");
	public static CatalogElement OverWorld_VanityStonesRelaxation_HD = new CatalogElement(true, "OverWorld_VanityStonesRelaxation", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityStonesRelaxation_HD.png");
	public static CatalogElement OverWorld_VanitySunDialClassic_HD = new CatalogElement(true, "OverWorld_VanitySunDialClassic", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanitySunDialClassic_HD.png");
	public static CatalogElement OverWorld_VanityTikiTorch_HD = new CatalogElement(true, "OverWorld_VanityTikiTorch", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityTikiTorch_HD.png");
	public static CatalogElement OverWorld_VanityTikiTorchStand_HD = new CatalogElement(true, "OverWorld_VanityTikiTorchStand", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityTikiTorchStand_HD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTop_HD = new CatalogElement(true, "OverWorld_VanityTikiTorchTop", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityTikiTorchTop_HD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTopLight_HD = new CatalogElement(true, "OverWorld_VanityTikiTorchTopLight", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityTikiTorchTopLight_HD.png");
	public static CatalogElement OverWorld_VanityTrophyGnome_HD = new CatalogElement(true, "OverWorld_VanityTrophyGnome", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_VanityTrophyGnome_HD.png");
	public static CatalogElement OverWorld_WishingWell_HD = new CatalogElement(true, "OverWorld_WishingWell", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_WishingWell_HD.png");
	public static CatalogElement OverWorld_WishingWellBack_HD = new CatalogElement(true, "OverWorld_WishingWellBack", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_WishingWellBack_HD.png");
	public static CatalogElement OverWorld_WishingWellBucket_HD = new CatalogElement(true, "OverWorld_WishingWellBucket", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/HD/OverWorld_WishingWellBucket_HD.png");
	
	public static CatalogElement OverWorld_AlstroemeriaAddition_SD = new CatalogElement(true, "OverWorld_AlstroemeriaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_AlstroemeriaAddition_SD.png");
	public static CatalogElement OverWorld_AlstroemeriaHead_SD = new CatalogElement(true, "OverWorld_AlstroemeriaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_AlstroemeriaHead_SD.png");
	public static CatalogElement OverWorld_Axe_SD = new CatalogElement(true, "OverWorld_Axe", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Axe_SD.png");
	public static CatalogElement OverWorld_Bench_SD = new CatalogElement(true, "OverWorld_Bench", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Bench_SD.png");
	public static CatalogElement OverWorld_BridgeBase_SD = new CatalogElement(true, "OverWorld_BridgeBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BridgeBase_SD.png");
	public static CatalogElement OverWorld_BridgePlank_SD = new CatalogElement(true, "OverWorld_BridgePlank", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BridgePlank_SD.png");
	public static CatalogElement OverWorld_BridgePost_SD = new CatalogElement(true, "OverWorld_BridgePost", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BridgePost_SD.png");
	public static CatalogElement OverWorld_BridgePostFront_SD = new CatalogElement(true, "OverWorld_BridgePostFront", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BridgePostFront_SD.png");
	public static CatalogElement OverWorld_BridgeRail_SD = new CatalogElement(true, "OverWorld_BridgeRail", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BridgeRail_SD.png");
	public static CatalogElement OverWorld_BudCircle_SD = new CatalogElement(true, "OverWorld_BudCircle", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudCircle_SD.png");
	public static CatalogElement OverWorld_BudCluster_SD = new CatalogElement(true, "OverWorld_BudCluster", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudCluster_SD.png");
	public static CatalogElement OverWorld_BudDroplet_SD = new CatalogElement(true, "OverWorld_BudDroplet", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudDroplet_SD.png");
	public static CatalogElement OverWorld_BudOblong_SD = new CatalogElement(true, "OverWorld_BudOblong", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudOblong_SD.png");
	public static CatalogElement OverWorld_BudOval_SD = new CatalogElement(true, "OverWorld_BudOval", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudOval_SD.png");
	public static CatalogElement OverWorld_BudPentaped_SD = new CatalogElement(true, "OverWorld_BudPentaped", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudPentaped_SD.png");
	public static CatalogElement OverWorld_BudScroll_SD = new CatalogElement(true, "OverWorld_BudScroll", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_BudScroll_SD.png");
	public static CatalogElement OverWorld_ButterflyBody_SD = new CatalogElement(true, "OverWorld_ButterflyBody", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ButterflyBody_SD.png");
	public static CatalogElement OverWorld_ButterflyWingBlue_SD = new CatalogElement(true, "OverWorld_ButterflyWingBlue", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ButterflyWingBlue_SD.png");
	public static CatalogElement OverWorld_ButterflyWingYellow_SD = new CatalogElement(true, "OverWorld_ButterflyWingYellow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ButterflyWingYellow_SD.png");
	public static CatalogElement OverWorld_CallaAddition_SD = new CatalogElement(true, "OverWorld_CallaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_CallaAddition_SD.png");
	public static CatalogElement OverWorld_CallaHead_SD = new CatalogElement(true, "OverWorld_CallaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_CallaHead_SD.png");
	public static CatalogElement OverWorld_CarnationHead_SD = new CatalogElement(true, "OverWorld_CarnationHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_CarnationHead_SD.png");
	public static CatalogElement OverWorld_ChrysanthemumHead_SD = new CatalogElement(true, "OverWorld_ChrysanthemumHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ChrysanthemumHead_SD.png");
	public static CatalogElement OverWorld_CornCockleAddition_SD = new CatalogElement(true, "OverWorld_CornCockleAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_CornCockleAddition_SD.png");
	public static CatalogElement OverWorld_CornCockleHead_SD = new CatalogElement(true, "OverWorld_CornCockleHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_CornCockleHead_SD.png");
	public static CatalogElement OverWorld_DahliaHead_SD = new CatalogElement(true, "OverWorld_DahliaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_DahliaHead_SD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopBrick_SD = new CatalogElement(true, "OverWorld_ExpandFlowerShopBrick", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandFlowerShopBrick_SD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopNail_SD = new CatalogElement(true, "OverWorld_ExpandFlowerShopNail", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandFlowerShopNail_SD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopPlank_SD = new CatalogElement(true, "OverWorld_ExpandFlowerShopPlank", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandFlowerShopPlank_SD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseBeam_SD = new CatalogElement(true, "OverWorld_ExpandGreenhouseBeam", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandGreenhouseBeam_SD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseGlass_SD = new CatalogElement(true, "OverWorld_ExpandGreenhouseGlass", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandGreenhouseGlass_SD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseScrew_SD = new CatalogElement(true, "OverWorld_ExpandGreenhouseScrew", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandGreenhouseScrew_SD.png");
	public static CatalogElement OverWorld_ExpandLandDeed_SD = new CatalogElement(true, "OverWorld_ExpandLandDeed", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandLandDeed_SD.png");
	public static CatalogElement OverWorld_ExpandLandMallet_SD = new CatalogElement(true, "OverWorld_ExpandLandMallet", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandLandMallet_SD.png");
	public static CatalogElement OverWorld_ExpandLandStake_SD = new CatalogElement(true, "OverWorld_ExpandLandStake", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ExpandLandStake_SD.png");
	public static CatalogElement OverWorld_Flame_SD = new CatalogElement(true, "OverWorld_Flame", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Flame_SD.png");
	public static CatalogElement OverWorld_FlowerShop_SD = new CatalogElement(true, "OverWorld_FlowerShop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FlowerShop_SD.png");
	public static CatalogElement OverWorld_FlowerShopAwning_SD = new CatalogElement(true, "OverWorld_FlowerShopAwning", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FlowerShopAwning_SD.png");
	public static CatalogElement OverWorld_FlowerShopHangingFlowers_SD = new CatalogElement(true, "OverWorld_FlowerShopHangingFlowers", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FlowerShopHangingFlowers_SD.png");
	public static CatalogElement OverWorld_FoliageAlstroemeria_SD = new CatalogElement(true, "OverWorld_FoliageAlstroemeria", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageAlstroemeria_SD.png");
	public static CatalogElement OverWorld_FoliageCalaLily_SD = new CatalogElement(true, "OverWorld_FoliageCalaLily", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageCalaLily_SD.png");
	public static CatalogElement OverWorld_FoliageCarnation_SD = new CatalogElement(true, "OverWorld_FoliageCarnation", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageCarnation_SD.png");
	public static CatalogElement OverWorld_FoliageChrysanthemum_SD = new CatalogElement(true, "OverWorld_FoliageChrysanthemum", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageChrysanthemum_SD.png");
	public static CatalogElement OverWorld_FoliageCornCockle_SD = new CatalogElement(true, "OverWorld_FoliageCornCockle", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageCornCockle_SD.png");
	public static CatalogElement OverWorld_FoliageDahlia_SD = new CatalogElement(true, "OverWorld_FoliageDahlia", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageDahlia_SD.png");
	public static CatalogElement OverWorld_FoliageGardenia_SD = new CatalogElement(true, "OverWorld_FoliageGardenia", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageGardenia_SD.png");
	public static CatalogElement OverWorld_FoliageGerbera_SD = new CatalogElement(true, "OverWorld_FoliageGerbera", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageGerbera_SD.png");
	public static CatalogElement OverWorld_FoliageHydrangea_SD = new CatalogElement(true, "OverWorld_FoliageHydrangea", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageHydrangea_SD.png");
	public static CatalogElement OverWorld_FoliageOrchid_SD = new CatalogElement(true, "OverWorld_FoliageOrchid", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageOrchid_SD.png");
	public static CatalogElement OverWorld_FoliageShadow_SD = new CatalogElement(true, "OverWorld_FoliageShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FoliageShadow_SD.png");
	public static CatalogElement OverWorld_Fountain_SD = new CatalogElement(true, "OverWorld_Fountain", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Fountain_SD.png");
	public static CatalogElement OverWorld_FountainBase_SD = new CatalogElement(true, "OverWorld_FountainBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainBase_SD.png");
	public static CatalogElement OverWorld_FountainOrnament_SD = new CatalogElement(true, "OverWorld_FountainOrnament", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainOrnament_SD.png");
	public static CatalogElement OverWorld_FountainShadow_SD = new CatalogElement(true, "OverWorld_FountainShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainShadow_SD.png");
	public static CatalogElement OverWorld_FountainStand_SD = new CatalogElement(true, "OverWorld_FountainStand", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainStand_SD.png");
	public static CatalogElement OverWorld_FountainStandImmersed_SD = new CatalogElement(true, "OverWorld_FountainStandImmersed", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainStandImmersed_SD.png");
	public static CatalogElement OverWorld_FountainTop_SD = new CatalogElement(true, "OverWorld_FountainTop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainTop_SD.png");
	public static CatalogElement OverWorld_FountainWaterBack1_SD = new CatalogElement(true, "OverWorld_FountainWaterBack1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterBack1_SD.png");
	public static CatalogElement OverWorld_FountainWaterFront1_SD = new CatalogElement(true, "OverWorld_FountainWaterFront1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterFront1_SD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight1_SD = new CatalogElement(true, "OverWorld_FountainWaterHighlight1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterHighlight1_SD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight2_SD = new CatalogElement(true, "OverWorld_FountainWaterHighlight2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterHighlight2_SD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight3_SD = new CatalogElement(true, "OverWorld_FountainWaterHighlight3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterHighlight3_SD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight4_SD = new CatalogElement(true, "OverWorld_FountainWaterHighlight4", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterHighlight4_SD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight5_SD = new CatalogElement(true, "OverWorld_FountainWaterHighlight5", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterHighlight5_SD.png");
	public static CatalogElement OverWorld_FountainWaterRippleHighlight_SD = new CatalogElement(true, "OverWorld_FountainWaterRippleHighlight", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterRippleHighlight_SD.png");
	public static CatalogElement OverWorld_FountainWaterRippleShadow_SD = new CatalogElement(true, "OverWorld_FountainWaterRippleShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_FountainWaterRippleShadow_SD.png");
	public static CatalogElement OverWorld_GachaTopiaryElephants_SD = new CatalogElement(true, "OverWorld_GachaTopiaryElephants", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GachaTopiaryElephants_SD.png");
	public static CatalogElement OverWorld_GachaTopiaryHorse_SD = new CatalogElement(true, "OverWorld_GachaTopiaryHorse", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GachaTopiaryHorse_SD.png");
	public static CatalogElement OverWorld_GachaTopiarySwan_SD = new CatalogElement(true, "OverWorld_GachaTopiarySwan", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GachaTopiarySwan_SD.png");
	public static CatalogElement OverWorld_GardeniaHead_SD = new CatalogElement(true, "OverWorld_GardeniaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GardeniaHead_SD.png");
	public static CatalogElement OverWorld_GerberaAddition_SD = new CatalogElement(true, "OverWorld_GerberaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GerberaAddition_SD.png");
	public static CatalogElement OverWorld_GerberaHead_SD = new CatalogElement(true, "OverWorld_GerberaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GerberaHead_SD.png");
	public static CatalogElement OverWorld_GlowHalo_SD = new CatalogElement(true, "OverWorld_GlowHalo", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GlowHalo_SD.png");
	public static CatalogElement OverWorld_GnomeArm_SD = new CatalogElement(true, "OverWorld_GnomeArm", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GnomeArm_SD.png");
	public static CatalogElement OverWorld_GnomeBodyLower_SD = new CatalogElement(true, "OverWorld_GnomeBodyLower", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GnomeBodyLower_SD.png");
	public static CatalogElement OverWorld_GnomeBodyUpper_SD = new CatalogElement(true, "OverWorld_GnomeBodyUpper", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GnomeBodyUpper_SD.png");
	public static CatalogElement OverWorld_GnomeHead_SD = new CatalogElement(true, "OverWorld_GnomeHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GnomeHead_SD.png");
	public static CatalogElement OverWorld_Grass3_SD = new CatalogElement(true, "OverWorld_Grass3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Grass3_SD.jpg");
	public static CatalogElement OverWorld_GrassCurved_SD = new CatalogElement(true, "OverWorld_GrassCurved", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GrassCurved_SD.png");
	public static CatalogElement OverWorld_GrassEdgingSide_SD = new CatalogElement(true, "OverWorld_GrassEdgingSide", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GrassEdgingSide_SD.png");
	public static CatalogElement OverWorld_GrassEdgingUpright_SD = new CatalogElement(true, "OverWorld_GrassEdgingUpright", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GrassEdgingUpright_SD.png");
	public static CatalogElement OverWorld_GrassStraight_SD = new CatalogElement(true, "OverWorld_GrassStraight", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GrassStraight_SD.png");
	public static CatalogElement OverWorld_GreenhouseBack_SD = new CatalogElement(true, "OverWorld_GreenhouseBack", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GreenhouseBack_SD.png");
	public static CatalogElement OverWorld_GreenhouseFront_SD = new CatalogElement(true, "OverWorld_GreenhouseFront", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GreenhouseFront_SD.png");
	public static CatalogElement OverWorld_GridSubunit_SD = new CatalogElement(true, "OverWorld_GridSubunit", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_GridSubunit_SD.png");
	public static CatalogElement OverWorld_House_SD = new CatalogElement(true, "OverWorld_House", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_House_SD.png");
	public static CatalogElement OverWorld_HouseExtension_SD = new CatalogElement(true, "OverWorld_HouseExtension", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_HouseExtension_SD.png");
	public static CatalogElement OverWorld_HouseExtensionStep_SD = new CatalogElement(true, "OverWorld_HouseExtensionStep", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_HouseExtensionStep_SD.png");
	public static CatalogElement OverWorld_HydrangeaHead_SD = new CatalogElement(true, "OverWorld_HydrangeaHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_HydrangeaHead_SD.png");
	public static CatalogElement OverWorld_LilyFoliage_SD = new CatalogElement(true, "OverWorld_LilyFoliage", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_LilyFoliage_SD.png");
	public static CatalogElement OverWorld_LilyHead_SD = new CatalogElement(true, "OverWorld_LilyHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_LilyHead_SD.png");
	public static CatalogElement OverWorld_LilyStamen_SD = new CatalogElement(true, "OverWorld_LilyStamen", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_LilyStamen_SD.png");
	public static CatalogElement OverWorld_Locked1_SD = new CatalogElement(true, "OverWorld_Locked1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Locked1_SD.png");
	public static CatalogElement OverWorld_Locked2_SD = new CatalogElement(true, "OverWorld_Locked2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Locked2_SD.png");
	public static CatalogElement OverWorld_Locked3_SD = new CatalogElement(true, "OverWorld_Locked3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Locked3_SD.png");
	public static CatalogElement OverWorld_MailboxBodyBack_SD = new CatalogElement(true, "OverWorld_MailboxBodyBack", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxBodyBack_SD.png");
	public static CatalogElement OverWorld_MailboxBodyFront_SD = new CatalogElement(true, "OverWorld_MailboxBodyFront", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxBodyFront_SD.png");
	public static CatalogElement OverWorld_MailboxDoor_SD = new CatalogElement(true, "OverWorld_MailboxDoor", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxDoor_SD.png");
	public static CatalogElement OverWorld_MailboxDoorOpen_SD = new CatalogElement(true, "OverWorld_MailboxDoorOpen", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxDoorOpen_SD.png");
	public static CatalogElement OverWorld_MailboxFlag_SD = new CatalogElement(true, "OverWorld_MailboxFlag", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxFlag_SD.png");
	public static CatalogElement OverWorld_MailboxFlowerbox_SD = new CatalogElement(true, "OverWorld_MailboxFlowerbox", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxFlowerbox_SD.png");
	public static CatalogElement OverWorld_MailboxPostBox_SD = new CatalogElement(true, "OverWorld_MailboxPostBox", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_MailboxPostBox_SD.png");
	public static CatalogElement OverWorld_OrchidAddition_SD = new CatalogElement(true, "OverWorld_OrchidAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrchidAddition_SD.png");
	public static CatalogElement OverWorld_OrchidHead_SD = new CatalogElement(true, "OverWorld_OrchidHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrchidHead_SD.png");
	public static CatalogElement OverWorld_Order_SD = new CatalogElement(true, "OverWorld_Order", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Order_SD.png");
	public static CatalogElement OverWorld_Orderboard_SD = new CatalogElement(true, "OverWorld_Orderboard", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Orderboard_SD.png");
	public static CatalogElement OverWorld_OrderboardOrder_SD = new CatalogElement(true, "OverWorld_OrderboardOrder", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrderboardOrder_SD.png");
	public static CatalogElement OverWorld_OrderboardOrderComplete_SD = new CatalogElement(true, "OverWorld_OrderboardOrderComplete", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrderboardOrderComplete_SD.png");
	public static CatalogElement OverWorld_OrderPin_SD = new CatalogElement(true, "OverWorld_OrderPin", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrderPin_SD.png");
	public static CatalogElement OverWorld_OrderRipped_SD = new CatalogElement(true, "OverWorld_OrderRipped", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_OrderRipped_SD.png");
	public static CatalogElement OverWorld_Package_SD = new CatalogElement(true, "OverWorld_Package", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Package_SD.png");
	public static CatalogElement OverWorld_ParticleShine_SD = new CatalogElement(true, "OverWorld_ParticleShine", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ParticleShine_SD.png");
	public static CatalogElement OverWorld_ParticleSmoke_SD = new CatalogElement(true, "OverWorld_ParticleSmoke", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_ParticleSmoke_SD.png");
	public static CatalogElement OverWorld_Pickaxe_SD = new CatalogElement(true, "OverWorld_Pickaxe", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Pickaxe_SD.png");
	public static CatalogElement OverWorld_PlanterBlack_SD = new CatalogElement(true, "OverWorld_PlanterBlack", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterBlack_SD.png");
	public static CatalogElement OverWorld_PlanterBlue_SD = new CatalogElement(true, "OverWorld_PlanterBlue", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterBlue_SD.png");
	public static CatalogElement OverWorld_PlanterBrown_SD = new CatalogElement(true, "OverWorld_PlanterBrown", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterBrown_SD.png");
	public static CatalogElement OverWorld_PlanterGreen_SD = new CatalogElement(true, "OverWorld_PlanterGreen", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterGreen_SD.png");
	public static CatalogElement OverWorld_PlanterOrange_SD = new CatalogElement(true, "OverWorld_PlanterOrange", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterOrange_SD.png");
	public static CatalogElement OverWorld_PlanterPink_SD = new CatalogElement(true, "OverWorld_PlanterPink", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterPink_SD.png");
	public static CatalogElement OverWorld_PlanterPurple_SD = new CatalogElement(true, "OverWorld_PlanterPurple", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterPurple_SD.png");
	public static CatalogElement OverWorld_PlanterRed_SD = new CatalogElement(true, "OverWorld_PlanterRed", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterRed_SD.png");
	public static CatalogElement OverWorld_PlanterWhite_SD = new CatalogElement(true, "OverWorld_PlanterWhite", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterWhite_SD.png");
	public static CatalogElement OverWorld_PlanterYellow_SD = new CatalogElement(true, "OverWorld_PlanterYellow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlanterYellow_SD.png");
	public static CatalogElement OverWorld_PlantShrub_SD = new CatalogElement(true, "OverWorld_PlantShrub", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantShrub_SD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousLeaves_SD = new CatalogElement(true, "OverWorld_PlantTreeConiferousLeaves", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeConiferousLeaves_SD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunk_SD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunk", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeConiferousTrunk_SD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunkStump_SD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunkStump", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeConiferousTrunkStump_SD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousLeaves_SD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousLeaves", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeDeciduousLeaves_SD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunk_SD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunk", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeDeciduousTrunk_SD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkStump_SD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkStump", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeDeciduousTrunkStump_SD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkTop_SD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkTop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_PlantTreeDeciduousTrunkTop_SD.png");
	public static CatalogElement OverWorld_Pot_SD = new CatalogElement(true, "OverWorld_Pot", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Pot_SD.png");
	public static CatalogElement OverWorld_RewardsBag_SD = new CatalogElement(true, "OverWorld_RewardsBag", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_RewardsBag_SD.png");
	public static CatalogElement OverWorld_River_SD = new CatalogElement(true, "OverWorld_River", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_River_SD.png");
	public static CatalogElement OverWorld_RiverRipple_SD = new CatalogElement(true, "OverWorld_RiverRipple", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_RiverRipple_SD.png");
	public static CatalogElement OverWorld_Rock1_SD = new CatalogElement(true, "OverWorld_Rock1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock1_SD.png");
	public static CatalogElement OverWorld_Rock2a_SD = new CatalogElement(true, "OverWorld_Rock2a", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock2a_SD.png");
	public static CatalogElement OverWorld_Rock2b_SD = new CatalogElement(true, "OverWorld_Rock2b", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock2b_SD.png");
	public static CatalogElement OverWorld_Rock3a_SD = new CatalogElement(true, "OverWorld_Rock3a", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock3a_SD.png");
	public static CatalogElement OverWorld_Rock3b_SD = new CatalogElement(true, "OverWorld_Rock3b", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock3b_SD.png");
	public static CatalogElement OverWorld_Rock3c_SD = new CatalogElement(true, "OverWorld_Rock3c", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Rock3c_SD.png");
	public static CatalogElement OverWorld_RoseFoliage_SD = new CatalogElement(true, "OverWorld_RoseFoliage", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_RoseFoliage_SD.png");
	public static CatalogElement OverWorld_RoseHead_SD = new CatalogElement(true, "OverWorld_RoseHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_RoseHead_SD.png");
	public static CatalogElement OverWorld_Shears_SD = new CatalogElement(true, "OverWorld_Shears", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Shears_SD.png");
	public static CatalogElement OverWorld_Shovel_SD = new CatalogElement(true, "OverWorld_Shovel", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_Shovel_SD.png");
	public static CatalogElement OverWorld_SignPlank_SD = new CatalogElement(true, "OverWorld_SignPlank", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_SignPlank_SD.png");
	public static CatalogElement OverWorld_StoreSaleSignChain_SD = new CatalogElement(true, "OverWorld_StoreSaleSignChain", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_StoreSaleSignChain_SD.png");
	public static CatalogElement OverWorld_TileCobblestone0_SD = new CatalogElement(true, "OverWorld_TileCobblestone0", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TileCobblestone0_SD.png");
	public static CatalogElement OverWorld_TileCobblestone4_SD = new CatalogElement(true, "OverWorld_TileCobblestone4", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TileCobblestone4_SD.png");
	public static CatalogElement OverWorld_TileCobblestoneBottom_SD = new CatalogElement(true, "OverWorld_TileCobblestoneBottom", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TileCobblestoneBottom_SD.png");
	public static CatalogElement OverWorld_TileCobblestoneTop_SD = new CatalogElement(true, "OverWorld_TileCobblestoneTop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TileCobblestoneTop_SD.png");
	public static CatalogElement OverWorld_TulipFoliage_SD = new CatalogElement(true, "OverWorld_TulipFoliage", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TulipFoliage_SD.png");
	public static CatalogElement OverWorld_TulipHead_SD = new CatalogElement(true, "OverWorld_TulipHead", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_TulipHead_SD.png");
	public static CatalogElement OverWorld_VanityBambooCluster_SD = new CatalogElement(true, "OverWorld_VanityBambooCluster", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityBambooCluster_SD.png");
	public static CatalogElement OverWorld_VanityBirdBath_SD = new CatalogElement(true, "OverWorld_VanityBirdBath", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityBirdBath_SD.png");
	public static CatalogElement OverWorld_VanityCascadingFountain_SD = new CatalogElement(true, "OverWorld_VanityCascadingFountain", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityCascadingFountain_SD.png");
	public static CatalogElement OverWorld_VanityFootbridge_SD = new CatalogElement(true, "OverWorld_VanityFootbridge", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityFootbridge_SD.png");
	public static CatalogElement OverWorld_VanityGazebo_SD = new CatalogElement(true, "OverWorld_VanityGazebo", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityGazebo_SD.png");
	public static CatalogElement OverWorld_VanityGrassFiller_SD = new CatalogElement(true, "OverWorld_VanityGrassFiller", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityGrassFiller_SD.png");
	public static CatalogElement OverWorld_VanityLampClassic_SD = new CatalogElement(true, "OverWorld_VanityLampClassic", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityLampClassic_SD.png");
	public static CatalogElement OverWorld_VanityLampModernPlant_SD = new CatalogElement(true, "OverWorld_VanityLampModernPlant", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityLampModernPlant_SD.png");
	public static CatalogElement OverWorld_VanityLanternAsianStone_SD = new CatalogElement(true, "OverWorld_VanityLanternAsianStone", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityLanternAsianStone_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentFlamingos_SD = new CatalogElement(true, "OverWorld_VanityOrnamentFlamingos", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentFlamingos_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA1_SD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentGardenSignA1_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA2_SD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentGardenSignA2_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB1_SD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentGardenSignB1_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB2_SD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentGardenSignB2_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentGnome_SD = new CatalogElement(true, "OverWorld_VanityOrnamentGnome", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentGnome_SD.png");
	public static CatalogElement OverWorld_VanityOrnamentStainedGlassButterfly_SD = new CatalogElement(true, "OverWorld_VanityOrnamentStainedGlassButterfly", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityOrnamentStainedGlassButterfly_SD.png");
	public static CatalogElement OverWorld_VanityPatioCastIronBrown_SD = new CatalogElement(true, "OverWorld_VanityPatioCastIronBrown", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityPatioCastIronBrown_SD.png");
	public static CatalogElement OverWorld_VanityPatioWoodBlue_SD = new CatalogElement(true, "OverWorld_VanityPatioWoodBlue", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityPatioWoodBlue_SD.png");
	public static CatalogElement OverWorld_VanityPond_SD = new CatalogElement(true, "OverWorld_VanityPond", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityPond_SD.png");
	public static CatalogElement OverWorld_VanityPondLilyPad_SD = new CatalogElement(true, "OverWorld_VanityPondLilyPad", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityPondLilyPad_SD.png");
	public static CatalogElement OverWorld_VanityPondRipple01_SD = new CatalogElement(true, "OverWorld_VanityPondRipple01", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityPondRipple01_SD.png");
	public static CatalogElement OverWorld_VanitySolarLightClassic_SD = new CatalogElement(true, "OverWorld_VanitySolarLightClassic", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySolarLightClassic_SD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereBulb_SD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereBulb", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySolarLightSphereBulb_SD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStand_SD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStand", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySolarLightSphereStand_SD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStandTop_SD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStandTop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySolarLightSphereStandTop_SD.png");
	public static CatalogElement OverWorld_VanityStatueCherub_SD = new CatalogElement(true, "OverWorld_VanityStatueCherub", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityStatueCherub_SD.png");
	public static CatalogElement OverWorld_VanityStatuePillar_SD = new CatalogElement(true, "OverWorld_VanityStatuePillar", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityStatuePillar_SD.png");
	public static CatalogElement OverWorld_VanityStatuePillarRuins_SD = new CatalogElement(true, "OverWorld_VanityStatuePillarRuins", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityStatuePillarRuins_SD.png");
	public static CatalogElement OverWorld_VanityStatueWoman_SD = new CatalogElement(true, "OverWorld_VanityStatueWoman", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityStatueWoman_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural1_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural1", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneNatural1_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural2_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural2", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneNatural2_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural3_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural3", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneNatural3_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRound_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRound", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneRound_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundCardinal_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundCardinal", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneRoundCardinal_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundFoliage_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundFoliage", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneRoundFoliage_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundGerbera_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundGerbera", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneRoundGerbera_SD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundStar_SD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundStar", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySteppingStoneRoundStar_SD.png");
	public static CatalogElement OverWorld_VanityStonesRelaxation_SD = new CatalogElement(true, "OverWorld_VanityStonesRelaxation", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityStonesRelaxation_SD.png");
	public static CatalogElement OverWorld_VanitySunDialClassic_SD = new CatalogElement(true, "OverWorld_VanitySunDialClassic", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanitySunDialClassic_SD.png");
	public static CatalogElement OverWorld_VanityTikiTorch_SD = new CatalogElement(true, "OverWorld_VanityTikiTorch", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityTikiTorch_SD.png");
	public static CatalogElement OverWorld_VanityTikiTorchStand_SD = new CatalogElement(true, "OverWorld_VanityTikiTorchStand", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityTikiTorchStand_SD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTop_SD = new CatalogElement(true, "OverWorld_VanityTikiTorchTop", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityTikiTorchTop_SD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTopLight_SD = new CatalogElement(true, "OverWorld_VanityTikiTorchTopLight", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityTikiTorchTopLight_SD.png");
	public static CatalogElement OverWorld_VanityTrophyGnome_SD = new CatalogElement(true, "OverWorld_VanityTrophyGnome", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_VanityTrophyGnome_SD.png");
	public static CatalogElement OverWorld_WishingWell_SD = new CatalogElement(true, "OverWorld_WishingWell", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_WishingWell_SD.png");
	public static CatalogElement OverWorld_WishingWellBack_SD = new CatalogElement(true, "OverWorld_WishingWellBack", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_WishingWellBack_SD.png");
	public static CatalogElement OverWorld_WishingWellBucket_SD = new CatalogElement(true, "OverWorld_WishingWellBucket", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/SD/OverWorld_WishingWellBucket_SD.png");

	public static CatalogElement OverWorld_AlstroemeriaAddition_UD = new CatalogElement(true, "OverWorld_AlstroemeriaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_AlstroemeriaAddition_UD.png");
	public static CatalogElement OverWorld_AlstroemeriaHead_UD = new CatalogElement(true, "OverWorld_AlstroemeriaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_AlstroemeriaHead_UD.png");
	public static CatalogElement OverWorld_Axe_UD = new CatalogElement(true, "OverWorld_Axe", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Axe_UD.png");
	public static CatalogElement OverWorld_Bench_UD = new CatalogElement(true, "OverWorld_Bench", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Bench_UD.png");
	public static CatalogElement OverWorld_BridgeBase_UD = new CatalogElement(true, "OverWorld_BridgeBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BridgeBase_UD.png");
	public static CatalogElement OverWorld_BridgePlank_UD = new CatalogElement(true, "OverWorld_BridgePlank", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BridgePlank_UD.png");
	public static CatalogElement OverWorld_BridgePost_UD = new CatalogElement(true, "OverWorld_BridgePost", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BridgePost_UD.png");
	public static CatalogElement OverWorld_BridgePostFront_UD = new CatalogElement(true, "OverWorld_BridgePostFront", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BridgePostFront_UD.png");
	public static CatalogElement OverWorld_BridgeRail_UD = new CatalogElement(true, "OverWorld_BridgeRail", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BridgeRail_UD.png");
	public static CatalogElement OverWorld_BudCircle_UD = new CatalogElement(true, "OverWorld_BudCircle", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudCircle_UD.png");
	public static CatalogElement OverWorld_BudCluster_UD = new CatalogElement(true, "OverWorld_BudCluster", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudCluster_UD.png");
	public static CatalogElement OverWorld_BudDroplet_UD = new CatalogElement(true, "OverWorld_BudDroplet", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudDroplet_UD.png");
	public static CatalogElement OverWorld_BudOblong_UD = new CatalogElement(true, "OverWorld_BudOblong", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudOblong_UD.png");
	public static CatalogElement OverWorld_BudOval_UD = new CatalogElement(true, "OverWorld_BudOval", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudOval_UD.png");
	public static CatalogElement OverWorld_BudPentaped_UD = new CatalogElement(true, "OverWorld_BudPentaped", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudPentaped_UD.png");
	public static CatalogElement OverWorld_BudScroll_UD = new CatalogElement(true, "OverWorld_BudScroll", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_BudScroll_UD.png");
	public static CatalogElement OverWorld_ButterflyBody_UD = new CatalogElement(true, "OverWorld_ButterflyBody", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ButterflyBody_UD.png");
	public static CatalogElement OverWorld_ButterflyWingBlue_UD = new CatalogElement(true, "OverWorld_ButterflyWingBlue", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ButterflyWingBlue_UD.png");
	public static CatalogElement OverWorld_ButterflyWingYellow_UD = new CatalogElement(true, "OverWorld_ButterflyWingYellow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ButterflyWingYellow_UD.png");
	public static CatalogElement OverWorld_CallaAddition_UD = new CatalogElement(true, "OverWorld_CallaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_CallaAddition_UD.png");
	public static CatalogElement OverWorld_CallaHead_UD = new CatalogElement(true, "OverWorld_CallaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_CallaHead_UD.png");
	public static CatalogElement OverWorld_CarnationHead_UD = new CatalogElement(true, "OverWorld_CarnationHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_CarnationHead_UD.png");
	public static CatalogElement OverWorld_ChrysanthemumHead_UD = new CatalogElement(true, "OverWorld_ChrysanthemumHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ChrysanthemumHead_UD.png");
	public static CatalogElement OverWorld_CornCockleAddition_UD = new CatalogElement(true, "OverWorld_CornCockleAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_CornCockleAddition_UD.png");
	public static CatalogElement OverWorld_CornCockleHead_UD = new CatalogElement(true, "OverWorld_CornCockleHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_CornCockleHead_UD.png");
	public static CatalogElement OverWorld_DahliaHead_UD = new CatalogElement(true, "OverWorld_DahliaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_DahliaHead_UD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopBrick_UD = new CatalogElement(true, "OverWorld_ExpandFlowerShopBrick", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandFlowerShopBrick_UD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopNail_UD = new CatalogElement(true, "OverWorld_ExpandFlowerShopNail", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandFlowerShopNail_UD.png");
	public static CatalogElement OverWorld_ExpandFlowerShopPlank_UD = new CatalogElement(true, "OverWorld_ExpandFlowerShopPlank", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandFlowerShopPlank_UD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseBeam_UD = new CatalogElement(true, "OverWorld_ExpandGreenhouseBeam", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandGreenhouseBeam_UD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseGlass_UD = new CatalogElement(true, "OverWorld_ExpandGreenhouseGlass", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandGreenhouseGlass_UD.png");
	public static CatalogElement OverWorld_ExpandGreenhouseScrew_UD = new CatalogElement(true, "OverWorld_ExpandGreenhouseScrew", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandGreenhouseScrew_UD.png");
	public static CatalogElement OverWorld_ExpandLandDeed_UD = new CatalogElement(true, "OverWorld_ExpandLandDeed", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandLandDeed_UD.png");
	public static CatalogElement OverWorld_ExpandLandMallet_UD = new CatalogElement(true, "OverWorld_ExpandLandMallet", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandLandMallet_UD.png");
	public static CatalogElement OverWorld_ExpandLandStake_UD = new CatalogElement(true, "OverWorld_ExpandLandStake", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ExpandLandStake_UD.png");
	public static CatalogElement OverWorld_Flame_UD = new CatalogElement(true, "OverWorld_Flame", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Flame_UD.png");
	public static CatalogElement OverWorld_FlowerShop_UD = new CatalogElement(true, "OverWorld_FlowerShop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FlowerShop_UD.png");
	public static CatalogElement OverWorld_FlowerShopAwning_UD = new CatalogElement(true, "OverWorld_FlowerShopAwning", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FlowerShopAwning_UD.png");
	public static CatalogElement OverWorld_FlowerShopHangingFlowers_UD = new CatalogElement(true, "OverWorld_FlowerShopHangingFlowers", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FlowerShopHangingFlowers_UD.png");
	public static CatalogElement OverWorld_FoliageAlstroemeria_UD = new CatalogElement(true, "OverWorld_FoliageAlstroemeria", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageAlstroemeria_UD.png");
	public static CatalogElement OverWorld_FoliageCalaLily_UD = new CatalogElement(true, "OverWorld_FoliageCalaLily", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageCalaLily_UD.png");
	public static CatalogElement OverWorld_FoliageCarnation_UD = new CatalogElement(true, "OverWorld_FoliageCarnation", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageCarnation_UD.png");
	public static CatalogElement OverWorld_FoliageChrysanthemum_UD = new CatalogElement(true, "OverWorld_FoliageChrysanthemum", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageChrysanthemum_UD.png");
	public static CatalogElement OverWorld_FoliageCornCockle_UD = new CatalogElement(true, "OverWorld_FoliageCornCockle", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageCornCockle_UD.png");
	public static CatalogElement OverWorld_FoliageDahlia_UD = new CatalogElement(true, "OverWorld_FoliageDahlia", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageDahlia_UD.png");
	public static CatalogElement OverWorld_FoliageGardenia_UD = new CatalogElement(true, "OverWorld_FoliageGardenia", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageGardenia_UD.png");
	public static CatalogElement OverWorld_FoliageGerbera_UD = new CatalogElement(true, "OverWorld_FoliageGerbera", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageGerbera_UD.png");
	public static CatalogElement OverWorld_FoliageHydrangea_UD = new CatalogElement(true, "OverWorld_FoliageHydrangea", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageHydrangea_UD.png");
	public static CatalogElement OverWorld_FoliageOrchid_UD = new CatalogElement(true, "OverWorld_FoliageOrchid", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageOrchid_UD.png");
	public static CatalogElement OverWorld_FoliageShadow_UD = new CatalogElement(true, "OverWorld_FoliageShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FoliageShadow_UD.png");
	public static CatalogElement OverWorld_Fountain_UD = new CatalogElement(true, "OverWorld_Fountain", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Fountain_UD.png");
	public static CatalogElement OverWorld_FountainBase_UD = new CatalogElement(true, "OverWorld_FountainBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainBase_UD.png");
	public static CatalogElement OverWorld_FountainOrnament_UD = new CatalogElement(true, "OverWorld_FountainOrnament", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainOrnament_UD.png");
	public static CatalogElement OverWorld_FountainShadow_UD = new CatalogElement(true, "OverWorld_FountainShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainShadow_UD.png");
	public static CatalogElement OverWorld_FountainStand_UD = new CatalogElement(true, "OverWorld_FountainStand", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainStand_UD.png");
	public static CatalogElement OverWorld_FountainStandImmersed_UD = new CatalogElement(true, "OverWorld_FountainStandImmersed", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainStandImmersed_UD.png");
	public static CatalogElement OverWorld_FountainTop_UD = new CatalogElement(true, "OverWorld_FountainTop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainTop_UD.png");
	public static CatalogElement OverWorld_FountainWaterBack1_UD = new CatalogElement(true, "OverWorld_FountainWaterBack1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterBack1_UD.png");
	public static CatalogElement OverWorld_FountainWaterFront1_UD = new CatalogElement(true, "OverWorld_FountainWaterFront1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterFront1_UD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight1_UD = new CatalogElement(true, "OverWorld_FountainWaterHighlight1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterHighlight1_UD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight2_UD = new CatalogElement(true, "OverWorld_FountainWaterHighlight2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterHighlight2_UD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight3_UD = new CatalogElement(true, "OverWorld_FountainWaterHighlight3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterHighlight3_UD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight4_UD = new CatalogElement(true, "OverWorld_FountainWaterHighlight4", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterHighlight4_UD.png");
	public static CatalogElement OverWorld_FountainWaterHighlight5_UD = new CatalogElement(true, "OverWorld_FountainWaterHighlight5", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterHighlight5_UD.png");
	public static CatalogElement OverWorld_FountainWaterRippleHighlight_UD = new CatalogElement(true, "OverWorld_FountainWaterRippleHighlight", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterRippleHighlight_UD.png");
	public static CatalogElement OverWorld_FountainWaterRippleShadow_UD = new CatalogElement(true, "OverWorld_FountainWaterRippleShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_FountainWaterRippleShadow_UD.png");
	public static CatalogElement OverWorld_GachaTopiaryElephants_UD = new CatalogElement(true, "OverWorld_GachaTopiaryElephants", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GachaTopiaryElephants_UD.png");
	public static CatalogElement OverWorld_GachaTopiaryHorse_UD = new CatalogElement(true, "OverWorld_GachaTopiaryHorse", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GachaTopiaryHorse_UD.png");
	public static CatalogElement OverWorld_GachaTopiarySwan_UD = new CatalogElement(true, "OverWorld_GachaTopiarySwan", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GachaTopiarySwan_UD.png");
	public static CatalogElement OverWorld_GardeniaHead_UD = new CatalogElement(true, "OverWorld_GardeniaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GardeniaHead_UD.png");
	public static CatalogElement OverWorld_GerberaAddition_UD = new CatalogElement(true, "OverWorld_GerberaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GerberaAddition_UD.png");
	public static CatalogElement OverWorld_GerberaHead_UD = new CatalogElement(true, "OverWorld_GerberaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GerberaHead_UD.png");
	public static CatalogElement OverWorld_GlowHalo_UD = new CatalogElement(true, "OverWorld_GlowHalo", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GlowHalo_UD.png");
	public static CatalogElement OverWorld_GnomeArm_UD = new CatalogElement(true, "OverWorld_GnomeArm", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GnomeArm_UD.png");
	public static CatalogElement OverWorld_GnomeBodyLower_UD = new CatalogElement(true, "OverWorld_GnomeBodyLower", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GnomeBodyLower_UD.png");
	public static CatalogElement OverWorld_GnomeBodyUpper_UD = new CatalogElement(true, "OverWorld_GnomeBodyUpper", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GnomeBodyUpper_UD.png");
	public static CatalogElement OverWorld_GnomeHead_UD = new CatalogElement(true, "OverWorld_GnomeHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GnomeHead_UD.png");
	public static CatalogElement OverWorld_Grass3_UD = new CatalogElement(true, "OverWorld_Grass3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Grass3_UD.jpg");
	public static CatalogElement OverWorld_GrassCurved_UD = new CatalogElement(true, "OverWorld_GrassCurved", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GrassCurved_UD.png");
	public static CatalogElement OverWorld_GrassEdgingSide_UD = new CatalogElement(true, "OverWorld_GrassEdgingSide", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GrassEdgingSide_UD.png");
	public static CatalogElement OverWorld_GrassEdgingUpright_UD = new CatalogElement(true, "OverWorld_GrassEdgingUpright", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GrassEdgingUpright_UD.png");
	public static CatalogElement OverWorld_GrassStraight_UD = new CatalogElement(true, "OverWorld_GrassStraight", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GrassStraight_UD.png");
	public static CatalogElement OverWorld_GreenhouseBack_UD = new CatalogElement(true, "OverWorld_GreenhouseBack", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GreenhouseBack_UD.png");
	public static CatalogElement OverWorld_GreenhouseFront_UD = new CatalogElement(true, "OverWorld_GreenhouseFront", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GreenhouseFront_UD.png");
	public static CatalogElement OverWorld_GridSubunit_UD = new CatalogElement(true, "OverWorld_GridSubunit", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_GridSubunit_UD.png");
	public static CatalogElement OverWorld_House_UD = new CatalogElement(true, "OverWorld_House", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_House_UD.png");
	public static CatalogElement OverWorld_HouseExtension_UD = new CatalogElement(true, "OverWorld_HouseExtension", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_HouseExtension_UD.png");
	public static CatalogElement OverWorld_HouseExtensionStep_UD = new CatalogElement(true, "OverWorld_HouseExtensionStep", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_HouseExtensionStep_UD.png");
	public static CatalogElement OverWorld_HydrangeaHead_UD = new CatalogElement(true, "OverWorld_HydrangeaHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_HydrangeaHead_UD.png");
	public static CatalogElement OverWorld_LilyFoliage_UD = new CatalogElement(true, "OverWorld_LilyFoliage", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_LilyFoliage_UD.png");
	public static CatalogElement OverWorld_LilyHead_UD = new CatalogElement(true, "OverWorld_LilyHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_LilyHead_UD.png");
	public static CatalogElement OverWorld_LilyStamen_UD = new CatalogElement(true, "OverWorld_LilyStamen", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_LilyStamen_UD.png");
	public static CatalogElement OverWorld_Locked1_UD = new CatalogElement(true, "OverWorld_Locked1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Locked1_UD.png");
	public static CatalogElement OverWorld_Locked2_UD = new CatalogElement(true, "OverWorld_Locked2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Locked2_UD.png");
	public static CatalogElement OverWorld_Locked3_UD = new CatalogElement(true, "OverWorld_Locked3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Locked3_UD.png");
	public static CatalogElement OverWorld_MailboxBodyBack_UD = new CatalogElement(true, "OverWorld_MailboxBodyBack", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxBodyBack_UD.png");
	public static CatalogElement OverWorld_MailboxBodyFront_UD = new CatalogElement(true, "OverWorld_MailboxBodyFront", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxBodyFront_UD.png");
	public static CatalogElement OverWorld_MailboxDoor_UD = new CatalogElement(true, "OverWorld_MailboxDoor", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxDoor_UD.png");
	public static CatalogElement OverWorld_MailboxDoorOpen_UD = new CatalogElement(true, "OverWorld_MailboxDoorOpen", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxDoorOpen_UD.png");
	public static CatalogElement OverWorld_MailboxFlag_UD = new CatalogElement(true, "OverWorld_MailboxFlag", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxFlag_UD.png");
	public static CatalogElement OverWorld_MailboxFlowerbox_UD = new CatalogElement(true, "OverWorld_MailboxFlowerbox", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxFlowerbox_UD.png");
	public static CatalogElement OverWorld_MailboxPostBox_UD = new CatalogElement(true, "OverWorld_MailboxPostBox", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_MailboxPostBox_UD.png");
	public static CatalogElement OverWorld_OrchidAddition_UD = new CatalogElement(true, "OverWorld_OrchidAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrchidAddition_UD.png");
	public static CatalogElement OverWorld_OrchidHead_UD = new CatalogElement(true, "OverWorld_OrchidHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrchidHead_UD.png");
	public static CatalogElement OverWorld_Order_UD = new CatalogElement(true, "OverWorld_Order", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Order_UD.png");
	public static CatalogElement OverWorld_Orderboard_UD = new CatalogElement(true, "OverWorld_Orderboard", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Orderboard_UD.png");
	public static CatalogElement OverWorld_OrderboardOrder_UD = new CatalogElement(true, "OverWorld_OrderboardOrder", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrderboardOrder_UD.png");
	public static CatalogElement OverWorld_OrderboardOrderComplete_UD = new CatalogElement(true, "OverWorld_OrderboardOrderComplete", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrderboardOrderComplete_UD.png");
	public static CatalogElement OverWorld_OrderPin_UD = new CatalogElement(true, "OverWorld_OrderPin", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrderPin_UD.png");
	public static CatalogElement OverWorld_OrderRipped_UD = new CatalogElement(true, "OverWorld_OrderRipped", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_OrderRipped_UD.png");
	public static CatalogElement OverWorld_Package_UD = new CatalogElement(true, "OverWorld_Package", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Package_UD.png");
	public static CatalogElement OverWorld_ParticleShine_UD = new CatalogElement(true, "OverWorld_ParticleShine", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ParticleShine_UD.png");
	public static CatalogElement OverWorld_ParticleSmoke_UD = new CatalogElement(true, "OverWorld_ParticleSmoke", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_ParticleSmoke_UD.png");
	public static CatalogElement OverWorld_Pickaxe_UD = new CatalogElement(true, "OverWorld_Pickaxe", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Pickaxe_UD.png");
	public static CatalogElement OverWorld_PlanterBlack_UD = new CatalogElement(true, "OverWorld_PlanterBlack", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterBlack_UD.png");
	public static CatalogElement OverWorld_PlanterBlue_UD = new CatalogElement(true, "OverWorld_PlanterBlue", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterBlue_UD.png");
	public static CatalogElement OverWorld_PlanterBrown_UD = new CatalogElement(true, "OverWorld_PlanterBrown", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterBrown_UD.png");
	public static CatalogElement OverWorld_PlanterGreen_UD = new CatalogElement(true, "OverWorld_PlanterGreen", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterGreen_UD.png");
	public static CatalogElement OverWorld_PlanterOrange_UD = new CatalogElement(true, "OverWorld_PlanterOrange", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterOrange_UD.png");
	public static CatalogElement OverWorld_PlanterPink_UD = new CatalogElement(true, "OverWorld_PlanterPink", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterPink_UD.png");
	public static CatalogElement OverWorld_PlanterPurple_UD = new CatalogElement(true, "OverWorld_PlanterPurple", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterPurple_UD.png");
	public static CatalogElement OverWorld_PlanterRed_UD = new CatalogElement(true, "OverWorld_PlanterRed", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterRed_UD.png");
	public static CatalogElement OverWorld_PlanterWhite_UD = new CatalogElement(true, "OverWorld_PlanterWhite", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterWhite_UD.png");
	public static CatalogElement OverWorld_PlanterYellow_UD = new CatalogElement(true, "OverWorld_PlanterYellow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlanterYellow_UD.png");
	public static CatalogElement OverWorld_PlantShrub_UD = new CatalogElement(true, "OverWorld_PlantShrub", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantShrub_UD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousLeaves_UD = new CatalogElement(true, "OverWorld_PlantTreeConiferousLeaves", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeConiferousLeaves_UD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunk_UD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunk", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeConiferousTrunk_UD.png");
	public static CatalogElement OverWorld_PlantTreeConiferousTrunkStump_UD = new CatalogElement(true, "OverWorld_PlantTreeConiferousTrunkStump", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeConiferousTrunkStump_UD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousLeaves_UD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousLeaves", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeDeciduousLeaves_UD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunk_UD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunk", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeDeciduousTrunk_UD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkStump_UD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkStump", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeDeciduousTrunkStump_UD.png");
	public static CatalogElement OverWorld_PlantTreeDeciduousTrunkTop_UD = new CatalogElement(true, "OverWorld_PlantTreeDeciduousTrunkTop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_PlantTreeDeciduousTrunkTop_UD.png");
	public static CatalogElement OverWorld_Pot_UD = new CatalogElement(true, "OverWorld_Pot", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Pot_UD.png");
	public static CatalogElement OverWorld_RewardsBag_UD = new CatalogElement(true, "OverWorld_RewardsBag", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_RewardsBag_UD.png");
	public static CatalogElement OverWorld_River_UD = new CatalogElement(true, "OverWorld_River", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_River_UD.png");
	public static CatalogElement OverWorld_RiverRipple_UD = new CatalogElement(true, "OverWorld_RiverRipple", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_RiverRipple_UD.png");
	public static CatalogElement OverWorld_Rock1_UD = new CatalogElement(true, "OverWorld_Rock1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock1_UD.png");
	public static CatalogElement OverWorld_Rock2a_UD = new CatalogElement(true, "OverWorld_Rock2a", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock2a_UD.png");
	public static CatalogElement OverWorld_Rock2b_UD = new CatalogElement(true, "OverWorld_Rock2b", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock2b_UD.png");
	public static CatalogElement OverWorld_Rock3a_UD = new CatalogElement(true, "OverWorld_Rock3a", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock3a_UD.png");
	public static CatalogElement OverWorld_Rock3b_UD = new CatalogElement(true, "OverWorld_Rock3b", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock3b_UD.png");
	public static CatalogElement OverWorld_Rock3c_UD = new CatalogElement(true, "OverWorld_Rock3c", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Rock3c_UD.png");
	public static CatalogElement OverWorld_RoseFoliage_UD = new CatalogElement(true, "OverWorld_RoseFoliage", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_RoseFoliage_UD.png");
	public static CatalogElement OverWorld_RoseHead_UD = new CatalogElement(true, "OverWorld_RoseHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_RoseHead_UD.png");
	public static CatalogElement OverWorld_Shears_UD = new CatalogElement(true, "OverWorld_Shears", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Shears_UD.png");
	public static CatalogElement OverWorld_Shovel_UD = new CatalogElement(true, "OverWorld_Shovel", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_Shovel_UD.png");
	public static CatalogElement OverWorld_SignPlank_UD = new CatalogElement(true, "OverWorld_SignPlank", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_SignPlank_UD.png");
	public static CatalogElement OverWorld_StoreSaleSignChain_UD = new CatalogElement(true, "OverWorld_StoreSaleSignChain", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_StoreSaleSignChain_UD.png");
	public static CatalogElement OverWorld_TileCobblestone0_UD = new CatalogElement(true, "OverWorld_TileCobblestone0", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TileCobblestone0_UD.png");
	public static CatalogElement OverWorld_TileCobblestone4_UD = new CatalogElement(true, "OverWorld_TileCobblestone4", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TileCobblestone4_UD.png");
	public static CatalogElement OverWorld_TileCobblestoneBottom_UD = new CatalogElement(true, "OverWorld_TileCobblestoneBottom", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TileCobblestoneBottom_UD.png");
	public static CatalogElement OverWorld_TileCobblestoneTop_UD = new CatalogElement(true, "OverWorld_TileCobblestoneTop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TileCobblestoneTop_UD.png");
	public static CatalogElement OverWorld_TulipFoliage_UD = new CatalogElement(true, "OverWorld_TulipFoliage", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TulipFoliage_UD.png");
	public static CatalogElement OverWorld_TulipHead_UD = new CatalogElement(true, "OverWorld_TulipHead", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_TulipHead_UD.png");
	public static CatalogElement OverWorld_VanityBambooCluster_UD = new CatalogElement(true, "OverWorld_VanityBambooCluster", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityBambooCluster_UD.png");
	public static CatalogElement OverWorld_VanityBirdBath_UD = new CatalogElement(true, "OverWorld_VanityBirdBath", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityBirdBath_UD.png");
	public static CatalogElement OverWorld_VanityCascadingFountain_UD = new CatalogElement(true, "OverWorld_VanityCascadingFountain", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityCascadingFountain_UD.png");
	public static CatalogElement OverWorld_VanityFootbridge_UD = new CatalogElement(true, "OverWorld_VanityFootbridge", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityFootbridge_UD.png");
	public static CatalogElement OverWorld_VanityGazebo_UD = new CatalogElement(true, "OverWorld_VanityGazebo", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityGazebo_UD.png");
	public static CatalogElement OverWorld_VanityGrassFiller_UD = new CatalogElement(true, "OverWorld_VanityGrassFiller", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityGrassFiller_UD.png");
	public static CatalogElement OverWorld_VanityLampClassic_UD = new CatalogElement(true, "OverWorld_VanityLampClassic", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityLampClassic_UD.png");
	public static CatalogElement OverWorld_VanityLampModernPlant_UD = new CatalogElement(true, "OverWorld_VanityLampModernPlant", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityLampModernPlant_UD.png");
	public static CatalogElement OverWorld_VanityLanternAsianStone_UD = new CatalogElement(true, "OverWorld_VanityLanternAsianStone", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityLanternAsianStone_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentFlamingos_UD = new CatalogElement(true, "OverWorld_VanityOrnamentFlamingos", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentFlamingos_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA1_UD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentGardenSignA1_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignA2_UD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignA2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentGardenSignA2_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB1_UD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentGardenSignB1_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentGardenSignB2_UD = new CatalogElement(true, "OverWorld_VanityOrnamentGardenSignB2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentGardenSignB2_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentGnome_UD = new CatalogElement(true, "OverWorld_VanityOrnamentGnome", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentGnome_UD.png");
	public static CatalogElement OverWorld_VanityOrnamentStainedGlassButterfly_UD = new CatalogElement(true, "OverWorld_VanityOrnamentStainedGlassButterfly", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityOrnamentStainedGlassButterfly_UD.png");
	public static CatalogElement OverWorld_VanityPatioCastIronBrown_UD = new CatalogElement(true, "OverWorld_VanityPatioCastIronBrown", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityPatioCastIronBrown_UD.png");
	public static CatalogElement OverWorld_VanityPatioWoodBlue_UD = new CatalogElement(true, "OverWorld_VanityPatioWoodBlue", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityPatioWoodBlue_UD.png");
	public static CatalogElement OverWorld_VanityPond_UD = new CatalogElement(true, "OverWorld_VanityPond", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityPond_UD.png");
	public static CatalogElement OverWorld_VanityPondLilyPad_UD = new CatalogElement(true, "OverWorld_VanityPondLilyPad", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityPondLilyPad_UD.png");
	public static CatalogElement OverWorld_VanityPondRipple01_UD = new CatalogElement(true, "OverWorld_VanityPondRipple01", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityPondRipple01_UD.png");
	public static CatalogElement OverWorld_VanitySolarLightClassic_UD = new CatalogElement(true, "OverWorld_VanitySolarLightClassic", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySolarLightClassic_UD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereBulb_UD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereBulb", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySolarLightSphereBulb_UD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStand_UD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStand", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySolarLightSphereStand_UD.png");
	public static CatalogElement OverWorld_VanitySolarLightSphereStandTop_UD = new CatalogElement(true, "OverWorld_VanitySolarLightSphereStandTop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySolarLightSphereStandTop_UD.png");
	public static CatalogElement OverWorld_VanityStatueCherub_UD = new CatalogElement(true, "OverWorld_VanityStatueCherub", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityStatueCherub_UD.png");
	public static CatalogElement OverWorld_VanityStatuePillar_UD = new CatalogElement(true, "OverWorld_VanityStatuePillar", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityStatuePillar_UD.png");
	public static CatalogElement OverWorld_VanityStatuePillarRuins_UD = new CatalogElement(true, "OverWorld_VanityStatuePillarRuins", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityStatuePillarRuins_UD.png");
	public static CatalogElement OverWorld_VanityStatueWoman_UD = new CatalogElement(true, "OverWorld_VanityStatueWoman", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityStatueWoman_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural1_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural1", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneNatural1_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural2_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural2", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneNatural2_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneNatural3_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneNatural3", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneNatural3_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRound_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRound", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneRound_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundCardinal_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundCardinal", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneRoundCardinal_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundFoliage_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundFoliage", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneRoundFoliage_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundGerbera_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundGerbera", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneRoundGerbera_UD.png");
	public static CatalogElement OverWorld_VanitySteppingStoneRoundStar_UD = new CatalogElement(true, "OverWorld_VanitySteppingStoneRoundStar", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySteppingStoneRoundStar_UD.png");
	public static CatalogElement OverWorld_VanityStonesRelaxation_UD = new CatalogElement(true, "OverWorld_VanityStonesRelaxation", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityStonesRelaxation_UD.png");
	public static CatalogElement OverWorld_VanitySunDialClassic_UD = new CatalogElement(true, "OverWorld_VanitySunDialClassic", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanitySunDialClassic_UD.png");
	public static CatalogElement OverWorld_VanityTikiTorch_UD = new CatalogElement(true, "OverWorld_VanityTikiTorch", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityTikiTorch_UD.png");
	public static CatalogElement OverWorld_VanityTikiTorchStand_UD = new CatalogElement(true, "OverWorld_VanityTikiTorchStand", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityTikiTorchStand_UD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTop_UD = new CatalogElement(true, "OverWorld_VanityTikiTorchTop", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityTikiTorchTop_UD.png");
	public static CatalogElement OverWorld_VanityTikiTorchTopLight_UD = new CatalogElement(true, "OverWorld_VanityTikiTorchTopLight", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityTikiTorchTopLight_UD.png");
	public static CatalogElement OverWorld_VanityTrophyGnome_UD = new CatalogElement(true, "OverWorld_VanityTrophyGnome", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_VanityTrophyGnome_UD.png");
	public static CatalogElement OverWorld_WishingWell_UD = new CatalogElement(true, "OverWorld_WishingWell", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_WishingWell_UD.png");
	public static CatalogElement OverWorld_WishingWellBack_UD = new CatalogElement(true, "OverWorld_WishingWellBack", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_WishingWellBack_UD.png");
	public static CatalogElement OverWorld_WishingWellBucket_UD = new CatalogElement(true, "OverWorld_WishingWellBucket", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/OverWorld/UD/OverWorld_WishingWellBucket_UD.png");

	static CatalogElement[] m_Catalogs = new CatalogElement[]
	{
		OverWorld_AlstroemeriaAddition_HD,
		OverWorld_AlstroemeriaHead_HD,
		OverWorld_Axe_HD,
		OverWorld_Bench_HD,
		OverWorld_BridgeBase_HD,
		OverWorld_BridgePlank_HD,
		OverWorld_BridgePost_HD,
		OverWorld_BridgePostFront_HD,
		OverWorld_BridgeRail_HD,
		OverWorld_BudCircle_HD,
		OverWorld_BudCluster_HD,
		OverWorld_BudDroplet_HD,
		OverWorld_BudOblong_HD,
		OverWorld_BudOval_HD,
		OverWorld_BudPentaped_HD,
		OverWorld_BudScroll_HD,
		OverWorld_ButterflyBody_HD,
		OverWorld_ButterflyWingBlue_HD,
		OverWorld_ButterflyWingYellow_HD,
		OverWorld_CallaAddition_HD,
		OverWorld_CallaHead_HD,
		OverWorld_CarnationHead_HD,
		OverWorld_ChrysanthemumHead_HD,
		OverWorld_CornCockleAddition_HD,
		OverWorld_CornCockleHead_HD,
		OverWorld_DahliaHead_HD,
		OverWorld_ExpandFlowerShopBrick_HD,
		OverWorld_ExpandFlowerShopNail_HD,
		OverWorld_ExpandFlowerShopPlank_HD,
		OverWorld_ExpandGreenhouseBeam_HD,
		OverWorld_ExpandGreenhouseGlass_HD,
		OverWorld_ExpandGreenhouseScrew_HD,
		OverWorld_ExpandLandDeed_HD,
		OverWorld_ExpandLandMallet_HD,
		OverWorld_ExpandLandStake_HD,
		OverWorld_Flame_HD,
		OverWorld_FlowerShop_HD,
		OverWorld_FlowerShopAwning_HD,
		OverWorld_FlowerShopHangingFlowers_HD,
		OverWorld_FoliageAlstroemeria_HD,
		OverWorld_FoliageCalaLily_HD,
		OverWorld_FoliageCarnation_HD,
		OverWorld_FoliageChrysanthemum_HD,
		OverWorld_FoliageCornCockle_HD,
		OverWorld_FoliageDahlia_HD,
		OverWorld_FoliageGardenia_HD,
		OverWorld_FoliageGerbera_HD,
		OverWorld_FoliageHydrangea_HD,
		OverWorld_FoliageOrchid_HD,
		OverWorld_FoliageShadow_HD,
		OverWorld_Fountain_HD,
		OverWorld_FountainBase_HD,
		OverWorld_FountainOrnament_HD,
		OverWorld_FountainShadow_HD,
		OverWorld_FountainStand_HD,
		OverWorld_FountainStandImmersed_HD,
		OverWorld_FountainTop_HD,
		OverWorld_FountainWaterBack1_HD,
		OverWorld_FountainWaterFront1_HD,
		OverWorld_FountainWaterHighlight1_HD,
		OverWorld_FountainWaterHighlight2_HD,
		OverWorld_FountainWaterHighlight3_HD,
		OverWorld_FountainWaterHighlight4_HD,
		OverWorld_FountainWaterHighlight5_HD,
		OverWorld_FountainWaterRippleHighlight_HD,
		OverWorld_FountainWaterRippleShadow_HD,
		OverWorld_GachaTopiaryElephants_HD,
		OverWorld_GachaTopiaryHorse_HD,
		OverWorld_GachaTopiarySwan_HD,
		OverWorld_GardeniaHead_HD,
		OverWorld_GerberaAddition_HD,
		OverWorld_GerberaHead_HD,
		OverWorld_GlowHalo_HD,
		OverWorld_GnomeArm_HD,
		OverWorld_GnomeBodyLower_HD,
		OverWorld_GnomeBodyUpper_HD,
		OverWorld_GnomeHead_HD,
		OverWorld_Grass3_HD,
		OverWorld_GrassCurved_HD,
		OverWorld_GrassEdgingSide_HD,
		OverWorld_GrassEdgingUpright_HD,
		OverWorld_GrassStraight_HD,
		OverWorld_GreenhouseBack_HD,
		OverWorld_GreenhouseFront_HD,
		OverWorld_GridSubunit_HD,
		OverWorld_House_HD,
		OverWorld_HouseExtension_HD,
		OverWorld_HouseExtensionStep_HD,
		OverWorld_HydrangeaHead_HD,
		OverWorld_LilyFoliage_HD,
		OverWorld_LilyHead_HD,
		OverWorld_LilyStamen_HD,
		OverWorld_Locked1_HD,
		OverWorld_Locked2_HD,
		OverWorld_Locked3_HD,
		OverWorld_MailboxBodyBack_HD,
		OverWorld_MailboxBodyFront_HD,
		OverWorld_MailboxDoor_HD,
		OverWorld_MailboxDoorOpen_HD,
		OverWorld_MailboxFlag_HD,
		OverWorld_MailboxFlowerbox_HD,
		OverWorld_MailboxPostBox_HD,
		OverWorld_OrchidAddition_HD,
		OverWorld_OrchidHead_HD,
		OverWorld_Order_HD,
		OverWorld_Orderboard_HD,
		OverWorld_OrderboardOrder_HD,
		OverWorld_OrderboardOrderComplete_HD,
		OverWorld_OrderPin_HD,
		OverWorld_OrderRipped_HD,
		OverWorld_Package_HD,
		OverWorld_ParticleShine_HD,
		OverWorld_ParticleSmoke_HD,
		OverWorld_Pickaxe_HD,
		OverWorld_PlanterBlack_HD,
		OverWorld_PlanterBlue_HD,
		OverWorld_PlanterBrown_HD,
		OverWorld_PlanterGreen_HD,
		OverWorld_PlanterOrange_HD,
		OverWorld_PlanterPink_HD,
		OverWorld_PlanterPurple_HD,
		OverWorld_PlanterRed_HD,
		OverWorld_PlanterWhite_HD,
		OverWorld_PlanterYellow_HD,
		OverWorld_PlantShrub_HD,
		OverWorld_PlantTreeConiferousLeaves_HD,
		OverWorld_PlantTreeConiferousTrunk_HD,
		OverWorld_PlantTreeConiferousTrunkStump_HD,
		OverWorld_PlantTreeDeciduousLeaves_HD,
		OverWorld_PlantTreeDeciduousTrunk_HD,
		OverWorld_PlantTreeDeciduousTrunkStump_HD,
		OverWorld_PlantTreeDeciduousTrunkTop_HD,
		OverWorld_Pot_HD,
		OverWorld_RewardsBag_HD,
		OverWorld_River_HD,
		OverWorld_RiverRipple_HD,
		OverWorld_Rock1_HD,
		OverWorld_Rock2a_HD,
		OverWorld_Rock2b_HD,
		OverWorld_Rock3a_HD,
		OverWorld_Rock3b_HD,
		OverWorld_Rock3c_HD,
		OverWorld_RoseFoliage_HD,
		OverWorld_RoseHead_HD,
		OverWorld_Shears_HD,
		OverWorld_Shovel_HD,
		OverWorld_SignPlank_HD,
		OverWorld_StoreSaleSignChain_HD,
		OverWorld_TileCobblestone0_HD,
		OverWorld_TileCobblestone4_HD,
		OverWorld_TileCobblestoneBottom_HD,
		OverWorld_TileCobblestoneTop_HD,
		OverWorld_TulipFoliage_HD,
		OverWorld_TulipHead_HD,
		OverWorld_VanityBambooCluster_HD,
		OverWorld_VanityBirdBath_HD,
		OverWorld_VanityCascadingFountain_HD,
		OverWorld_VanityFootbridge_HD,
		OverWorld_VanityGazebo_HD,
		OverWorld_VanityGrassFiller_HD,
		OverWorld_VanityLampClassic_HD,
		OverWorld_VanityLampModernPlant_HD,
		OverWorld_VanityLanternAsianStone_HD,
		OverWorld_VanityOrnamentFlamingos_HD,
		OverWorld_VanityOrnamentGardenSignA1_HD,
		OverWorld_VanityOrnamentGardenSignA2_HD,
		OverWorld_VanityOrnamentGardenSignB1_HD,
		OverWorld_VanityOrnamentGardenSignB2_HD,
		OverWorld_VanityOrnamentGnome_HD,
		OverWorld_VanityOrnamentStainedGlassButterfly_HD,
		OverWorld_VanityPatioCastIronBrown_HD,
		OverWorld_VanityPatioWoodBlue_HD,
		OverWorld_VanityPond_HD,
		OverWorld_VanityPondLilyPad_HD,
		OverWorld_VanityPondRipple01_HD,
		OverWorld_VanitySolarLightClassic_HD,
		OverWorld_VanitySolarLightSphereBulb_HD,
		OverWorld_VanitySolarLightSphereStand_HD,
		OverWorld_VanitySolarLightSphereStandTop_HD,
		OverWorld_VanityStatueCherub_HD,
		OverWorld_VanityStatuePillar_HD,
		OverWorld_VanityStatuePillarRuins_HD,
		OverWorld_VanityStatueWoman_HD,
		OverWorld_VanitySteppingStoneNatural1_HD,
		OverWorld_VanitySteppingStoneNatural2_HD,
		OverWorld_VanitySteppingStoneNatural3_HD,
		OverWorld_VanitySteppingStoneRound_HD,
		OverWorld_VanitySteppingStoneRoundCardinal_HD,
		OverWorld_VanitySteppingStoneRoundFoliage_HD,
		OverWorld_VanitySteppingStoneRoundGerbera_HD,
		OverWorld_VanitySteppingStoneRoundStar_HD,
		OverWorld_VanityStonesRelaxation_HD,
		OverWorld_VanitySunDialClassic_HD,
		OverWorld_VanityTikiTorch_HD,
		OverWorld_VanityTikiTorchStand_HD,
		OverWorld_VanityTikiTorchTop_HD,
		OverWorld_VanityTikiTorchTopLight_HD,
		OverWorld_VanityTrophyGnome_HD,
		OverWorld_WishingWell_HD,
		OverWorld_WishingWellBack_HD,
		OverWorld_WishingWellBucket_HD,
		
		OverWorld_AlstroemeriaAddition_SD,
		OverWorld_AlstroemeriaHead_SD,
		OverWorld_Axe_SD,
		OverWorld_Bench_SD,
		OverWorld_BridgeBase_SD,
		OverWorld_BridgePlank_SD,
		OverWorld_BridgePost_SD,
		OverWorld_BridgePostFront_SD,
		OverWorld_BridgeRail_SD,
		OverWorld_BudCircle_SD,
		OverWorld_BudCluster_SD,
		OverWorld_BudDroplet_SD,
		OverWorld_BudOblong_SD,
		OverWorld_BudOval_SD,
		OverWorld_BudPentaped_SD,
		OverWorld_BudScroll_SD,
		OverWorld_ButterflyBody_SD,
		OverWorld_ButterflyWingBlue_SD,
		OverWorld_ButterflyWingYellow_SD,
		OverWorld_CallaAddition_SD,
		OverWorld_CallaHead_SD,
		OverWorld_CarnationHead_SD,
		OverWorld_ChrysanthemumHead_SD,
		OverWorld_CornCockleAddition_SD,
		OverWorld_CornCockleHead_SD,
		OverWorld_DahliaHead_SD,
		OverWorld_ExpandFlowerShopBrick_SD,
		OverWorld_ExpandFlowerShopNail_SD,
		OverWorld_ExpandFlowerShopPlank_SD,
		OverWorld_ExpandGreenhouseBeam_SD,
		OverWorld_ExpandGreenhouseGlass_SD,
		OverWorld_ExpandGreenhouseScrew_SD,
		OverWorld_ExpandLandDeed_SD,
		OverWorld_ExpandLandMallet_SD,
		OverWorld_ExpandLandStake_SD,
		OverWorld_Flame_SD,
		OverWorld_FlowerShop_SD,
		OverWorld_FlowerShopAwning_SD,
		OverWorld_FlowerShopHangingFlowers_SD,
		OverWorld_FoliageAlstroemeria_SD,
		OverWorld_FoliageCalaLily_SD,
		OverWorld_FoliageCarnation_SD,
		OverWorld_FoliageChrysanthemum_SD,
		OverWorld_FoliageCornCockle_SD,
		OverWorld_FoliageDahlia_SD,
		OverWorld_FoliageGardenia_SD,
		OverWorld_FoliageGerbera_SD,
		OverWorld_FoliageHydrangea_SD,
		OverWorld_FoliageOrchid_SD,
		OverWorld_FoliageShadow_SD,
		OverWorld_Fountain_SD,
		OverWorld_FountainBase_SD,
		OverWorld_FountainOrnament_SD,
		OverWorld_FountainShadow_SD,
		OverWorld_FountainStand_SD,
		OverWorld_FountainStandImmersed_SD,
		OverWorld_FountainTop_SD,
		OverWorld_FountainWaterBack1_SD,
		OverWorld_FountainWaterFront1_SD,
		OverWorld_FountainWaterHighlight1_SD,
		OverWorld_FountainWaterHighlight2_SD,
		OverWorld_FountainWaterHighlight3_SD,
		OverWorld_FountainWaterHighlight4_SD,
		OverWorld_FountainWaterHighlight5_SD,
		OverWorld_FountainWaterRippleHighlight_SD,
		OverWorld_FountainWaterRippleShadow_SD,
		OverWorld_GachaTopiaryElephants_SD,
		OverWorld_GachaTopiaryHorse_SD,
		OverWorld_GachaTopiarySwan_SD,
		OverWorld_GardeniaHead_SD,
		OverWorld_GerberaAddition_SD,
		OverWorld_GerberaHead_SD,
		OverWorld_GlowHalo_SD,
		OverWorld_GnomeArm_SD,
		OverWorld_GnomeBodyLower_SD,
		OverWorld_GnomeBodyUpper_SD,
		OverWorld_GnomeHead_SD,
		OverWorld_Grass3_SD,
		OverWorld_GrassCurved_SD,
		OverWorld_GrassEdgingSide_SD,
		OverWorld_GrassEdgingUpright_SD,
		OverWorld_GrassStraight_SD,
		OverWorld_GreenhouseBack_SD,
		OverWorld_GreenhouseFront_SD,
		OverWorld_GridSubunit_SD,
		OverWorld_House_SD,
		OverWorld_HouseExtension_SD,
		OverWorld_HouseExtensionStep_SD,
		OverWorld_HydrangeaHead_SD,
		OverWorld_LilyFoliage_SD,
		OverWorld_LilyHead_SD,
		OverWorld_LilyStamen_SD,
		OverWorld_Locked1_SD,
		OverWorld_Locked2_SD,
		OverWorld_Locked3_SD,
		OverWorld_MailboxBodyBack_SD,
		OverWorld_MailboxBodyFront_SD,
		OverWorld_MailboxDoor_SD,
		OverWorld_MailboxDoorOpen_SD,
		OverWorld_MailboxFlag_SD,
		OverWorld_MailboxFlowerbox_SD,
		OverWorld_MailboxPostBox_SD,
		OverWorld_OrchidAddition_SD,
		OverWorld_OrchidHead_SD,
		OverWorld_Order_SD,
		OverWorld_Orderboard_SD,
		OverWorld_OrderboardOrder_SD,
		OverWorld_OrderboardOrderComplete_SD,
		OverWorld_OrderPin_SD,
		OverWorld_OrderRipped_SD,
		OverWorld_Package_SD,
		OverWorld_ParticleShine_SD,
		OverWorld_ParticleSmoke_SD,
		OverWorld_Pickaxe_SD,
		OverWorld_PlanterBlack_SD,
		OverWorld_PlanterBlue_SD,
		OverWorld_PlanterBrown_SD,
		OverWorld_PlanterGreen_SD,
		OverWorld_PlanterOrange_SD,
		OverWorld_PlanterPink_SD,
		OverWorld_PlanterPurple_SD,
		OverWorld_PlanterRed_SD,
		OverWorld_PlanterWhite_SD,
		OverWorld_PlanterYellow_SD,
		OverWorld_PlantShrub_SD,
		OverWorld_PlantTreeConiferousLeaves_SD,
		OverWorld_PlantTreeConiferousTrunk_SD,
		OverWorld_PlantTreeConiferousTrunkStump_SD,
		OverWorld_PlantTreeDeciduousLeaves_SD,
		OverWorld_PlantTreeDeciduousTrunk_SD,
		OverWorld_PlantTreeDeciduousTrunkStump_SD,
		OverWorld_PlantTreeDeciduousTrunkTop_SD,
		OverWorld_Pot_SD,
		OverWorld_RewardsBag_SD,
		OverWorld_River_SD,
		OverWorld_RiverRipple_SD,
		OverWorld_Rock1_SD,
		OverWorld_Rock2a_SD,
		OverWorld_Rock2b_SD,
		OverWorld_Rock3a_SD,
		OverWorld_Rock3b_SD,
		OverWorld_Rock3c_SD,
		OverWorld_RoseFoliage_SD,
		OverWorld_RoseHead_SD,
		OverWorld_Shears_SD,
		OverWorld_Shovel_SD,
		OverWorld_SignPlank_SD,
		OverWorld_StoreSaleSignChain_SD,
		OverWorld_TileCobblestone0_SD,
		OverWorld_TileCobblestone4_SD,
		OverWorld_TileCobblestoneBottom_SD,
		OverWorld_TileCobblestoneTop_SD,
		OverWorld_TulipFoliage_SD,
		OverWorld_TulipHead_SD,
		OverWorld_VanityBambooCluster_SD,
		OverWorld_VanityBirdBath_SD,
		OverWorld_VanityCascadingFountain_SD,
		OverWorld_VanityFootbridge_SD,
		OverWorld_VanityGazebo_SD,
		OverWorld_VanityGrassFiller_SD,
		OverWorld_VanityLampClassic_SD,
		OverWorld_VanityLampModernPlant_SD,
		OverWorld_VanityLanternAsianStone_SD,
		OverWorld_VanityOrnamentFlamingos_SD,
		OverWorld_VanityOrnamentGardenSignA1_SD,
		OverWorld_VanityOrnamentGardenSignA2_SD,
		OverWorld_VanityOrnamentGardenSignB1_SD,
		OverWorld_VanityOrnamentGardenSignB2_SD,
		OverWorld_VanityOrnamentGnome_SD,
		OverWorld_VanityOrnamentStainedGlassButterfly_SD,
		OverWorld_VanityPatioCastIronBrown_SD,
		OverWorld_VanityPatioWoodBlue_SD,
		OverWorld_VanityPond_SD,
		OverWorld_VanityPondLilyPad_SD,
		OverWorld_VanityPondRipple01_SD,
		OverWorld_VanitySolarLightClassic_SD,
		OverWorld_VanitySolarLightSphereBulb_SD,
		OverWorld_VanitySolarLightSphereStand_SD,
		OverWorld_VanitySolarLightSphereStandTop_SD,
		OverWorld_VanityStatueCherub_SD,
		OverWorld_VanityStatuePillar_SD,
		OverWorld_VanityStatuePillarRuins_SD,
		OverWorld_VanityStatueWoman_SD,
		OverWorld_VanitySteppingStoneNatural1_SD,
		OverWorld_VanitySteppingStoneNatural2_SD,
		OverWorld_VanitySteppingStoneNatural3_SD,
		OverWorld_VanitySteppingStoneRound_SD,
		OverWorld_VanitySteppingStoneRoundCardinal_SD,
		OverWorld_VanitySteppingStoneRoundFoliage_SD,
		OverWorld_VanitySteppingStoneRoundGerbera_SD,
		OverWorld_VanitySteppingStoneRoundStar_SD,
		OverWorld_VanityStonesRelaxation_SD,
		OverWorld_VanitySunDialClassic_SD,
		OverWorld_VanityTikiTorch_SD,
		OverWorld_VanityTikiTorchStand_SD,
		OverWorld_VanityTikiTorchTop_SD,
		OverWorld_VanityTikiTorchTopLight_SD,
		OverWorld_VanityTrophyGnome_SD,
		OverWorld_WishingWell_SD,
		OverWorld_WishingWellBack_SD,
		OverWorld_WishingWellBucket_SD,
			
		OverWorld_AlstroemeriaAddition_UD,
		OverWorld_AlstroemeriaHead_UD,
		OverWorld_Axe_UD,
		OverWorld_Bench_UD,
		OverWorld_BridgeBase_UD,
		OverWorld_BridgePlank_UD,
		OverWorld_BridgePost_UD,
		OverWorld_BridgePostFront_UD,
		OverWorld_BridgeRail_UD,
		OverWorld_BudCircle_UD,
		OverWorld_BudCluster_UD,
		OverWorld_BudDroplet_UD,
		OverWorld_BudOblong_UD,
		OverWorld_BudOval_UD,
		OverWorld_BudPentaped_UD,
		OverWorld_BudScroll_UD,
		OverWorld_ButterflyBody_UD,
		OverWorld_ButterflyWingBlue_UD,
		OverWorld_ButterflyWingYellow_UD,
		OverWorld_CallaAddition_UD,
		OverWorld_CallaHead_UD,
		OverWorld_CarnationHead_UD,
		OverWorld_ChrysanthemumHead_UD,
		OverWorld_CornCockleAddition_UD,
		OverWorld_CornCockleHead_UD,
		OverWorld_DahliaHead_UD,
		OverWorld_ExpandFlowerShopBrick_UD,
		OverWorld_ExpandFlowerShopNail_UD,
		OverWorld_ExpandFlowerShopPlank_UD,
		OverWorld_ExpandGreenhouseBeam_UD,
		OverWorld_ExpandGreenhouseGlass_UD,
		OverWorld_ExpandGreenhouseScrew_UD,
		OverWorld_ExpandLandDeed_UD,
		OverWorld_ExpandLandMallet_UD,
		OverWorld_ExpandLandStake_UD,
		OverWorld_Flame_UD,
		OverWorld_FlowerShop_UD,
		OverWorld_FlowerShopAwning_UD,
		OverWorld_FlowerShopHangingFlowers_UD,
		OverWorld_FoliageAlstroemeria_UD,
		OverWorld_FoliageCalaLily_UD,
		OverWorld_FoliageCarnation_UD,
		OverWorld_FoliageChrysanthemum_UD,
		OverWorld_FoliageCornCockle_UD,
		OverWorld_FoliageDahlia_UD,
		OverWorld_FoliageGardenia_UD,
		OverWorld_FoliageGerbera_UD,
		OverWorld_FoliageHydrangea_UD,
		OverWorld_FoliageOrchid_UD,
		OverWorld_FoliageShadow_UD,
		OverWorld_Fountain_UD,
		OverWorld_FountainBase_UD,
		OverWorld_FountainOrnament_UD,
		OverWorld_FountainShadow_UD,
		OverWorld_FountainStand_UD,
		OverWorld_FountainStandImmersed_UD,
		OverWorld_FountainTop_UD,
		OverWorld_FountainWaterBack1_UD,
		OverWorld_FountainWaterFront1_UD,
		OverWorld_FountainWaterHighlight1_UD,
		OverWorld_FountainWaterHighlight2_UD,
		OverWorld_FountainWaterHighlight3_UD,
		OverWorld_FountainWaterHighlight4_UD,
		OverWorld_FountainWaterHighlight5_UD,
		OverWorld_FountainWaterRippleHighlight_UD,
		OverWorld_FountainWaterRippleShadow_UD,
		OverWorld_GachaTopiaryElephants_UD,
		OverWorld_GachaTopiaryHorse_UD,
		OverWorld_GachaTopiarySwan_UD,
		OverWorld_GardeniaHead_UD,
		OverWorld_GerberaAddition_UD,
		OverWorld_GerberaHead_UD,
		OverWorld_GlowHalo_UD,
		OverWorld_GnomeArm_UD,
		OverWorld_GnomeBodyLower_UD,
		OverWorld_GnomeBodyUpper_UD,
		OverWorld_GnomeHead_UD,
		OverWorld_Grass3_UD,
		OverWorld_GrassCurved_UD,
		OverWorld_GrassEdgingSide_UD,
		OverWorld_GrassEdgingUpright_UD,
		OverWorld_GrassStraight_UD,
		OverWorld_GreenhouseBack_UD,
		OverWorld_GreenhouseFront_UD,
		OverWorld_GridSubunit_UD,
		OverWorld_House_UD,
		OverWorld_HouseExtension_UD,
		OverWorld_HouseExtensionStep_UD,
		OverWorld_HydrangeaHead_UD,
		OverWorld_LilyFoliage_UD,
		OverWorld_LilyHead_UD,
		OverWorld_LilyStamen_UD,
		OverWorld_Locked1_UD,
		OverWorld_Locked2_UD,
		OverWorld_Locked3_UD,
		OverWorld_MailboxBodyBack_UD,
		OverWorld_MailboxBodyFront_UD,
		OverWorld_MailboxDoor_UD,
		OverWorld_MailboxDoorOpen_UD,
		OverWorld_MailboxFlag_UD,
		OverWorld_MailboxFlowerbox_UD,
		OverWorld_MailboxPostBox_UD,
		OverWorld_OrchidAddition_UD,
		OverWorld_OrchidHead_UD,
		OverWorld_Order_UD,
		OverWorld_Orderboard_UD,
		OverWorld_OrderboardOrder_UD,
		OverWorld_OrderboardOrderComplete_UD,
		OverWorld_OrderPin_UD,
		OverWorld_OrderRipped_UD,
		OverWorld_Package_UD,
		OverWorld_ParticleShine_UD,
		OverWorld_ParticleSmoke_UD,
		OverWorld_Pickaxe_UD,
		OverWorld_PlanterBlack_UD,
		OverWorld_PlanterBlue_UD,
		OverWorld_PlanterBrown_UD,
		OverWorld_PlanterGreen_UD,
		OverWorld_PlanterOrange_UD,
		OverWorld_PlanterPink_UD,
		OverWorld_PlanterPurple_UD,
		OverWorld_PlanterRed_UD,
		OverWorld_PlanterWhite_UD,
		OverWorld_PlanterYellow_UD,
		OverWorld_PlantShrub_UD,
		OverWorld_PlantTreeConiferousLeaves_UD,
		OverWorld_PlantTreeConiferousTrunk_UD,
		OverWorld_PlantTreeConiferousTrunkStump_UD,
		OverWorld_PlantTreeDeciduousLeaves_UD,
		OverWorld_PlantTreeDeciduousTrunk_UD,
		OverWorld_PlantTreeDeciduousTrunkStump_UD,
		OverWorld_PlantTreeDeciduousTrunkTop_UD,
		OverWorld_Pot_UD,
		OverWorld_RewardsBag_UD,
		OverWorld_River_UD,
		OverWorld_RiverRipple_UD,
		OverWorld_Rock1_UD,
		OverWorld_Rock2a_UD,
		OverWorld_Rock2b_UD,
		OverWorld_Rock3a_UD,
		OverWorld_Rock3b_UD,
		OverWorld_Rock3c_UD,
		OverWorld_RoseFoliage_UD,
		OverWorld_RoseHead_UD,
		OverWorld_Shears_UD,
		OverWorld_Shovel_UD,
		OverWorld_SignPlank_UD,
		OverWorld_StoreSaleSignChain_UD,
		OverWorld_TileCobblestone0_UD,
		OverWorld_TileCobblestone4_UD,
		OverWorld_TileCobblestoneBottom_UD,
		OverWorld_TileCobblestoneTop_UD,
		OverWorld_TulipFoliage_UD,
		OverWorld_TulipHead_UD,
		OverWorld_VanityBambooCluster_UD,
		OverWorld_VanityBirdBath_UD,
		OverWorld_VanityCascadingFountain_UD,
		OverWorld_VanityFootbridge_UD,
		OverWorld_VanityGazebo_UD,
		OverWorld_VanityGrassFiller_UD,
		OverWorld_VanityLampClassic_UD,
		OverWorld_VanityLampModernPlant_UD,
		OverWorld_VanityLanternAsianStone_UD,
		OverWorld_VanityOrnamentFlamingos_UD,
		OverWorld_VanityOrnamentGardenSignA1_UD,
		OverWorld_VanityOrnamentGardenSignA2_UD,
		OverWorld_VanityOrnamentGardenSignB1_UD,
		OverWorld_VanityOrnamentGardenSignB2_UD,
		OverWorld_VanityOrnamentGnome_UD,
		OverWorld_VanityOrnamentStainedGlassButterfly_UD,
		OverWorld_VanityPatioCastIronBrown_UD,
		OverWorld_VanityPatioWoodBlue_UD,
		OverWorld_VanityPond_UD,
		OverWorld_VanityPondLilyPad_UD,
		OverWorld_VanityPondRipple01_UD,
		OverWorld_VanitySolarLightClassic_UD,
		OverWorld_VanitySolarLightSphereBulb_UD,
		OverWorld_VanitySolarLightSphereStand_UD,
		OverWorld_VanitySolarLightSphereStandTop_UD,
		OverWorld_VanityStatueCherub_UD,
		OverWorld_VanityStatuePillar_UD,
		OverWorld_VanityStatuePillarRuins_UD,
		OverWorld_VanityStatueWoman_UD,
		OverWorld_VanitySteppingStoneNatural1_UD,
		OverWorld_VanitySteppingStoneNatural2_UD,
		OverWorld_VanitySteppingStoneNatural3_UD,
		OverWorld_VanitySteppingStoneRound_UD,
		OverWorld_VanitySteppingStoneRoundCardinal_UD,
		OverWorld_VanitySteppingStoneRoundFoliage_UD,
		OverWorld_VanitySteppingStoneRoundGerbera_UD,
		OverWorld_VanitySteppingStoneRoundStar_UD,
		OverWorld_VanityStonesRelaxation_UD,
		OverWorld_VanitySunDialClassic_UD,
		OverWorld_VanityTikiTorch_UD,
		OverWorld_VanityTikiTorchStand_UD,
		OverWorld_VanityTikiTorchTop_UD,
		OverWorld_VanityTikiTorchTopLight_UD,
		OverWorld_VanityTrophyGnome_UD,
		OverWorld_WishingWell_UD,
		OverWorld_WishingWellBack_UD,
		OverWorld_WishingWellBucket_UD,
	};
}
