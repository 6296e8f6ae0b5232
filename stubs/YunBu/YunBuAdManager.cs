// Stand-in for the YunBu ad SDK: the ad manager that the game asks for videos and interstitials.
using System;
using UnityEngine;

/// <summary>
/// Ads of the YunBu SDK: whether a rewarded video is ready, playing it, interstitials and switches.
/// </summary>
public class YunBuAdManager
{
    private static YunBuAdManager _instance;

    public static YunBuAdManager Instance
    {
        get { return _instance ?? (_instance = new YunBuAdManager()); }
    }

    /// <summary>
    /// Whether a rewarded video is ready (true at start); only tests change it.
    /// </summary>
    public bool VideoReady = true;

    public bool HaveVideo(string place)
    {
        return VideoReady;
    }

    /// <summary>
    /// The viewer watches the video to its end: the callback gets the SDK's result at once.
    /// </summary>
    public void PlayYunBuVideo(int type, string place, Action<int> callback)
    {
        YunBuSdkManager.Instance.PlayYunBuVideo(type, place, callback);
    }

    public void ShowInterstitial(string place)
    {
        Debug.Log("YunBu interstitial ad: " + place);
    }

    /// <summary>
    /// Every switch of the SDK's remote settings is on.
    /// </summary>
    public bool CanShowSwich(string name)
    {
        return true;
    }
}
