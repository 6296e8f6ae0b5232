// Stand-in for the YunBu ad SDK: the SDK entry that plays rewarded videos.
using System;
using UnityEngine;

/// <summary>
/// Plays rewarded videos; the viewer always watches to the end.
/// </summary>
public class YunBuSdkManager
{
    /// <summary>
    /// The result a callback gets when the video was watched to its end.
    /// </summary>
    public const int VIDEO_RESULT_SUCCESS = 1;

    private static YunBuSdkManager _instance;

    public static YunBuSdkManager Instance
    {
        get { return _instance ?? (_instance = new YunBuSdkManager()); }
    }

    public void PlayYunBuVideo(int type, string place, Action<int> callback)
    {
        Debug.Log("YunBu video " + type + ": " + place);
        callback(VIDEO_RESULT_SUCCESS);
    }
}
