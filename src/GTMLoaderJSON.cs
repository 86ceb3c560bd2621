/*
 * Fills the editorValues list of the sibling GoogleTagEditorMode from its jsonFile, a container
 * export parsed with SimpleJSON. Reload must run first, because it fetches that component and then
 * calls LoadJSON. LoadJSON walks containerVersion.variable and picks a loader from each entry's
 * type: "c" adds one value, while "gae" and "vc" unpack a comma-separated key:value string into
 * several values. Entries of any other type are skipped. The list it builds is what
 * GoogleTagEditorMode and GoogleTagManagerPlugin read in editor or dummy mode, and what the plugin
 * falls back to.
 */
using UnityEngine;

[RequireComponent(typeof(GoogleTagEditorMode))]
public class GTMLoaderJSON : MonoBehaviour 
{
	/// <summary>
	/// Assigned only in Reload, and LoadJSON and the loaders dereference it, so calling them before
	/// Reload fails.
	/// </summary>
	GoogleTagEditorMode GTM;

	public void Reload()
	{
		GTM = GetComponent<GoogleTagEditorMode>();
		LoadJSON();
		AddBultInVariables();
	}

	void AddBultInVariables()
	{
	}

	void LoadJSON()
	{
		// Checked before Clear, so a missing or empty file logs an error and leaves the existing
		// list untouched.
		if( GTM.jsonFile == null || GTM.jsonFile.text.Length < 1 )
		{
			Debug.LogError( "JSON file doesn't exist or it's empty" );
			return;
		}

		// Cleared so that a reload replaces the list instead of appending to it.
		GTM.editorValues.Clear();
		
		SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse( GTM.jsonFile.text );
		SimpleJSON.JSONNode variables = root["containerVersion"]["variable"];

		
		for( int i = 0; i < variables.Count; i++ )
		{
			// loading regular variables
			if( variables[i]["type"].Value == "c" )
			{
				LoadVariable( variables[i] );
				continue;
			}

			// loading A/B testing
			if( variables[i]["type"].Value == "gae" )
			{
				LoadExperiment( variables[i] );
				continue;
			}

			// loading Generic Value Collections
			if( variables[i]["type"].Value == "vc" )
			{
				LoadValueCollection( variables[i] );
				continue;
			}
			
		}	
	}
	
	void LoadVariable( SimpleJSON.JSONNode node )
	{
		GoogleTagEditorMode.Value value = new GoogleTagEditorMode.Value();
		value.key = node["name"].Value;
		// Only the first parameter is read, taken as a plain string.
		value.value = node["parameter"][0]["value"].Value;
		
		GTM.editorValues.Add( value );
	}
	
	void LoadValueCollection( SimpleJSON.JSONNode node )
	{
		string valueCollection  = node["parameter"][0]["value"].Value;
		// Trace: "{'a':'1',\n 'b':'2'}" loses its newline, splits on ',' into "{'a':'1'" and "
		// 'b':'2'}", has spaces and braces trimmed, splits on ':', and has quotes trimmed, giving
		// a=1 and b=2. Commas and colons are separators, so keys and values can't contain them.
		// Each entry needs a colon, or index 1 is out of range.
		valueCollection = valueCollection.Replace( "\n", string.Empty );
		
		string[] keyAndValues = valueCollection.Split( new char[]{','} );
		
		for( int i = 0; i < keyAndValues.Length; i++ )
		{
			keyAndValues[i] = keyAndValues[i].Trim( new char[]{ ' ', '{', '}' } );
			string[] keyAndValue = keyAndValues[i].Split( new char[]{ ':' } );
			for( int j = 0; j < keyAndValue.Length; j++ )
			{
				keyAndValue[j] = keyAndValue[j].Trim( new char[]{ '\'', ' ' } );
			}
			
			GoogleTagEditorMode.Value value = new GoogleTagEditorMode.Value();
			value.key = keyAndValue[0];
			value.value = keyAndValue[1];
			
			GTM.editorValues.Add( value );
		}
	}
	
	void LoadExperiment( SimpleJSON.JSONNode node )
	{
		// Reads the value of the second map element of the first item in the "variations"
		// parameter's list, then parses it the same way LoadValueCollection does.
		string valueCollection = GetNodeWhere( node["parameter"], "key", "variations" )["list"][0]["map"][1]["value"].Value;
		valueCollection = valueCollection.Replace( "\n", string.Empty );
		
		string[] keyAndValues = valueCollection.Split( new char[]{','} );
		
		for( int i = 0; i < keyAndValues.Length; i++ )
		{
			keyAndValues[i] = keyAndValues[i].Trim( new char[]{ ' ', '{', '}' } );
			string[] keyAndValue = keyAndValues[i].Split( new char[]{ ':' } );
			for( int j = 0; j < keyAndValue.Length; j++ )
			{
				keyAndValue[j] = keyAndValue[j].Trim( new char[]{ '\'', ' ' } );
			}
			
			GoogleTagEditorMode.Value value = new GoogleTagEditorMode.Value();
			value.key = keyAndValue[0];
			value.value = keyAndValue[1];
			
			GTM.editorValues.Add( value );
		}
	}
	
	/// <summary>
	/// Returns the first element of the array whose child under key has exactly the given value, or
	/// null when none does.
	/// </summary>
	SimpleJSON.JSONNode GetNodeWhere( SimpleJSON.JSONNode parentNode, string key, string value )
	{
		foreach( SimpleJSON.JSONNode node in parentNode.AsArray )
		{
			if( node[key].Value == value )
				return node;
		}

		return null;
	}
}
