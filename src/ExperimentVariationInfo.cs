/*
 * Pairs a variation name with its experiment data and converts both to and from the JSON used by
 * the config export and import.
 */
using UnityEngine;

[System.Serializable]
public class ExperimentVariationInfo
{
    [SerializeField]
    private ExperimentData data;

    [SerializeField]
    private string variationName = "default";

    public ExperimentVariationInfo()
    {
    }

    public ExperimentVariationInfo(SimpleJSON.JSONNode node, bool isDefault)
    {
        // A default entry is always named "default", whatever name the JSON holds.
        variationName = isDefault ? "default" : node["variationName"].Value;
        data = new ExperimentData(node["data"], isDefault);
    }

    public string VariationName => variationName;
    public ExperimentData Data => data;

    public SimpleJSON.JSONNode GetJsonData()
    {
        SimpleJSON.JSONNode root =  new SimpleJSON.JSONClass();
        root["variationName"] = variationName;
        root["data"] = data.GetJsonData();

        return root;
    }
}
