/*
 * Holds the editor-side copy of container values: the source JSON and the key/value list that
 * GTMLoaderJSON fills from it. Its two getters read that list in the editor, and otherwise ask
 * GoogleTagManagerPlugin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GoogleTagEditorMode : MonoBehaviour
{
	public TextAsset jsonFile;
	public List<Value> editorValues;

	[System.Serializable]
	public class Value
	{
		public string key;
		public string value;
	}

	public int GetAchievementFrequency()
	{
		string valueName = "AchievementFrequency";
		if( PlatformRecognition.IsEditor )
		{
			// The key must exist, or Find returns null and .value throws. Int32.Parse also throws
			// on a non-integer string.
			return Int32.Parse(editorValues.Find( x => x.key == valueName ).value);
		}
		
		return (int)Singleton<GoogleTagManagerPlugin>.Instance.GetLong( valueName, false );
	}

    public string GetVariation()
    {
		
        string valueName = "siema";
        // Unlike GetAchievementFrequency, this also takes the list path when the build's GTM dummy
        // flag is set.
        if( PlatformRecognition.IsEditor || DBs.BuildSettingsDB.GtmDummyMode )
        {
            return editorValues.Find( x => x.key == valueName ).value;
        }

        return Singleton<GoogleTagManagerPlugin>.Instance.GetString( valueName, false );
    }
}
