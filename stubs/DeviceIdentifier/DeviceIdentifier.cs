// Stand-in for DeviceIdentifier (device id plugin): a stable id kept in PlayerPrefs.
using System;
using UnityEngine;

public static class DeviceIdentifier
{
    private const string Key = "__device_id";

    public static string generateDeviceUniqueIdentifier(bool useAdvertisingId)
    {
        string id = PlayerPrefs.GetString(Key, string.Empty);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(Key, id);
        }
        return id;
    }
}
