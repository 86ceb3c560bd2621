using UnityEngine;

public static class InstalledAppsReporter
{
    private const string FACEBOOK_PACKAGE = "com.facebook.katana";

    public static bool IsFacebookInstalled => IsAppInstalled(FACEBOOK_PACKAGE);

    /// <summary>
    /// Android answers through the package manager (an app is installed when it has a launch intent);
    /// other platforms answer false.
    /// </summary>
    private static bool IsAppInstalled(string packageName)
    {
        if (!PlatformRecognition.IsAndroidDevice)
        {
            return false;
        }

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        if (activity == null)
        {
            return false;
        }
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        if (packageManager == null)
        {
            return false;
        }
        return packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName) != null;
    }
}
