using System.Collections;

namespace Alvotia
{
    /// <summary>
    /// A step that must run before a scene is ready; it reports its progress while it runs.
    /// </summary>
    public interface IPreloadDependency
    {
        int Priority { get; set; }
        float GetProgressPercentage();
        IEnumerator RunDependency_cr();
    }
}
