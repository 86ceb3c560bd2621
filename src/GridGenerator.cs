using System;
using UnityEngine;

/// <summary>
/// Draws the tile grid of the open picture into the grid renderer: a texture of CellPixels per tile
/// with a line on each tile edge, laid over world [0, width) x [0, height).
/// </summary>
public class GridGenerator : MonoBehaviour
{
    private const int CellPixels = 4;
    private static readonly Color LineColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);

    public static Action<int, int> OnGridGenerated = (a, b) => { };

    [SerializeField] private SpriteRenderer gridRenderer;

    public void Generate(int width, int height)
    {
        int textureWidth = width * CellPixels;
        int textureHeight = height * CellPixels;
        Texture2D texture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
        texture.filterMode = FilterMode.Point;

        Color[] pixels = new Color[textureWidth * textureHeight];
        for (int y = 0; y < textureHeight; y++)
        {
            for (int x = 0; x < textureWidth; x++)
            {
                pixels[y * textureWidth + x] = x % CellPixels == 0 || y % CellPixels == 0 || x == textureWidth - 1 || y == textureHeight - 1 ? LineColor : Color.clear;
            }
        }
        texture.SetPixels(pixels);
        texture.Apply();

        gridRenderer.sprite = Sprite.Create(texture, new Rect(0, 0, textureWidth, textureHeight), Vector2.zero, textureWidth);
        gridRenderer.transform.localScale = new Vector3(width, height, 1f);

        OnGridGenerated(width, height);
    }
}
