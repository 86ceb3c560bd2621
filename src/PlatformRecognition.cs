using System;
using UnityEngine;

public static class PlatformRecognition
{
    public static bool IsEditor => Application.isEditor;
    public static bool IsAndroidDevice => Application.platform == RuntimePlatform.Android;
    public static bool IsIOSMobile => Application.platform == RuntimePlatform.IPhonePlayer;
    public static bool IsAppleTV => Application.platform == RuntimePlatform.tvOS;

    /// <summary>
    /// Platforms whose store is Apple's (restore purchases, Apple receipts).
    /// </summary>
    public static bool IsAppleDevice => IsIOSMobile || IsAppleTV;

    /// <summary>
    /// An iPhone with a tall screen (long side at least 2.1 times the short side).
    /// </summary>
    public static bool IsIPhoneX
    {
        get
        {
            int shortSide = Math.Min(Screen.width, Screen.height);
            return IsIOSMobile && shortSide > 0 && Math.Max(Screen.width, Screen.height) >= 2.1f * shortSide;
        }
    }
}
