using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Device-wide values kept in PlayerPrefs under their own names. Ints and bools (1/0) are PlayerPrefs ints;
/// floats, DateTimes (round-trip "o") and lists are invariant strings. A missing value reads as default.
/// </summary>
public static class DeviceData
{
    private const int Missing = int.MinValue;

    public static int ActiveExperiment
    {
        get { return GetInt("ActiveExperiment"); }
        set { PlayerPrefs.SetInt("ActiveExperiment", value); }
    }

    public static int ActiveExperimentInCloud
    {
        get { return GetInt("ActiveExperimentInCloud"); }
        set { PlayerPrefs.SetInt("ActiveExperimentInCloud", value); }
    }

    public static bool HasValueActiveExperiment => PlayerPrefs.GetInt("ActiveExperiment", Missing) != Missing;
    public static bool HasValueActiveExperimentInCloud => PlayerPrefs.GetInt("ActiveExperimentInCloud", Missing) != Missing;
    public static bool HasValueInstallTime => PlayerPrefs.GetString("InstallTime", string.Empty) != string.Empty;
    public static bool HasValueRetentionDay => PlayerPrefs.GetInt("RetentionDay", Missing) != Missing;

    public static DateTime InstallTime
    {
        get { return GetDate("InstallTime"); }
        set { SetDate("InstallTime", value); }
    }

    public static DateTime AppStartedTime
    {
        get { return GetDate("AppStartedTime"); }
        set { SetDate("AppStartedTime", value); }
    }

    /// <summary>
    /// default(DateTime) while no session is open (the app is in the background).
    /// </summary>
    public static DateTime SessionStartedTime
    {
        get { return GetDate("SessionStartedTime"); }
        set { SetDate("SessionStartedTime", value); }
    }

    public static DateTime LastTimeAdShowed
    {
        get { return GetDate("LastTimeAdShowed"); }
        set { SetDate("LastTimeAdShowed", value); }
    }

    public static DateTime LastTimeOfferShowed
    {
        get { return GetDate("LastTimeOfferShowed"); }
        set { SetDate("LastTimeOfferShowed", value); }
    }

    /// <summary>
    /// Art ids separated by ';'.
    /// </summary>
    public static string ArtsOrderInMyPictures
    {
        get { return PlayerPrefs.GetString("ArtsOrderInMyPictures", string.Empty); }
        set { PlayerPrefs.SetString("ArtsOrderInMyPictures", value ?? string.Empty); }
    }

    public static bool FacebookLikeClicked
    {
        get { return GetBool("FacebookLikeClicked"); }
        set { SetBool("FacebookLikeClicked", value); }
    }

    public static bool InstagramFollowClicked
    {
        get { return GetBool("InstagramFollowClicked"); }
        set { SetBool("InstagramFollowClicked", value); }
    }

    public static bool FakePremiumUser
    {
        get { return GetBool("FakePremiumUser"); }
        set { SetBool("FakePremiumUser", value); }
    }

    public static bool IsPremiumForVideo
    {
        get { return GetBool("IsPremiumForVideo"); }
        set { SetBool("IsPremiumForVideo", value); }
    }

    public static float PremiumDurationForVideo
    {
        get
        {
            float value;
            return float.TryParse(PlayerPrefs.GetString("PremiumDurationForVideo", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }
        set { PlayerPrefs.SetString("PremiumDurationForVideo", value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    /// <summary>
    /// Product names separated by ','. The getter gives a new list each time; set it back after a change.
    /// </summary>
    public static List<InAppProduct> InAppsBought
    {
        get
        {
            List<InAppProduct> products = new List<InAppProduct>();
            foreach (string name in PlayerPrefs.GetString("InAppsBought", string.Empty).Split(','))
            {
                InAppProduct product;
                if (Enum.TryParse(name, out product))
                {
                    products.Add(product);
                }
            }
            return products;
        }
        set { PlayerPrefs.SetString("InAppsBought", value == null ? string.Empty : string.Join(",", value)); }
    }

    /// <summary>
    /// Null when no mini session is open (stored as an empty string).
    /// </summary>
    public static string MiniSessionPictureID
    {
        get
        {
            string id = PlayerPrefs.GetString("MiniSessionPictureID", string.Empty);
            return id == string.Empty ? null : id;
        }
        set { PlayerPrefs.SetString("MiniSessionPictureID", value ?? string.Empty); }
    }

    public static int SecondsSpendInMiniSession
    {
        get { return GetInt("SecondsSpendInMiniSession"); }
        set { PlayerPrefs.SetInt("SecondsSpendInMiniSession", value); }
    }

    public static bool SubscriptionsShouldQuitApplicationWhenPaused
    {
        get { return GetBool("SubscriptionsShouldQuitApplicationWhenPaused"); }
        set { SetBool("SubscriptionsShouldQuitApplicationWhenPaused", value); }
    }

    public static int TotalAppRunTimes
    {
        get { return GetInt("TotalAppRunTimes"); }
        set { PlayerPrefs.SetInt("TotalAppRunTimes", value); }
    }

    /// <summary>
    /// The last day since install that Retention was logged for.
    /// </summary>
    public static int RetentionDay
    {
        get { return GetInt("RetentionDay"); }
        set { PlayerPrefs.SetInt("RetentionDay", value); }
    }

    /// <summary>
    /// The day since install that SecondsSpentInDay counts.
    /// </summary>
    public static int EngagementDay
    {
        get { return GetInt("EngagementDay"); }
        set { PlayerPrefs.SetInt("EngagementDay", value); }
    }

    public static int SecondsSpentInDay
    {
        get { return GetInt("SecondsSpentInDay"); }
        set { PlayerPrefs.SetInt("SecondsSpentInDay", value); }
    }

    private static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    private static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static DateTime GetDate(string key)
    {
        DateTime date;
        return DateTime.TryParse(PlayerPrefs.GetString(key, string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? date : default(DateTime);
    }

    private static void SetDate(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}
