/*
 * An action a tutorial carries out when Invoke is called.
 */
namespace Alvotia.Tutorials
{
    public interface ITutorialAction
    {
        void Invoke();
    }
}
