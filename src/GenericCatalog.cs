/*
 * Lists the texture entries of a resource catalog named "Generic", declaring each of 157 images
 * once for each of the quality tags HD, SD and UD, and hands them to the ResourceCatalog base
 * through overridden properties. The 471 static CatalogElement fields are built when the class is
 * first used and are then gathered, in declaration order, into one shared array that catalogs
 * returns. ResourceTypes holds the 157 untagged names, which tie an image's three tag variants
 * together. When OnEnable runs, an object publishes itself through the static instance property
 * and then calls the LinkFallbacks hook. bundleName asks the bundle manifest in MARSettings for
 * the bundle registered under catalogName and caches any non-empty answer.
 */
using UnityEngine;
using MAR;
using MAR.Catalogs;

/// <summary>
/// Serialization stores instance state only, so none of the static element fields, the constants or
/// the static instance slot below is written out with a GenericCatalog object.
/// </summary>
[System.Serializable]
public class GenericCatalog : ResourceCatalog
{
	/// <summary>
	/// catalogName returns this value, and bundleName passes catalogName to the bundle manifest as
	/// its key, so changing this string changes which bundle name is looked up.
	/// </summary>
	public const string NAME = "Generic";
	/// <summary>
	/// hasDownloadedContent at the end of the class returns its own literal true and does not read
	/// this constant, so editing this value alone leaves that property's answer unchanged.
	/// </summary>
	public const bool HAS_DOWNLOADED_CONTENT = true;
	
