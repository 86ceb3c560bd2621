using UnityEngine;

public class GenericSceneInitializer<TSelf, TDirector, TManager> : MonoBehaviour
{
    [SerializeField] protected TManager manager;
}
