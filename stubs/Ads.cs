// Stand-in for the ad service (ADManager) and the cross-promotion SDK (CrossPromotion). No ads are
// shown: the banner is a flag, and a rewarded video counts as watched and calls back at once.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ADManager
{
    public static ADManager Instance { get; } = new ADManager();

    public bool isShowBanner;
    public int rewardedVideos;

    public bool IsNoAds() { return ObscuredPrefs.GetBool("NoAds", false); }
    public void ShowBanner() { isShowBanner = true; Debug.Log("AD: banner shown"); }
    public void HideBanner() { isShowBanner = false; Debug.Log("AD: banner hidden"); }
    public void ShowInterstitialAd() { Debug.Log("AD: interstitial"); }

    public void ShowRewardedVideo(Action callback)
    {
        rewardedVideos++;
        Debug.Log("AD: rewarded video watched");
        callback();
    }
}

public static class CrossPromotion
{
    public static int queued;
    public static void addShowAdsToQueue() { queued++; Debug.Log("CrossPromotion: ads queued"); }
    public static void showPrivacyWindow(bool show) { Debug.Log("CrossPromotion: privacy window " + show); }
}
