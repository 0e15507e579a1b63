/*
 * Property attribute that stores the string array given at declaration for an inspector drawer.
 */
using UnityEngine;

namespace Alvotia
{
    public class NamedArrayAttribute : PropertyAttribute
    {
        public readonly string[] names;
        public NamedArrayAttribute(string[] names) { this.names = names; }
    }
}
