/*
 * Static entry points that share a texture through the native share sheet, Facebook or Instagram.
 * Each picks the iOS or Android plugin by PlatformRecognition.IsIOSMobile. Paths that wait for a
 * result subscribe a static handler just before starting, and the handler unsubscribes itself on
 * its first callback. Results are only logged or shown as a toast or popup; the iOS native share
 * subscribes no handler.
 */
using SA.Common.Models;
using UnityEngine;

public static class Share
{
    private const string SHARE_TITLE = "Share My Pixels";
    private const string SHARE_MESSAGE = "Look what I have drawn in My Pixels!";

    public static void ShareNative(Texture2D texture)
    {
        if (PlatformRecognition.IsIOSMobile)
        {
            IOSSocialManager.Instance.ShareMedia(SHARE_MESSAGE, texture);
        }
        else
        {
            // Any platform other than iOS mobile takes the Android path.
            AndroidSocialGate.OnShareIntentCallback += OnPostingCompleteNativeAndroid;
            AndroidSocialGate.StartShareIntent(SHARE_TITLE, SHARE_MESSAGE, texture, string.Empty);
        }
    }

    public static void ShareToFacebook(Texture2D texture)
    {
        if (PlatformRecognition.IsIOSMobile)
        {
            IOSSocialManager.OnFacebookPostResult += OnPostingCompleteFacebookIOS;
            IOSSocialManager.Instance.FacebookPost(SHARE_MESSAGE, null, texture);

        }
        else if (!InstalledAppsReporter.IsFacebookInstalled)
        {
            // Android without the Facebook app shows a toast and does not start a share.
            AndroidToast.ShowToastNotification("Facebook app not found.");
        }
        else
        {
            AndroidSocialGate.OnShareIntentCallback += OnPostingCompleteNativeAndroid;
            // "facebook.katana" goes as the last argument where the native share passes an empty
            // string.
            AndroidSocialGate.StartShareIntent(SHARE_TITLE, SHARE_MESSAGE, texture, "facebook.katana");
        }
    }

    public static void ShareToInstagram(Texture2D texture)
    {
        if (PlatformRecognition.IsIOSMobile)
        {
            IOSSocialManager.OnInstagramPostResult += OnPostingCompleteInstaIOS;
            IOSSocialManager.Instance.InstagramPost(texture);
        }
        else
        {
            AndroidInstagramManager.OnPostingCompleteAction += OnPostingCompleteInstaAndroid;
            AndroidInstagramManager.Instance.Share(texture);
        }
    }

    /// <summary>
    /// Error code 1 also shows a "Facebook App not found" popup; any other error is only logged.
    /// </summary>
    private static void OnPostingCompleteFacebookIOS(Result result)
    {
        IOSSocialManager.OnFacebookPostResult -= OnPostingCompleteFacebookIOS;
        if (result.HasError)
        {
            Debug.LogError("Posting to Facebook failed. Error: " + result.Error);

            if (result.Error.Code == 1)
            {
                IOSNativePopUpManager.showMessage("Error", "Facebook App not found.");
            }
        }
        else
        {
            Debug.Log("Posting to Facebook no errors. isSuccess = " + result.IsSucceeded);
        }
    }

    private static void OnPostingCompleteNativeAndroid(bool isSuccess, string response)
    {
        AndroidSocialGate.OnShareIntentCallback -= OnPostingCompleteNativeAndroid;
        // The outcome is only logged, at error level whatever isSuccess is.
        Debug.LogError("OnPostingCompleteFacebookAndroid isSuccess = " + isSuccess + " response: " + response);
    }


    private static void OnPostingCompleteInstaAndroid(InstagramPostResult result)
    {
        AndroidInstagramManager.OnPostingCompleteAction -= OnPostingCompleteInstaAndroid;
        // A missing image or missing write permission shows a generic failure toast, a missing app
        // shows its own toast, and success or cancel shows nothing.
        switch (result)
        {
            case InstagramPostResult.ERROR_POSTING_IMAGE_NOT_FOUND:
            case InstagramPostResult.ERROR_POSTING_USER_DIDNT_WRITE_PERMISSIONS_POSTING_ERROR:
                AndroidToast.ShowToastNotification("Failed to post to Instagram.");
                break;
            case InstagramPostResult.ERROR_POSTING_INSTAGRAM_APP_NOT_FOUND:
                AndroidToast.ShowToastNotification("Instagram app not found.");
                break;
            case InstagramPostResult.SUCCESS:
            case InstagramPostResult.ERROR_POSTING_USER_CANCELED:
                break;
        }
    }

    /// <summary>
    /// Same handling as the Facebook result: error code 1 shows a popup, other results are only
    /// logged.
    /// </summary>
    private static void OnPostingCompleteInstaIOS(Result result)
    {
        IOSSocialManager.OnInstagramPostResult -= OnPostingCompleteInstaIOS;
        if (result.HasError)
        {
            Debug.LogError("Posting to instagram failed. Error: " + result.Error);

            if (result.Error.Code == 1)
            {
                IOSNativePopUpManager.showMessage("Error", "Instagram App not found.");
            }
        }
        else
        {
            Debug.Log("Posting to Instagram no errors. isSuccess = " + result.IsSucceeded);
        }
    }
}
