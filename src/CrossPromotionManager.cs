using UnityEngine;

public class CrossPromotionManager : MonoBehaviour
{
    public void Init(ICrossPromotionSceneDirector director)
    {
    }
}
