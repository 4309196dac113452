// Plain stand-ins for the services the game calls and these machines don't have: ads (Ads_Manager:
// an interstitial is always loaded, and showing an ad only logs it and calls back), the leaderboard
// (Native_Manager), analytics (Analytics: logs each event) and store billing (Billing: every
// purchase is answered unpaid).
using System;
using UnityEngine;

public class Ads_Manager
{
    static readonly Ads_Manager instance = new Ads_Manager();

    public Action OnInterstitialAdClose;

    public static Ads_Manager Instance()
    {
        return instance;
    }

    public bool IsInterstitialLoaded()
    {
        return true;
    }

    public void showResultAds()
    {
        Debug.Log("[Ads] interstitial shown");
        if (OnInterstitialAdClose != null)
            OnInterstitialAdClose();
    }

    public void ShowRewardedAd(Action onReward)
    {
        Debug.Log("[Ads] rewarded ad shown");
        onReward();
    }
}

public class Native_Manager
{
    public static readonly Native_Manager Instance = new Native_Manager();

    int bestStage;

    public void ReportBestStage(int stage)
    {
        bestStage = Math.Max(bestStage, stage);
        Debug.Log("[Leaderboard] best stage " + bestStage);
    }
}

public static class Analytics
{
    public static void LogEvent(string name, params object[] values)
    {
        Debug.Log("[Analytics] " + name + " " + string.Join(" ", values));
    }
}

public static class Billing
{
    public static void Purchase(string productId, Action<bool> onResult)
    {
        Debug.Log("[Billing] " + productId + ": unpaid");
        onResult(false);
    }
}