	/// <summary>
	/// HD variants of all 157 images. Each call passes true, the untagged name that also appears in
	/// ResourceTypes, the tag, and a path built as Assets/Libraries/MAR/Textures/Asset
	/// Bundles/Generic/HD/ plus name, "_HD" and an extension; for example Generic_Badge becomes
	/// .../Generic/HD/Generic_Badge_HD.png. Three images use .jpg (Generic_1x1,
	/// Generic_ProfilePictureBackground, Generic_ProgressYellow) and the rest use .png. Reassigning
	/// one of these fields later does not alter m_Catalogs, which keeps the objects that existed
	/// when the class was initialized.
	/// </summary>
	public static CatalogElement 
	Generic_1x1_HD        = new CatalogElement(true, "Generic_1x1"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_1x1_HD.jpg"),
	Generic_ArrowDrag_HD        = new CatalogElement(true, "Generic_ArrowDrag"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ArrowDrag_HD.png"),
	Generic_ArrowEdit_HD        = new CatalogElement(true, "Generic_ArrowEdit"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ArrowEdit_HD.png"),
	Generic_ArrowPoint_HD        = new CatalogElement(true, "Generic_ArrowPoint"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ArrowPoint_HD.png"),
	Generic_Badge_HD        = new CatalogElement(true, "Generic_Badge"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Badge_HD.png"),
	Generic_BoundingFrame_HD        = new CatalogElement(true, "Generic_BoundingFrame"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_BoundingFrame_HD.png"),
	Generic_Btn_HD        = new CatalogElement(true, "Generic_Btn"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Btn_HD.png"),
	Generic_BtnCircle_HD        = new CatalogElement(true, "Generic_BtnCircle"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_BtnCircle_HD.png"),
	Generic_BtnCircleBG_HD        = new CatalogElement(true, "Generic_BtnCircleBG"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_BtnCircleBG_HD.png"),
	Generic_BtnFrame_HD        = new CatalogElement(true, "Generic_BtnFrame"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_BtnFrame_HD.png"),
	Generic_Cell_HD        = new CatalogElement(true, "Generic_Cell"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Cell_HD.png"),
	Generic_CellBG_HD        = new CatalogElement(true, "Generic_CellBG"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CellBG_HD.png"),
	Generic_CellNormal_HD        = new CatalogElement(true, "Generic_CellNormal"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CellNormal_HD.png"),
	Generic_CellSpecial_HD        = new CatalogElement(true, "Generic_CellSpecial"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CellSpecial_HD.png"),
	Generic_CellSpecialGlow_HD        = new CatalogElement(true, "Generic_CellSpecialGlow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CellSpecialGlow_HD.png"),
	Generic_Chain_HD        = new CatalogElement(true, "Generic_Chain"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Chain_HD.png"),
	Generic_ChampionshipBanner_HD        = new CatalogElement(true, "Generic_ChampionshipBanner"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ChampionshipBanner_HD.png"),
	Generic_Circle_HD        = new CatalogElement(true, "Generic_Circle"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Circle_HD.png"),
	Generic_CircleStroke_HD        = new CatalogElement(true, "Generic_CircleStroke"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CircleStroke_HD.png"),
	Generic_CultivationStorageBig_HD        = new CatalogElement(true, "Generic_CultivationStorageBig"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CultivationStorageBig_HD.png"),
	Generic_CultivationStorageSmall_HD        = new CatalogElement(true, "Generic_CultivationStorageSmall"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CultivationStorageSmall_HD.png"),
	Generic_CurlicueProgressBottom_HD        = new CatalogElement(true, "Generic_CurlicueProgressBottom"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueProgressBottom_HD.png"),
	Generic_CurlicueProgressTop_HD        = new CatalogElement(true, "Generic_CurlicueProgressTop"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueProgressTop_HD.png"),
	Generic_CurlicueSettings_HD        = new CatalogElement(true, "Generic_CurlicueSettings"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueSettings_HD.png"),
	Generic_CurlicueShop_HD        = new CatalogElement(true, "Generic_CurlicueShop"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueShop_HD.png"),
	Generic_CurlicueSign_HD        = new CatalogElement(true, "Generic_CurlicueSign"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueSign_HD.png"),
	Generic_CurlicueStore_HD        = new CatalogElement(true, "Generic_CurlicueStore"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_CurlicueStore_HD.png"),
	Generic_Edit_HD        = new CatalogElement(true, "Generic_Edit"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Edit_HD.png"),
	Generic_EditPoint_HD        = new CatalogElement(true, "Generic_EditPoint"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_EditPoint_HD.png"),
	Generic_FlowerShop_HD        = new CatalogElement(true, "Generic_FlowerShop"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_FlowerShop_HD.png"),
	Generic_Frame_HD        = new CatalogElement(true, "Generic_Frame"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Frame_HD.png"),
	Generic_Glow_HD        = new CatalogElement(true, "Generic_Glow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Glow_HD.png"),
	Generic_GlowHalo_HD        = new CatalogElement(true, "Generic_GlowHalo"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GlowHalo_HD.png"),
	Generic_GlowSmall_HD        = new CatalogElement(true, "Generic_GlowSmall"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GlowSmall_HD.png"),
	Generic_GnolanTokenLily_HD        = new CatalogElement(true, "Generic_GnolanTokenLily"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GnolanTokenLily_HD.png"),
	Generic_GnolanTokenRose_HD        = new CatalogElement(true, "Generic_GnolanTokenRose"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GnolanTokenRose_HD.png"),
	Generic_GnolanTokenTulip_HD        = new CatalogElement(true, "Generic_GnolanTokenTulip"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GnolanTokenTulip_HD.png"),
	Generic_GnomeBody_HD        = new CatalogElement(true, "Generic_GnomeBody"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GnomeBody_HD.png"),
	Generic_GnomeHead_HD        = new CatalogElement(true, "Generic_GnomeHead"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_GnomeHead_HD.png"),
	Generic_Greenhouse_HD        = new CatalogElement(true, "Generic_Greenhouse"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Greenhouse_HD.png"),
	Generic_Header_HD        = new CatalogElement(true, "Generic_Header"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Header_HD.png"),
	Generic_HeaderBG_HD        = new CatalogElement(true, "Generic_HeaderBG"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_HeaderBG_HD.png"),
	Generic_HeaderStore_HD        = new CatalogElement(true, "Generic_HeaderStore"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_HeaderStore_HD.png"),
	Generic_HeaderTab_HD        = new CatalogElement(true, "Generic_HeaderTab"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_HeaderTab_HD.png"),
	Generic_IconAdvancedSettings_HD        = new CatalogElement(true, "Generic_IconAdvancedSettings"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconAdvancedSettings_HD.png"),
	Generic_IconArrangementBouquet_HD        = new CatalogElement(true, "Generic_IconArrangementBouquet"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementBouquet_HD.png"),
	Generic_IconArrangementCascade_HD        = new CatalogElement(true, "Generic_IconArrangementCascade"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementCascade_HD.png"),
	Generic_IconArrangementCrescent_HD        = new CatalogElement(true, "Generic_IconArrangementCrescent"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementCrescent_HD.png"),
	Generic_IconArrangementFan_HD        = new CatalogElement(true, "Generic_IconArrangementFan"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementFan_HD.png"),
	Generic_IconArrangementHeart_HD        = new CatalogElement(true, "Generic_IconArrangementHeart"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementHeart_HD.png"),
	Generic_IconArrangementHogarth_HD        = new CatalogElement(true, "Generic_IconArrangementHogarth"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementHogarth_HD.png"),
	Generic_IconArrangementHorizontal_HD        = new CatalogElement(true, "Generic_IconArrangementHorizontal"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementHorizontal_HD.png"),
	Generic_IconArrangementOval_HD        = new CatalogElement(true, "Generic_IconArrangementOval"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementOval_HD.png"),
	Generic_IconArrangementPosy_HD        = new CatalogElement(true, "Generic_IconArrangementPosy"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementPosy_HD.png"),
	Generic_IconArrangementRound_HD        = new CatalogElement(true, "Generic_IconArrangementRound"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementRound_HD.png"),
	Generic_IconArrangementTriangular_HD        = new CatalogElement(true, "Generic_IconArrangementTriangular"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementTriangular_HD.png"),
	Generic_IconArrangementVertical_HD        = new CatalogElement(true, "Generic_IconArrangementVertical"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrangementVertical_HD.png"),
	Generic_IconArrowUp_HD        = new CatalogElement(true, "Generic_IconArrowUp"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconArrowUp_HD.png"),
	Generic_IconCamera_HD        = new CatalogElement(true, "Generic_IconCamera"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconCamera_HD.png"),
	Generic_IconCoin_HD        = new CatalogElement(true, "Generic_IconCoin"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconCoin_HD.png"),
	Generic_IconConfirm_HD        = new CatalogElement(true, "Generic_IconConfirm"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconConfirm_HD.png"),
	Generic_IconConnectHub_HD        = new CatalogElement(true, "Generic_IconConnectHub"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconConnectHub_HD.png"),
	Generic_IconEdit_HD        = new CatalogElement(true, "Generic_IconEdit"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconEdit_HD.png"),
	Generic_IconExit_HD        = new CatalogElement(true, "Generic_IconExit"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconExit_HD.png"),
	Generic_IconFastForward_HD        = new CatalogElement(true, "Generic_IconFastForward"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconFastForward_HD.png"),
	Generic_IconFB_HD        = new CatalogElement(true, "Generic_IconFB"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconFB_HD.png"),
	Generic_IconFBLarge_HD        = new CatalogElement(true, "Generic_IconFBLarge"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconFBLarge_HD.png"),
	Generic_IconFlip_HD        = new CatalogElement(true, "Generic_IconFlip"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconFlip_HD.png"),
	Generic_IconGem_HD        = new CatalogElement(true, "Generic_IconGem"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconGem_HD.png"),
	Generic_IconHeart_HD        = new CatalogElement(true, "Generic_IconHeart"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconHeart_HD.png"),
	Generic_IconHeartCarved_HD        = new CatalogElement(true, "Generic_IconHeartCarved"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconHeartCarved_HD.png"),
	Generic_IconHelpSupport_HD        = new CatalogElement(true, "Generic_IconHelpSupport"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconHelpSupport_HD.png"),
	Generic_IconInstagram_HD        = new CatalogElement(true, "Generic_IconInstagram"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconInstagram_HD.png"),
	Generic_IconKey_HD        = new CatalogElement(true, "Generic_IconKey"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconKey_HD.png"),
	Generic_IconLayerDown_HD        = new CatalogElement(true, "Generic_IconLayerDown"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconLayerDown_HD.png"),
	Generic_IconLayerUp_HD        = new CatalogElement(true, "Generic_IconLayerUp"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconLayerUp_HD.png"),
	Generic_IconLocked_HD        = new CatalogElement(true, "Generic_IconLocked"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconLocked_HD.png"),
	Generic_IconJalnodor_HD        = new CatalogElement(true, "Generic_IconJalnodor"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconJalnodor_HD.png"),
	Generic_IconMore_HD        = new CatalogElement(true, "Generic_IconMore"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconMore_HD.png"),
	Generic_IconMoreActivated_HD        = new CatalogElement(true, "Generic_IconMoreActivated"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconMoreActivated_HD.png"),
	Generic_IconMusicOff_HD        = new CatalogElement(true, "Generic_IconMusicOff"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconMusicOff_HD.png"),
	Generic_IconMusicOn_HD        = new CatalogElement(true, "Generic_IconMusicOn"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconMusicOn_HD.png"),
	Generic_IconNodeBase_HD        = new CatalogElement(true, "Generic_IconNodeBase"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeBase_HD.png"),
	Generic_IconNodeBaseGlow_HD        = new CatalogElement(true, "Generic_IconNodeBaseGlow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeBaseGlow_HD.png"),
	Generic_IconNodeDeco_HD        = new CatalogElement(true, "Generic_IconNodeDeco"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeDeco_HD.png"),
	Generic_IconNodeDecoGlow_HD        = new CatalogElement(true, "Generic_IconNodeDecoGlow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeDecoGlow_HD.png"),
	Generic_IconNodeFlower_HD        = new CatalogElement(true, "Generic_IconNodeFlower"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeFlower_HD.png"),
	Generic_IconNodeFlowerCapacity_HD        = new CatalogElement(true, "Generic_IconNodeFlowerCapacity"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeFlowerCapacity_HD.png"),
	Generic_IconNodeFlowerGlow_HD        = new CatalogElement(true, "Generic_IconNodeFlowerGlow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconNodeFlowerGlow_HD.png"),
	Generic_IconPenny_HD        = new CatalogElement(true, "Generic_IconPenny"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconPenny_HD.png"),
	Generic_IconPrestige_HD        = new CatalogElement(true, "Generic_IconPrestige"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconPrestige_HD.png"),
	Generic_IconPrivacy_HD        = new CatalogElement(true, "Generic_IconPrivacy"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconPrivacy_HD.png"),
	Generic_IconRate_HD        = new CatalogElement(true, "Generic_IconRate"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconRate_HD.png"),
	Generic_IconRotate_HD        = new CatalogElement(true, "Generic_IconRotate"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconRotate_HD.png"),
	Generic_IconSettings_HD        = new CatalogElement(true, "Generic_IconSettings"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSettings_HD.png"),
	Generic_IconShareAndroid_HD        = new CatalogElement(true, "Generic_IconShareAndroid"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconShareAndroid_HD.png"),
	Generic_IconShareIOS_HD        = new CatalogElement(true, "Generic_IconShareIOS"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconShareIOS_HD.png"),
	Generic_IconShop_HD        = new CatalogElement(true, "Generic_IconShop"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconShop_HD.png"),
	Generic_IconSort_HD        = new CatalogElement(true, "Generic_IconSort"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSort_HD.png"),
	Generic_IconSoundOff_HD        = new CatalogElement(true, "Generic_IconSoundOff"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSoundOff_HD.png"),
	Generic_IconSoundOn_HD        = new CatalogElement(true, "Generic_IconSoundOn"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSoundOn_HD.png"),
	Generic_IconSpeedUp_HD        = new CatalogElement(true, "Generic_IconSpeedUp"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSpeedUp_HD.png"),
	Generic_IconSpeedUpActivated_HD        = new CatalogElement(true, "Generic_IconSpeedUpActivated"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconSpeedUpActivated_HD.png"),
	Generic_IconStamp_HD        = new CatalogElement(true, "Generic_IconStamp"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconStamp_HD.png"),
	Generic_IconStore_HD        = new CatalogElement(true, "Generic_IconStore"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconStore_HD.png"),
	Generic_IconTabBase_HD        = new CatalogElement(true, "Generic_IconTabBase"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabBase_HD.png"),
	Generic_IconTabDecorations_HD        = new CatalogElement(true, "Generic_IconTabDecorations"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabDecorations_HD.png"),
	Generic_IconTabFlowers_HD        = new CatalogElement(true, "Generic_IconTabFlowers"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabFlowers_HD.png"),
	Generic_IconTabFriends_HD        = new CatalogElement(true, "Generic_IconTabFriends"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabFriends_HD.png"),
	Generic_IconTabGlobal_HD        = new CatalogElement(true, "Generic_IconTabGlobal"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabGlobal_HD.png"),
	Generic_IconTabRecipe_HD        = new CatalogElement(true, "Generic_IconTabRecipe"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabRecipe_HD.png"),
	Generic_IconTabTools_HD        = new CatalogElement(true, "Generic_IconTabTools"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabTools_HD.png"),
	Generic_IconTabVanity_HD        = new CatalogElement(true, "Generic_IconTabVanity"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTabVanity_HD.png"),
	Generic_IconTimer_HD        = new CatalogElement(true, "Generic_IconTimer"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTimer_HD.png"),
	Generic_IconTimerButton_HD        = new CatalogElement(true, "Generic_IconTimerButton"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTimerButton_HD.png"),
	Generic_IconTimerOrder_HD        = new CatalogElement(true, "Generic_IconTimerOrder"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTimerOrder_HD.png"),
	Generic_IconTrash_HD        = new CatalogElement(true, "Generic_IconTrash"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTrash_HD.png"),
	Generic_IconTwitter_HD        = new CatalogElement(true, "Generic_IconTwitter"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconTwitter_HD.png"),
	Generic_IconUndo_HD        = new CatalogElement(true, "Generic_IconUndo"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconUndo_HD.png"),
	Generic_IconUnknownFlower_HD        = new CatalogElement(true, "Generic_IconUnknownFlower"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconUnknownFlower_HD.png"),
	Generic_IconViewOff_HD        = new CatalogElement(true, "Generic_IconViewOff"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconViewOff_HD.png"),
	Generic_IconViewOn_HD        = new CatalogElement(true, "Generic_IconViewOn"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconViewOn_HD.png"),
	Generic_IconWatchAd_HD        = new CatalogElement(true, "Generic_IconWatchAd"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconWatchAd_HD.png"),
	Generic_IconX_HD        = new CatalogElement(true, "Generic_IconX"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconX_HD.png"),
	Generic_IconXP_HD        = new CatalogElement(true, "Generic_IconXP"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_IconXP_HD.png"),
	Generic_Meter_HD        = new CatalogElement(true, "Generic_Meter"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Meter_HD.png"),
	Generic_Node_HD        = new CatalogElement(true, "Generic_Node"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Node_HD.png"),
	Generic_Order_HD        = new CatalogElement(true, "Generic_Order"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Order_HD.png"),
	Generic_OrderPin_HD        = new CatalogElement(true, "Generic_OrderPin"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_OrderPin_HD.png"),
	Generic_OrderRipped_HD        = new CatalogElement(true, "Generic_OrderRipped"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_OrderRipped_HD.png"),
	Generic_Package_HD        = new CatalogElement(true, "Generic_Package"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Package_HD.png"),
	Generic_ParticleBubble_HD        = new CatalogElement(true, "Generic_ParticleBubble"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ParticleBubble_HD.png"),
	Generic_ParticleShine_HD        = new CatalogElement(true, "Generic_ParticleShine"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ParticleShine_HD.png"),
	Generic_ParticleSmoke_HD        = new CatalogElement(true, "Generic_ParticleSmoke"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ParticleSmoke_HD.png"),
	Generic_PriceTag_HD        = new CatalogElement(true, "Generic_PriceTag"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_PriceTag_HD.png"),
	Generic_ProfilePictureBackground_HD        = new CatalogElement(true, "Generic_ProfilePictureBackground"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProfilePictureBackground_HD.jpg"),
	Generic_ProfilePictureFrame_HD        = new CatalogElement(true, "Generic_ProfilePictureFrame"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProfilePictureFrame_HD.png"),
	Generic_ProfilePictureGlow_HD        = new CatalogElement(true, "Generic_ProfilePictureGlow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProfilePictureGlow_HD.png"),
	Generic_ProgressBlueFill_HD        = new CatalogElement(true, "Generic_ProgressBlueFill"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProgressBlueFill_HD.png"),
	Generic_ProgressBlueFillRotated_HD        = new CatalogElement(true, "Generic_ProgressBlueFillRotated"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProgressBlueFillRotated_HD.png"),
	Generic_ProgressYellow_HD        = new CatalogElement(true, "Generic_ProgressYellow"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_ProgressYellow_HD.jpg"),
	Generic_SaleStarTenth_HD        = new CatalogElement(true, "Generic_SaleStarTenth"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_SaleStarTenth_HD.png"),
	Generic_SignPlank_HD        = new CatalogElement(true, "Generic_SignPlank"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_SignPlank_HD.png"),
	Generic_SpeechBubble_HD        = new CatalogElement(true, "Generic_SpeechBubble"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_SpeechBubble_HD.png"),
	Generic_SpeechBubbleTip_HD        = new CatalogElement(true, "Generic_SpeechBubbleTip"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_SpeechBubbleTip_HD.png"),
	Generic_SplashTitle_HD        = new CatalogElement(true, "Generic_SplashTitle"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_SplashTitle_HD.png"),
	Generic_StarCell_HD        = new CatalogElement(true, "Generic_StarCell"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_StarCell_HD.png"),
	Generic_StarHalf_HD        = new CatalogElement(true, "Generic_StarHalf"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_StarHalf_HD.png"),
	Generic_StoreSaleSign_HD        = new CatalogElement(true, "Generic_StoreSaleSign"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_StoreSaleSign_HD.png"),
	Generic_StoreSaleSignChain_HD        = new CatalogElement(true, "Generic_StoreSaleSignChain"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_StoreSaleSignChain_HD.png"),
	Generic_Strikethrough_HD        = new CatalogElement(true, "Generic_Strikethrough"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Strikethrough_HD.png"),
	Generic_Tab_HD        = new CatalogElement(true, "Generic_Tab"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Tab_HD.png"),
	Generic_TabGrey_HD        = new CatalogElement(true, "Generic_TabGrey"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_TabGrey_HD.png"),
	Generic_TabHorizontal_HD        = new CatalogElement(true, "Generic_TabHorizontal"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_TabHorizontal_HD.png"),
	Generic_TabHorizontalPressed_HD        = new CatalogElement(true, "Generic_TabHorizontalPressed"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_TabHorizontalPressed_HD.png"),
	Generic_Triangle_HD        = new CatalogElement(true, "Generic_Triangle"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_Triangle_HD.png"),
	Generic_TutorialOverlayHighlight_HD        = new CatalogElement(true, "Generic_TutorialOverlayHighlight"               , "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/HD/Generic_TutorialOverlayHighlight_HD.png");
	
	/// <summary>
	/// SD variants, built in exactly the same order and with the same names as the HD block, and
	/// with paths that differ only in the folder and the suffix, such as
	/// .../Generic/SD/Generic_Badge_SD.png. The same three images use .jpg. Because m_Catalogs
	/// lists the blocks one after another, these fields take indexes 157 to 313 there, each sitting
	/// 157 places after its HD twin.
	/// </summary>
	public static CatalogElement 
	Generic_1x1_SD        = new CatalogElement(true, "Generic_1x1"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_1x1_SD.jpg"),
	Generic_ArrowDrag_SD        = new CatalogElement(true, "Generic_ArrowDrag"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ArrowDrag_SD.png"),
	Generic_ArrowEdit_SD        = new CatalogElement(true, "Generic_ArrowEdit"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ArrowEdit_SD.png"),
	Generic_ArrowPoint_SD        = new CatalogElement(true, "Generic_ArrowPoint"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ArrowPoint_SD.png"),
	Generic_Badge_SD        = new CatalogElement(true, "Generic_Badge"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Badge_SD.png"),
	Generic_BoundingFrame_SD        = new CatalogElement(true, "Generic_BoundingFrame"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_BoundingFrame_SD.png"),
	Generic_Btn_SD        = new CatalogElement(true, "Generic_Btn"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Btn_SD.png"),
	Generic_BtnCircle_SD        = new CatalogElement(true, "Generic_BtnCircle"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_BtnCircle_SD.png"),
	Generic_BtnCircleBG_SD        = new CatalogElement(true, "Generic_BtnCircleBG"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_BtnCircleBG_SD.png"),
	Generic_BtnFrame_SD        = new CatalogElement(true, "Generic_BtnFrame"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_BtnFrame_SD.png"),
	Generic_Cell_SD        = new CatalogElement(true, "Generic_Cell"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Cell_SD.png"),
	Generic_CellBG_SD        = new CatalogElement(true, "Generic_CellBG"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CellBG_SD.png"),
	Generic_CellNormal_SD        = new CatalogElement(true, "Generic_CellNormal"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CellNormal_SD.png"),
	Generic_CellSpecial_SD        = new CatalogElement(true, "Generic_CellSpecial"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CellSpecial_SD.png"),
	Generic_CellSpecialGlow_SD        = new CatalogElement(true, "Generic_CellSpecialGlow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CellSpecialGlow_SD.png"),
	Generic_Chain_SD        = new CatalogElement(true, "Generic_Chain"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Chain_SD.png"),
	Generic_ChampionshipBanner_SD        = new CatalogElement(true, "Generic_ChampionshipBanner"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ChampionshipBanner_SD.png"),
	Generic_Circle_SD        = new CatalogElement(true, "Generic_Circle"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Circle_SD.png"),
	Generic_CircleStroke_SD        = new CatalogElement(true, "Generic_CircleStroke"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CircleStroke_SD.png"),
	Generic_CultivationStorageBig_SD        = new CatalogElement(true, "Generic_CultivationStorageBig"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CultivationStorageBig_SD.png"),
	Generic_CultivationStorageSmall_SD        = new CatalogElement(true, "Generic_CultivationStorageSmall"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CultivationStorageSmall_SD.png"),
	Generic_CurlicueProgressBottom_SD        = new CatalogElement(true, "Generic_CurlicueProgressBottom"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueProgressBottom_SD.png"),
	Generic_CurlicueProgressTop_SD        = new CatalogElement(true, "Generic_CurlicueProgressTop"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueProgressTop_SD.png"),
	Generic_CurlicueSettings_SD        = new CatalogElement(true, "Generic_CurlicueSettings"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueSettings_SD.png"),
	Generic_CurlicueShop_SD        = new CatalogElement(true, "Generic_CurlicueShop"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueShop_SD.png"),
	Generic_CurlicueSign_SD        = new CatalogElement(true, "Generic_CurlicueSign"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueSign_SD.png"),
	Generic_CurlicueStore_SD        = new CatalogElement(true, "Generic_CurlicueStore"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_CurlicueStore_SD.png"),
	Generic_Edit_SD        = new CatalogElement(true, "Generic_Edit"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Edit_SD.png"),
	Generic_EditPoint_SD        = new CatalogElement(true, "Generic_EditPoint"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_EditPoint_SD.png"),
	Generic_FlowerShop_SD        = new CatalogElement(true, "Generic_FlowerShop"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_FlowerShop_SD.png"),
	Generic_Frame_SD        = new CatalogElement(true, "Generic_Frame"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Frame_SD.png"),
	Generic_Glow_SD        = new CatalogElement(true, "Generic_Glow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Glow_SD.png"),
	Generic_GlowHalo_SD        = new CatalogElement(true, "Generic_GlowHalo"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GlowHalo_SD.png"),
	Generic_GlowSmall_SD        = new CatalogElement(true, "Generic_GlowSmall"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GlowSmall_SD.png"),
	Generic_GnolanTokenLily_SD        = new CatalogElement(true, "Generic_GnolanTokenLily"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GnolanTokenLily_SD.png"),
	Generic_GnolanTokenRose_SD        = new CatalogElement(true, "Generic_GnolanTokenRose"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GnolanTokenRose_SD.png"),
	Generic_GnolanTokenTulip_SD        = new CatalogElement(true, "Generic_GnolanTokenTulip"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GnolanTokenTulip_SD.png"),
	Generic_GnomeBody_SD        = new CatalogElement(true, "Generic_GnomeBody"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GnomeBody_SD.png"),
	Generic_GnomeHead_SD        = new CatalogElement(true, "Generic_GnomeHead"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_GnomeHead_SD.png"),
	Generic_Greenhouse_SD        = new CatalogElement(true, "Generic_Greenhouse"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Greenhouse_SD.png"),
	Generic_Header_SD        = new CatalogElement(true, "Generic_Header"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Header_SD.png"),
	Generic_HeaderBG_SD        = new CatalogElement(true, "Generic_HeaderBG"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_HeaderBG_SD.png"),
	Generic_HeaderStore_SD        = new CatalogElement(true, "Generic_HeaderStore"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_HeaderStore_SD.png"),
	Generic_HeaderTab_SD        = new CatalogElement(true, "Generic_HeaderTab"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_HeaderTab_SD.png"),
	Generic_IconAdvancedSettings_SD        = new CatalogElement(true, "Generic_IconAdvancedSettings"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconAdvancedSettings_SD.png"),
	Generic_IconArrangementBouquet_SD        = new CatalogElement(true, "Generic_IconArrangementBouquet"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementBouquet_SD.png"),
	Generic_IconArrangementCascade_SD        = new CatalogElement(true, "Generic_IconArrangementCascade"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementCascade_SD.png"),
	Generic_IconArrangementCrescent_SD        = new CatalogElement(true, "Generic_IconArrangementCrescent"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementCrescent_SD.png"),
	Generic_IconArrangementFan_SD        = new CatalogElement(true, "Generic_IconArrangementFan"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementFan_SD.png"),
	Generic_IconArrangementHeart_SD        = new CatalogElement(true, "Generic_IconArrangementHeart"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementHeart_SD.png"),
	Generic_IconArrangementHogarth_SD        = new CatalogElement(true, "Generic_IconArrangementHogarth"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementHogarth_SD.png"),
	Generic_IconArrangementHorizontal_SD        = new CatalogElement(true, "Generic_IconArrangementHorizontal"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementHorizontal_SD.png"),
	Generic_IconArrangementOval_SD        = new CatalogElement(true, "Generic_IconArrangementOval"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementOval_SD.png"),
	Generic_IconArrangementPosy_SD        = new CatalogElement(true, "Generic_IconArrangementPosy"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementPosy_SD.png"),
	Generic_IconArrangementRound_SD        = new CatalogElement(true, "Generic_IconArrangementRound"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementRound_SD.png"),
	Generic_IconArrangementTriangular_SD        = new CatalogElement(true, "Generic_IconArrangementTriangular"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementTriangular_SD.png"),
	Generic_IconArrangementVertical_SD        = new CatalogElement(true, "Generic_IconArrangementVertical"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrangementVertical_SD.png"),
	Generic_IconArrowUp_SD        = new CatalogElement(true, "Generic_IconArrowUp"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconArrowUp_SD.png"),
	Generic_IconCamera_SD        = new CatalogElement(true, "Generic_IconCamera"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconCamera_SD.png"),
	Generic_IconCoin_SD        = new CatalogElement(true, "Generic_IconCoin"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconCoin_SD.png"),
	Generic_IconConfirm_SD        = new CatalogElement(true, "Generic_IconConfirm"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconConfirm_SD.png"),
	Generic_IconConnectHub_SD        = new CatalogElement(true, "Generic_IconConnectHub"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconConnectHub_SD.png"),
	Generic_IconEdit_SD        = new CatalogElement(true, "Generic_IconEdit"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconEdit_SD.png"),
	Generic_IconExit_SD        = new CatalogElement(true, "Generic_IconExit"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconExit_SD.png"),
	Generic_IconFastForward_SD        = new CatalogElement(true, "Generic_IconFastForward"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconFastForward_SD.png"),
	Generic_IconFB_SD        = new CatalogElement(true, "Generic_IconFB"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconFB_SD.png"),
	Generic_IconFBLarge_SD        = new CatalogElement(true, "Generic_IconFBLarge"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconFBLarge_SD.png"),
	Generic_IconFlip_SD        = new CatalogElement(true, "Generic_IconFlip"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconFlip_SD.png"),
	Generic_IconGem_SD        = new CatalogElement(true, "Generic_IconGem"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconGem_SD.png"),
	Generic_IconHeart_SD        = new CatalogElement(true, "Generic_IconHeart"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconHeart_SD.png"),
	Generic_IconHeartCarved_SD        = new CatalogElement(true, "Generic_IconHeartCarved"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconHeartCarved_SD.png"),
	Generic_IconHelpSupport_SD        = new CatalogElement(true, "Generic_IconHelpSupport"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconHelpSupport_SD.png"),
	Generic_IconInstagram_SD        = new CatalogElement(true, "Generic_IconInstagram"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconInstagram_SD.png"),
	Generic_IconKey_SD        = new CatalogElement(true, "Generic_IconKey"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconKey_SD.png"),
	Generic_IconLayerDown_SD        = new CatalogElement(true, "Generic_IconLayerDown"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconLayerDown_SD.png"),
	Generic_IconLayerUp_SD        = new CatalogElement(true, "Generic_IconLayerUp"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconLayerUp_SD.png"),
	Generic_IconLocked_SD        = new CatalogElement(true, "Generic_IconLocked"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconLocked_SD.png"),
	Generic_IconJalnodor_SD        = new CatalogElement(true, "Generic_IconJalnodor"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconJalnodor_SD.png"),
	Generic_IconMore_SD        = new CatalogElement(true, "Generic_IconMore"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconMore_SD.png"),
	Generic_IconMoreActivated_SD        = new CatalogElement(true, "Generic_IconMoreActivated"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconMoreActivated_SD.png"),
	Generic_IconMusicOff_SD        = new CatalogElement(true, "Generic_IconMusicOff"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconMusicOff_SD.png"),
	Generic_IconMusicOn_SD        = new CatalogElement(true, "Generic_IconMusicOn"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconMusicOn_SD.png"),
	Generic_IconNodeBase_SD        = new CatalogElement(true, "Generic_IconNodeBase"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeBase_SD.png"),
	Generic_IconNodeBaseGlow_SD        = new CatalogElement(true, "Generic_IconNodeBaseGlow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeBaseGlow_SD.png"),
	Generic_IconNodeDeco_SD        = new CatalogElement(true, "Generic_IconNodeDeco"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeDeco_SD.png"),
	Generic_IconNodeDecoGlow_SD        = new CatalogElement(true, "Generic_IconNodeDecoGlow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeDecoGlow_SD.png"),
	Generic_IconNodeFlower_SD        = new CatalogElement(true, "Generic_IconNodeFlower"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeFlower_SD.png"),
	Generic_IconNodeFlowerCapacity_SD        = new CatalogElement(true, "Generic_IconNodeFlowerCapacity"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeFlowerCapacity_SD.png"),
	Generic_IconNodeFlowerGlow_SD        = new CatalogElement(true, "Generic_IconNodeFlowerGlow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconNodeFlowerGlow_SD.png"),
	Generic_IconPenny_SD        = new CatalogElement(true, "Generic_IconPenny"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconPenny_SD.png"),
	Generic_IconPrestige_SD        = new CatalogElement(true, "Generic_IconPrestige"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconPrestige_SD.png"),
	Generic_IconPrivacy_SD        = new CatalogElement(true, "Generic_IconPrivacy"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconPrivacy_SD.png"),
	Generic_IconRate_SD        = new CatalogElement(true, "Generic_IconRate"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconRate_SD.png"),
	Generic_IconRotate_SD        = new CatalogElement(true, "Generic_IconRotate"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconRotate_SD.png"),
	Generic_IconSettings_SD        = new CatalogElement(true, "Generic_IconSettings"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSettings_SD.png"),
	Generic_IconShareAndroid_SD        = new CatalogElement(true, "Generic_IconShareAndroid"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconShareAndroid_SD.png"),
	Generic_IconShareIOS_SD        = new CatalogElement(true, "Generic_IconShareIOS"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconShareIOS_SD.png"),
	Generic_IconShop_SD        = new CatalogElement(true, "Generic_IconShop"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconShop_SD.png"),
	Generic_IconSort_SD        = new CatalogElement(true, "Generic_IconSort"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSort_SD.png"),
	Generic_IconSoundOff_SD        = new CatalogElement(true, "Generic_IconSoundOff"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSoundOff_SD.png"),
	Generic_IconSoundOn_SD        = new CatalogElement(true, "Generic_IconSoundOn"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSoundOn_SD.png"),
	Generic_IconSpeedUp_SD        = new CatalogElement(true, "Generic_IconSpeedUp"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSpeedUp_SD.png"),
	Generic_IconSpeedUpActivated_SD        = new CatalogElement(true, "Generic_IconSpeedUpActivated"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconSpeedUpActivated_SD.png"),
	Generic_IconStamp_SD        = new CatalogElement(true, "Generic_IconStamp"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconStamp_SD.png"),
	Generic_IconStore_SD        = new CatalogElement(true, "Generic_IconStore"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconStore_SD.png"),
	Generic_IconTabBase_SD        = new CatalogElement(true, "Generic_IconTabBase"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabBase_SD.png"),
	Generic_IconTabDecorations_SD        = new CatalogElement(true, "Generic_IconTabDecorations"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabDecorations_SD.png"),
	Generic_IconTabFlowers_SD        = new CatalogElement(true, "Generic_IconTabFlowers"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabFlowers_SD.png"),
	Generic_IconTabFriends_SD        = new CatalogElement(true, "Generic_IconTabFriends"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabFriends_SD.png"),
	Generic_IconTabGlobal_SD        = new CatalogElement(true, "Generic_IconTabGlobal"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabGlobal_SD.png"),
	Generic_IconTabRecipe_SD        = new CatalogElement(true, "Generic_IconTabRecipe"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabRecipe_SD.png"),
	Generic_IconTabTools_SD        = new CatalogElement(true, "Generic_IconTabTools"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabTools_SD.png"),
	Generic_IconTabVanity_SD        = new CatalogElement(true, "Generic_IconTabVanity"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTabVanity_SD.png"),
	Generic_IconTimer_SD        = new CatalogElement(true, "Generic_IconTimer"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTimer_SD.png"),
	Generic_IconTimerButton_SD        = new CatalogElement(true, "Generic_IconTimerButton"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTimerButton_SD.png"),
	Generic_IconTimerOrder_SD        = new CatalogElement(true, "Generic_IconTimerOrder"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTimerOrder_SD.png"),
	Generic_IconTrash_SD        = new CatalogElement(true, "Generic_IconTrash"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTrash_SD.png"),
	Generic_IconTwitter_SD        = new CatalogElement(true, "Generic_IconTwitter"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconTwitter_SD.png"),
	Generic_IconUndo_SD        = new CatalogElement(true, "Generic_IconUndo"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconUndo_SD.png"),
	Generic_IconUnknownFlower_SD        = new CatalogElement(true, "Generic_IconUnknownFlower"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconUnknownFlower_SD.png"),
	Generic_IconViewOff_SD        = new CatalogElement(true, "Generic_IconViewOff"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconViewOff_SD.png"),
	Generic_IconViewOn_SD        = new CatalogElement(true, "Generic_IconViewOn"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconViewOn_SD.png"),
	Generic_IconWatchAd_SD        = new CatalogElement(true, "Generic_IconWatchAd"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconWatchAd_SD.png"),
	Generic_IconX_SD        = new CatalogElement(true, "Generic_IconX"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconX_SD.png"),
	Generic_IconXP_SD        = new CatalogElement(true, "Generic_IconXP"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_IconXP_SD.png"),
	Generic_Meter_SD        = new CatalogElement(true, "Generic_Meter"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Meter_SD.png"),
	Generic_Node_SD        = new CatalogElement(true, "Generic_Node"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Node_SD.png"),
	Generic_Order_SD        = new CatalogElement(true, "Generic_Order"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Order_SD.png"),
	Generic_OrderPin_SD        = new CatalogElement(true, "Generic_OrderPin"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_OrderPin_SD.png"),
	Generic_OrderRipped_SD        = new CatalogElement(true, "Generic_OrderRipped"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_OrderRipped_SD.png"),
	Generic_Package_SD        = new CatalogElement(true, "Generic_Package"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Package_SD.png"),
	Generic_ParticleBubble_SD        = new CatalogElement(true, "Generic_ParticleBubble"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ParticleBubble_SD.png"),
	Generic_ParticleShine_SD        = new CatalogElement(true, "Generic_ParticleShine"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ParticleShine_SD.png"),
	Generic_ParticleSmoke_SD        = new CatalogElement(true, "Generic_ParticleSmoke"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ParticleSmoke_SD.png"),
	Generic_PriceTag_SD        = new CatalogElement(true, "Generic_PriceTag"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_PriceTag_SD.png"),
	Generic_ProfilePictureBackground_SD        = new CatalogElement(true, "Generic_ProfilePictureBackground"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProfilePictureBackground_SD.jpg"),
	Generic_ProfilePictureFrame_SD        = new CatalogElement(true, "Generic_ProfilePictureFrame"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProfilePictureFrame_SD.png"),
	Generic_ProfilePictureGlow_SD        = new CatalogElement(true, "Generic_ProfilePictureGlow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProfilePictureGlow_SD.png"),
	Generic_ProgressBlueFill_SD        = new CatalogElement(true, "Generic_ProgressBlueFill"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProgressBlueFill_SD.png"),
	Generic_ProgressBlueFillRotated_SD        = new CatalogElement(true, "Generic_ProgressBlueFillRotated"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProgressBlueFillRotated_SD.png"),
	Generic_ProgressYellow_SD        = new CatalogElement(true, "Generic_ProgressYellow"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_ProgressYellow_SD.jpg"),
	Generic_SaleStarTenth_SD        = new CatalogElement(true, "Generic_SaleStarTenth"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_SaleStarTenth_SD.png"),
	Generic_SignPlank_SD        = new CatalogElement(true, "Generic_SignPlank"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_SignPlank_SD.png"),
	Generic_SpeechBubble_SD        = new CatalogElement(true, "Generic_SpeechBubble"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_SpeechBubble_SD.png"),
	Generic_SpeechBubbleTip_SD        = new CatalogElement(true, "Generic_SpeechBubbleTip"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_SpeechBubbleTip_SD.png"),
	Generic_SplashTitle_SD        = new CatalogElement(true, "Generic_SplashTitle"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_SplashTitle_SD.png"),
	Generic_StarCell_SD        = new CatalogElement(true, "Generic_StarCell"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_StarCell_SD.png"),
	Generic_StarHalf_SD        = new CatalogElement(true, "Generic_StarHalf"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_StarHalf_SD.png"),
	Generic_StoreSaleSign_SD        = new CatalogElement(true, "Generic_StoreSaleSign"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_StoreSaleSign_SD.png"),
	Generic_StoreSaleSignChain_SD        = new CatalogElement(true, "Generic_StoreSaleSignChain"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_StoreSaleSignChain_SD.png"),
	Generic_Strikethrough_SD        = new CatalogElement(true, "Generic_Strikethrough"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Strikethrough_SD.png"),
	Generic_Tab_SD        = new CatalogElement(true, "Generic_Tab"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Tab_SD.png"),
	Generic_TabGrey_SD        = new CatalogElement(true, "Generic_TabGrey"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_TabGrey_SD.png"),
	Generic_TabHorizontal_SD        = new CatalogElement(true, "Generic_TabHorizontal"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_TabHorizontal_SD.png"),
	Generic_TabHorizontalPressed_SD        = new CatalogElement(true, "Generic_TabHorizontalPressed"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_TabHorizontalPressed_SD.png"),
	Generic_Triangle_SD        = new CatalogElement(true, "Generic_Triangle"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_Triangle_SD.png"),
	Generic_TutorialOverlayHighlight_SD        = new CatalogElement(true, "Generic_TutorialOverlayHighlight"               , "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/SD/Generic_TutorialOverlayHighlight_SD.png");
	
	/// <summary>
	/// UD variants, again in the same order and under the same names, with paths under the UD
	/// folder ending in _UD plus the extension. They fill indexes 314 to 470 of m_Catalogs. All
	/// three blocks must be declared above m_Catalogs: C# runs static field initializers in text
	/// order, so any element declared below the array would still be null when the array is filled.
	/// </summary>
	public static CatalogElement 
	Generic_1x1_UD        = new CatalogElement(true, "Generic_1x1"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_1x1_UD.jpg"),
	Generic_ArrowDrag_UD        = new CatalogElement(true, "Generic_ArrowDrag"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ArrowDrag_UD.png"),
	Generic_ArrowEdit_UD        = new CatalogElement(true, "Generic_ArrowEdit"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ArrowEdit_UD.png"),
	Generic_ArrowPoint_UD        = new CatalogElement(true, "Generic_ArrowPoint"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ArrowPoint_UD.png"),
	Generic_Badge_UD        = new CatalogElement(true, "Generic_Badge"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Badge_UD.png"),
	Generic_BoundingFrame_UD        = new CatalogElement(true, "Generic_BoundingFrame"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_BoundingFrame_UD.png"),
	Generic_Btn_UD        = new CatalogElement(true, "Generic_Btn"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Btn_UD.png"),
	Generic_BtnCircle_UD        = new CatalogElement(true, "Generic_BtnCircle"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_BtnCircle_UD.png"),
	Generic_BtnCircleBG_UD        = new CatalogElement(true, "Generic_BtnCircleBG"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_BtnCircleBG_UD.png"),
	Generic_BtnFrame_UD        = new CatalogElement(true, "Generic_BtnFrame"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_BtnFrame_UD.png"),
	Generic_Cell_UD        = new CatalogElement(true, "Generic_Cell"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Cell_UD.png"),
	Generic_CellBG_UD        = new CatalogElement(true, "Generic_CellBG"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CellBG_UD.png"),
	Generic_CellNormal_UD        = new CatalogElement(true, "Generic_CellNormal"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CellNormal_UD.png"),
	Generic_CellSpecial_UD        = new CatalogElement(true, "Generic_CellSpecial"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CellSpecial_UD.png"),
	Generic_CellSpecialGlow_UD        = new CatalogElement(true, "Generic_CellSpecialGlow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CellSpecialGlow_UD.png"),
	Generic_Chain_UD        = new CatalogElement(true, "Generic_Chain"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Chain_UD.png"),
	Generic_ChampionshipBanner_UD        = new CatalogElement(true, "Generic_ChampionshipBanner"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ChampionshipBanner_UD.png"),
	Generic_Circle_UD        = new CatalogElement(true, "Generic_Circle"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Circle_UD.png"),
	Generic_CircleStroke_UD        = new CatalogElement(true, "Generic_CircleStroke"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CircleStroke_UD.png"),
	Generic_CultivationStorageBig_UD        = new CatalogElement(true, "Generic_CultivationStorageBig"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CultivationStorageBig_UD.png"),
	Generic_CultivationStorageSmall_UD        = new CatalogElement(true, "Generic_CultivationStorageSmall"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CultivationStorageSmall_UD.png"),
	Generic_CurlicueProgressBottom_UD        = new CatalogElement(true, "Generic_CurlicueProgressBottom"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueProgressBottom_UD.png"),
	Generic_CurlicueProgressTop_UD        = new CatalogElement(true, "Generic_CurlicueProgressTop"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueProgressTop_UD.png"),
	Generic_CurlicueSettings_UD        = new CatalogElement(true, "Generic_CurlicueSettings"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueSettings_UD.png"),
	Generic_CurlicueShop_UD        = new CatalogElement(true, "Generic_CurlicueShop"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueShop_UD.png"),
	Generic_CurlicueSign_UD        = new CatalogElement(true, "Generic_CurlicueSign"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueSign_UD.png"),
	Generic_CurlicueStore_UD        = new CatalogElement(true, "Generic_CurlicueStore"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_CurlicueStore_UD.png"),
	Generic_Edit_UD        = new CatalogElement(true, "Generic_Edit"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Edit_UD.png"),
	Generic_EditPoint_UD        = new CatalogElement(true, "Generic_EditPoint"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_EditPoint_UD.png"),
	Generic_FlowerShop_UD        = new CatalogElement(true, "Generic_FlowerShop"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_FlowerShop_UD.png"),
	Generic_Frame_UD        = new CatalogElement(true, "Generic_Frame"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Frame_UD.png"),
	Generic_Glow_UD        = new CatalogElement(true, "Generic_Glow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Glow_UD.png"),
	Generic_GlowHalo_UD        = new CatalogElement(true, "Generic_GlowHalo"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GlowHalo_UD.png"),
	Generic_GlowSmall_UD        = new CatalogElement(true, "Generic_GlowSmall"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GlowSmall_UD.png"),
	Generic_GnolanTokenLily_UD        = new CatalogElement(true, "Generic_GnolanTokenLily"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GnolanTokenLily_UD.png"),
	Generic_GnolanTokenRose_UD        = new CatalogElement(true, "Generic_GnolanTokenRose"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GnolanTokenRose_UD.png"),
	Generic_GnolanTokenTulip_UD        = new CatalogElement(true, "Generic_GnolanTokenTulip"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GnolanTokenTulip_UD.png"),
	Generic_GnomeBody_UD        = new CatalogElement(true, "Generic_GnomeBody"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GnomeBody_UD.png"),
	Generic_GnomeHead_UD        = new CatalogElement(true, "Generic_GnomeHead"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_GnomeHead_UD.png"),
	Generic_Greenhouse_UD        = new CatalogElement(true, "Generic_Greenhouse"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Greenhouse_UD.png"),
	Generic_Header_UD        = new CatalogElement(true, "Generic_Header"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Header_UD.png"),
	Generic_HeaderBG_UD        = new CatalogElement(true, "Generic_HeaderBG"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_HeaderBG_UD.png"),
	Generic_HeaderStore_UD        = new CatalogElement(true, "Generic_HeaderStore"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_HeaderStore_UD.png"),
	Generic_HeaderTab_UD        = new CatalogElement(true, "Generic_HeaderTab"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_HeaderTab_UD.png"),
	Generic_IconAdvancedSettings_UD        = new CatalogElement(true, "Generic_IconAdvancedSettings"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconAdvancedSettings_UD.png"),
	Generic_IconArrangementBouquet_UD        = new CatalogElement(true, "Generic_IconArrangementBouquet"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementBouquet_UD.png"),
	Generic_IconArrangementCascade_UD        = new CatalogElement(true, "Generic_IconArrangementCascade"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementCascade_UD.png"),
	Generic_IconArrangementCrescent_UD        = new CatalogElement(true, "Generic_IconArrangementCrescent"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementCrescent_UD.png"),
	Generic_IconArrangementFan_UD        = new CatalogElement(true, "Generic_IconArrangementFan"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementFan_UD.png"),
	Generic_IconArrangementHeart_UD        = new CatalogElement(true, "Generic_IconArrangementHeart"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementHeart_UD.png"),
	Generic_IconArrangementHogarth_UD        = new CatalogElement(true, "Generic_IconArrangementHogarth"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementHogarth_UD.png"),
	Generic_IconArrangementHorizontal_UD        = new CatalogElement(true, "Generic_IconArrangementHorizontal"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementHorizontal_UD.png"),
	Generic_IconArrangementOval_UD        = new CatalogElement(true, "Generic_IconArrangementOval"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementOval_UD.png"),
	Generic_IconArrangementPosy_UD        = new CatalogElement(true, "Generic_IconArrangementPosy"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementPosy_UD.png"),
	Generic_IconArrangementRound_UD        = new CatalogElement(true, "Generic_IconArrangementRound"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementRound_UD.png"),
	Generic_IconArrangementTriangular_UD        = new CatalogElement(true, "Generic_IconArrangementTriangular"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementTriangular_UD.png"),
	Generic_IconArrangementVertical_UD        = new CatalogElement(true, "Generic_IconArrangementVertical"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrangementVertical_UD.png"),
	Generic_IconArrowUp_UD        = new CatalogElement(true, "Generic_IconArrowUp"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconArrowUp_UD.png"),
	Generic_IconCamera_UD        = new CatalogElement(true, "Generic_IconCamera"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconCamera_UD.png"),
	Generic_IconCoin_UD        = new CatalogElement(true, "Generic_IconCoin"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconCoin_UD.png"),
	Generic_IconConfirm_UD        = new CatalogElement(true, "Generic_IconConfirm"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconConfirm_UD.png"),
	Generic_IconConnectHub_UD        = new CatalogElement(true, "Generic_IconConnectHub"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconConnectHub_UD.png"),
	Generic_IconEdit_UD        = new CatalogElement(true, "Generic_IconEdit"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconEdit_UD.png"),
	Generic_IconExit_UD        = new CatalogElement(true, "Generic_IconExit"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconExit_UD.png"),
	Generic_IconFastForward_UD        = new CatalogElement(true, "Generic_IconFastForward"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconFastForward_UD.png"),
	Generic_IconFB_UD        = new CatalogElement(true, "Generic_IconFB"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconFB_UD.png"),
	Generic_IconFBLarge_UD        = new CatalogElement(true, "Generic_IconFBLarge"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconFBLarge_UD.png"),
	Generic_IconFlip_UD        = new CatalogElement(true, "Generic_IconFlip"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconFlip_UD.png"),
	Generic_IconGem_UD        = new CatalogElement(true, "Generic_IconGem"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconGem_UD.png"),
	Generic_IconHeart_UD        = new CatalogElement(true, "Generic_IconHeart"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconHeart_UD.png"),
	Generic_IconHeartCarved_UD        = new CatalogElement(true, "Generic_IconHeartCarved"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconHeartCarved_UD.png"),
	Generic_IconHelpSupport_UD        = new CatalogElement(true, "Generic_IconHelpSupport"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconHelpSupport_UD.png"),
	Generic_IconInstagram_UD        = new CatalogElement(true, "Generic_IconInstagram"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconInstagram_UD.png"),
	Generic_IconKey_UD        = new CatalogElement(true, "Generic_IconKey"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconKey_UD.png"),
	Generic_IconLayerDown_UD        = new CatalogElement(true, "Generic_IconLayerDown"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconLayerDown_UD.png"),
	Generic_IconLayerUp_UD        = new CatalogElement(true, "Generic_IconLayerUp"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconLayerUp_UD.png"),
	Generic_IconLocked_UD        = new CatalogElement(true, "Generic_IconLocked"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconLocked_UD.png"),
	Generic_IconJalnodor_UD        = new CatalogElement(true, "Generic_IconJalnodor"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconJalnodor_UD.png"),
	Generic_IconMore_UD        = new CatalogElement(true, "Generic_IconMore"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconMore_UD.png"),
	Generic_IconMoreActivated_UD        = new CatalogElement(true, "Generic_IconMoreActivated"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconMoreActivated_UD.png"),
	Generic_IconMusicOff_UD        = new CatalogElement(true, "Generic_IconMusicOff"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconMusicOff_UD.png"),
	Generic_IconMusicOn_UD        = new CatalogElement(true, "Generic_IconMusicOn"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconMusicOn_UD.png"),
	Generic_IconNodeBase_UD        = new CatalogElement(true, "Generic_IconNodeBase"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeBase_UD.png"),
	Generic_IconNodeBaseGlow_UD        = new CatalogElement(true, "Generic_IconNodeBaseGlow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeBaseGlow_UD.png"),
	Generic_IconNodeDeco_UD        = new CatalogElement(true, "Generic_IconNodeDeco"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeDeco_UD.png"),
	Generic_IconNodeDecoGlow_UD        = new CatalogElement(true, "Generic_IconNodeDecoGlow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeDecoGlow_UD.png"),
	Generic_IconNodeFlower_UD        = new CatalogElement(true, "Generic_IconNodeFlower"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeFlower_UD.png"),
	Generic_IconNodeFlowerCapacity_UD        = new CatalogElement(true, "Generic_IconNodeFlowerCapacity"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeFlowerCapacity_UD.png"),
	Generic_IconNodeFlowerGlow_UD        = new CatalogElement(true, "Generic_IconNodeFlowerGlow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconNodeFlowerGlow_UD.png"),
	Generic_IconPenny_UD        = new CatalogElement(true, "Generic_IconPenny"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconPenny_UD.png"),
	Generic_IconPrestige_UD        = new CatalogElement(true, "Generic_IconPrestige"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconPrestige_UD.png"),
	Generic_IconPrivacy_UD        = new CatalogElement(true, "Generic_IconPrivacy"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconPrivacy_UD.png"),
	Generic_IconRate_UD        = new CatalogElement(true, "Generic_IconRate"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconRate_UD.png"),
	Generic_IconRotate_UD        = new CatalogElement(true, "Generic_IconRotate"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconRotate_UD.png"),
	Generic_IconSettings_UD        = new CatalogElement(true, "Generic_IconSettings"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSettings_UD.png"),
	Generic_IconShareAndroid_UD        = new CatalogElement(true, "Generic_IconShareAndroid"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconShareAndroid_UD.png"),
	Generic_IconShareIOS_UD        = new CatalogElement(true, "Generic_IconShareIOS"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconShareIOS_UD.png"),
	Generic_IconShop_UD        = new CatalogElement(true, "Generic_IconShop"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconShop_UD.png"),
	Generic_IconSort_UD        = new CatalogElement(true, "Generic_IconSort"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSort_UD.png"),
	Generic_IconSoundOff_UD        = new CatalogElement(true, "Generic_IconSoundOff"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSoundOff_UD.png"),
	Generic_IconSoundOn_UD        = new CatalogElement(true, "Generic_IconSoundOn"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSoundOn_UD.png"),
	Generic_IconSpeedUp_UD        = new CatalogElement(true, "Generic_IconSpeedUp"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSpeedUp_UD.png"),
	Generic_IconSpeedUpActivated_UD        = new CatalogElement(true, "Generic_IconSpeedUpActivated"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconSpeedUpActivated_UD.png"),
	Generic_IconStamp_UD        = new CatalogElement(true, "Generic_IconStamp"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconStamp_UD.png"),
	Generic_IconStore_UD        = new CatalogElement(true, "Generic_IconStore"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconStore_UD.png"),
	Generic_IconTabBase_UD        = new CatalogElement(true, "Generic_IconTabBase"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabBase_UD.png"),
	Generic_IconTabDecorations_UD        = new CatalogElement(true, "Generic_IconTabDecorations"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabDecorations_UD.png"),
	Generic_IconTabFlowers_UD        = new CatalogElement(true, "Generic_IconTabFlowers"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabFlowers_UD.png"),
	Generic_IconTabFriends_UD        = new CatalogElement(true, "Generic_IconTabFriends"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabFriends_UD.png"),
	Generic_IconTabGlobal_UD        = new CatalogElement(true, "Generic_IconTabGlobal"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabGlobal_UD.png"),
	Generic_IconTabRecipe_UD        = new CatalogElement(true, "Generic_IconTabRecipe"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabRecipe_UD.png"),
	Generic_IconTabTools_UD        = new CatalogElement(true, "Generic_IconTabTools"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabTools_UD.png"),
	Generic_IconTabVanity_UD        = new CatalogElement(true, "Generic_IconTabVanity"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTabVanity_UD.png"),
	Generic_IconTimer_UD        = new CatalogElement(true, "Generic_IconTimer"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTimer_UD.png"),
	Generic_IconTimerButton_UD        = new CatalogElement(true, "Generic_IconTimerButton"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTimerButton_UD.png"),
	Generic_IconTimerOrder_UD        = new CatalogElement(true, "Generic_IconTimerOrder"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTimerOrder_UD.png"),
	Generic_IconTrash_UD        = new CatalogElement(true, "Generic_IconTrash"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTrash_UD.png"),
	Generic_IconTwitter_UD        = new CatalogElement(true, "Generic_IconTwitter"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconTwitter_UD.png"),
	Generic_IconUndo_UD        = new CatalogElement(true, "Generic_IconUndo"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconUndo_UD.png"),
	Generic_IconUnknownFlower_UD        = new CatalogElement(true, "Generic_IconUnknownFlower"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconUnknownFlower_UD.png"),
	Generic_IconViewOff_UD        = new CatalogElement(true, "Generic_IconViewOff"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconViewOff_UD.png"),
	Generic_IconViewOn_UD        = new CatalogElement(true, "Generic_IconViewOn"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconViewOn_UD.png"),
	Generic_IconWatchAd_UD        = new CatalogElement(true, "Generic_IconWatchAd"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconWatchAd_UD.png"),
	Generic_IconX_UD        = new CatalogElement(true, "Generic_IconX"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconX_UD.png"),
	Generic_IconXP_UD        = new CatalogElement(true, "Generic_IconXP"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_IconXP_UD.png"),
	Generic_Meter_UD        = new CatalogElement(true, "Generic_Meter"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Meter_UD.png"),
	Generic_Node_UD        = new CatalogElement(true, "Generic_Node"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Node_UD.png"),
	Generic_Order_UD        = new CatalogElement(true, "Generic_Order"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Order_UD.png"),
	Generic_OrderPin_UD        = new CatalogElement(true, "Generic_OrderPin"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_OrderPin_UD.png"),
	Generic_OrderRipped_UD        = new CatalogElement(true, "Generic_OrderRipped"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_OrderRipped_UD.png"),
	Generic_Package_UD        = new CatalogElement(true, "Generic_Package"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Package_UD.png"),
	Generic_ParticleBubble_UD        = new CatalogElement(true, "Generic_ParticleBubble"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ParticleBubble_UD.png"),
	Generic_ParticleShine_UD        = new CatalogElement(true, "Generic_ParticleShine"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ParticleShine_UD.png"),
	Generic_ParticleSmoke_UD        = new CatalogElement(true, "Generic_ParticleSmoke"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ParticleSmoke_UD.png"),
	Generic_PriceTag_UD        = new CatalogElement(true, "Generic_PriceTag"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_PriceTag_UD.png"),
	Generic_ProfilePictureBackground_UD        = new CatalogElement(true, "Generic_ProfilePictureBackground"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProfilePictureBackground_UD.jpg"),
	Generic_ProfilePictureFrame_UD        = new CatalogElement(true, "Generic_ProfilePictureFrame"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProfilePictureFrame_UD.png"),
	Generic_ProfilePictureGlow_UD        = new CatalogElement(true, "Generic_ProfilePictureGlow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProfilePictureGlow_UD.png"),
	Generic_ProgressBlueFill_UD        = new CatalogElement(true, "Generic_ProgressBlueFill"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProgressBlueFill_UD.png"),
	Generic_ProgressBlueFillRotated_UD        = new CatalogElement(true, "Generic_ProgressBlueFillRotated"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProgressBlueFillRotated_UD.png"),
	Generic_ProgressYellow_UD        = new CatalogElement(true, "Generic_ProgressYellow"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_ProgressYellow_UD.jpg"),
	Generic_SaleStarTenth_UD        = new CatalogElement(true, "Generic_SaleStarTenth"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_SaleStarTenth_UD.png"),
	Generic_SignPlank_UD        = new CatalogElement(true, "Generic_SignPlank"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_SignPlank_UD.png"),
	Generic_SpeechBubble_UD        = new CatalogElement(true, "Generic_SpeechBubble"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_SpeechBubble_UD.png"),
	Generic_SpeechBubbleTip_UD        = new CatalogElement(true, "Generic_SpeechBubbleTip"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_SpeechBubbleTip_UD.png"),
	Generic_SplashTitle_UD        = new CatalogElement(true, "Generic_SplashTitle"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_SplashTitle_UD.png"),
	Generic_StarCell_UD        = new CatalogElement(true, "Generic_StarCell"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_StarCell_UD.png"),
	Generic_StarHalf_UD        = new CatalogElement(true, "Generic_StarHalf"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_StarHalf_UD.png"),
	Generic_StoreSaleSign_UD        = new CatalogElement(true, "Generic_StoreSaleSign"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_StoreSaleSign_UD.png"),
	Generic_StoreSaleSignChain_UD        = new CatalogElement(true, "Generic_StoreSaleSignChain"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_StoreSaleSignChain_UD.png"),
	Generic_Strikethrough_UD        = new CatalogElement(true, "Generic_Strikethrough"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Strikethrough_UD.png"),
	Generic_Tab_UD        = new CatalogElement(true, "Generic_Tab"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Tab_UD.png"),
	Generic_TabGrey_UD        = new CatalogElement(true, "Generic_TabGrey"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_TabGrey_UD.png"),
	Generic_TabHorizontal_UD        = new CatalogElement(true, "Generic_TabHorizontal"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_TabHorizontal_UD.png"),
	Generic_TabHorizontalPressed_UD        = new CatalogElement(true, "Generic_TabHorizontalPressed"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_TabHorizontalPressed_UD.png"),
	Generic_Triangle_UD        = new CatalogElement(true, "Generic_Triangle"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_Triangle_UD.png"),
	Generic_TutorialOverlayHighlight_UD        = new CatalogElement(true, "Generic_TutorialOverlayHighlight"               , "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Generic/UD/Generic_TutorialOverlayHighlight_UD.png");
	
	/// <summary>
	/// Untagged image names, one for each image and in the same order as each block of element
	/// fields. Each value equals the second constructor argument of the image's HD, SD and UD
	/// elements, so one name identifies three elements, not one. Being const, these strings are
	/// copied into the code that uses them at compile time. To add an image, add a field to each
	/// tag block, an entry to each part of m_Catalogs in the matching place, and a constant here;
	/// otherwise the index offsets of 157 and 314 stop lining up.
	/// </summary>
	public class ResourceTypes
	{
		/// <summary>
		/// The only name here that no element is built with, so a search of catalogs by name finds
		/// no element for it.
		/// </summary>
		public const string NONE = "NONE";
		/// <summary>
		/// Position 0 in this list, so Generic_1x1_HD, Generic_1x1_SD and Generic_1x1_UD sit at
		/// m_Catalogs indexes 0, 157 and 314; unlike most images, all three point at .jpg files.
		/// </summary>
		public const string Generic_1x1               = "Generic_1x1";
		/// <summary>
		/// Shared by Generic_ArrowDrag_HD, Generic_ArrowDrag_SD and Generic_ArrowDrag_UD, which sit
		/// at m_Catalogs indexes 1, 158 and 315; all three load .png files from the HD, SD and UD
		/// folders.
		/// </summary>
		public const string Generic_ArrowDrag               = "Generic_ArrowDrag";
		/// <summary>
		/// Names the three elements Generic_ArrowEdit_HD, _SD and _UD, found at indexes 2, 159 and
		/// 316 of m_Catalogs, each pointing at a .png file whose name ends in its tag.
		/// </summary>
		public const string Generic_ArrowEdit               = "Generic_ArrowEdit";
		/// <summary>
		/// Position 3 here; its HD, SD and UD elements are at m_Catalogs indexes 3, 160 and 317,
		/// with asset paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_ArrowPoint               = "Generic_ArrowPoint";
		/// <summary>
		/// Shared by Generic_Badge_HD, Generic_Badge_SD and Generic_Badge_UD at m_Catalogs indexes
		/// 4, 161 and 318; each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_Badge               = "Generic_Badge";
		/// <summary>
		/// Names the elements Generic_BoundingFrame_HD, _SD and _UD, at indexes 5, 162 and 319 of
		/// m_Catalogs, all three .png files.
		/// </summary>
		public const string Generic_BoundingFrame               = "Generic_BoundingFrame";
		/// <summary>
		/// Position 6 in this list, so its three tag variants sit at m_Catalogs indexes 6, 163 and
		/// 320; each path ends in the tag followed by .png.
		/// </summary>
		public const string Generic_Btn               = "Generic_Btn";
		/// <summary>
		/// Shared by Generic_BtnCircle_HD, _SD and _UD at m_Catalogs indexes 7, 164 and 321, each a
		/// .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_BtnCircle               = "Generic_BtnCircle";
		/// <summary>
		/// Names Generic_BtnCircleBG_HD, _SD and _UD, found at indexes 8, 165 and 322 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_BtnCircleBG               = "Generic_BtnCircleBG";
		/// <summary>
		/// Position 9; its HD, SD and UD elements are at m_Catalogs indexes 9, 166 and 323, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_BtnFrame               = "Generic_BtnFrame";
		/// <summary>
		/// Shared by Generic_Cell_HD, Generic_Cell_SD and Generic_Cell_UD at m_Catalogs indexes 10,
		/// 167 and 324; each is a .png file.
		/// </summary>
		public const string Generic_Cell               = "Generic_Cell";
		/// <summary>
		/// Names the elements Generic_CellBG_HD, _SD and _UD, at indexes 11, 168 and 325 of
		/// m_Catalogs, each pointing at a .png file named after its tag.
		/// </summary>
		public const string Generic_CellBG               = "Generic_CellBG";
		/// <summary>
		/// Position 12 in this list, so its three tag variants sit at m_Catalogs indexes 12, 169
		/// and 326, all .png files.
		/// </summary>
		public const string Generic_CellNormal               = "Generic_CellNormal";
		/// <summary>
		/// Shared by Generic_CellSpecial_HD, _SD and _UD at m_Catalogs indexes 13, 170 and 327;
		/// each loads a .png from its tag's folder.
		/// </summary>
		public const string Generic_CellSpecial               = "Generic_CellSpecial";
		/// <summary>
		/// Names Generic_CellSpecialGlow_HD, _SD and _UD, found at indexes 14, 171 and 328 of
		/// m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_CellSpecialGlow               = "Generic_CellSpecialGlow";
		/// <summary>
		/// Position 15; its HD, SD and UD elements are at m_Catalogs indexes 15, 172 and 329, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_Chain               = "Generic_Chain";
		/// <summary>
		/// Shared by Generic_ChampionshipBanner_HD, _SD and _UD at m_Catalogs indexes 16, 173 and
		/// 330; each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_ChampionshipBanner               = "Generic_ChampionshipBanner";
		/// <summary>
		/// Names the elements Generic_Circle_HD, _SD and _UD, at indexes 17, 174 and 331 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_Circle               = "Generic_Circle";
		/// <summary>
		/// Position 18 in this list, so its three tag variants sit at m_Catalogs indexes 18, 175
		/// and 332; all load .png files.
		/// </summary>
		public const string Generic_CircleStroke               = "Generic_CircleStroke";
		/// <summary>
		/// Shared by Generic_CultivationStorageBig_HD, _SD and _UD at m_Catalogs indexes 19, 176
		/// and 333, each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_CultivationStorageBig               = "Generic_CultivationStorageBig";
		/// <summary>
		/// Names Generic_CultivationStorageSmall_HD, _SD and _UD, found at indexes 20, 177 and 334
		/// of m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_CultivationStorageSmall               = "Generic_CultivationStorageSmall";
		/// <summary>
		/// Position 21; its HD, SD and UD elements are at m_Catalogs indexes 21, 178 and 335, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_CurlicueProgressBottom               = "Generic_CurlicueProgressBottom";
		/// <summary>
		/// Shared by Generic_CurlicueProgressTop_HD, _SD and _UD at m_Catalogs indexes 22, 179 and
		/// 336; each loads a .png file.
		/// </summary>
		public const string Generic_CurlicueProgressTop               = "Generic_CurlicueProgressTop";
		/// <summary>
		/// Names the elements Generic_CurlicueSettings_HD, _SD and _UD, at indexes 23, 180 and 337
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_CurlicueSettings               = "Generic_CurlicueSettings";
		/// <summary>
		/// Position 24 in this list, so its three tag variants sit at m_Catalogs indexes 24, 181
		/// and 338, all .png files.
		/// </summary>
		public const string Generic_CurlicueShop               = "Generic_CurlicueShop";
		/// <summary>
		/// Shared by Generic_CurlicueSign_HD, _SD and _UD at m_Catalogs indexes 25, 182 and 339;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_CurlicueSign               = "Generic_CurlicueSign";
		/// <summary>
		/// Names Generic_CurlicueStore_HD, _SD and _UD, found at indexes 26, 183 and 340 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_CurlicueStore               = "Generic_CurlicueStore";
		/// <summary>
		/// Position 27; its HD, SD and UD elements are at m_Catalogs indexes 27, 184 and 341, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_Edit               = "Generic_Edit";
		/// <summary>
		/// Shared by Generic_EditPoint_HD, _SD and _UD at m_Catalogs indexes 28, 185 and 342; each
		/// is a .png file.
		/// </summary>
		public const string Generic_EditPoint               = "Generic_EditPoint";
		/// <summary>
		/// Names the elements Generic_FlowerShop_HD, _SD and _UD, at indexes 29, 186 and 343 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_FlowerShop               = "Generic_FlowerShop";
		/// <summary>
		/// Position 30 in this list, so its three tag variants sit at m_Catalogs indexes 30, 187
		/// and 344; all are .png files.
		/// </summary>
		public const string Generic_Frame               = "Generic_Frame";
		/// <summary>
		/// Shared by Generic_Glow_HD, _SD and _UD at m_Catalogs indexes 31, 188 and 345, each a
		/// .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_Glow               = "Generic_Glow";
		/// <summary>
		/// Names Generic_GlowHalo_HD, _SD and _UD, found at indexes 32, 189 and 346 of m_Catalogs;
		/// all three load .png files.
		/// </summary>
		public const string Generic_GlowHalo               = "Generic_GlowHalo";
		/// <summary>
		/// Position 33; its HD, SD and UD elements are at m_Catalogs indexes 33, 190 and 347, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_GlowSmall               = "Generic_GlowSmall";
		/// <summary>
		/// Shared by Generic_GnolanTokenLily_HD, _SD and _UD at m_Catalogs indexes 34, 191 and 348;
		/// each loads a .png file.
		/// </summary>
		public const string Generic_GnolanTokenLily               = "Generic_GnolanTokenLily";
		/// <summary>
		/// Names the elements Generic_GnolanTokenRose_HD, _SD and _UD, at indexes 35, 192 and 349
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_GnolanTokenRose               = "Generic_GnolanTokenRose";
		/// <summary>
		/// Position 36 in this list, so its three tag variants sit at m_Catalogs indexes 36, 193
		/// and 350, all .png files.
		/// </summary>
		public const string Generic_GnolanTokenTulip               = "Generic_GnolanTokenTulip";
		/// <summary>
		/// Shared by Generic_GnomeBody_HD, _SD and _UD at m_Catalogs indexes 37, 194 and 351; each
		/// is a .png under its tag's folder.
		/// </summary>
		public const string Generic_GnomeBody               = "Generic_GnomeBody";
		/// <summary>
		/// Names Generic_GnomeHead_HD, _SD and _UD, found at indexes 38, 195 and 352 of m_Catalogs;
		/// all three are .png files.
		/// </summary>
		public const string Generic_GnomeHead               = "Generic_GnomeHead";
		/// <summary>
		/// Position 39; its HD, SD and UD elements are at m_Catalogs indexes 39, 196 and 353, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_Greenhouse               = "Generic_Greenhouse";
		/// <summary>
		/// Shared by Generic_Header_HD, _SD and _UD at m_Catalogs indexes 40, 197 and 354; each is
		/// a .png file.
		/// </summary>
		public const string Generic_Header               = "Generic_Header";
		/// <summary>
		/// Names the elements Generic_HeaderBG_HD, _SD and _UD, at indexes 41, 198 and 355 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_HeaderBG               = "Generic_HeaderBG";
		/// <summary>
		/// Position 42 in this list, so its three tag variants sit at m_Catalogs indexes 42, 199
		/// and 356; all load .png files.
		/// </summary>
		public const string Generic_HeaderStore               = "Generic_HeaderStore";
		/// <summary>
		/// Shared by Generic_HeaderTab_HD, _SD and _UD at m_Catalogs indexes 43, 200 and 357, each
		/// a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_HeaderTab               = "Generic_HeaderTab";
		/// <summary>
		/// Names Generic_IconAdvancedSettings_HD, _SD and _UD, found at indexes 44, 201 and 358 of
		/// m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_IconAdvancedSettings               = "Generic_IconAdvancedSettings";
		/// <summary>
		/// Position 45; its HD, SD and UD elements are at m_Catalogs indexes 45, 202 and 359, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconArrangementBouquet               = "Generic_IconArrangementBouquet";
		/// <summary>
		/// Shared by Generic_IconArrangementCascade_HD, _SD and _UD at m_Catalogs indexes 46, 203
		/// and 360; each loads a .png file.
		/// </summary>
		public const string Generic_IconArrangementCascade               = "Generic_IconArrangementCascade";
		/// <summary>
		/// Names the elements Generic_IconArrangementCrescent_HD, _SD and _UD, at indexes 47, 204
		/// and 361 of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconArrangementCrescent               = "Generic_IconArrangementCrescent";
		/// <summary>
		/// Position 48 in this list, so its three tag variants sit at m_Catalogs indexes 48, 205
		/// and 362, all .png files.
		/// </summary>
		public const string Generic_IconArrangementFan               = "Generic_IconArrangementFan";
		/// <summary>
		/// Shared by Generic_IconArrangementHeart_HD, _SD and _UD at m_Catalogs indexes 49, 206 and
		/// 363; each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconArrangementHeart               = "Generic_IconArrangementHeart";
		/// <summary>
		/// Names Generic_IconArrangementHogarth_HD, _SD and _UD, found at indexes 50, 207 and 364
		/// of m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconArrangementHogarth               = "Generic_IconArrangementHogarth";
		/// <summary>
		/// Position 51; its HD, SD and UD elements are at m_Catalogs indexes 51, 208 and 365, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconArrangementHorizontal               = "Generic_IconArrangementHorizontal";
		/// <summary>
		/// Shared by Generic_IconArrangementOval_HD, _SD and _UD at m_Catalogs indexes 52, 209 and
		/// 366; each is a .png file.
		/// </summary>
		public const string Generic_IconArrangementOval               = "Generic_IconArrangementOval";
		/// <summary>
		/// Names the elements Generic_IconArrangementPosy_HD, _SD and _UD, at indexes 53, 210 and
		/// 367 of m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_IconArrangementPosy               = "Generic_IconArrangementPosy";
		/// <summary>
		/// Position 54 in this list, so its three tag variants sit at m_Catalogs indexes 54, 211
		/// and 368; all are .png files.
		/// </summary>
		public const string Generic_IconArrangementRound               = "Generic_IconArrangementRound";
		/// <summary>
		/// Shared by Generic_IconArrangementTriangular_HD, _SD and _UD at m_Catalogs indexes 55,
		/// 212 and 369, each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconArrangementTriangular               = "Generic_IconArrangementTriangular";
		/// <summary>
		/// Names Generic_IconArrangementVertical_HD, _SD and _UD, found at indexes 56, 213 and 370
		/// of m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconArrangementVertical               = "Generic_IconArrangementVertical";
		/// <summary>
		/// Position 57; its HD, SD and UD elements are at m_Catalogs indexes 57, 214 and 371, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconArrowUp               = "Generic_IconArrowUp";
		/// <summary>
		/// Shared by Generic_IconCamera_HD, _SD and _UD at m_Catalogs indexes 58, 215 and 372; each
		/// loads a .png file.
		/// </summary>
		public const string Generic_IconCamera               = "Generic_IconCamera";
		/// <summary>
		/// Names the elements Generic_IconCoin_HD, _SD and _UD, at indexes 59, 216 and 373 of
		/// m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconCoin               = "Generic_IconCoin";
		/// <summary>
		/// Position 60 in this list, so its three tag variants sit at m_Catalogs indexes 60, 217
		/// and 374, all .png files.
		/// </summary>
		public const string Generic_IconConfirm               = "Generic_IconConfirm";
		/// <summary>
		/// Shared by Generic_IconConnectHub_HD, _SD and _UD at m_Catalogs indexes 61, 218 and 375;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconConnectHub               = "Generic_IconConnectHub";
		/// <summary>
		/// Names Generic_IconEdit_HD, _SD and _UD, found at indexes 62, 219 and 376 of m_Catalogs;
		/// these are separate elements from Generic_Edit_HD and its siblings at 27, 184 and 341.
		/// </summary>
		public const string Generic_IconEdit               = "Generic_IconEdit";
		/// <summary>
		/// Position 63; its HD, SD and UD elements are at m_Catalogs indexes 63, 220 and 377, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconExit               = "Generic_IconExit";
		/// <summary>
		/// Shared by Generic_IconFastForward_HD, _SD and _UD at m_Catalogs indexes 64, 221 and 378;
		/// each is a .png file.
		/// </summary>
		public const string Generic_IconFastForward               = "Generic_IconFastForward";
		/// <summary>
		/// Names the elements Generic_IconFB_HD, _SD and _UD, at indexes 65, 222 and 379 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_IconFB               = "Generic_IconFB";
		/// <summary>
		/// Position 66 in this list, so its three tag variants sit at m_Catalogs indexes 66, 223
		/// and 380; all load .png files.
		/// </summary>
		public const string Generic_IconFBLarge               = "Generic_IconFBLarge";
		/// <summary>
		/// Shared by Generic_IconFlip_HD, _SD and _UD at m_Catalogs indexes 67, 224 and 381, each a
		/// .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconFlip               = "Generic_IconFlip";
		/// <summary>
		/// Names Generic_IconGem_HD, _SD and _UD, found at indexes 68, 225 and 382 of m_Catalogs;
		/// all three are .png files.
		/// </summary>
		public const string Generic_IconGem               = "Generic_IconGem";
		/// <summary>
		/// Position 69; its HD, SD and UD elements are at m_Catalogs indexes 69, 226 and 383,
		/// separate from the Generic_IconArrangementHeart elements at 49, 206 and 363.
		/// </summary>
		public const string Generic_IconHeart               = "Generic_IconHeart";
		/// <summary>
		/// Shared by Generic_IconHeartCarved_HD, _SD and _UD at m_Catalogs indexes 70, 227 and 384;
		/// each loads a .png file.
		/// </summary>
		public const string Generic_IconHeartCarved               = "Generic_IconHeartCarved";
		/// <summary>
		/// Names the elements Generic_IconHelpSupport_HD, _SD and _UD, at indexes 71, 228 and 385
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconHelpSupport               = "Generic_IconHelpSupport";
		/// <summary>
		/// Position 72 in this list, so its three tag variants sit at m_Catalogs indexes 72, 229
		/// and 386, all .png files.
		/// </summary>
		public const string Generic_IconInstagram               = "Generic_IconInstagram";
		/// <summary>
		/// Shared by Generic_IconKey_HD, _SD and _UD at m_Catalogs indexes 73, 230 and 387; each is
		/// a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconKey               = "Generic_IconKey";
		/// <summary>
		/// Names Generic_IconLayerDown_HD, _SD and _UD, found at indexes 74, 231 and 388 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconLayerDown               = "Generic_IconLayerDown";
		/// <summary>
		/// Position 75; its HD, SD and UD elements are at m_Catalogs indexes 75, 232 and 389, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconLayerUp               = "Generic_IconLayerUp";
		/// <summary>
		/// Shared by Generic_IconLocked_HD, _SD and _UD at m_Catalogs indexes 76, 233 and 390; each
		/// is a .png file.
		/// </summary>
		public const string Generic_IconLocked               = "Generic_IconLocked";
		/// <summary>
		/// Declared after Generic_IconLocked rather than in strict alphabetical place, and every
		/// element block and m_Catalogs follow the same order, so Generic_IconJalnodor_HD, _SD and
		/// _UD sit at indexes 77, 234 and 391.
		/// </summary>
		public const string Generic_IconJalnodor               = "Generic_IconJalnodor";
		/// <summary>
		/// Position 78 in this list, so its three tag variants sit at m_Catalogs indexes 78, 235
		/// and 392; all are .png files.
		/// </summary>
		public const string Generic_IconMore               = "Generic_IconMore";
		/// <summary>
		/// Shared by Generic_IconMoreActivated_HD, _SD and _UD at m_Catalogs indexes 79, 236 and
		/// 393, each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconMoreActivated               = "Generic_IconMoreActivated";
		/// <summary>
		/// Names Generic_IconMusicOff_HD, _SD and _UD, found at indexes 80, 237 and 394 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconMusicOff               = "Generic_IconMusicOff";
		/// <summary>
		/// Position 81; its HD, SD and UD elements are at m_Catalogs indexes 81, 238 and 395, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconMusicOn               = "Generic_IconMusicOn";
		/// <summary>
		/// Shared by Generic_IconNodeBase_HD, _SD and _UD at m_Catalogs indexes 82, 239 and 396;
		/// each loads a .png file.
		/// </summary>
		public const string Generic_IconNodeBase               = "Generic_IconNodeBase";
		/// <summary>
		/// Names the elements Generic_IconNodeBaseGlow_HD, _SD and _UD, at indexes 83, 240 and 397
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconNodeBaseGlow               = "Generic_IconNodeBaseGlow";
		/// <summary>
		/// Position 84 in this list, so its three tag variants sit at m_Catalogs indexes 84, 241
		/// and 398, all .png files.
		/// </summary>
		public const string Generic_IconNodeDeco               = "Generic_IconNodeDeco";
		/// <summary>
		/// Shared by Generic_IconNodeDecoGlow_HD, _SD and _UD at m_Catalogs indexes 85, 242 and
		/// 399; each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconNodeDecoGlow               = "Generic_IconNodeDecoGlow";
		/// <summary>
		/// Names Generic_IconNodeFlower_HD, _SD and _UD, found at indexes 86, 243 and 400 of
		/// m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_IconNodeFlower               = "Generic_IconNodeFlower";
		/// <summary>
		/// Position 87; its HD, SD and UD elements are at m_Catalogs indexes 87, 244 and 401, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconNodeFlowerCapacity               = "Generic_IconNodeFlowerCapacity";
		/// <summary>
		/// Shared by Generic_IconNodeFlowerGlow_HD, _SD and _UD at m_Catalogs indexes 88, 245 and
		/// 402; each is a .png file.
		/// </summary>
		public const string Generic_IconNodeFlowerGlow               = "Generic_IconNodeFlowerGlow";
		/// <summary>
		/// Names the elements Generic_IconPenny_HD, _SD and _UD, at indexes 89, 246 and 403 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_IconPenny               = "Generic_IconPenny";
		/// <summary>
		/// Position 90 in this list, so its three tag variants sit at m_Catalogs indexes 90, 247
		/// and 404; all load .png files.
		/// </summary>
		public const string Generic_IconPrestige               = "Generic_IconPrestige";
		/// <summary>
		/// Shared by Generic_IconPrivacy_HD, _SD and _UD at m_Catalogs indexes 91, 248 and 405,
		/// each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconPrivacy               = "Generic_IconPrivacy";
		/// <summary>
		/// Names Generic_IconRate_HD, _SD and _UD, found at indexes 92, 249 and 406 of m_Catalogs;
		/// all three are .png files.
		/// </summary>
		public const string Generic_IconRate               = "Generic_IconRate";
		/// <summary>
		/// Position 93; its HD, SD and UD elements are at m_Catalogs indexes 93, 250 and 407, with
		/// paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconRotate               = "Generic_IconRotate";
		/// <summary>
		/// Shared by Generic_IconSettings_HD, _SD and _UD at m_Catalogs indexes 94, 251 and 408;
		/// these are separate from the Generic_IconAdvancedSettings elements at 44, 201 and 358.
		/// </summary>
		public const string Generic_IconSettings               = "Generic_IconSettings";
		/// <summary>
		/// Names the elements Generic_IconShareAndroid_HD, _SD and _UD, at indexes 95, 252 and 409
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconShareAndroid               = "Generic_IconShareAndroid";
		/// <summary>
		/// Position 96 in this list, so its three tag variants sit at m_Catalogs indexes 96, 253
		/// and 410, all .png files.
		/// </summary>
		public const string Generic_IconShareIOS               = "Generic_IconShareIOS";
		/// <summary>
		/// Shared by Generic_IconShop_HD, _SD and _UD at m_Catalogs indexes 97, 254 and 411; each
		/// is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconShop               = "Generic_IconShop";
		/// <summary>
		/// Names Generic_IconSort_HD, _SD and _UD, found at indexes 98, 255 and 412 of m_Catalogs;
		/// all three load .png files.
		/// </summary>
		public const string Generic_IconSort               = "Generic_IconSort";
		/// <summary>
		/// Position 99; its HD, SD and UD elements are at m_Catalogs indexes 99, 256 and 413, with
		/// paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconSoundOff               = "Generic_IconSoundOff";
		/// <summary>
		/// Shared by Generic_IconSoundOn_HD, _SD and _UD at m_Catalogs indexes 100, 257 and 414;
		/// each is a .png file.
		/// </summary>
		public const string Generic_IconSoundOn               = "Generic_IconSoundOn";
		/// <summary>
		/// Names the elements Generic_IconSpeedUp_HD, _SD and _UD, at indexes 101, 258 and 415 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_IconSpeedUp               = "Generic_IconSpeedUp";
		/// <summary>
		/// Position 102 in this list, so its three tag variants sit at m_Catalogs indexes 102, 259
		/// and 416; all are .png files.
		/// </summary>
		public const string Generic_IconSpeedUpActivated               = "Generic_IconSpeedUpActivated";
		/// <summary>
		/// Shared by Generic_IconStamp_HD, _SD and _UD at m_Catalogs indexes 103, 260 and 417, each
		/// a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconStamp               = "Generic_IconStamp";
		/// <summary>
		/// Names Generic_IconStore_HD, _SD and _UD, found at indexes 104, 261 and 418 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconStore               = "Generic_IconStore";
		/// <summary>
		/// Position 105; its HD, SD and UD elements are at m_Catalogs indexes 105, 262 and 419,
		/// with paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconTabBase               = "Generic_IconTabBase";
		/// <summary>
		/// Shared by Generic_IconTabDecorations_HD, _SD and _UD at m_Catalogs indexes 106, 263 and
		/// 420; each loads a .png file.
		/// </summary>
		public const string Generic_IconTabDecorations               = "Generic_IconTabDecorations";
		/// <summary>
		/// Names the elements Generic_IconTabFlowers_HD, _SD and _UD, at indexes 107, 264 and 421
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconTabFlowers               = "Generic_IconTabFlowers";
		/// <summary>
		/// Position 108 in this list, so its three tag variants sit at m_Catalogs indexes 108, 265
		/// and 422, all .png files.
		/// </summary>
		public const string Generic_IconTabFriends               = "Generic_IconTabFriends";
		/// <summary>
		/// Shared by Generic_IconTabGlobal_HD, _SD and _UD at m_Catalogs indexes 109, 266 and 423;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconTabGlobal               = "Generic_IconTabGlobal";
		/// <summary>
		/// Names Generic_IconTabRecipe_HD, _SD and _UD, found at indexes 110, 267 and 424 of
		/// m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_IconTabRecipe               = "Generic_IconTabRecipe";
		/// <summary>
		/// Position 111; its HD, SD and UD elements are at m_Catalogs indexes 111, 268 and 425,
		/// with paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconTabTools               = "Generic_IconTabTools";
		/// <summary>
		/// Shared by Generic_IconTabVanity_HD, _SD and _UD at m_Catalogs indexes 112, 269 and 426;
		/// each is a .png file.
		/// </summary>
		public const string Generic_IconTabVanity               = "Generic_IconTabVanity";
		/// <summary>
		/// Names the elements Generic_IconTimer_HD, _SD and _UD, at indexes 113, 270 and 427 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_IconTimer               = "Generic_IconTimer";
		/// <summary>
		/// Position 114 in this list, so its three tag variants sit at m_Catalogs indexes 114, 271
		/// and 428; all load .png files.
		/// </summary>
		public const string Generic_IconTimerButton               = "Generic_IconTimerButton";
		/// <summary>
		/// Shared by Generic_IconTimerOrder_HD, _SD and _UD at m_Catalogs indexes 115, 272 and 429,
		/// each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_IconTimerOrder               = "Generic_IconTimerOrder";
		/// <summary>
		/// Names Generic_IconTrash_HD, _SD and _UD, found at indexes 116, 273 and 430 of
		/// m_Catalogs; all three are .png files.
		/// </summary>
		public const string Generic_IconTrash               = "Generic_IconTrash";
		/// <summary>
		/// Position 117; its HD, SD and UD elements are at m_Catalogs indexes 117, 274 and 431,
		/// with paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_IconTwitter               = "Generic_IconTwitter";
		/// <summary>
		/// Shared by Generic_IconUndo_HD, _SD and _UD at m_Catalogs indexes 118, 275 and 432; each
		/// loads a .png file.
		/// </summary>
		public const string Generic_IconUndo               = "Generic_IconUndo";
		/// <summary>
		/// Names the elements Generic_IconUnknownFlower_HD, _SD and _UD, at indexes 119, 276 and
		/// 433 of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_IconUnknownFlower               = "Generic_IconUnknownFlower";
		/// <summary>
		/// Position 120 in this list, so its three tag variants sit at m_Catalogs indexes 120, 277
		/// and 434, all .png files.
		/// </summary>
		public const string Generic_IconViewOff               = "Generic_IconViewOff";
		/// <summary>
		/// Shared by Generic_IconViewOn_HD, _SD and _UD at m_Catalogs indexes 121, 278 and 435;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_IconViewOn               = "Generic_IconViewOn";
		/// <summary>
		/// Names Generic_IconWatchAd_HD, _SD and _UD, found at indexes 122, 279 and 436 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_IconWatchAd               = "Generic_IconWatchAd";
		/// <summary>
		/// Position 123; its HD, SD and UD elements are at m_Catalogs indexes 123, 280 and 437,
		/// with paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_IconX               = "Generic_IconX";
		/// <summary>
		/// Shared by Generic_IconXP_HD, _SD and _UD at m_Catalogs indexes 124, 281 and 438; these
		/// are separate from the Generic_IconX elements one place earlier in each block.
		/// </summary>
		public const string Generic_IconXP               = "Generic_IconXP";
		/// <summary>
		/// Names the elements Generic_Meter_HD, _SD and _UD, at indexes 125, 282 and 439 of
		/// m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_Meter               = "Generic_Meter";
		/// <summary>
		/// Position 126 in this list, so its three tag variants sit at m_Catalogs indexes 126, 283
		/// and 440; all are .png files.
		/// </summary>
		public const string Generic_Node               = "Generic_Node";
		/// <summary>
		/// Shared by Generic_Order_HD, _SD and _UD at m_Catalogs indexes 127, 284 and 441, each a
		/// .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_Order               = "Generic_Order";
		/// <summary>
		/// Names Generic_OrderPin_HD, _SD and _UD, found at indexes 128, 285 and 442 of m_Catalogs;
		/// all three load .png files.
		/// </summary>
		public const string Generic_OrderPin               = "Generic_OrderPin";
		/// <summary>
		/// Position 129; its HD, SD and UD elements are at m_Catalogs indexes 129, 286 and 443,
		/// with paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_OrderRipped               = "Generic_OrderRipped";
		/// <summary>
		/// Shared by Generic_Package_HD, _SD and _UD at m_Catalogs indexes 130, 287 and 444; each
		/// loads a .png file.
		/// </summary>
		public const string Generic_Package               = "Generic_Package";
		/// <summary>
		/// Names the elements Generic_ParticleBubble_HD, _SD and _UD, at indexes 131, 288 and 445
		/// of m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_ParticleBubble               = "Generic_ParticleBubble";
		/// <summary>
		/// Position 132 in this list, so its three tag variants sit at m_Catalogs indexes 132, 289
		/// and 446, all .png files.
		/// </summary>
		public const string Generic_ParticleShine               = "Generic_ParticleShine";
		/// <summary>
		/// Shared by Generic_ParticleSmoke_HD, _SD and _UD at m_Catalogs indexes 133, 290 and 447;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_ParticleSmoke               = "Generic_ParticleSmoke";
		/// <summary>
		/// Names Generic_PriceTag_HD, _SD and _UD, found at indexes 134, 291 and 448 of m_Catalogs;
		/// all three are .png files.
		/// </summary>
		public const string Generic_PriceTag               = "Generic_PriceTag";
		/// <summary>
		/// Position 135; its HD, SD and UD elements are at m_Catalogs indexes 135, 292 and 449, and
		/// like Generic_1x1 they point at .jpg files, not .png.
		/// </summary>
		public const string Generic_ProfilePictureBackground               = "Generic_ProfilePictureBackground";
		/// <summary>
		/// Shared by Generic_ProfilePictureFrame_HD, _SD and _UD at m_Catalogs indexes 136, 293 and
		/// 450; each is a .png file, unlike the .jpg background one line above.
		/// </summary>
		public const string Generic_ProfilePictureFrame               = "Generic_ProfilePictureFrame";
		/// <summary>
		/// Names the elements Generic_ProfilePictureGlow_HD, _SD and _UD, at indexes 137, 294 and
		/// 451 of m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_ProfilePictureGlow               = "Generic_ProfilePictureGlow";
		/// <summary>
		/// Position 138 in this list, so its three tag variants sit at m_Catalogs indexes 138, 295
		/// and 452; all load .png files.
		/// </summary>
		public const string Generic_ProgressBlueFill               = "Generic_ProgressBlueFill";
		/// <summary>
		/// Shared by Generic_ProgressBlueFillRotated_HD, _SD and _UD at m_Catalogs indexes 139, 296
		/// and 453, each a .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_ProgressBlueFillRotated               = "Generic_ProgressBlueFillRotated";
		/// <summary>
		/// Position 140; its HD, SD and UD elements are at m_Catalogs indexes 140, 297 and 454, and
		/// all three point at .jpg files, the third image with that extension.
		/// </summary>
		public const string Generic_ProgressYellow               = "Generic_ProgressYellow";
		/// <summary>
		/// Names Generic_SaleStarTenth_HD, _SD and _UD, found at indexes 141, 298 and 455 of
		/// m_Catalogs; all three load .png files.
		/// </summary>
		public const string Generic_SaleStarTenth               = "Generic_SaleStarTenth";
		/// <summary>
		/// Shared by Generic_SignPlank_HD, _SD and _UD at m_Catalogs indexes 142, 299 and 456; each
		/// loads a .png file.
		/// </summary>
		public const string Generic_SignPlank               = "Generic_SignPlank";
		/// <summary>
		/// Names the elements Generic_SpeechBubble_HD, _SD and _UD, at indexes 143, 300 and 457 of
		/// m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_SpeechBubble               = "Generic_SpeechBubble";
		/// <summary>
		/// Position 144 in this list, so its three tag variants sit at m_Catalogs indexes 144, 301
		/// and 458, all .png files.
		/// </summary>
		public const string Generic_SpeechBubbleTip               = "Generic_SpeechBubbleTip";
		/// <summary>
		/// Shared by Generic_SplashTitle_HD, _SD and _UD at m_Catalogs indexes 145, 302 and 459;
		/// each is a .png under its tag's folder.
		/// </summary>
		public const string Generic_SplashTitle               = "Generic_SplashTitle";
		/// <summary>
		/// Names Generic_StarCell_HD, _SD and _UD, found at indexes 146, 303 and 460 of m_Catalogs;
		/// all three are .png files.
		/// </summary>
		public const string Generic_StarCell               = "Generic_StarCell";
		/// <summary>
		/// Position 147; its HD, SD and UD elements are at m_Catalogs indexes 147, 304 and 461,
		/// with paths ending in the tag followed by .png.
		/// </summary>
		public const string Generic_StarHalf               = "Generic_StarHalf";
		/// <summary>
		/// Shared by Generic_StoreSaleSign_HD, _SD and _UD at m_Catalogs indexes 148, 305 and 462;
		/// each is a .png file.
		/// </summary>
		public const string Generic_StoreSaleSign               = "Generic_StoreSaleSign";
		/// <summary>
		/// Names the elements Generic_StoreSaleSignChain_HD, _SD and _UD, at indexes 149, 306 and
		/// 463 of m_Catalogs, each pointing at a .png file.
		/// </summary>
		public const string Generic_StoreSaleSignChain               = "Generic_StoreSaleSignChain";
		/// <summary>
		/// Position 150 in this list, so its three tag variants sit at m_Catalogs indexes 150, 307
		/// and 464; all are .png files.
		/// </summary>
		public const string Generic_Strikethrough               = "Generic_Strikethrough";
		/// <summary>
		/// Shared by Generic_Tab_HD, _SD and _UD at m_Catalogs indexes 151, 308 and 465, each a
		/// .png under the HD, SD or UD folder.
		/// </summary>
		public const string Generic_Tab               = "Generic_Tab";
		/// <summary>
		/// Names Generic_TabGrey_HD, _SD and _UD, found at indexes 152, 309 and 466 of m_Catalogs;
		/// all three load .png files.
		/// </summary>
		public const string Generic_TabGrey               = "Generic_TabGrey";
		/// <summary>
		/// Position 153; its HD, SD and UD elements are at m_Catalogs indexes 153, 310 and 467,
		/// with paths ending in _HD.png, _SD.png and _UD.png.
		/// </summary>
		public const string Generic_TabHorizontal               = "Generic_TabHorizontal";
		/// <summary>
		/// Shared by Generic_TabHorizontalPressed_HD, _SD and _UD at m_Catalogs indexes 154, 311
		/// and 468; each loads a .png file.
		/// </summary>
		public const string Generic_TabHorizontalPressed               = "Generic_TabHorizontalPressed";
		/// <summary>
		/// Names the elements Generic_Triangle_HD, _SD and _UD, at indexes 155, 312 and 469 of
		/// m_Catalogs, each a .png named after its tag.
		/// </summary>
		public const string Generic_Triangle               = "Generic_Triangle";
		/// <summary>
		/// Last position, 156, so its elements close each block:
		/// Generic_TutorialOverlayHighlight_UD at index 470 is the final entry of the 471-element
		/// m_Catalogs, after the HD one at 156 and the SD one at 313.
		/// </summary>
		public const string Generic_TutorialOverlayHighlight               = "Generic_TutorialOverlayHighlight";
	}


	/// <summary>
	/// Static, so a single slot is shared by every GenericCatalog object and by any subclass. It
	/// stays null until some object's OnEnable runs, and afterwards it holds the object that was
	/// enabled most recently.
	/// </summary>
	private static GenericCatalog m_Instance;
	/// <summary>
	/// Reading this before any OnEnable has run gives null. No code in this class sets the slot
	/// back to null, so it keeps its last value until another OnEnable replaces it.
	/// </summary>
	public static GenericCatalog instance
	{
		// A plain read of the static slot, with no lazy creation and no search for an existing
		// object.
		get
		{
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Unity calls OnEnable when the object is enabled or loaded, and it can run more than once
	/// over an object's life. A subclass that overrides this method has to call base.OnEnable, or
	/// instance is never set for it and LinkFallbacks is never called.
	/// </summary>
	protected virtual void OnEnable ()
	{
		// The last writer wins: if two GenericCatalog objects are enabled, instance points at
		// whichever one was enabled later.
		m_Instance = this;
		// Called after the assignment above, so an override of LinkFallbacks can already reach
		// this object through instance.
		LinkFallbacks();
	}
	/// <summary>
	/// Empty here and virtual, so the only linking that happens is whatever a subclass adds.
	/// Because OnEnable calls it on every enable, an override runs again each time the object is
	/// re-enabled and has to cope with repeated calls.
	/// </summary>
	protected virtual void LinkFallbacks()
	{
		
	}



	/// <summary>
	/// Holds all 471 elements in one flat array: the 157 HD fields at indexes 0 to 156, SD at 157
	/// to 313 and UD at 314 to 470, with each block in ResourceTypes order. An image at position k
	/// in ResourceTypes therefore appears at k, k + 157 and k + 314; for example Generic_Cell, at
	/// position 10, is found at 10, 167 and 324. The initializer only copies references when the
	/// class is initialized, so it must stay below all three element blocks to avoid picking up
	/// nulls.
	/// </summary>
	private static CatalogElement[] m_Catalogs = new CatalogElement[]
	{
		Generic_1x1_HD, 
		Generic_ArrowDrag_HD, 
		Generic_ArrowEdit_HD, 
		Generic_ArrowPoint_HD, 
		Generic_Badge_HD, 
		Generic_BoundingFrame_HD, 
		Generic_Btn_HD, 
		Generic_BtnCircle_HD, 
		Generic_BtnCircleBG_HD, 
		Generic_BtnFrame_HD, 
		Generic_Cell_HD, 
		Generic_CellBG_HD, 
		Generic_CellNormal_HD, 
		Generic_CellSpecial_HD, 
		Generic_CellSpecialGlow_HD, 
		Generic_Chain_HD, 
		Generic_ChampionshipBanner_HD, 
		Generic_Circle_HD, 
		Generic_CircleStroke_HD, 
		Generic_CultivationStorageBig_HD, 
		Generic_CultivationStorageSmall_HD, 
		Generic_CurlicueProgressBottom_HD, 
		Generic_CurlicueProgressTop_HD, 
		Generic_CurlicueSettings_HD, 
		Generic_CurlicueShop_HD, 
		Generic_CurlicueSign_HD, 
		Generic_CurlicueStore_HD, 
		Generic_Edit_HD, 
		Generic_EditPoint_HD, 
		Generic_FlowerShop_HD, 
		Generic_Frame_HD, 
		Generic_Glow_HD, 
		Generic_GlowHalo_HD, 
		Generic_GlowSmall_HD, 
		Generic_GnolanTokenLily_HD, 
		Generic_GnolanTokenRose_HD, 
		Generic_GnolanTokenTulip_HD, 
		Generic_GnomeBody_HD, 
		Generic_GnomeHead_HD, 
		Generic_Greenhouse_HD, 
		Generic_Header_HD, 
		Generic_HeaderBG_HD, 
		Generic_HeaderStore_HD, 
		Generic_HeaderTab_HD, 
		Generic_IconAdvancedSettings_HD, 
		Generic_IconArrangementBouquet_HD, 
		Generic_IconArrangementCascade_HD, 
		Generic_IconArrangementCrescent_HD, 
		Generic_IconArrangementFan_HD, 
		Generic_IconArrangementHeart_HD, 
		Generic_IconArrangementHogarth_HD, 
		Generic_IconArrangementHorizontal_HD, 
		Generic_IconArrangementOval_HD, 
		Generic_IconArrangementPosy_HD, 
		Generic_IconArrangementRound_HD, 
		Generic_IconArrangementTriangular_HD, 
		Generic_IconArrangementVertical_HD, 
		Generic_IconArrowUp_HD, 
		Generic_IconCamera_HD, 
		Generic_IconCoin_HD, 
		Generic_IconConfirm_HD, 
		Generic_IconConnectHub_HD, 
		Generic_IconEdit_HD, 
		Generic_IconExit_HD, 
		Generic_IconFastForward_HD, 
		Generic_IconFB_HD, 
		Generic_IconFBLarge_HD, 
		Generic_IconFlip_HD, 
		Generic_IconGem_HD, 
		Generic_IconHeart_HD, 
		Generic_IconHeartCarved_HD, 
		Generic_IconHelpSupport_HD, 
		Generic_IconInstagram_HD, 
		Generic_IconKey_HD, 
		Generic_IconLayerDown_HD, 
		Generic_IconLayerUp_HD, 
		Generic_IconLocked_HD, 
		Generic_IconJalnodor_HD, 
		Generic_IconMore_HD, 
		Generic_IconMoreActivated_HD, 
		Generic_IconMusicOff_HD, 
		Generic_IconMusicOn_HD, 
		Generic_IconNodeBase_HD, 
		Generic_IconNodeBaseGlow_HD, 
		Generic_IconNodeDeco_HD, 
		Generic_IconNodeDecoGlow_HD, 
		Generic_IconNodeFlower_HD, 
		Generic_IconNodeFlowerCapacity_HD, 
		Generic_IconNodeFlowerGlow_HD, 
		Generic_IconPenny_HD, 
		Generic_IconPrestige_HD, 
		Generic_IconPrivacy_HD, 
		Generic_IconRate_HD, 
		Generic_IconRotate_HD, 
		Generic_IconSettings_HD, 
		Generic_IconShareAndroid_HD, 
		Generic_IconShareIOS_HD, 
		Generic_IconShop_HD, 
		Generic_IconSort_HD, 
		Generic_IconSoundOff_HD, 
		Generic_IconSoundOn_HD, 
		Generic_IconSpeedUp_HD, 
		Generic_IconSpeedUpActivated_HD, 
		Generic_IconStamp_HD, 
		Generic_IconStore_HD, 
		Generic_IconTabBase_HD, 
		Generic_IconTabDecorations_HD, 
		Generic_IconTabFlowers_HD, 
		Generic_IconTabFriends_HD, 
		Generic_IconTabGlobal_HD, 
		Generic_IconTabRecipe_HD, 
		Generic_IconTabTools_HD, 
		Generic_IconTabVanity_HD, 
		Generic_IconTimer_HD, 
		Generic_IconTimerButton_HD, 
		Generic_IconTimerOrder_HD, 
		Generic_IconTrash_HD, 
		Generic_IconTwitter_HD, 
		Generic_IconUndo_HD, 
		Generic_IconUnknownFlower_HD, 
		Generic_IconViewOff_HD, 
		Generic_IconViewOn_HD, 
		Generic_IconWatchAd_HD, 
		Generic_IconX_HD, 
		Generic_IconXP_HD, 
		Generic_Meter_HD, 
		Generic_Node_HD, 
		Generic_Order_HD, 
		Generic_OrderPin_HD, 
		Generic_OrderRipped_HD, 
		Generic_Package_HD, 
		Generic_ParticleBubble_HD, 
		Generic_ParticleShine_HD, 
		Generic_ParticleSmoke_HD, 
		Generic_PriceTag_HD, 
		Generic_ProfilePictureBackground_HD, 
		Generic_ProfilePictureFrame_HD, 
		Generic_ProfilePictureGlow_HD, 
		Generic_ProgressBlueFill_HD, 
		Generic_ProgressBlueFillRotated_HD, 
		Generic_ProgressYellow_HD, 
		Generic_SaleStarTenth_HD, 
		Generic_SignPlank_HD, 
		Generic_SpeechBubble_HD, 
		Generic_SpeechBubbleTip_HD, 
		Generic_SplashTitle_HD, 
		Generic_StarCell_HD, 
		Generic_StarHalf_HD, 
		Generic_StoreSaleSign_HD, 
		Generic_StoreSaleSignChain_HD, 
		Generic_Strikethrough_HD, 
		Generic_Tab_HD, 
		Generic_TabGrey_HD, 
		Generic_TabHorizontal_HD, 
		Generic_TabHorizontalPressed_HD, 
		Generic_Triangle_HD, 
		Generic_TutorialOverlayHighlight_HD, 
		Generic_1x1_SD, 
		Generic_ArrowDrag_SD, 
		Generic_ArrowEdit_SD, 
		Generic_ArrowPoint_SD, 
		Generic_Badge_SD, 
		Generic_BoundingFrame_SD, 
		Generic_Btn_SD, 
		Generic_BtnCircle_SD, 
		Generic_BtnCircleBG_SD, 
		Generic_BtnFrame_SD, 
		Generic_Cell_SD, 
		Generic_CellBG_SD, 
		Generic_CellNormal_SD, 
		Generic_CellSpecial_SD, 
		Generic_CellSpecialGlow_SD, 
		Generic_Chain_SD, 
		Generic_ChampionshipBanner_SD, 
		Generic_Circle_SD, 
		Generic_CircleStroke_SD, 
		Generic_CultivationStorageBig_SD, 
		Generic_CultivationStorageSmall_SD, 
		Generic_CurlicueProgressBottom_SD, 
		Generic_CurlicueProgressTop_SD, 
		Generic_CurlicueSettings_SD, 
		Generic_CurlicueShop_SD, 
		Generic_CurlicueSign_SD, 
		Generic_CurlicueStore_SD, 
		Generic_Edit_SD, 
		Generic_EditPoint_SD, 
		Generic_FlowerShop_SD, 
		Generic_Frame_SD, 
		Generic_Glow_SD, 
		Generic_GlowHalo_SD, 
		Generic_GlowSmall_SD, 
		Generic_GnolanTokenLily_SD, 
		Generic_GnolanTokenRose_SD, 
		Generic_GnolanTokenTulip_SD, 
		Generic_GnomeBody_SD, 
		Generic_GnomeHead_SD, 
		Generic_Greenhouse_SD, 
		Generic_Header_SD, 
		Generic_HeaderBG_SD, 
		Generic_HeaderStore_SD, 
		Generic_HeaderTab_SD, 
		Generic_IconAdvancedSettings_SD, 
		Generic_IconArrangementBouquet_SD, 
		Generic_IconArrangementCascade_SD, 
		Generic_IconArrangementCrescent_SD, 
		Generic_IconArrangementFan_SD, 
		Generic_IconArrangementHeart_SD, 
		Generic_IconArrangementHogarth_SD, 
		Generic_IconArrangementHorizontal_SD, 
		Generic_IconArrangementOval_SD, 
		Generic_IconArrangementPosy_SD, 
		Generic_IconArrangementRound_SD, 
		Generic_IconArrangementTriangular_SD, 
		Generic_IconArrangementVertical_SD, 
		Generic_IconArrowUp_SD, 
		Generic_IconCamera_SD, 
		Generic_IconCoin_SD, 
		Generic_IconConfirm_SD, 
		Generic_IconConnectHub_SD, 
		Generic_IconEdit_SD, 
		Generic_IconExit_SD, 
		Generic_IconFastForward_SD, 
		Generic_IconFB_SD, 
		Generic_IconFBLarge_SD, 
		Generic_IconFlip_SD, 
		Generic_IconGem_SD, 
		Generic_IconHeart_SD, 
		Generic_IconHeartCarved_SD, 
		Generic_IconHelpSupport_SD, 
		Generic_IconInstagram_SD, 
		Generic_IconKey_SD, 
		Generic_IconLayerDown_SD, 
		Generic_IconLayerUp_SD, 
		Generic_IconLocked_SD, 
		Generic_IconJalnodor_SD, 
		Generic_IconMore_SD, 
		Generic_IconMoreActivated_SD, 
		Generic_IconMusicOff_SD, 
		Generic_IconMusicOn_SD, 
		Generic_IconNodeBase_SD, 
		Generic_IconNodeBaseGlow_SD, 
		Generic_IconNodeDeco_SD, 
		Generic_IconNodeDecoGlow_SD, 
		Generic_IconNodeFlower_SD, 
		Generic_IconNodeFlowerCapacity_SD, 
		Generic_IconNodeFlowerGlow_SD, 
		Generic_IconPenny_SD, 
		Generic_IconPrestige_SD, 
		Generic_IconPrivacy_SD, 
		Generic_IconRate_SD, 
		Generic_IconRotate_SD, 
		Generic_IconSettings_SD, 
		Generic_IconShareAndroid_SD, 
		Generic_IconShareIOS_SD, 
		Generic_IconShop_SD, 
		Generic_IconSort_SD, 
		Generic_IconSoundOff_SD, 
		Generic_IconSoundOn_SD, 
		Generic_IconSpeedUp_SD, 
		Generic_IconSpeedUpActivated_SD, 
		Generic_IconStamp_SD, 
		Generic_IconStore_SD, 
		Generic_IconTabBase_SD, 
		Generic_IconTabDecorations_SD, 
		Generic_IconTabFlowers_SD, 
		Generic_IconTabFriends_SD, 
		Generic_IconTabGlobal_SD, 
		Generic_IconTabRecipe_SD, 
		Generic_IconTabTools_SD, 
		Generic_IconTabVanity_SD, 
		Generic_IconTimer_SD, 
		Generic_IconTimerButton_SD, 
		Generic_IconTimerOrder_SD, 
		Generic_IconTrash_SD, 
		Generic_IconTwitter_SD, 
		Generic_IconUndo_SD, 
		Generic_IconUnknownFlower_SD, 
		Generic_IconViewOff_SD, 
		Generic_IconViewOn_SD, 
		Generic_IconWatchAd_SD, 
		Generic_IconX_SD, 
		Generic_IconXP_SD, 
		Generic_Meter_SD, 
		Generic_Node_SD, 
		Generic_Order_SD, 
		Generic_OrderPin_SD, 
		Generic_OrderRipped_SD, 
		Generic_Package_SD, 
		Generic_ParticleBubble_SD, 
		Generic_ParticleShine_SD, 
		Generic_ParticleSmoke_SD, 
		Generic_PriceTag_SD, 
		Generic_ProfilePictureBackground_SD, 
		Generic_ProfilePictureFrame_SD, 
		Generic_ProfilePictureGlow_SD, 
		Generic_ProgressBlueFill_SD, 
		Generic_ProgressBlueFillRotated_SD, 
		Generic_ProgressYellow_SD, 
		Generic_SaleStarTenth_SD, 
		Generic_SignPlank_SD, 
		Generic_SpeechBubble_SD, 
		Generic_SpeechBubbleTip_SD, 
		Generic_SplashTitle_SD, 
		Generic_StarCell_SD, 
		Generic_StarHalf_SD, 
		Generic_StoreSaleSign_SD, 
		Generic_StoreSaleSignChain_SD, 
		Generic_Strikethrough_SD, 
		Generic_Tab_SD, 
		Generic_TabGrey_SD, 
		Generic_TabHorizontal_SD, 
		Generic_TabHorizontalPressed_SD, 
		Generic_Triangle_SD, 
		Generic_TutorialOverlayHighlight_SD, 
		Generic_1x1_UD, 
		Generic_ArrowDrag_UD, 
		Generic_ArrowEdit_UD, 
		Generic_ArrowPoint_UD, 
		Generic_Badge_UD, 
		Generic_BoundingFrame_UD, 
		Generic_Btn_UD, 
		Generic_BtnCircle_UD, 
		Generic_BtnCircleBG_UD, 
		Generic_BtnFrame_UD, 
		Generic_Cell_UD, 
		Generic_CellBG_UD, 
		Generic_CellNormal_UD, 
		Generic_CellSpecial_UD, 
		Generic_CellSpecialGlow_UD, 
		Generic_Chain_UD, 
		Generic_ChampionshipBanner_UD, 
		Generic_Circle_UD, 
		Generic_CircleStroke_UD, 
		Generic_CultivationStorageBig_UD, 
		Generic_CultivationStorageSmall_UD, 
		Generic_CurlicueProgressBottom_UD, 
		Generic_CurlicueProgressTop_UD, 
		Generic_CurlicueSettings_UD, 
		Generic_CurlicueShop_UD, 
		Generic_CurlicueSign_UD, 
		Generic_CurlicueStore_UD, 
		Generic_Edit_UD, 
		Generic_EditPoint_UD, 
		Generic_FlowerShop_UD, 
		Generic_Frame_UD, 
		Generic_Glow_UD, 
		Generic_GlowHalo_UD, 
		Generic_GlowSmall_UD, 
		Generic_GnolanTokenLily_UD, 
		Generic_GnolanTokenRose_UD, 
		Generic_GnolanTokenTulip_UD, 
		Generic_GnomeBody_UD, 
		Generic_GnomeHead_UD, 
		Generic_Greenhouse_UD, 
		Generic_Header_UD, 
		Generic_HeaderBG_UD, 
		Generic_HeaderStore_UD, 
		Generic_HeaderTab_UD, 
		Generic_IconAdvancedSettings_UD, 
		Generic_IconArrangementBouquet_UD, 
		Generic_IconArrangementCascade_UD, 
		Generic_IconArrangementCrescent_UD, 
		Generic_IconArrangementFan_UD, 
		Generic_IconArrangementHeart_UD, 
		Generic_IconArrangementHogarth_UD, 
		Generic_IconArrangementHorizontal_UD, 
		Generic_IconArrangementOval_UD, 
		Generic_IconArrangementPosy_UD, 
		Generic_IconArrangementRound_UD, 
		Generic_IconArrangementTriangular_UD, 
		Generic_IconArrangementVertical_UD, 
		Generic_IconArrowUp_UD, 
		Generic_IconCamera_UD, 
		Generic_IconCoin_UD, 
		Generic_IconConfirm_UD, 
		Generic_IconConnectHub_UD, 
		Generic_IconEdit_UD, 
		Generic_IconExit_UD, 
		Generic_IconFastForward_UD, 
		Generic_IconFB_UD, 
		Generic_IconFBLarge_UD, 
		Generic_IconFlip_UD, 
		Generic_IconGem_UD, 
		Generic_IconHeart_UD, 
		Generic_IconHeartCarved_UD, 
		Generic_IconHelpSupport_UD, 
		Generic_IconInstagram_UD, 
		Generic_IconKey_UD, 
		Generic_IconLayerDown_UD, 
		Generic_IconLayerUp_UD, 
		Generic_IconLocked_UD, 
		Generic_IconJalnodor_UD, 
		Generic_IconMore_UD, 
		Generic_IconMoreActivated_UD, 
		Generic_IconMusicOff_UD, 
		Generic_IconMusicOn_UD, 
		Generic_IconNodeBase_UD, 
		Generic_IconNodeBaseGlow_UD, 
		Generic_IconNodeDeco_UD, 
		Generic_IconNodeDecoGlow_UD, 
		Generic_IconNodeFlower_UD, 
		Generic_IconNodeFlowerCapacity_UD, 
		Generic_IconNodeFlowerGlow_UD, 
		Generic_IconPenny_UD, 
		Generic_IconPrestige_UD, 
		Generic_IconPrivacy_UD, 
		Generic_IconRate_UD, 
		Generic_IconRotate_UD, 
		Generic_IconSettings_UD, 
		Generic_IconShareAndroid_UD, 
		Generic_IconShareIOS_UD, 
		Generic_IconShop_UD, 
		Generic_IconSort_UD, 
		Generic_IconSoundOff_UD, 
		Generic_IconSoundOn_UD, 
		Generic_IconSpeedUp_UD, 
		Generic_IconSpeedUpActivated_UD, 
		Generic_IconStamp_UD, 
		Generic_IconStore_UD, 
		Generic_IconTabBase_UD, 
		Generic_IconTabDecorations_UD, 
		Generic_IconTabFlowers_UD, 
		Generic_IconTabFriends_UD, 
		Generic_IconTabGlobal_UD, 
		Generic_IconTabRecipe_UD, 
		Generic_IconTabTools_UD, 
		Generic_IconTabVanity_UD, 
		Generic_IconTimer_UD, 
		Generic_IconTimerButton_UD, 
		Generic_IconTimerOrder_UD, 
		Generic_IconTrash_UD, 
		Generic_IconTwitter_UD, 
		Generic_IconUndo_UD, 
		Generic_IconUnknownFlower_UD, 
		Generic_IconViewOff_UD, 
		Generic_IconViewOn_UD, 
		Generic_IconWatchAd_UD, 
		Generic_IconX_UD, 
		Generic_IconXP_UD, 
		Generic_Meter_UD, 
		Generic_Node_UD, 
		Generic_Order_UD, 
		Generic_OrderPin_UD, 
		Generic_OrderRipped_UD, 
		Generic_Package_UD, 
		Generic_ParticleBubble_UD, 
		Generic_ParticleShine_UD, 
		Generic_ParticleSmoke_UD, 
		Generic_PriceTag_UD, 
		Generic_ProfilePictureBackground_UD, 
		Generic_ProfilePictureFrame_UD, 
		Generic_ProfilePictureGlow_UD, 
		Generic_ProgressBlueFill_UD, 
		Generic_ProgressBlueFillRotated_UD, 
		Generic_ProgressYellow_UD, 
		Generic_SaleStarTenth_UD, 
		Generic_SignPlank_UD, 
		Generic_SpeechBubble_UD, 
		Generic_SpeechBubbleTip_UD, 
		Generic_SplashTitle_UD, 
		Generic_StarCell_UD, 
		Generic_StarHalf_UD, 
		Generic_StoreSaleSign_UD, 
		Generic_StoreSaleSignChain_UD, 
		Generic_Strikethrough_UD, 
		Generic_Tab_UD, 
		Generic_TabGrey_UD, 
		Generic_TabHorizontal_UD, 
		Generic_TabHorizontalPressed_UD, 
		Generic_Triangle_UD, 
		Generic_TutorialOverlayHighlight_UD
	};
	
	/// <summary>
	/// Returns the shared static array itself, not a copy. Every call and every GenericCatalog
	/// object get the same reference, so writing into one of its slots changes what all callers
	/// see.
	/// </summary>
	public override CatalogElement[] catalogs
	{
		// No instance data is involved, so the result is already complete before OnEnable has run
		// on any object.
		get
		{
			return m_Catalogs;
		}
	}
	
	/// <summary>
	/// A fixed value that does not depend on instance state. bundleName reads this property, not
	/// NAME, as its manifest key, so a subclass that overrides it also changes the bundle lookup.
	/// </summary>
	public override string catalogName
	{
		get
		{
			return NAME;
		}
	}
	
	/// <summary>
	/// Resolved lazily: the first read asks the bundle manifest in MARSettings for the bundle name
	/// registered under catalogName and stores the answer in m_BundleName, a field inherited from
	/// the base class, so later reads skip the lookup.
	/// </summary>
	public override string bundleName
	{
		// Each read either returns the cached name or performs the lookup; there is no separate
		// setup step to call first.
		get
		{
			// The empty check also serves as the "not looked up yet" test. If the manifest answers
			// with null or an empty string, nothing useful is cached and the lookup runs again on
			// the next read. A non-empty value that is already in m_BundleName is returned as it
			// is, without consulting the manifest.
			if (string.IsNullOrEmpty(m_BundleName))
			{
				// Requires MARSettings.instance and its bundleManifest to be available at the time
				// of the first read. With the default catalogName, the key passed here is
				// "Generic".
				m_BundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
			}
			// Can still be null or empty when the lookup just made returned that value.
			return m_BundleName;
		}
	}

	/// <summary>
	/// Gives the same answer for every object: it reads neither HAS_DOWNLOADED_CONTENT nor any
	/// element, so the contents of catalogs have no effect on it.
	/// </summary>
	public override bool hasDownloadedContent
    {
        get
        {
            return true;
        }
    }
}
