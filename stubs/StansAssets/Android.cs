// Stand-in for the Stan's Assets Android Native share, Instagram, toast and rate-us calls.
using System;
using UnityEngine;

public enum InstagramPostResult
{
    SUCCESS,
    ERROR_POSTING_IMAGE_NOT_FOUND,
    ERROR_POSTING_USER_DIDNT_WRITE_PERMISSIONS_POSTING_ERROR,
    ERROR_POSTING_INSTAGRAM_APP_NOT_FOUND,
    ERROR_POSTING_USER_CANCELED
}

public enum AndroidDialogResult { DECLINED, RATED, YES, NO, REMIND, CLOSED }

public static class AndroidSocialGate
{
    public static Action<bool, string> OnShareIntentCallback;

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        SharedPicture.Write(string.IsNullOrEmpty(packageNamePattern) ? "native" : packageNamePattern.Split('.')[0], texture);
        OnShareIntentCallback?.Invoke(true, packageNamePattern);
    }
}

public class AndroidInstagramManager
{
    public static Action<InstagramPostResult> OnPostingCompleteAction;

    public static AndroidInstagramManager Instance { get; } = new AndroidInstagramManager();

    public void Share(Texture2D texture)
    {
        SharedPicture.Write("instagram", texture);
        OnPostingCompleteAction?.Invoke(InstagramPostResult.SUCCESS);
    }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text)
    {
        Console.WriteLine("[Toast] " + text);
    }
}

public static class NativeReviewRequest
{
    public static void RequestReview()
    {
        Console.WriteLine("[Review] review requested");
    }
}

/// <summary>Prints the dialog and its answers when created; stays open until answered, then reports the answer through ActionComplete and removes itself (RATED opens the market address).</summary>
public class AndroidRateUsPopUp : MonoBehaviour
{
    public Action<AndroidDialogResult> ActionComplete;

    private string url;

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Console.WriteLine("[Dialog] " + title + ": " + message + " (answers: RATED, REMIND, DECLINED, CLOSED)");
        AndroidRateUsPopUp popUp = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
        popUp.url = url;
        return popUp;
    }

    public void Answer(AndroidDialogResult result)
    {
        if (result == AndroidDialogResult.RATED)
        {
            Application.OpenURL(url);
        }
        ActionComplete?.Invoke(result);
        ActionComplete = null;
        Destroy(gameObject);
    }
}
