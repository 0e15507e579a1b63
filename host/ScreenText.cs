// The screen as text: each active object with its components, indented by depth, and after it
// what its texts say and where its bars stand.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class ScreenText
    {
        public static void Dump(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            string components = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform))
                .GroupBy(c => c.GetType().Name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
            Console.WriteLine(new string(' ', depth * 2) + t.name + (components.Length > 0 ? " [" + components + "]" : "") + Shown(t));
            foreach (Transform child in t)
            {
                Dump(child, depth + 1);
            }
        }

        private static string Shown(Transform t)
        {
            string shown = "";
            foreach (Component c in t.GetComponents<Component>())
            {
                TMPro.TMP_Text tmp = c as TMPro.TMP_Text;
                UnityEngine.UI.Text text = c as UnityEngine.UI.Text;
                UnityEngine.UI.Slider slider = c as UnityEngine.UI.Slider;
                if (tmp != null && tmp.text.Length > 0)
                {
                    shown += " \"" + tmp.text + "\"";
                }
                else if (text != null && text.text.Length > 0)
                {
                    shown += " \"" + text.text + "\"";
                }
                else if (slider != null)
                {
                    shown += " value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
                }
            }
            return shown;
        }
    }
}
