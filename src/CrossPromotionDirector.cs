using UnityEngine;

/// <summary>
/// The game's side of the cross-promotion scene: starts it at app start.
/// </summary>
public class CrossPromotionDirector : MonoBehaviour, ICrossPromotionSceneDirector
{
    private void Start()
    {
        if (CrossPromotionSceneInitializer.Instance != null)
        {
            CrossPromotionSceneInitializer.Instance.Init(this);
        }
    }
}
