using System;
using UnityEngine;

public enum SwipeDirection
{
    Left,
    Right
}

/// <summary>
/// Reports a horizontal mouse/finger swipe: press and release further apart sideways than minScreenWidthPart
/// of the screen width and more sideways than vertically. Dragging towards the left is Left.
/// </summary>
public class SwipeHandler : MonoBehaviour
{
    public static Action<SwipeDirection> OnSwipe = (a) => { };

    [SerializeField] private float minScreenWidthPart = 0.2f;

    private Vector3 pressPosition;
    private bool pressed;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
            pressed = true;
        }
        else if (pressed && Input.GetMouseButtonUp(0))
        {
            pressed = false;
            Vector3 delta = Input.mousePosition - pressPosition;
            if (Mathf.Abs(delta.x) > Screen.width * minScreenWidthPart && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                OnSwipe(delta.x < 0 ? SwipeDirection.Left : SwipeDirection.Right);
            }
        }
    }
}
