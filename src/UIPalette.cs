using UnityEngine;

public class UIPalette : MonoBehaviour
{
    public void SelectColor(Color color, Vector2 anchoredPosition, bool isEraser)
    {
    }
}
