namespace Alvotia.Ads
{
    /// <summary>
    /// The ad network AdManager plays its interstitial and rewarded ads through.
    /// </summary>
    public interface IServiceStrategy
    {
        bool IsInterstitialAdAvailable();
        bool PlayInterstitialAdNow();
        bool IsRewardedAdAvailable();
        bool PlayRewardedAdNow();
    }
}
