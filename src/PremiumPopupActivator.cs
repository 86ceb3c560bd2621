/*
 * When enabled, a tap on this object's collider opens the premium subscribe flow. Presses and
 * releases over GUI are ignored. A release that moved at least the drag threshold from the press
 * counts as a drag and does nothing.
 */
using Lean.Touch;
using UnityEngine;

public class PremiumPopupActivator : MonoBehaviour
{
    [SerializeField] private UIGameplayPremiumInfo premiumInfo;

    public bool Enable = false;

    private Vector3 mousePressPosition;

    private void OnMouseDown()
    {
        if (Enable && !LeanTouch.PointOverGui(Input.mousePosition))
        {
            // Stored only for presses outside the GUI. A release measures its distance from the
            // last stored press.
            mousePressPosition = Input.mousePosition;
        }
    }

    private void OnMouseUp()
    {
        if (Enable && !LeanTouch.PointOverGui(Input.mousePosition))
        {
            bool isDragging = (Input.mousePosition - mousePressPosition).magnitude >= Supyrb.AdaptingEventSystemDragThreshold.GetTreshold();
            if (!isDragging)
            {
                premiumInfo.OnSubscribeButtonClick();
            }
        }
    }
}
