/*
 * Creates one store manager at startup: a dummy in the editor or when the build flag is set, and
 * the Unity IAP one otherwise. It clones the chosen prefab under this object, passes it the UI,
 * and stores it in the static Instance that other code calls.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour
{
	public InAppManagerUI ui;

	public InAppManager_UnityIAP unityIAP;
	public InAppManager_Dummy dummy;
	public static IInAppManager Instance;
	
	void Awake()
	{
		if( Instance == null )
		{
			InAppManager_Base manager = GetManager();
			manager.Init( ui );
			Instance = manager;
		}
		else
		{
			// A second InAppManager destroys its own GameObject, so the first instance stays the
			// only one.
			Destroy( gameObject );
		}
	}
	
	InAppManager_Base GetManager()
	{
		if( DBs.BuildSettingsDB.InAppDummyMode || PlatformRecognition.IsEditor  )
		{
			return InstantiateManager( dummy );
		}
		
		return InstantiateManager( unityIAP );
	}

	InAppManager_Base InstantiateManager( InAppManager_Base managerComponent )
	{
		// Clones the whole prefab object as a child and returns the clone's component, not the
		// prefab's.
		GameObject managerObject = Instantiate<GameObject>( managerComponent.gameObject, this.transform );
		
		return managerObject.GetComponent<InAppManager_Base>();
	}
}
