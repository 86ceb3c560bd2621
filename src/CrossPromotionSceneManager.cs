/*
 * Keeps the scene director and passes it to the serialized cross-promotion component during Init.
 */
using UnityEngine;

public class CrossPromotionSceneManager : MonoBehaviour
{
    [SerializeField]
    private CrossPromotionManager crossPromotionManager;

    private ICrossPromotionSceneDirector director;

    public void Init(ICrossPromotionSceneDirector director)
    {
        this.director = director;

        crossPromotionManager.Init(director);
    }
}
