using UnityEngine;

/// <summary>
/// Shows the blocking object (this one when none is set) while gameplay input is locked.
/// </summary>
public class GameplayInputBlocker : MonoBehaviour
{
    [SerializeField] private GameObject blocker;

    private GameObject Blocker => blocker != null ? blocker : gameObject;

    public void Lock()
    {
        Blocker.SetActive(true);
    }

    public void Unlock()
    {
        Blocker.SetActive(false);
    }
}
