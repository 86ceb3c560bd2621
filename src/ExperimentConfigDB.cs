/*
 * Asset that holds a default variation and a list of further variations. It maps a variation index
 * to merged settings and a display name, and builds a weighted list for picking a variation at
 * random. Index 0 is always the default and index n is variations[n - 1]. The same numbering is
 * used for names, availability checks and the remote weight string. Export and import turn the
 * whole set into JSON and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExperimentConfigDB : ScriptableObject
{
    [SerializeField]
    private ExperimentVariationInfo defaultVariation;

    [SerializeField]
    private List<ExperimentVariationInfo> variations;

    /// <summary>
    /// Values the chosen variation does not mark as active fall back to the default variation's
    /// values.
    /// </summary>
    public ExperimentData GetExperimentData(int index)
    {
        return ExperimentData.Merge(defaultVariation.Data, GetVariationInfo(index).Data);
    }

    public string GetVariationName(int index)
    {
        // For example, index 2 with a variation named "promo" gives "var2_promo".
        return string.Format("var{0}_{1}", index, GetVariationInfo(index).VariationName);
    }

    public int GetDefaultVariationIndex()
    {
        return 0;
    }

    /// <summary>
    /// The remote string has the form "id-weight;id-weight;", with the trailing ';' removed before
    /// splitting. For example, "0-30;1-70;" yields (0,30) and (1,70). If no usable entries are
    /// found, or all weights are zero, the list falls back to a single entry for the default
    /// variation.
    /// </summary>
    public List<ObjectWithProbability<int>> GetVariationsProbabilities()
    {
        var probabilities = new List<ObjectWithProbability<int>>();

        try
        {
            var parseList = GTMParameters.ExperimentWeights.TrimEnd(';').Split(';');

            var hasPositiveProbability = false;
            foreach (var variant in parseList)
            {
                var parseVariant = variant.Split('-');
                var variantId = int.Parse(parseVariant[0]);
                var variantProbability = int.Parse(parseVariant[1]);
                // Ids past the last configured variation are dropped, so the weight string can
                // name variations this build does not have.
                if (variantId < GetAllVariationsCount())
                {
                    probabilities.Add(new ObjectWithProbability<int>(variantId, variantProbability));
                    hasPositiveProbability |= variantProbability > 0;
                }
            }

            if (probabilities.Count == 0)
            {
                Debug.Log("ExperimentConfigDB. GetVariationsProbabilities - All variations are unavailable in this app version");
                AddDefaultVariation(probabilities);
            }
            else if (!hasPositiveProbability)
            {
                Debug.LogError("ExperimentConfigDB. GetVariationsProbabilities - All weights are zeros");
                AddDefaultVariation(probabilities);
            }

            return probabilities;
        }
        catch (System.Exception e)
        {
            Debug.LogError("ExperimentConfigDB. GetVariationsProbabilities - Cannot parse remote string. Message: " + e.Message);
            if (probabilities.Count == 0)
            {
                AddDefaultVariation(probabilities);
            }
            return probabilities;
        }
    }

    public bool IsVariationAvailable(int index)
    {
        return index < GetAllVariationsCount();
    }

    public string GetDataForExport()
    {
        var root = new SimpleJSON.JSONClass();
        root["defaultVariation"] = defaultVariation.GetJsonData();

        root["variations"] = new SimpleJSON.JSONArray();
        foreach (var variation in variations)
        {
            root["variations"].Add(variation.GetJsonData());
        }

        return root.ToString();
    }

    /// <summary>
    /// Replaces both the default and the variations list. The default is read with isDefault true,
    /// so every one of its fields is loaded.
    /// </summary>
    public void SetDataFromImport(string content)
    {
        var variationsNode = SimpleJSON.JSON.Parse(content);
        defaultVariation = new ExperimentVariationInfo(variationsNode["defaultVariation"], true);

        variations = new List<ExperimentVariationInfo>();

        foreach (SimpleJSON.JSONNode variationNode in variationsNode["variations"].AsArray)
        {
            variations.Add(new ExperimentVariationInfo(variationNode, false));
        }
    }

    /// <summary>
    /// Indexes past the end log an error and return the default, so a stale index still yields
    /// usable data.
    /// </summary>
    ExperimentVariationInfo GetVariationInfo(int index)
    {
        if (index == 0)
        {
            return defaultVariation;
        }

        if (index < variations.Count + 1)
        {
            return variations[index - 1];
        }

        Debug.LogError("ExperimentConfigDB. GetVariationInfo - No such data to be loaded, using default as fallback");
        return defaultVariation;
    }

    int GetAllVariationsCount()
    {
        return 1 + variations.Count;
    }
    
    static void AddDefaultVariation(List<ObjectWithProbability<int>> list)
    {
        list.Add(new ObjectWithProbability<int>(0, 100f));
    }
}
