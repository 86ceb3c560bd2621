/*
 * Sets the sibling Image color from the shared DBs.CommonVisual palette each time the object is
 * enabled, picking the entry by the serialized colorType.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CommonColorsApplier : MonoBehaviour
{
    private enum CommonColor
    {
        PopupBG,
        ScreenBlockerAfterUsedPremiumForVideo,
    }
    
    [SerializeField]
    private CommonColor colorType;
    
    /// <summary>
    /// An unmatched value is only logged and leaves the color unchanged.
    /// </summary>
    private void OnEnable()
    {
        switch (colorType)
        {
            case CommonColor.PopupBG:
                GetComponent<Image>().color = DBs.CommonVisual.PopUpsBackground;
                break;
            case CommonColor.ScreenBlockerAfterUsedPremiumForVideo:
                GetComponent<Image>().color = DBs.CommonVisual.ScreenBlockerAfterUsedPremiumForVideo;
                break;
            default:
                Debug.LogError(colorType + " is not supported!");
                break;
        }
    }
}
