using UnityEngine;

/// <summary>
/// The entry of a scene: the director that starts the scene finds it through Instance and hands itself on to the manager.
/// </summary>
public class GenericSceneInitializer<TSelf, TDirector, TManager> : MonoBehaviour where TSelf : GenericSceneInitializer<TSelf, TDirector, TManager>
{
    public static TSelf Instance { get; private set; }

    [SerializeField] protected TManager manager;

    protected virtual void Awake()
    {
        Instance = (TSelf)this;
    }
}
