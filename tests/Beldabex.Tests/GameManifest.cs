using System.IO;
using System.Reflection;
using Jalnodor.Libraries.Magic;
using UnityEngine;

namespace Beldabex.Tests
{
    /// <summary>
    /// Puts a manifest where a previous session saved it and starts the game's configs from it,
    /// as the Magic SDK and PlayerNode do: Manifest.Initialize reads the saved copy and
    /// BeldabexResources.Load builds every catalog and config from it with the game's loaders.
    /// </summary>
    internal static class GameManifest
    {
        public static void Load(string manifestJson)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Jalnodor.Libraries.Magic.Manifest"), manifestJson);
            PlayerPrefs.SetString("Jalnodor.Libraries.Magic.Manifest.Hash", "saved");
            if (Manifest.Instance == null)
            {
                new Manifest().PreInitialize();
            }
            Manifest.Instance.autoCheckOnLaunch = false;
            Manifest.Instance.Initialize(null);
            ResetCatalogs();
            BeldabexResources.Load();
        }

        /// <summary>
        /// The game's catalogs and converter are static and fill only while empty: each test starts
        /// from the state of a new process.
        /// </summary>
        public static void ResetCatalogs()
        {
            typeof(BeldabexResources).GetField("m_economyConverter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            BeldabexResources.CurrencyCatalog.Clear();
            BeldabexResources.FlowerCatalogue.Clear();
            BeldabexResources.CertificateCatalog.Clear();
            BeldabexResources.MapEntityCatalog.Clear();
            BeldabexResources.ToolCatalog.Clear();
            BeldabexResources.DisplayStandCatalog.Clear();
            BeldabexResources.ArrangementTypeCatalog.Clear();
            BeldabexResources.DecorBaseCatalog.Clear();
            BeldabexResources.DecorGiftCatalog.Clear();
            BeldabexResources.LootCatalog.Clear();
        }

        public static string Economy = "\"economy\":{\"time\":1,\"coins\":1,\"xp\":2,\"prestige\":1,\"gems\":0.5}";
    }
}
