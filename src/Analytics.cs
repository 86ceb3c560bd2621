using System;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Analytics;

/// <summary>
/// Hands each event to Firebase as "Category_Action", with the label as parameter "label", a number as
/// parameter "value" and dictionary entries as parameters of their own names.
/// </summary>
public static class Analytics
{
    public static void LogEvent(string category, string action)
    {
        Send(category, action, null, null, null);
    }

    public static void LogEvent(string category, string action, int value)
    {
        Send(category, action, null, value, null);
    }

    public static void LogEvent(string category, string action, Dictionary<string, object> parameters)
    {
        Send(category, action, null, null, parameters);
    }

    public static void LogEvent(string category, string action, string label)
    {
        Send(category, action, label, null, null);
    }

    public static void LogEvent(string category, string action, string label, float value)
    {
        Send(category, action, label, value, null);
    }

    public static void LogEvent(string category, string action, string label, Dictionary<string, object> parameters)
    {
        Send(category, action, label, null, parameters);
    }

    /// <summary>
    /// Events go out as they are logged, so nothing waits here.
    /// </summary>
    public static void FlushAllEvents()
    {
    }

    private static void Send(string category, string action, string label, object value, Dictionary<string, object> parameters)
    {
        List<Parameter> list = new List<Parameter>();
        if (label != null)
        {
            list.Add(new Parameter("label", label));
        }
        if (value != null)
        {
            list.Add(ToParameter("value", value));
        }
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                list.Add(ToParameter(pair.Key, pair.Value));
            }
        }
        FirebaseAnalytics.LogEvent(category + "_" + action, list.ToArray());
    }

    private static Parameter ToParameter(string name, object value)
    {
        if (value is int || value is long || value is short || value is byte || value is uint)
        {
            return new Parameter(name, Convert.ToInt64(value));
        }
        if (value is float || value is double || value is decimal)
        {
            return new Parameter(name, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
        return new Parameter(name, Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
    }
}
