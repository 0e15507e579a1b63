/*
 * Console command that logs diagnostics about one scene object found by name. Execute takes the
 * name from the first argument and an optional mode from the second, and sets a flag for each
 * section to print. It then calls the Print helpers, and each helper writes indented notes through
 * the PrintVariable overloads. With no mode, only the basic section prints: transform values,
 * RectTransform layout values when the object has them, and the list of components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Jalnodor.UnfuddleSystem.Commands
{
    internal class ObjCommand : UnfuddleCommand
    {
        public ObjCommand()
        {
        }

        public void PrintVariable(string name, object val)
        {
            this.LogNote(string.Format("    {0}: {1}", name, val));
        }

        /// <summary>
        /// Uses the same output format as the object overload.
        /// </summary>
        public void PrintVariable(string name, int val)
        {
            this.LogNote(string.Format("    {0}: {1}", name, val));
        }

        /// <summary>
        /// The Vector2, Vector3 and Rect overloads print each part as a labelled field instead of
        /// using Unity's default ToString text.
        /// </summary>
        public void PrintVariable(string name, Vector2 val)
        {
            this.LogNote(string.Format("    {0}: X={1} : Y={2}", name, val.x, val.y));
        }

        public void PrintVariable(string name, Vector3 val)
        {
            this.LogNote(string.Format("    {0}: X={1}, Y={2}, Z={3}", name, val.x, val.y, val.z));
        }

        public void PrintVariable(string name, Rect val)
        {
            this.LogNote(string.Format("    {0}: X={1}, Y={2}, W={3}, H={4}", name, val.x, val.y, val.width, val.height));
        }

        public void PrintTransform(Transform trans)
        {
            // Root objects have no parent, so the parent line is skipped for them.
            if (trans.parent != null)
            {
                this.LogNote(string.Format("    trans.parent: {0}", trans.parent.gameObject.name));
            }
            PrintVariable("trans.childCount", trans.childCount);
            PrintVariable("trans.localPosition", trans.localPosition);
            PrintVariable("trans.localScale", trans.localScale);
            PrintVariable("trans.position", trans.position);
        }
        public void PrintRectTransform(RectTransform trans)
        {
            // Callers pass the result of an as-cast, which is null for objects without a
            // RectTransform; for those objects nothing is printed.
            if (trans == null) { return; }
            PrintVariable("trans.anchoredPosition", trans.anchoredPosition);
            PrintVariable("trans.anchoredPosition3D", trans.anchoredPosition3D);
            PrintVariable("trans.anchorMax", trans.anchorMax);
            PrintVariable("trans.anchorMin", trans.anchorMin);
            PrintVariable("trans.offsetMax", trans.offsetMax);
            PrintVariable("trans.offsetMin", trans.offsetMin);
            PrintVariable("trans.pivot", trans.pivot);
            PrintVariable("trans.rect", trans.rect);
            PrintVariable("trans.sizeDelta", trans.sizeDelta);
        }

        public void PrintComponents(GameObject gameObject)
        {
            Component[] components = gameObject.GetComponents<Component>();
            for (int i = 0, len = components.Length; i < len; ++i)
            {
                Component comp = components[i];
                // The exact type is compared. AudioSource entries get a label with only their
                // index, and every other component prints its index and full type name.
                if (comp.GetType() == typeof(UnityEngine.AudioSource))
                {
                    this.LogNote(string.Format("    --Audio Component {0}--", i));
                }
                else
                {
                    this.LogNote(string.Format("    --Component [{0}]: {1}--", i, comp.GetType()));
                }
            }
        }

        public void PrintImageComponent(GameObject gameObject)
        {
            // GetComponent returns the first Image on the object, and only that Image's type
            // setting is printed.
            Image image = gameObject.GetComponent<Image>();
            if (image == null) {
                this.LogNote("    Image component not available.");
                return;
            }
            // The Image.Type enum value goes through the object overload and prints as its enum
            // name.
            PrintVariable("ImageType", image.type);
        }

        public void PrintChildNames(GameObject gameObject)
        {
            Transform trans = gameObject.transform;
            // Lists direct children only, in hierarchy order; grandchildren are not visited.
            for (int i = 0, len = trans.childCount; i < len; ++i)
            {
                Transform childTrans = trans.GetChild(i);
                PrintVariable("child[" + i + "]", childTrans.gameObject.name);
            }
        }

        /// <summary>
        /// Splits the same way as the base class: runs of spaces collapse, so "Canvas  all" gives
        /// ["Canvas", "all"], and an object name containing spaces turns into several arguments.
        /// </summary>
        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            // With no arguments there is no object name, so nothing is printed or logged.
            if (args.Length == 0) { return; }

            // GameObject.Find returns only active objects, and a name containing slashes is
            // treated as a path through the hierarchy.
            GameObject gameObject = GameObject.Find(args[0]);
            if (gameObject == null)
            {
                this.LogNote(string.Format("Object: '{0}' was not found.", args[0]));
                return;
            }

            Transform trans = gameObject.transform;
            RectTransform rTrans = gameObject.transform as RectTransform;

            // Mode selection: with no second argument only basic is on; "all" turns on every
            // section; "image", "cnames" or "basic" each turn on one section; any other word, such
            // as "foo", turns on none, so nothing more prints. Arguments after the second are
            // ignored.
            bool extraArgsExist = args.Length > 1;
            bool imageInfo = false;
            bool childNames = false;
            bool basicInfo = !extraArgsExist;
            if (extraArgsExist)
            {
                bool isExtendedCmd = args[1] == "all";
                imageInfo = args[1] == "image" || isExtendedCmd;
                childNames = args[1] == "cnames" || isExtendedCmd;
                basicInfo = args[1] == "basic" || isExtendedCmd;
            }

            if (basicInfo)
            {
                PrintTransform(trans);
                // Non-UI objects have a plain Transform, so this cast gives null and
                // PrintRectTransform returns at once.
                PrintRectTransform(gameObject.transform as RectTransform);
                PrintComponents(gameObject);
            }
            if (imageInfo)
            {
                PrintImageComponent(gameObject);
            }
            if (childNames)
            {
                PrintChildNames(gameObject);
            }
        }

        public override string HelpInfo()
        {
            return "Prints object component information of a specific GameObject. \n1st Arg: Name of the object. \n2nd Arg: all, image (for image component info), cnames (for names of all child objects) or basic (for transform and list of components).";
        }
    }
}
