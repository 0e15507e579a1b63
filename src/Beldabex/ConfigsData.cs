/*
 * Turns a JSON string into a PlayerConfigs object that wraps a Settings instance and reads named
 * tags from it, such as a default garden name.
 */
using Alvotia;
using Alvotia.Parsing;
using SimpleJSON;
using System.Diagnostics;

namespace Beldabex
{
    public class PlayerConfigs
    {
        public const string k_uploadInterval = "upload_interval";
        public const string k_saveInterval = "save_interval";
        public const string k_defaultGardenName = "default_name";

        protected Settings m_settings;

        public PlayerConfigs(Settings settings)
        {
            m_settings = settings;
        }

        public Settings Settings { get { return m_settings; } }

        /// <summary>
        /// GetTag is given "Local Garden" as the fallback value for the default_name tag.
        /// </summary>
        public string DefaultName { get { return Settings.GetTag(k_defaultGardenName, "Local Garden"); } }
    }

    public class PlayerConfigsLoader
    {
        private const string RecipeCostScore = "RecipeCostScore";
        private const string RecipeCostType = "RecipeCostType";

        public PlayerConfigsLoader()
        {

        }

        public PlayerConfigs Load(string json)
        {
            var result = SimpleJSON.JSON.Parse(json);
            // The parsed node is used only as a validity check, and the current source line number
            // is handed to it; when the check fails, Load returns null instead of a config.
            if (!JsonUtil.IsNodeValid(result, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            Settings settings = new Settings();
            SettingsSerializer serializer = new SettingsSerializer("settings");
            // The original string, not the parsed node, is deserialized into the new Settings
            // under the "settings" name.
            serializer.Deserialize(json, ref settings);

            PlayerConfigs configs = new PlayerConfigs(settings);
            return configs;
        }
    }
}
