/*
 * Base component for an ad provider. Subclasses implement Init and ShowAd and report progress by
 * calling the protected helpers, each of which raises its matching public event. IsAdReady reports
 * false unless a subclass overrides it.
 */
using UnityEngine;

public abstract class AdNetworkBase : MonoBehaviour
{
    #region -------FIELDS-------
    public delegate void AdEvent();
    
    public event AdEvent OnAdLoadedEvent;
    public event AdEvent OnAdFailedToLoadEvent;
    public event AdEvent OnAdShownEvent;
    public event AdEvent OnAdDismissedEvent;
    public event AdEvent OnAdClickedEvent;
    #endregion

    #region -------PROPERTIES-------
    public virtual bool IsAdReady => false;
    #endregion

    #region -------FUNCTIONS-------
    public abstract void Init();

    public abstract void ShowAd();
    #endregion

    #region -------HELPER FUNCTIONS-------
    /// <summary>
    /// Each helper checks for subscribers first, so raising an event with no handlers attached does
    /// nothing instead of throwing.
    /// </summary>
    protected void AdLoaded()
    {
        if (OnAdLoadedEvent != null)
            OnAdLoadedEvent.Invoke();
    }

    protected void AdFailedToLoad()
    {
        if (OnAdFailedToLoadEvent != null)
            OnAdFailedToLoadEvent.Invoke();
    }

    protected void AdShown()
    {
        if (OnAdShownEvent != null)
            OnAdShownEvent.Invoke();
    }

    protected void AdDismissed()
    {
        if (OnAdDismissedEvent != null)
            OnAdDismissedEvent.Invoke();
    }

    protected void AdClicked()
    {
        if (OnAdClickedEvent != null)
            OnAdClickedEvent.Invoke();
    }
    #endregion

}
