using UnityEngine;

namespace Alvotia.Utils
{
    /// <summary>
    /// Marks a [Flags] enum field so the inspector draws it as a set of flags.
    /// </summary>
    public class AlvotiaEnumAttribute : PropertyAttribute
    {
    }
}
