/*
 * Builds an array of Tutorial objects from JSON text.
 */
namespace Alvotia.Tutorials
{
    public interface ITutorialLoader
    {
        Tutorial[] LoadTutorials(string jsonRoot);
    }
}
