/*
 * Marks ArrangementsCatalog serializable and adds a constant, always-true downloaded-content flag.
 */
using MAR;
using MAR.Catalogs;
using System;
using UnityEngine;

[Serializable]
public partial class ArrangementsCatalog : ResourceCatalog
{
    public const bool HAS_DOWNLOADED_CONTENT = true;

    public ArrangementsCatalog()
    {
    }
}
