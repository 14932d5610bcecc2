// Stand-in for the VoodooSauce ad SDK: no ad network. An ad "shows" until the viewer closes it
// (CloseAd), which then calls the game's callback; the cross-promo is a flag.
using System;

public static class VoodooSauce
{
    public static bool rewardedVideoReady = true, interstitialReady = true;
    public static bool crossPromoShown;
    /// <summary>
    /// "interstitial" or "rewarded video" while an ad shows, else null.
    /// </summary>
    public static string adShowing;
    public static Action onAdClosed;

    public static bool IsRewardedVideoAvailable()
    {
        return rewardedVideoReady;
    }

    public static bool IsInterstitialAvailable()
    {
        return interstitialReady;
    }

    public static void ShowInterstitial(Action onComplete)
    {
        adShowing = "interstitial";
        onAdClosed = onComplete;
    }

    public static void ShowRewardedVideo(Action onComplete)
    {
        adShowing = "rewarded video";
        onAdClosed = onComplete;
    }

    public static void CloseAd()
    {
        Action onComplete = onAdClosed;
        adShowing = null;
        onAdClosed = null;
        onComplete?.Invoke();
    }

    public static void ShowCrossPromo()
    {
        crossPromoShown = true;
    }

    public static void HideCrossPromo()
    {
        crossPromoShown = false;
    }
}
