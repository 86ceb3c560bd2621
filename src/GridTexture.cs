/*
 * Shows the grid sprite while an art is open and hides it when the art closes.
 */
using UnityEngine;

public class GridTexture : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer renderer;

    public void OnArtOpened()
    {
        renderer.enabled = true;
    }

    public void OnArtClosed()
    {
        renderer.enabled = false;
    }
}
