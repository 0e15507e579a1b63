using MAR;
using MAR.Catalogs;
using System;
using UnityEngine;

[Serializable]
public partial class ArrangementsCatalog : ResourceCatalog
{
    public const string NAME = "Arrangements";
    public const bool HAS_DOWNLOADED_CONTENT = true;

	/// <summary>
	/// Single shared instance for this catalog; starts null until assigned elsewhere in the type.
	/// </summary>
	private static ArrangementsCatalog m_Instance = null;

    public ArrangementsCatalog()
    {
    }
}
