// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour, the base of the UI components,
// written for this project's build.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
