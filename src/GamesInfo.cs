/*
 * Parses a JSON array of promoted-game entries into objects holding name, id, icon flag, selection
 * probability and version. Entries that lack a required field are logged and skipped, so the
 * result can be shorter than the input array.
 */
using System.Collections.Generic;
using UnityEngine;
using CrossPromoSimpleJSON;

public class GamesInfo
{
    public string GameName { get; set; }
    public string GameID { get; set; }
    public bool HaveIcon { get; set; }
    public float Probability { get; set; }
    public float Version { get; set; }

    public GamesInfo(string gameName, string gameID, bool haveIcon, float probability, float version)
    {
        GameName = gameName;
        GameID = gameID;
        HaveIcon = haveIcon;
        Probability = probability;
        Version = version;
    }

    public static List<GamesInfo> ParseJsonToGamesInfo(string toParse)
    {
        List<GamesInfo> tempList = new List<GamesInfo>();

        // The root must be a JSON array, because the cast fails for any other kind of node.
        JSONArray json = (JSONArray) JSONNode.Parse(toParse);

        for (int i = 0; i < json.Count; ++i)
        {
            // GameName, GameID, Probability and Version are required. HaveIcon is optional and
            // defaults to false.
            if (json.AsArray[i]["GameName"] != null && json.AsArray[i]["GameID"] != null
                && json.AsArray[i]["Probability"] != null && json.AsArray[i]["Version"] != null)
            {
                tempList.Add(new GamesInfo(json.AsArray[i]["GameName"].Value, json.AsArray[i]["GameID"].Value,
                    (json.AsArray[i]["HaveIcon"] != null) ? json.AsArray[i]["HaveIcon"].AsBool : false, json.AsArray[i]["Probability"].AsFloat, json.AsArray[i]["Version"].AsFloat));
            }
            else
            {
                // Logs one true/false flag for each required field, in the order
                // name:id:probability:version, to show which field is missing.
                Debug.LogError("CrossPromo: JSON Error : " + (json.AsArray[i]["GameName"] != null) + ":" + (json.AsArray[i]["GameID"] != null) +
                   ":" + (json.AsArray[i]["Probability"] != null) + ":" + (json.AsArray[i]["Version"] != null));
            }
        }

        return tempList;
    }
}
