using UnityEngine;

/// <summary>
/// Shows the blocking object while gameplay input is locked.
/// </summary>
public class GameplayInputBlocker : MonoBehaviour
{
    [SerializeField] private GameObject blocker;

    public void Lock()
    {
        blocker.SetActive(true);
    }

    public void Unlock()
    {
        blocker.SetActive(false);
    }
}
