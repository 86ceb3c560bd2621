/*
 * Holds one variation's settings as private serialized fields and works on them by name through
 * reflection. A bit mask records which fields the variation sets. Bit i stands for the i-th name
 * from GetAllVariableNames(), and -1 means all are set. The JSON constructor builds the mask from
 * the keys present, GetJsonData writes back only the masked fields, and Merge lays a variation's
 * masked fields over a copy of the default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class ExperimentData
{
    /// <summary>
    /// Not counted among the variables, so bit positions start at the first field after it.
    /// </summary>
    [SerializeField] int mask;

    [SerializeField] float freeContentRatio;

    [SerializeField] float videoPremiumTime;

    [SerializeField] bool hasInterstitials;
    [SerializeField] bool hasInappInsteadSub;
    [SerializeField] bool hasOfferPopup;
    [SerializeField] bool forApple;
    [SerializeField] bool topBanner;
    [SerializeField] bool bottomBanner;
    [SerializeField] bool onlySub;
    [SerializeField] bool staticInsteadOfVideo;
    [SerializeField] bool showOfferOnStart;

    public ExperimentData()
    {
    }

    /// <summary>
    /// Copies every serialized field, including the mask, by name.
    /// </summary>
    public ExperimentData(ExperimentData toCopy)
    {
        foreach (var name in GetAllVariableNames(true))
        {
            var value = GetFieldValue(toCopy, name);
            SetFieldValue(this, name, value);
        }
    }

    public ExperimentData(SimpleJSON.JSONNode root, bool isDefault)
    {
        if (!isDefault)
        {
            // Only the keys present in the JSON become active, so a variation lists just the
            // settings it overrides.
            mask = GetMaskFromActiveVariables(root.GetKeys());
        }
        else
        {
            // The default variation must define every value, so all bits are set and every field
            // is read.
            mask = -1; // all true
        }

        // The mask has to be set before this call, because it decides which fields are parsed.
        var activeVariables = GetActiveVariableNames(this);
        foreach (var name in activeVariables)
        {
            try
            {
                var node = root[name];

                var type = GetFieldType(name);
                object value = null;
                // Each value is read with the accessor that matches the field's declared type. The
                // export writes every value as a string, and this is how those strings are turned
                // back into typed values.
                if (type == typeof(int))
                {
                    value = node.AsInt;
                }
                else if (type == typeof(double))
                {
                    value = node.AsDouble;
                }
                else if (type == typeof(bool))
                {
                    value = node.AsBool;
                }
                else if (type == typeof(float))
                {
                    value = node.AsFloat;
                }
                else if (type == typeof(string))
                {
                    value = node.Value;
                }
                else
                {
                    Debug.LogError("ExperimentData. Parsing from json - Unsupported type");
                }

                // An error on one field is caught and logged inside the loop, so the remaining
                // fields are still parsed.
                SetFieldValue(this, name, value);
            }
            catch (System.Exception e)
            {
                Debug.LogError("ExperimentData. Parsing from JSON exception. Message: " + e.Message);
            }
        }
    }

    public float FreeContentRatio => freeContentRatio;
    public float VideoPremiumTime => videoPremiumTime;
    public bool HasInterstitials => hasInterstitials;
    public bool HasInappInsteadSub => hasInappInsteadSub;
    public bool HasOfferPopup => hasOfferPopup;
    public bool ForApple => forApple;
    public bool TopBanner => topBanner;
    public bool BottomBanner => bottomBanner;
    public bool OnlySub => onlySub;
    public bool StaticInsteadOfVideo => staticInsteadOfVideo;
    public bool ShowOfferOnStart => showOfferOnStart;

    public SimpleJSON.JSONNode GetJsonData()
    {
        var root = new SimpleJSON.JSONClass();
        var activeVariables = GetActiveVariableNames(this);
        foreach (var name in activeVariables)
        {
            try
            {
                // Values are exported as strings through ToString and read back through the typed
                // accessors in the JSON constructor.
                root[name] = GetFieldValue(this, name).ToString();
            }
            catch (System.Exception e)
            {
                Debug.LogError("ExperimentData. Parsing to JSON exception. Message: " + e.Message);
            }
        }

        return root;
    }

    public void DebugLog()
    {
        Debug.Log("ExperimentData:");

        Debug.Log($"FreeContentRatio: {FreeContentRatio}");
        Debug.Log($"VideoPremiumTime: {VideoPremiumTime}");
    }

    /// <summary>
    /// The mask is left out unless asked for, so that positions in this list match the bit
    /// positions.
    /// </summary>
    public static List<string> GetAllVariableNames(bool includeMask = false)
    {
        var fieldNames = new List<string>();
        var fields = typeof(ExperimentData).GetFields(GetBindingFlags()).ToList();
        foreach (var field in fields)
        {
            if (field.GetCustomAttributes(typeof(SerializeField), true).Length > 0)
            {
                if (includeMask || field.Name != nameof(mask))
                {
                    fieldNames.Add(field.Name);
                }
            }
        }

        return fieldNames;
    }

    public static bool IsBitSet(int mask, int pos)
    {
        return (mask & (1 << pos)) != 0;
    }

    /// <summary>
    /// A key count equal to the number of variables yields -1 without checking the key names.
    /// Otherwise bit i is set for each matching name. For example, keys matching the names at
    /// positions 0 and 2 give 0b101 = 5.
    /// </summary>
    static int GetMaskFromActiveVariables(List<string> activeVariables)
    {
        var names = GetAllVariableNames();
        var mask = 0;
        if (names.Count == activeVariables.Count)
        {
            mask = -1;
        }
        else
        {
            for (var i = 0; i < names.Count; i++)
            {
                if (activeVariables.Contains(names[i]))
                {
                    mask |= 1 << i;
                }
            }
        }

        return mask;
    }

    public static ExperimentData Merge(ExperimentData defaultData, ExperimentData overridingData)
    {
        var result = new ExperimentData(defaultData);

        var activeVariables = GetActiveVariableNames(overridingData);

        foreach (var name in activeVariables)
        {
            var value = GetFieldValue(overridingData, name);
            SetFieldValue(result, name, value);
        }

        // The result takes the overriding mask, so exporting it later writes only the overridden
        // fields, not the inherited defaults.
        result.mask = overridingData.mask;

        return result;
    }

    public static List<string> GetActiveVariableNames(ExperimentData data)
    {
        var result = new List<string>();

        var names = GetAllVariableNames();
        for (var i = 0; i < names.Count; i++)
        {
            var name = names[i];
            if (IsBitSet(data.mask, i))
            {
                result.Add(name);
            }
        }

        return result;
    }

    public static object GetFieldValue(object source, string fieldName)
    {
        return GetFieldInfo(fieldName).GetValue(source);
    }

    static void SetFieldValue(object target, string fieldName, object value)
    {
        GetFieldInfo(fieldName).SetValue(target, value);
    }

    static FieldInfo GetFieldInfo(string name)
    {
        return typeof(ExperimentData).GetField(name, GetBindingFlags());
    }

    static System.Type GetFieldType(string name)
    {
        return GetFieldInfo(name).FieldType;
    }

    static BindingFlags GetBindingFlags()
    {
        return BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic;
    }
}
