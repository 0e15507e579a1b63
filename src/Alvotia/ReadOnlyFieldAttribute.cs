/*
 * Property attribute with no members, used only as a marker on fields.
 */
using UnityEngine;

namespace Alvotia
{
    public class ReadOnlyFieldAttribute : PropertyAttribute
    {
    }
}
