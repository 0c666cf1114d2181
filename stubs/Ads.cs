// Stand-ins for the HeyZap and Vungle ad SDKs and the game's wrappers of them (CHeyZapIncentiveAd, CAds),
// since no ad network can be reached here. HeyZap always has an ad and Vungle never has one; an ad ends as
// soon as it is shown, and is only logged and counted. No reward is faked.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 1;
    public static string publisherId;

    public static void start(string publisherId, int flags)
    {
        HeyzapAds.publisherId = publisherId;
        Debug.Log("HeyZap started");
    }
}

public static class HZIncentivizedAd
{
    public static bool isAvailable(string tag)
    {
        return true;
    }
}

public static class HZInterstitialAd
{
    public static int shown;

    public static void show(string tag)
    {
        shown++;
        Debug.Log("HeyZap interstitial shown and closed");
    }
}

public static class Vungle
{
    public static string appId;

    public static void init(string appId, string iosAppId, string windowsAppId)
    {
        Vungle.appId = appId;
        Debug.Log("Vungle started");
    }

    public static bool isAdvertAvailable()
    {
        return false;
    }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("Vungle has no ad to play");
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Debug.Log("Vungle has no ad to play");
    }
}

public class CHeyZapIncentiveAd : MonoBehaviour
{
    public int _RewardAdsShown;

    public void init()
    {
        Debug.Log("HeyZap rewarded ads ready");
    }

    public bool isAvailable()
    {
        return HZIncentivizedAd.isAvailable("default");
    }

    public void showRewardAd()
    {
        _RewardAdsShown++;
        Debug.Log("HeyZap rewarded ad shown and closed");
    }
}

public class CAds : MonoBehaviour
{
    public void PromptInterstitial()
    {
        HZInterstitialAd.show("default");
    }
}
