// The screen as text: each active object with its components, indented by depth, and after it
// what its texts and input fields say, where its bars stand, whether its toggles are on, where
// its cameras look, its sprites' colours (when not white), which buttons are not interactable and
// the alpha of a canvas group faded below 1 (at 0 the engine draws nothing under it); a UI object's
// line gives its place on the screen.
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
            Console.WriteLine(new string(' ', depth * 2) + t.name + (components.Length > 0 ? " [" + components + "]" : "") + Place(t) + Shown(t));
            foreach (Transform child in t)
            {
                Dump(child, depth + 1);
            }
        }

        private static string Place(Transform t)
        {
            return t is RectTransform ? string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", t.position.x, t.position.y) : "";
        }

        private static string Shown(Transform t)
        {
            string shown = "";
            foreach (Component c in t.GetComponents<Component>())
            {
                TMPro.TMP_Text tmp = c as TMPro.TMP_Text;
                UnityEngine.UI.Text text = c as UnityEngine.UI.Text;
                UnityEngine.UI.Slider slider = c as UnityEngine.UI.Slider;
                UnityEngine.UI.InputField input = c as UnityEngine.UI.InputField;
                UnityEngine.UI.Toggle toggle = c as UnityEngine.UI.Toggle;
                Camera camera = c as Camera;
                SpriteRenderer sprite = c as SpriteRenderer;
                UnityEngine.UI.Button button = c as UnityEngine.UI.Button;
                CanvasGroup group = c as CanvasGroup;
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
                else if (input != null)
                {
                    shown += " input=\"" + input.text + "\"";
                }
                else if (toggle != null)
                {
                    shown += toggle.isOn ? " on" : " off";
                }
                else if (camera != null)
                {
                    shown += string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}) size {2:0.##}", t.position.x, t.position.y, camera.orthographicSize);
                }
                else if (sprite != null && !sprite.color.Equals(Color.white))
                {
                    shown += string.Format(CultureInfo.InvariantCulture, " colour ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a);
                }
                else if (button != null && !button.interactable)
                {
                    shown += " not interactable";
                }
                else if (group != null && group.alpha < 1)
                {
                    shown += " alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture);
                }
            }
            return shown;
        }
    }
}
