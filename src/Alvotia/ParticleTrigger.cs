using UnityEngine;

namespace Alvotia
{
    /// <summary>
    /// Marks an object whose particles a controller triggers; it is referenced as a serialized field.
    /// </summary>
    public class ParticleTrigger : MonoBehaviour
    {
    }
}
