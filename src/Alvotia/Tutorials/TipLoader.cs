using System.Collections.Generic;
using SimpleJSON;

namespace Alvotia.Tutorials
{
    /// <summary>
    /// Reads the tips document: {"tips": [{"text", "weight", "image", "conditions": [...]}],
    /// "tip_config": {...}}. Conditions use the tutorial condition format and are built by the
    /// tutorial loader; ones it cannot build are skipped, as in tutorials.
    /// </summary>
    public class TipLoader
    {
        public const string k_tips = "tips";
        public const string k_text = "text";
        public const string k_weight = "weight";
        public const string k_image = "image";

        public const string k_minLoadCount = "min_load_count";
        public const string k_minAvgLoadTime = "min_avg_load_time";
        public const string k_maxLoadCount = "max_load_count";
        public const string k_showDelay = "show_delay";
        public const string k_displayMultiple = "display_multiple";

        public TipLoader()
        {
        }

        /// <summary>
        /// The tips in document order; an empty array when the document has none or is not JSON.
        /// </summary>
        public Tip[] LoadTips(string json, TutorialLoader tutorialLoader)
        {
            JSONNode root = JSON.Parse(json);
            if (root == null || root[k_tips] == null)
            {
                return new Tip[0];
            }

            JSONArray tipsJSON = root[k_tips].AsArray;
            List<Tip> tips = new List<Tip>(tipsJSON.Count);
            for (int i = 0; i < tipsJSON.Count; i++)
            {
                JSONNode tipJSON = tipsJSON[i];
                Tip tip = new Tip();
                tip.Text = tipJSON[k_text].Value;
                tip.ImageURL = tipJSON[k_image].Value;
                if (tipJSON[k_weight] != null)
                {
                    tip.Weight = tipJSON[k_weight].AsFloat;
                }

                if (tipJSON[TutorialLoader.k_conditions] != null)
                {
                    JSONArray conditions = tipJSON[TutorialLoader.k_conditions].AsArray;
                    for (int c = 0; c < conditions.Count; c++)
                    {
                        ITutorialCondition condition = tutorialLoader.CreateCondition(conditions[c]);
                        if (condition != null)
                        {
                            tip.AddCondition(condition);
                        }
                    }
                }
                tips.Add(tip);
            }
            return tips.ToArray();
        }

        /// <summary>
        /// The config under key; null when it is missing, so the default config applies.
        /// </summary>
        public TipConfig LoadConfig(string json, string key)
        {
            JSONNode root = JSON.Parse(json);
            if (root == null || root[key] == null)
            {
                return null;
            }

            JSONNode node = root[key];
            TipConfig config = new TipConfig();
            if (node[k_minLoadCount] != null) config.m_minLoadCount = node[k_minLoadCount].AsInt;
            if (node[k_minAvgLoadTime] != null) config.m_minAvgLoadTime = node[k_minAvgLoadTime].AsFloat;
            if (node[k_maxLoadCount] != null) config.m_maxLoadCount = node[k_maxLoadCount].AsInt;
            if (node[k_showDelay] != null) config.m_showDelay = node[k_showDelay].AsFloat;
            if (node[k_displayMultiple] != null) config.m_displayMultiple = node[k_displayMultiple].AsBool;
            return config;
        }
    }
}
