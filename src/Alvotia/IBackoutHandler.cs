namespace Alvotia
{
    /// <summary>
    /// Handles the back button (Android) or escape key when it reaches the BackoutDelegator.
    /// </summary>
    public interface IBackoutHandler
    {
        void OnBackout();
    }
}
