using UnityEngine;

/// <summary>
/// Instance is the last awakened object of type T. Subclasses put their start-up in Awakened.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
        Awakened();
    }

    protected virtual void Awakened()
    {
    }
}
