// Stand-in for IOSSocialManager (Stan's Assets iOS Native): sharing writes the picture and reports success.
using System;
using SA.Common.Models;
using UnityEngine;

public class IOSSocialManager
{
    public static Action<Result> OnFacebookPostResult;
    public static Action<Result> OnInstagramPostResult;

    public static IOSSocialManager Instance { get; } = new IOSSocialManager();

    public void ShareMedia(string text, Texture2D texture)
    {
        SharedPicture.Write("native", texture);
    }

    public void FacebookPost(string text, string url, Texture2D texture)
    {
        SharedPicture.Write("facebook", texture);
        OnFacebookPostResult?.Invoke(new Result());
    }

    public void InstagramPost(Texture2D texture)
    {
        SharedPicture.Write("instagram", texture);
        OnInstagramPostResult?.Invoke(new Result());
    }
}

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Console.WriteLine("[Popup] " + title + ": " + message);
    }
}
