// Stand-in for Unity's UnityEngine.ColorUtility, written for this project's build: a colour as
// the hex digits of an HTML colour (RRGGBB or RRGGBBAA).
namespace UnityEngine
{
    public static class ColorUtility
    {
        private static string Hex(float channel)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255.0f).ToString("X2");
        }

        public static string ToHtmlStringRGB(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return ToHtmlStringRGB(color) + Hex(color.a);
        }
    }
}
