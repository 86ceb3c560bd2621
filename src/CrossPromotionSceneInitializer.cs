/*
 * Hands the scene director to the inherited manager, which initializes the cross-promotion scene.
 */
using UnityEngine;

public class CrossPromotionSceneInitializer : GenericSceneInitializer<CrossPromotionSceneInitializer, ICrossPromotionSceneDirector, CrossPromotionSceneManager>
{
    public void Init(ICrossPromotionSceneDirector director)
    {
        manager.Init(director);
    }
}
