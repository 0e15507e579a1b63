// The screen as text: each active object with its components, indented by depth.
using System;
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
            string components = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
            Console.WriteLine(new string(' ', depth * 2) + t.name + (components.Length > 0 ? " [" + components + "]" : ""));
            foreach (Transform child in t)
            {
                Dump(child, depth + 1);
            }
        }
    }
}
