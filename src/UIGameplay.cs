/*
 * Shows or hides the gameplay screen, passes the current art to the premium info panel on show,
 * and clears that panel's screen blocker on hide.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class UIGameplay : MonoBehaviour
{
    [SerializeField][Required] private UIGameplayPremiumInfo premiumInfo;

    public void Display(IArtInfo artInfo)
    {
        gameObject.SetActive(true);
        premiumInfo.OnGameplayStarted(artInfo);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        premiumInfo.Hide();
    }
}
