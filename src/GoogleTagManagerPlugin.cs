/*
 * Wraps reads of the tag-manager container behind typed getters that draw on one of three sources:
 * the sibling GoogleTagEditorMode's values in dummy mode, a Java plugin on Android, or GTMIOSProxy
 * on iOS. Awakened builds the native bridge and loads the container once. After that, getters go
 * through GetValue, which caches results by name in four lists, one per type, for a random 1–1.5
 * hour span. When a container read throws, the public getter logs an error and returns the editor
 * value instead, so the editor list also acts as the default set. GetInt and GetFloat narrow the
 * long and double getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;

public class GoogleTagManagerPlugin : Singleton<GoogleTagManagerPlugin>
{
	public string containerID;
	public string IOSContainerID;
	public string binaryContainerName;
	
	AndroidJavaObject GTMPlugin;
	GTMIOSProxy gtmIosProxy;

	/// <summary>
	/// Set only by LoadContainer, so it stays false in dummy mode, where no container is loaded.
	/// </summary>
	bool loaded = false;
	bool dummyMode
	{
		get
		{
			// Worked out again on every access, so every public method checks the current flags.
			return DBs.BuildSettingsDB.GtmDummyMode || Application.isEditor || PlatformRecognition.IsAppleTV;
		}
	}

	GoogleTagEditorMode googleTagEditor;

	protected override void Awakened ()
	{
		// Fetched before the dummy check, because dummy-mode reads and every fallback from a
		// failed container read use this component.
		googleTagEditor = GetComponent<GoogleTagEditorMode>();
		
		if( dummyMode == false )
		{
			if( PlatformRecognition.IsAndroidDevice )
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
				GTMPlugin = new AndroidJavaObject( "com.telrenex.gtm.GTMPlugin", new object[]{ activity, gameObject.name } );
			}
			else if( PlatformRecognition.IsIOSMobile )
			{
				gtmIosProxy = new GTMIOSProxy();
				// Invoke by method name schedules one Refresh five seconds after startup. The
				// Android path schedules none here.
				Invoke( "Refresh", 5 );
			}
			
			// Must come after the bridge is created above, because LoadContainer calls into
			// GTMPlugin or gtmIosProxy.
			Initialize();
			
			if( !loaded )
			{
				Debug.LogError( "TagManagerLoadError" );
			}
			Debug.Log( "GoogleTagManager IsDefault: " + IsDefault() );
		}
	}
	
	void Initialize()
	{
		LoadContainer();
	}
	
	void LoadContainer()
	{
		if( PlatformRecognition.IsAndroidDevice )
		{
			loaded = GTMPlugin.Call<bool>( "Initialize", containerID, binaryContainerName, false);
		}
		else if( PlatformRecognition.IsIOSMobile )
		{
			gtmIosProxy.Initialize( IOSContainerID, 3.0, false);
			// On iOS the load counts as successful once Initialize returns, with no result
			// checked.
			loaded = true;
		}
	}
	public string GetString( string valueName, bool forceRefresh = false )
	{
		if( dummyMode )
			return GetEditorValue<string>( valueName );
		
		try
		{
			// GetValue lets exceptions from GetContainerValue pass through, and the catch below
			// turns them into the editor default.
			return GetValue<string>( valueName, cachedStrings, forceRefresh );
		}
		//no value in GTM
		catch( Exception )
		{
			Debug.LogError( "GTM. No Value found in container, using default fromEditor. ValueName: " + valueName );
			return GetEditorValue<string>( valueName );
		}
	}
	
	public bool GetBool( string valueName, bool forceRefresh = false )
	{
		if( dummyMode )
			return GetEditorValue<bool>( valueName );
		
		try
		{
			return GetValue<bool>( valueName, cachedBools, forceRefresh );
		}
		//no value in GTM
		catch( Exception )
		{
			Debug.LogError( "GTM. No Value found in container, using default fromEditor. ValueName: " + valueName );
			return GetEditorValue<bool>( valueName );
		}
	}
	
	public long GetLong( string valueName, bool forceRefresh = false )
	{
		if( dummyMode )
			return GetEditorValue<long>( valueName );
		
		try
		{
			return GetValue<long>( valueName, cachedLongs, forceRefresh );
		}
		//no value in GTM
		catch( Exception )
		{
			Debug.LogError( "GTM. No Value found in container, using default fromEditor. ValueName: " + valueName );
			return GetEditorValue<long>( valueName );
		}		
	}
	
	public double GetDouble( string valueName, bool forceRefresh = false )
	{
		if( dummyMode )
			return GetEditorValue<double>( valueName );
		
		try
		{
			return GetValue<double>( valueName, cachedDoubles, forceRefresh );
		}
		//no value in GTM
		catch( Exception )
		{
			Debug.LogError( "GTM. No Value found in container, using default fromEditor. ValueName: " + valueName );
			return GetEditorValue<double>( valueName );
		}
	}
	
	public int GetInt( string valueName, bool forceRefresh = false )
	{
		// Convert.ToInt32 throws OverflowException for a long outside the int range, such as
		// 3000000000. This sits outside any try, so it reaches the caller.
		return Convert.ToInt32( GetLong( valueName, forceRefresh ) );
	}
	
	public float GetFloat( string valueName, bool forceRefresh = false )
	{
		// Narrowing to float keeps only about seven significant digits of the double.
		return Convert.ToSingle( GetDouble( valueName, forceRefresh ) );
	}

	T GetContainerValue<T>( string valueName )
	{
		if( typeof(T) == typeof(string) )
		{
			string value;
			
			if( PlatformRecognition.IsAndroidDevice )
			{
				value = GTMPlugin.Call<string>( "GetString", valueName );
			}
			else
			{
				value =  gtmIosProxy.StringForKey( valueName );
			}
			
			// A null or empty string counts as a missing value and throws, which sends GetString
			// to its editor fallback.
			if( string.IsNullOrEmpty( value ) )
			{
				throw new Exception( "GTM. String from container is null or empty" );
			}
			else
			{
				return (T) Convert.ChangeType( value, typeof(T) );
			}
		}
		
		if( typeof(T) == typeof(bool) )
		{
			if( PlatformRecognition.IsAndroidDevice )
			{
				// For bool, long and double, Android asks the Java method for T directly, while
				// iOS converts the proxy's result.
				return GTMPlugin.Call<T>( "GetBool", valueName );
			}
			else
			{
				return (T) Convert.ChangeType( gtmIosProxy.BoolForKey( valueName ), typeof(T) );
			}
		}
		
		if( typeof(T) == typeof(long) )
		{
			if( PlatformRecognition.IsAndroidDevice )
			{
				return  GTMPlugin.Call<T>( "GetLong", valueName );
			}
			else
			{
				return (T) Convert.ChangeType( gtmIosProxy.LongForKey( valueName ), typeof(T) );
			}
		}
		
		if( typeof(T) == typeof(double) )
		{
			if( PlatformRecognition.IsAndroidDevice )
			{
				return GTMPlugin.Call<T>( "GetDouble", valueName );
			}
			else
			{
				return (T) Convert.ChangeType( gtmIosProxy.DoubleForKey( valueName ), typeof(T) );
			}
		}
		
		// Any type other than these four yields default(T) without reading the container.
		return default(T);
	}
	
	
	T GetValue<T>( string valueName, List<CachedValue<T>> cachedList, bool forceRefresh )
	{	
		T value;
		
		CachedValue<T> cachedValue = cachedList.Find( x => x.name == valueName );
		
		// Fetches again when forced, when the name has no entry yet, or when the entry is older
		// than its span. For example, an entry cached at 10:00 with timeToCache 1.2 has a
		// TotalHours of about 1.22 at 11:13, so it is fetched again.
		if( forceRefresh || cachedValue == null || (DateTime.Now - cachedValue.refreshedTime).TotalHours > cachedValue.timeToCache )
		{
			// If this throws, the list is left unchanged, so an expired entry stays in place and
			// the next call tries again.
			value = GetContainerValue<T>( valueName );
			
			// On a first read cachedValue is null and Contains finds nothing. Replacing the entry,
			// rather than updating it, resets its time and draws a new span.
			if( cachedList.Contains( cachedValue ) )
				cachedList.Remove( cachedValue );
			cachedValue = new CachedValue<T>( valueName, value );
			cachedList.Add( cachedValue );
		}
		else
		{
			value = cachedValue.value;
		}
		
		return value;
	}
	
	T GetEditorValue<T>( string valueName )
	{
		// When keys are duplicated, the first match wins.
		GoogleTagEditorMode.Value editorValue = googleTagEditor.editorValues.Find( x => x.key == valueName );
		
		if( editorValue == null )
		{
			Debug.LogError( "GTM. No Value found in editor mode! ValueName: " + valueName );
			// A missing key gives null for string, false for bool and 0 for numbers, instead of
			// throwing.
			return default(T);
		}
		else if( typeof(T) == typeof(string) )
		{
			return (T) Convert.ChangeType( editorValue.value, typeof(string) );
		}
		else if( typeof(T) == typeof(bool) )
		{
			// Converting a string to bool accepts "true" or "false" in any letter case and throws
			// FormatException for anything else.
			return (T) Convert.ChangeType( editorValue.value, typeof(bool) );
		}
		else if( typeof(T) == typeof(long) )
		{
			// The invariant culture means "1.5" parses the same whatever the device's locale. A
			// fractional string throws when converted to long.
			return (T) Convert.ChangeType( editorValue.value, typeof(long), CultureInfo.InvariantCulture );
		}
		else if( typeof(T) == typeof(double) )
		{
			return (T) Convert.ChangeType( editorValue.value, typeof(double), CultureInfo.InvariantCulture );
		}
		
		return default(T);
	}
	
	public void Refresh()
	{
		if( dummyMode )
			return;
		
		if( PlatformRecognition.IsAndroidDevice )
		{
			GTMPlugin.Call( "Refresh" );
		}
		else if( PlatformRecognition.IsIOSMobile )
		{
			gtmIosProxy.Refresh();
		}
	}

	public long GetLastRefreshTime()
	{
		if( dummyMode )
			return 0;
		
		if( PlatformRecognition.IsAndroidDevice )
		{
			return GTMPlugin.Call<long>( "GetLastRefreshTime" );
		}
		else if( PlatformRecognition.IsIOSMobile )
		{
			return Convert.ToInt64( gtmIosProxy.LastRefreshTime() );
		}
		return 0;
	}
	
	public bool IsDefault() 
	{		
		if( dummyMode )
			return true;
		
		if( PlatformRecognition.IsAndroidDevice )
		{
			return GTMPlugin.Call<bool>( "IsDefault" );
		}
		else if( PlatformRecognition.IsIOSMobile )
		{
			return gtmIosProxy.IsDefault();
		}
		
		// Platforms other than Android and iOS report default values.
		return true;
	}

	public bool IsLoaded()
	{
		return loaded;
	}
	
	bool StringArrayContains( string[] array, string target )
	{
		foreach( var i in array )
			if( i == target )
				return true;
		
		return false;
	}
	/// <summary>
	/// One cached reading. timeToCache is in hours and is drawn between 1 and 1.5, so values read
	/// at the same moment expire at different times.
	/// </summary>
	public class CachedValue<T>
	{
		public T value;
		public string name;
		public DateTime refreshedTime;
		public float timeToCache;
		
		public CachedValue( string name, T value )
		{
			this.name = name;
			this.value = value;
			this.refreshedTime = DateTime.Now;
			this.timeToCache = UnityEngine.Random.Range( 1f, 1.5f );
		}
	}
	
	/// <summary>
	/// One list per type, so the same name can be cached separately under each getter.
	/// </summary>
	List<CachedValue<double>> cachedDoubles = new List<CachedValue<double>>();
	List<CachedValue<long>> cachedLongs = new List<CachedValue<long>>();
	List<CachedValue<string>> cachedStrings = new List<CachedValue<string>>();
	List<CachedValue<bool>> cachedBools = new List<CachedValue<bool>>();
	
	// ----------------- PRIVATE METHODS -----------------
	
	List<string> GetExpIDList( string weightsText )
	{
		// Turns a string of "id-weight" pairs separated by ';' into a shuffled list in which each
		// id appears weight times. For example, "A-2;B-1;" becomes a random order of A, A, B. An
		// empty string returns an empty list.
		List<string> usableExpIDs = new List<string>();
		List<string> notShuffledIDs = new List<string>();
		
		if( weightsText.Length == 0 )
			return usableExpIDs;
		
		weightsText = weightsText.TrimEnd( new char[]{ ';' } );
		string[] keyAndWeight = weightsText.Split( new char[]{ ';' } );
		
		foreach( var i in keyAndWeight )
		{
			string[] keyAndWeightSplit = i.Split( new char[]{ '-' } );
			// Each pair needs a '-' followed by an integer weight, or the index or the int.Parse
			// fails. The bound is parsed again on every pass of the loop.
			for( int j = 0; j < int.Parse( keyAndWeightSplit[1] ); j++ )
			{
				notShuffledIDs.Add( keyAndWeightSplit[0] );
			}
		}
		
		//shuffle the order
		int ogLenth = notShuffledIDs.Count;
		for( int n = ogLenth - 1; n >= 0; n-- )
		{
			// The upper bound of the int Range is exclusive, so n + 1 lets any remaining index be
			// picked. Removing each pick draws without replacement, which gives a uniform random
			// permutation.
			var k = UnityEngine.Random.Range( 0, n + 1 );
			usableExpIDs.Add( notShuffledIDs[k] );
			notShuffledIDs.RemoveAt( k );
		}
		
		return usableExpIDs;
	}
}
