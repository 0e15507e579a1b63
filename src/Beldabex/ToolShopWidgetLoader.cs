
/*
 * Reads a touch radius from a JSON object and wraps it in a TooltipConfig.
 */
namespace Beldabex
{
    public class TooltipConfig
    {
        public float TouchRadius { get; protected set; }

        /// <summary>
        /// Because this parameterless constructor is private, the float constructor is the only
        /// public way to create a config.
        /// </summary>
        TooltipConfig() {}

        public TooltipConfig(float touchRadius)
        {
            TouchRadius = touchRadius;
        }
    }


    public class TooltipConfigLoader
    {
        const string k_touchRadius = "touch_radius";

        public TooltipConfig CreateConfigFromJson(string json)
        {
            SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(json);
            // The radius stays 0 when the JSON fails the check or has no touch_radius key, and all
            // other keys are ignored.
            float radius = 0;

            if (Alvotia.Parsing.JsonUtil.IsNodeValid(node, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                System.Collections.Generic.List<string> listKeys = new System.Collections.Generic.List<string>(node.Keys);
                foreach (string key in listKeys)
                {
                    switch (key)
                    {
                        case k_touchRadius:
                            radius = node[key].AsFloat;
                            break;
                        default:
                            break;
                    }
                }
            }
            return new TooltipConfig(radius);
        }
    }
}
