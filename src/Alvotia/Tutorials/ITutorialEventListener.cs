using System;

namespace Alvotia.Tutorials
{
    /// <summary>
    /// Waits, while listening, for a game event and then raises OnTrigger.
    /// </summary>
    public interface ITutorialEventListener
    {
        event EventHandler OnTrigger;
        bool IsListening { get; }
        void StartListening();
        void StopListening();
    }
}
