using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Analytics;
using SelbeDor;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Hands each event to Firebase as "Category_Action", with the label as parameter "label", a number as
/// parameter "value" and dictionary entries as parameters of their own names. While the remote config's
/// MicroAnalyticsURL is set, each event is also queued as {"name": ..., "params": {...}} (values as text)
/// and POSTed to that URL in JSON arrays of at most MicroAnalyticsMaxEventsInPack events.
/// </summary>
public static class Analytics
{
    private static readonly List<JSONNode> queue = new List<JSONNode>();
    private static int dropped;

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
    /// Posts all that is queued at once, without waiting for the answers: the app may be going away.
    /// </summary>
    public static void FlushAllEvents()
    {
        while (queue.Count > 0)
        {
            Post(TakePack()).SendWebRequest();
        }
    }

    /// <summary>
    /// Runs as long as the app (GameDirector starts it): posts a pack once MicroAnalyticsSendEventsThreshold
    /// events are queued or MicroAnalyticsSendTimeSpan seconds have passed since the last post. A pack that
    /// fails goes back to the front of the queue, and the next post waits MicroAnalyticsSendTimeSpan.
    /// </summary>
    public static IEnumerator SendQueuedEvents()
    {
        float lastSent = Time.unscaledTime;
        while (true)
        {
            yield return null;
            if (queue.Count > 0 && (queue.Count >= GTMParameters.MicroAnalyticsSendEventsThreshold
                || Time.unscaledTime - lastSent >= GTMParameters.MicroAnalyticsSendTimeSpan))
            {
                List<JSONNode> pack = TakePack();
                using (UnityWebRequest request = Post(pack))
                {
                    yield return request.SendWebRequest();
                    lastSent = Time.unscaledTime;
                    if (request.result != UnityWebRequest.Result.Success)
                    {
                        queue.InsertRange(0, pack);
                        DropOverflow();
                        yield return new WaitForSeconds(GTMParameters.MicroAnalyticsSendTimeSpan);
                    }
                }
            }
        }
    }

    private static void Send(string category, string action, string label, object value, Dictionary<string, object> parameters)
    {
        List<Parameter> list = new List<Parameter>();
        JSONClass json = new JSONClass();
        if (label != null)
        {
            Add(list, json, "label", label);
        }
        if (value != null)
        {
            Add(list, json, "value", value);
        }
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                Add(list, json, pair.Key, pair.Value);
            }
        }
        FirebaseAnalytics.LogEvent(category + "_" + action, list.ToArray());
        if (!string.IsNullOrEmpty(GTMParameters.MicroAnalyticsURL))
        {
            JSONClass item = new JSONClass();
            item["name"] = category + "_" + action;
            item["params"] = json;
            queue.Add(item);
            DropOverflow();
        }
    }

    private static void Add(List<Parameter> list, JSONClass json, string name, object value)
    {
        list.Add(ToParameter(name, value));
        json[name] = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }

    /// <summary>
    /// Past MicroAnalyticsMaxEventsInQueueBeforeDrop the oldest go; they are counted for TakePack to report.
    /// </summary>
    private static void DropOverflow()
    {
        int excess = queue.Count - GTMParameters.MicroAnalyticsMaxEventsInQueueBeforeDrop;
        if (excess > 0)
        {
            queue.RemoveRange(0, excess);
            dropped += excess;
        }
    }

    /// <summary>
    /// Takes the oldest events for a pack (at least one), then logs the events dropped since the last pack in one
    /// MicroAnalyticsEventsDropped (a full queue would otherwise log one for each new event).
    /// </summary>
    private static List<JSONNode> TakePack()
    {
        List<JSONNode> pack = queue.GetRange(0, Math.Min(queue.Count, Math.Max(1, GTMParameters.MicroAnalyticsMaxEventsInPack)));
        queue.RemoveRange(0, pack.Count);
        if (dropped > 0)
        {
            int count = dropped;
            dropped = 0;
            Other.MicroAnalyticsEventsDropped.LogEvent(count);
        }
        return pack;
    }

    private static UnityWebRequest Post(List<JSONNode> pack)
    {
        JSONArray json = new JSONArray();
        foreach (JSONNode item in pack)
        {
            json.Add(item);
        }
        return UnityWebRequest.Post(GTMParameters.MicroAnalyticsURL, json.ToString(), "application/json");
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
