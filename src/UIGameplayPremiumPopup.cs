using UnityEngine;

public class UIGameplayPremiumPopup : MonoBehaviour
{
    public void Setup(UIGameplayPremiumInfo premiumInfo)
    {
    }

    public void Display()
    {
    }
}
