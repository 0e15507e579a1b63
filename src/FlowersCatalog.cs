/* WARNING: Generated code. Modifications will be lost! */

using System;
using UnityEngine;

using MAR.Catalogs;
using MAR;

//////////////////////////////////////////////////////////////////////
// 
// FlowersCatalogue.
// Catalogue containing all resources in the Flowers bundle. 
//
// Auto-generated script -- modifications will be lost!

[System.Serializable]
public class FlowersCatalog : ResourceCatalog {

	/// <summary>
	/// Catalog identifier returned by catalogName. Through catalogName it is also the key that the
	/// bundleName getter passes to the bundle manifest lookup, so changing this string changes
	/// which bundle gets resolved. It matches the "Flowers" folder in every asset path and the
	/// "Flowers_" prefix of every resource name below, but only as matching text; no code ties them
	/// together. Being const, its value is copied into every compiled caller, so code in other
	/// assemblies keeps the old value until it is rebuilt.
	/// </summary>
	public const string NAME = "Flowers";
	/// <summary>
	/// Compile-time constant that hasDownloadedContent returns unchanged, so every FlowersCatalog
	/// object reports true whatever its own state is.
	/// </summary>
	public const bool HAS_DOWNLOADED_CONTENT = true;

	/// <summary>
	/// Single static slot shared by all FlowersCatalog objects and read through the instance
	/// property. Only OnEnable writes it. It stays null until some catalog object has been enabled,
	/// and when several are enabled it holds whichever was enabled last.
	/// </summary>
	private static FlowersCatalog m_Instance;

	/// <summary>
	/// Only forwards to the parameterless base constructor. Element data lives in static fields
	/// filled by the type's static initializers, not here. Constructing an object does not register
	/// it as instance either; that happens in OnEnable.
	/// </summary>
	public FlowersCatalog()
		: base() {
	}


	/*------------------------------------------------------------------
	 * Catalog contents
	*/

	// Individual elements.
	public static CatalogElement Flowers_AlstroemeriaAddition_HD = new CatalogElement(true, "Flowers_AlstroemeriaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_AlstroemeriaAddition_HD.png");
	/// <summary>
	/// Each element is built from three values: a resource name, a variant tag and an asset path.
	/// The path is "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/" + tag + "/" + name + "_"
	/// + tag + ".png", and the field name is name + "_" + tag. Here, name
	/// "Flowers_AlstroemeriaHeadBase" and tag "HD" give
	/// ".../Flowers/HD/Flowers_AlstroemeriaHeadBase_HD.png". The leading true argument is the same
	/// for every element in the catalog.
	/// </summary>
	public static CatalogElement Flowers_AlstroemeriaHeadBase_HD = new CatalogElement(true, "Flowers_AlstroemeriaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_AlstroemeriaHeadBase_HD.png");
	public static CatalogElement Flowers_AlstroemeriaHeadShadow_HD = new CatalogElement(true, "Flowers_AlstroemeriaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_AlstroemeriaHeadShadow_HD.png");
	/// <summary>
	/// Calla is one of the five flowers with an Addition part, alongside Alstroemeria, CornCockle,
	/// Gerbera and Orchid. Names within each tag group are in alphabetical order, so a flower's
	/// Addition entry sits just before its HeadBase and HeadShadow.
	/// </summary>
	public static CatalogElement Flowers_CallaAddition_HD = new CatalogElement(true, "Flowers_CallaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CallaAddition_HD.png");
	public static CatalogElement Flowers_CallaHeadBase_HD = new CatalogElement(true, "Flowers_CallaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CallaHeadBase_HD.png");
	public static CatalogElement Flowers_CallaHeadShadow_HD = new CatalogElement(true, "Flowers_CallaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CallaHeadShadow_HD.png");
	/// <summary>
	/// Carnation, like eight of the thirteen flowers here, has only a HeadBase and HeadShadow pair
	/// with no Addition entry. Callers cannot assume every flower has all three parts.
	/// </summary>
	public static CatalogElement Flowers_CarnationHeadBase_HD = new CatalogElement(true, "Flowers_CarnationHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CarnationHeadBase_HD.png");
	public static CatalogElement Flowers_CarnationHeadShadow_HD = new CatalogElement(true, "Flowers_CarnationHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CarnationHeadShadow_HD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadBase_HD = new CatalogElement(true, "Flowers_ChrysanthemumHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_ChrysanthemumHeadBase_HD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadShadow_HD = new CatalogElement(true, "Flowers_ChrysanthemumHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_ChrysanthemumHeadShadow_HD.png");
	public static CatalogElement Flowers_CornCockleAddition_HD = new CatalogElement(true, "Flowers_CornCockleAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CornCockleAddition_HD.png");
	public static CatalogElement Flowers_CornCockleHeadBase_HD = new CatalogElement(true, "Flowers_CornCockleHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CornCockleHeadBase_HD.png");
	public static CatalogElement Flowers_CornCockleHeadShadow_HD = new CatalogElement(true, "Flowers_CornCockleHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_CornCockleHeadShadow_HD.png");
	public static CatalogElement Flowers_DahliaHeadBase_HD = new CatalogElement(true, "Flowers_DahliaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_DahliaHeadBase_HD.png");
	public static CatalogElement Flowers_DahliaHeadShadow_HD = new CatalogElement(true, "Flowers_DahliaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_DahliaHeadShadow_HD.png");
	public static CatalogElement Flowers_GardeniaHeadBase_HD = new CatalogElement(true, "Flowers_GardeniaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_GardeniaHeadBase_HD.png");
	public static CatalogElement Flowers_GardeniaHeadShadow_HD = new CatalogElement(true, "Flowers_GardeniaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_GardeniaHeadShadow_HD.png");
	public static CatalogElement Flowers_GerberaAddition_HD = new CatalogElement(true, "Flowers_GerberaAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_GerberaAddition_HD.png");
	public static CatalogElement Flowers_GerberaHeadBase_HD = new CatalogElement(true, "Flowers_GerberaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_GerberaHeadBase_HD.png");
	public static CatalogElement Flowers_GerberaHeadShadow_HD = new CatalogElement(true, "Flowers_GerberaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_GerberaHeadShadow_HD.png");
	public static CatalogElement Flowers_HydrangeaHeadBase_HD = new CatalogElement(true, "Flowers_HydrangeaHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_HydrangeaHeadBase_HD.png");
	public static CatalogElement Flowers_HydrangeaHeadShadow_HD = new CatalogElement(true, "Flowers_HydrangeaHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_HydrangeaHeadShadow_HD.png");
	public static CatalogElement Flowers_LilyHeadBase_HD = new CatalogElement(true, "Flowers_LilyHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_LilyHeadBase_HD.png");
	public static CatalogElement Flowers_LilyHeadShadow_HD = new CatalogElement(true, "Flowers_LilyHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_LilyHeadShadow_HD.png");
	/// <summary>
	/// Lily is the only flower with a Stamen entry, and it makes up the group's count of 34.
	/// Thirteen flowers with HeadBase and HeadShadow give 26, plus 5 Additions, plus LilyStamen,
	/// Seed and Stem.
	/// </summary>
	public static CatalogElement Flowers_LilyStamen_HD = new CatalogElement(true, "Flowers_LilyStamen", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_LilyStamen_HD.png");
	public static CatalogElement Flowers_OrchidAddition_HD = new CatalogElement(true, "Flowers_OrchidAddition", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_OrchidAddition_HD.png");
	public static CatalogElement Flowers_OrchidHeadBase_HD = new CatalogElement(true, "Flowers_OrchidHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_OrchidHeadBase_HD.png");
	public static CatalogElement Flowers_OrchidHeadShadow_HD = new CatalogElement(true, "Flowers_OrchidHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_OrchidHeadShadow_HD.png");
	public static CatalogElement Flowers_RoseHeadBase_HD = new CatalogElement(true, "Flowers_RoseHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_RoseHeadBase_HD.png");
	public static CatalogElement Flowers_RoseHeadShadow_HD = new CatalogElement(true, "Flowers_RoseHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_RoseHeadShadow_HD.png");
	/// <summary>
	/// Seed and Stem carry no flower name, so the catalog holds exactly one Seed and one Stem entry
	/// per variant tag rather than one per flower.
	/// </summary>
	public static CatalogElement Flowers_Seed_HD = new CatalogElement(true, "Flowers_Seed", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_Seed_HD.png");
	public static CatalogElement Flowers_Stem_HD = new CatalogElement(true, "Flowers_Stem", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_Stem_HD.png");
	public static CatalogElement Flowers_TulipHeadBase_HD = new CatalogElement(true, "Flowers_TulipHeadBase", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_TulipHeadBase_HD.png");
	/// <summary>
	/// Last of the 34 "HD" entries. The "SD" group that follows repeats the same 34 names in the
	/// same order; only the tag differs, along with the folder and file suffix derived from it.
	/// </summary>
	public static CatalogElement Flowers_TulipHeadShadow_HD = new CatalogElement(true, "Flowers_TulipHeadShadow", "HD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/HD/Flowers_TulipHeadShadow_HD.png");
	/// <summary>
	/// First "SD" entry. Its resource name, Flowers_AlstroemeriaAddition, is identical to its "HD"
	/// counterpart's, so the name alone does not pick out an element; only the tag in the second
	/// argument tells the three entries apart.
	/// </summary>
	public static CatalogElement Flowers_AlstroemeriaAddition_SD = new CatalogElement(true, "Flowers_AlstroemeriaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_AlstroemeriaAddition_SD.png");
	public static CatalogElement Flowers_AlstroemeriaHeadBase_SD = new CatalogElement(true, "Flowers_AlstroemeriaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_AlstroemeriaHeadBase_SD.png");
	public static CatalogElement Flowers_AlstroemeriaHeadShadow_SD = new CatalogElement(true, "Flowers_AlstroemeriaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_AlstroemeriaHeadShadow_SD.png");
	public static CatalogElement Flowers_CallaAddition_SD = new CatalogElement(true, "Flowers_CallaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CallaAddition_SD.png");
	public static CatalogElement Flowers_CallaHeadBase_SD = new CatalogElement(true, "Flowers_CallaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CallaHeadBase_SD.png");
	public static CatalogElement Flowers_CallaHeadShadow_SD = new CatalogElement(true, "Flowers_CallaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CallaHeadShadow_SD.png");
	public static CatalogElement Flowers_CarnationHeadBase_SD = new CatalogElement(true, "Flowers_CarnationHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CarnationHeadBase_SD.png");
	public static CatalogElement Flowers_CarnationHeadShadow_SD = new CatalogElement(true, "Flowers_CarnationHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CarnationHeadShadow_SD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadBase_SD = new CatalogElement(true, "Flowers_ChrysanthemumHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_ChrysanthemumHeadBase_SD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadShadow_SD = new CatalogElement(true, "Flowers_ChrysanthemumHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_ChrysanthemumHeadShadow_SD.png");
	public static CatalogElement Flowers_CornCockleAddition_SD = new CatalogElement(true, "Flowers_CornCockleAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CornCockleAddition_SD.png");
	public static CatalogElement Flowers_CornCockleHeadBase_SD = new CatalogElement(true, "Flowers_CornCockleHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CornCockleHeadBase_SD.png");
	public static CatalogElement Flowers_CornCockleHeadShadow_SD = new CatalogElement(true, "Flowers_CornCockleHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_CornCockleHeadShadow_SD.png");
	public static CatalogElement Flowers_DahliaHeadBase_SD = new CatalogElement(true, "Flowers_DahliaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_DahliaHeadBase_SD.png");
	public static CatalogElement Flowers_DahliaHeadShadow_SD = new CatalogElement(true, "Flowers_DahliaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_DahliaHeadShadow_SD.png");
	public static CatalogElement Flowers_GardeniaHeadBase_SD = new CatalogElement(true, "Flowers_GardeniaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_GardeniaHeadBase_SD.png");
	public static CatalogElement Flowers_GardeniaHeadShadow_SD = new CatalogElement(true, "Flowers_GardeniaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_GardeniaHeadShadow_SD.png");
	public static CatalogElement Flowers_GerberaAddition_SD = new CatalogElement(true, "Flowers_GerberaAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_GerberaAddition_SD.png");
	/// <summary>
	/// This sits at the same position in its group as its "HD" counterpart, 19th of 34. In the
	/// catalogs array, Flowers_GerberaHeadBase is therefore at index 18 for "HD", 18 + 34 = 52 for
	/// "SD" and 18 + 68 = 86 for "UD". In general, index i in the first block and i + 34 and i + 68
	/// in the later blocks share one resource name.
	/// </summary>
	public static CatalogElement Flowers_GerberaHeadBase_SD = new CatalogElement(true, "Flowers_GerberaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_GerberaHeadBase_SD.png");
	public static CatalogElement Flowers_GerberaHeadShadow_SD = new CatalogElement(true, "Flowers_GerberaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_GerberaHeadShadow_SD.png");
	public static CatalogElement Flowers_HydrangeaHeadBase_SD = new CatalogElement(true, "Flowers_HydrangeaHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_HydrangeaHeadBase_SD.png");
	public static CatalogElement Flowers_HydrangeaHeadShadow_SD = new CatalogElement(true, "Flowers_HydrangeaHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_HydrangeaHeadShadow_SD.png");
	public static CatalogElement Flowers_LilyHeadBase_SD = new CatalogElement(true, "Flowers_LilyHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_LilyHeadBase_SD.png");
	public static CatalogElement Flowers_LilyHeadShadow_SD = new CatalogElement(true, "Flowers_LilyHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_LilyHeadShadow_SD.png");
	public static CatalogElement Flowers_LilyStamen_SD = new CatalogElement(true, "Flowers_LilyStamen", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_LilyStamen_SD.png");
	public static CatalogElement Flowers_OrchidAddition_SD = new CatalogElement(true, "Flowers_OrchidAddition", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_OrchidAddition_SD.png");
	public static CatalogElement Flowers_OrchidHeadBase_SD = new CatalogElement(true, "Flowers_OrchidHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_OrchidHeadBase_SD.png");
	public static CatalogElement Flowers_OrchidHeadShadow_SD = new CatalogElement(true, "Flowers_OrchidHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_OrchidHeadShadow_SD.png");
	public static CatalogElement Flowers_RoseHeadBase_SD = new CatalogElement(true, "Flowers_RoseHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_RoseHeadBase_SD.png");
	public static CatalogElement Flowers_RoseHeadShadow_SD = new CatalogElement(true, "Flowers_RoseHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_RoseHeadShadow_SD.png");
	public static CatalogElement Flowers_Seed_SD = new CatalogElement(true, "Flowers_Seed", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_Seed_SD.png");
	public static CatalogElement Flowers_Stem_SD = new CatalogElement(true, "Flowers_Stem", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_Stem_SD.png");
	public static CatalogElement Flowers_TulipHeadBase_SD = new CatalogElement(true, "Flowers_TulipHeadBase", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_TulipHeadBase_SD.png");
	public static CatalogElement Flowers_TulipHeadShadow_SD = new CatalogElement(true, "Flowers_TulipHeadShadow", "SD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/SD/Flowers_TulipHeadShadow_SD.png");
	/// <summary>
	/// First "UD" entry. From here each name appears three times, once per tag, which is why
	/// ResourceTypes lists 34 names while the catalog holds 102 elements.
	/// </summary>
	public static CatalogElement Flowers_AlstroemeriaAddition_UD = new CatalogElement(true, "Flowers_AlstroemeriaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_AlstroemeriaAddition_UD.png");
	public static CatalogElement Flowers_AlstroemeriaHeadBase_UD = new CatalogElement(true, "Flowers_AlstroemeriaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_AlstroemeriaHeadBase_UD.png");
	public static CatalogElement Flowers_AlstroemeriaHeadShadow_UD = new CatalogElement(true, "Flowers_AlstroemeriaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_AlstroemeriaHeadShadow_UD.png");
	public static CatalogElement Flowers_CallaAddition_UD = new CatalogElement(true, "Flowers_CallaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CallaAddition_UD.png");
	public static CatalogElement Flowers_CallaHeadBase_UD = new CatalogElement(true, "Flowers_CallaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CallaHeadBase_UD.png");
	public static CatalogElement Flowers_CallaHeadShadow_UD = new CatalogElement(true, "Flowers_CallaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CallaHeadShadow_UD.png");
	public static CatalogElement Flowers_CarnationHeadBase_UD = new CatalogElement(true, "Flowers_CarnationHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CarnationHeadBase_UD.png");
	public static CatalogElement Flowers_CarnationHeadShadow_UD = new CatalogElement(true, "Flowers_CarnationHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CarnationHeadShadow_UD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadBase_UD = new CatalogElement(true, "Flowers_ChrysanthemumHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_ChrysanthemumHeadBase_UD.png");
	public static CatalogElement Flowers_ChrysanthemumHeadShadow_UD = new CatalogElement(true, "Flowers_ChrysanthemumHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_ChrysanthemumHeadShadow_UD.png");
	public static CatalogElement Flowers_CornCockleAddition_UD = new CatalogElement(true, "Flowers_CornCockleAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CornCockleAddition_UD.png");
	public static CatalogElement Flowers_CornCockleHeadBase_UD = new CatalogElement(true, "Flowers_CornCockleHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CornCockleHeadBase_UD.png");
	public static CatalogElement Flowers_CornCockleHeadShadow_UD = new CatalogElement(true, "Flowers_CornCockleHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_CornCockleHeadShadow_UD.png");
	public static CatalogElement Flowers_DahliaHeadBase_UD = new CatalogElement(true, "Flowers_DahliaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_DahliaHeadBase_UD.png");
	public static CatalogElement Flowers_DahliaHeadShadow_UD = new CatalogElement(true, "Flowers_DahliaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_DahliaHeadShadow_UD.png");
	public static CatalogElement Flowers_GardeniaHeadBase_UD = new CatalogElement(true, "Flowers_GardeniaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_GardeniaHeadBase_UD.png");
	public static CatalogElement Flowers_GardeniaHeadShadow_UD = new CatalogElement(true, "Flowers_GardeniaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_GardeniaHeadShadow_UD.png");
	public static CatalogElement Flowers_GerberaAddition_UD = new CatalogElement(true, "Flowers_GerberaAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_GerberaAddition_UD.png");
	public static CatalogElement Flowers_GerberaHeadBase_UD = new CatalogElement(true, "Flowers_GerberaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_GerberaHeadBase_UD.png");
	public static CatalogElement Flowers_GerberaHeadShadow_UD = new CatalogElement(true, "Flowers_GerberaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_GerberaHeadShadow_UD.png");
	public static CatalogElement Flowers_HydrangeaHeadBase_UD = new CatalogElement(true, "Flowers_HydrangeaHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_HydrangeaHeadBase_UD.png");
	public static CatalogElement Flowers_HydrangeaHeadShadow_UD = new CatalogElement(true, "Flowers_HydrangeaHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_HydrangeaHeadShadow_UD.png");
	public static CatalogElement Flowers_LilyHeadBase_UD = new CatalogElement(true, "Flowers_LilyHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_LilyHeadBase_UD.png");
	public static CatalogElement Flowers_LilyHeadShadow_UD = new CatalogElement(true, "Flowers_LilyHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_LilyHeadShadow_UD.png");
	public static CatalogElement Flowers_LilyStamen_UD = new CatalogElement(true, "Flowers_LilyStamen", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_LilyStamen_UD.png");
	public static CatalogElement Flowers_OrchidAddition_UD = new CatalogElement(true, "Flowers_OrchidAddition", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_OrchidAddition_UD.png");
	public static CatalogElement Flowers_OrchidHeadBase_UD = new CatalogElement(true, "Flowers_OrchidHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_OrchidHeadBase_UD.png");
	public static CatalogElement Flowers_OrchidHeadShadow_UD = new CatalogElement(true, "Flowers_OrchidHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_OrchidHeadShadow_UD.png");
	public static CatalogElement Flowers_RoseHeadBase_UD = new CatalogElement(true, "Flowers_RoseHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_RoseHeadBase_UD.png");
	public static CatalogElement Flowers_RoseHeadShadow_UD = new CatalogElement(true, "Flowers_RoseHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_RoseHeadShadow_UD.png");
	public static CatalogElement Flowers_Seed_UD = new CatalogElement(true, "Flowers_Seed", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_Seed_UD.png");
	public static CatalogElement Flowers_Stem_UD = new CatalogElement(true, "Flowers_Stem", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_Stem_UD.png");
	public static CatalogElement Flowers_TulipHeadBase_UD = new CatalogElement(true, "Flowers_TulipHeadBase", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_TulipHeadBase_UD.png");
	/// <summary>
	/// m_Catalogs is declared right after this line and reads every one of these fields in its
	/// initializer. C# runs static field initializers in textual order, so an element declared
	/// below that array would still be null when the array captured it. The element fields are
	/// public and not readonly, but reassigning one later does not update the array, which keeps
	/// the reference it captured at type initialization.
	/// </summary>
	public static CatalogElement Flowers_TulipHeadShadow_UD = new CatalogElement(true, "Flowers_TulipHeadShadow", "UD", "Assets/Libraries/MAR/Textures/Asset Bundles/Flowers/UD/Flowers_TulipHeadShadow_UD.png");

	// Catalog container.
	private static CatalogElement[] m_Catalogs = new CatalogElement[] { Flowers_AlstroemeriaAddition_HD, Flowers_AlstroemeriaHeadBase_HD, Flowers_AlstroemeriaHeadShadow_HD, Flowers_CallaAddition_HD, Flowers_CallaHeadBase_HD, Flowers_CallaHeadShadow_HD, Flowers_CarnationHeadBase_HD, Flowers_CarnationHeadShadow_HD, Flowers_ChrysanthemumHeadBase_HD, Flowers_ChrysanthemumHeadShadow_HD, Flowers_CornCockleAddition_HD, Flowers_CornCockleHeadBase_HD, Flowers_CornCockleHeadShadow_HD, Flowers_DahliaHeadBase_HD, Flowers_DahliaHeadShadow_HD, Flowers_GardeniaHeadBase_HD, Flowers_GardeniaHeadShadow_HD, Flowers_GerberaAddition_HD, Flowers_GerberaHeadBase_HD, Flowers_GerberaHeadShadow_HD, Flowers_HydrangeaHeadBase_HD, Flowers_HydrangeaHeadShadow_HD, Flowers_LilyHeadBase_HD, Flowers_LilyHeadShadow_HD, Flowers_LilyStamen_HD, Flowers_OrchidAddition_HD, Flowers_OrchidHeadBase_HD, Flowers_OrchidHeadShadow_HD, Flowers_RoseHeadBase_HD, Flowers_RoseHeadShadow_HD, Flowers_Seed_HD, Flowers_Stem_HD, Flowers_TulipHeadBase_HD, Flowers_TulipHeadShadow_HD, Flowers_AlstroemeriaAddition_SD, Flowers_AlstroemeriaHeadBase_SD, Flowers_AlstroemeriaHeadShadow_SD, Flowers_CallaAddition_SD, Flowers_CallaHeadBase_SD, Flowers_CallaHeadShadow_SD, Flowers_CarnationHeadBase_SD, Flowers_CarnationHeadShadow_SD, Flowers_ChrysanthemumHeadBase_SD, Flowers_ChrysanthemumHeadShadow_SD, Flowers_CornCockleAddition_SD, Flowers_CornCockleHeadBase_SD, Flowers_CornCockleHeadShadow_SD, Flowers_DahliaHeadBase_SD, Flowers_DahliaHeadShadow_SD, Flowers_GardeniaHeadBase_SD, Flowers_GardeniaHeadShadow_SD, Flowers_GerberaAddition_SD, Flowers_GerberaHeadBase_SD, Flowers_GerberaHeadShadow_SD, Flowers_HydrangeaHeadBase_SD, Flowers_HydrangeaHeadShadow_SD, Flowers_LilyHeadBase_SD, Flowers_LilyHeadShadow_SD, Flowers_LilyStamen_SD, Flowers_OrchidAddition_SD, Flowers_OrchidHeadBase_SD, Flowers_OrchidHeadShadow_SD, Flowers_RoseHeadBase_SD, Flowers_RoseHeadShadow_SD, Flowers_Seed_SD, Flowers_Stem_SD, Flowers_TulipHeadBase_SD, Flowers_TulipHeadShadow_SD, Flowers_AlstroemeriaAddition_UD, Flowers_AlstroemeriaHeadBase_UD, Flowers_AlstroemeriaHeadShadow_UD, Flowers_CallaAddition_UD, Flowers_CallaHeadBase_UD, Flowers_CallaHeadShadow_UD, Flowers_CarnationHeadBase_UD, Flowers_CarnationHeadShadow_UD, Flowers_ChrysanthemumHeadBase_UD, Flowers_ChrysanthemumHeadShadow_UD, Flowers_CornCockleAddition_UD, Flowers_CornCockleHeadBase_UD, Flowers_CornCockleHeadShadow_UD, Flowers_DahliaHeadBase_UD, Flowers_DahliaHeadShadow_UD, Flowers_GardeniaHeadBase_UD, Flowers_GardeniaHeadShadow_UD, Flowers_GerberaAddition_UD, Flowers_GerberaHeadBase_UD, Flowers_GerberaHeadShadow_UD, Flowers_HydrangeaHeadBase_UD, Flowers_HydrangeaHeadShadow_UD, Flowers_LilyHeadBase_UD, Flowers_LilyHeadShadow_UD, Flowers_LilyStamen_UD, Flowers_OrchidAddition_UD, Flowers_OrchidHeadBase_UD, Flowers_OrchidHeadShadow_UD, Flowers_RoseHeadBase_UD, Flowers_RoseHeadShadow_UD, Flowers_Seed_UD, Flowers_Stem_UD, Flowers_TulipHeadBase_UD, Flowers_TulipHeadShadow_UD, };

	//------------------------------------------------------------------/

	public class ResourceTypes
	{
		/// <summary>
		/// No CatalogElement above is built with this name, so it is the one constant here without
		/// a matching element, texture or path.
		/// </summary>
		public const string NONE = "NONE";
		/// <summary>
		/// Each remaining constant equals, character for character, the name argument shared by
		/// that resource's three elements. This one matches the name used by
		/// Flowers_AlstroemeriaAddition_HD, _SD and _UD. The constants follow the same order as
		/// each tag group. Because they are const, callers get the string baked in at compile time.
		/// If an element's name argument changes and this constant does not, callers are left
		/// holding a name that no element carries.
		/// </summary>
		public const string Flowers_AlstroemeriaAddition = "Flowers_AlstroemeriaAddition";
		public const string Flowers_AlstroemeriaHeadBase = "Flowers_AlstroemeriaHeadBase";
		public const string Flowers_AlstroemeriaHeadShadow = "Flowers_AlstroemeriaHeadShadow";
		public const string Flowers_CallaAddition = "Flowers_CallaAddition";
		public const string Flowers_CallaHeadBase = "Flowers_CallaHeadBase";
		public const string Flowers_CallaHeadShadow = "Flowers_CallaHeadShadow";
		public const string Flowers_CarnationHeadBase = "Flowers_CarnationHeadBase";
		public const string Flowers_CarnationHeadShadow = "Flowers_CarnationHeadShadow";
		public const string Flowers_ChrysanthemumHeadBase = "Flowers_ChrysanthemumHeadBase";
		public const string Flowers_ChrysanthemumHeadShadow = "Flowers_ChrysanthemumHeadShadow";
		public const string Flowers_CornCockleAddition = "Flowers_CornCockleAddition";
		public const string Flowers_CornCockleHeadBase = "Flowers_CornCockleHeadBase";
		public const string Flowers_CornCockleHeadShadow = "Flowers_CornCockleHeadShadow";
		public const string Flowers_DahliaHeadBase = "Flowers_DahliaHeadBase";
		public const string Flowers_DahliaHeadShadow = "Flowers_DahliaHeadShadow";
		public const string Flowers_GardeniaHeadBase = "Flowers_GardeniaHeadBase";
		public const string Flowers_GardeniaHeadShadow = "Flowers_GardeniaHeadShadow";
		public const string Flowers_GerberaAddition = "Flowers_GerberaAddition";
		public const string Flowers_GerberaHeadBase = "Flowers_GerberaHeadBase";
		public const string Flowers_GerberaHeadShadow = "Flowers_GerberaHeadShadow";
		public const string Flowers_HydrangeaHeadBase = "Flowers_HydrangeaHeadBase";
		public const string Flowers_HydrangeaHeadShadow = "Flowers_HydrangeaHeadShadow";
		public const string Flowers_LilyHeadBase = "Flowers_LilyHeadBase";
		public const string Flowers_LilyHeadShadow = "Flowers_LilyHeadShadow";
		/// <summary>
		/// Present only for Lily, mirroring the single LilyStamen element per tag.
		/// </summary>
		public const string Flowers_LilyStamen = "Flowers_LilyStamen";
		public const string Flowers_OrchidAddition = "Flowers_OrchidAddition";
		public const string Flowers_OrchidHeadBase = "Flowers_OrchidHeadBase";
		public const string Flowers_OrchidHeadShadow = "Flowers_OrchidHeadShadow";
		public const string Flowers_RoseHeadBase = "Flowers_RoseHeadBase";
		public const string Flowers_RoseHeadShadow = "Flowers_RoseHeadShadow";
		/// <summary>
		/// Seed and the Stem constant below are the only two names without a flower in them,
		/// matching the one Seed and one Stem element per tag.
		/// </summary>
		public const string Flowers_Seed = "Flowers_Seed";
		public const string Flowers_Stem = "Flowers_Stem";
		public const string Flowers_TulipHeadBase = "Flowers_TulipHeadBase";
		/// <summary>
		/// Last constant. It and the 33 above it give 34 names, one per element in each tag group,
		/// with NONE as a 35th constant that has no element.
		/// </summary>
		public const string Flowers_TulipHeadShadow = "Flowers_TulipHeadShadow";
	}

	//------------------------------------------------------------------/
	// Catalog implementation.

	public static FlowersCatalog instance { get { return m_Instance; } }

	/// <summary>
	/// Registers this object as the shared catalog, then runs the fallback hook. The order matters:
	/// m_Instance is assigned first, so an override of LinkFallbacks can already reach this object
	/// through FlowersCatalog.instance. This method is declared virtual here rather than override.
	/// A subclass that overrides it and skips base.OnEnable() would leave the static instance unset
	/// and never run LinkFallbacks.
	/// </summary>
	protected virtual void OnEnable() {
		// Overwrites without checking, so a later enabled FlowersCatalog replaces the earlier one
		// as instance. Callers that already hold the old reference keep it.
		m_Instance = this;
		// Runs on every enable of the object, not just the first, so any override is invoked again
		// each time the object is re-enabled.
		LinkFallbacks();
	}

	/// <summary>
	/// Empty in this class, so enabling a plain FlowersCatalog links nothing. It is an override
	/// point that runs once per OnEnable, after instance has been set.
	/// </summary>
	protected virtual void LinkFallbacks()
	{
	}

	/// <summary>
	/// Returns the shared static array itself, not a copy, so every FlowersCatalog object exposes
	/// the same 102 elements. They are ordered all "HD" first, then "SD", then "UD". A caller that
	/// writes into the returned array changes it for every instance and every later caller.
	/// </summary>
	public override CatalogElement[] catalogs {
		get {
			return m_Catalogs ;
		}
	}

	/// <summary>
	/// Returns the constant "Flowers" for every instance. bundleName passes this value to the
	/// manifest, so it has to match whatever key the manifest uses for this catalog.
	/// </summary>
	public override string catalogName {
		get {
			return NAME ;
		}
	}

	/// <summary>
	/// Resolves the bundle name lazily and caches it in m_BundleName, a field this class does not
	/// declare and inherits from the base catalog.
	/// </summary>
	public override string bundleName {
		get {
			// Null and the empty string both count as unresolved. Only an unresolved read consults
			// the manifest; once a non-empty name is cached, later reads return it without
			// touching MARSettings. If the manifest yields null or empty, nothing usable is cached
			// and every later read queries it again.
			if (string.IsNullOrEmpty(m_BundleName)) {
				// Reads MARSettings.instance and its bundleManifest at the moment of access, so
				// both must be available by then; if either is null, this line throws
				// NullReferenceException. For example, the first read calls
				// GetBundleNameForCatalog("Flowers") and stores the result. A second read, with
				// that result non-empty, skips straight to the return.
				m_BundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName) ;
			}
			// Returns whatever the lookup produced, which can still be null or empty when the
			// manifest had no name for this catalog.
			return m_BundleName ;
		}
	}

	/// <summary>
	/// Yields true for every instance, since it only returns the constant HAS_DOWNLOADED_CONTENT
	/// and reads no per-object state.
	/// </summary>
	public override bool hasDownloadedContent {
		get {
			return HAS_DOWNLOADED_CONTENT ;
		}
	}

}
