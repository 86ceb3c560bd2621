/*
 * Free-drawing canvas. After Setup, each touched tile inside the texture is painted with the
 * palette's selected colour, then the texture is applied and the progress saved. Real changes are
 * recorded for undo and broadcast through OnPixelCompleted. Undo restores recorded colour IDs and
 * saves again. Touch events are handled only while enabled, and SetUndoController must be called
 * before a touch that changes a colour.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class SandboxTexture : MonoBehaviour, IGameTexture, IUndoDependent
{
    [SerializeField, Required] private SpriteRenderer artRenderer;
    [SerializeField, Required] private LocalArtsProgressAccess localArtsProgressAccess;

    private UndoController undoController;
    private CustomTexture2D textureAdapter;
    private ColorPalette colorPalette;

    private string artID = string.Empty;
    private LocalArtProgess localArtProgress;

    /// <summary>
    /// Starts with an empty delegate so it can be invoked with no listeners.
    /// </summary>
    public static Action<IntVector2, Color> OnPixelCompleted = delegate (IntVector2 a, Color b) { };


    //Unity methods-----------------------------------------------
    private void OnEnable()
    {
        InputController.OnTileTouched += OnTileTouched;
        GameDirector.OnArtClosed += OnArtClosed;
    }

    private void OnDisable()
    {
        InputController.OnTileTouched -= OnTileTouched;
        GameDirector.OnArtClosed -= OnArtClosed;
    }

    public void Setup(string artID, LocalArtProgess localArtProgress, ColorPalette colorPalette)
    {
        this.artID = artID;
        this.localArtProgress = localArtProgress;
        this.colorPalette = colorPalette;

        // Painting edits the progress object's own texture, so saving localArtProgress keeps the
        // strokes.
        textureAdapter = this.localArtProgress.ArtProgress;


        artRenderer.sprite = CreateSprite();
        // For a 64x64 art the sprite is one unit square, so this scale makes each pixel one world
        // unit.
        transform.localScale = new Vector3(localArtProgress.ArtSprite.texture.width, localArtProgress.ArtSprite.texture.height, 1f);
    }

    private Sprite CreateSprite()
    {
        return Sprite.Create(textureAdapter, new Rect(0, 0, textureAdapter.Width, textureAdapter.Height), Vector2.zero, textureAdapter.Width);
    }

    private void OnTileTouched(IntVector2 tile)
    {
        ProcessTileColoring(tile);
    }

    private void ProcessTileColoring(IntVector2 tile)
    {
        // Touches before Setup are ignored.
        if (textureAdapter == null) return;

        if (IsInTexture(tile))
        {
            ColorTile(tile, colorPalette.SelectedColorID);
        }
    }

    private void ColorTile(IntVector2 tile, int colorID, bool applyTexture = true)
    {
        Color colorBefore = textureAdapter[tile];

        // Palette position of the old colour, kept for the undo record.
        int indexBefore = colorPalette.GetPalette().IndexOf(textureAdapter[tile]);
        textureAdapter[tile] = colorPalette.GetColorForColorID(colorID);

        if (applyTexture)
        {
            textureAdapter.Apply();
        }

        // Saves on every in-bounds touch, even when the colour did not change.
        localArtsProgressAccess.SaveArt(artID, localArtProgress, true);

        // Only real changes are recorded and broadcast, so repainting a tile with its own colour
        // adds no undo step.
        if (textureAdapter[tile] != colorBefore)
        {
            undoController.Record(tile, indexBefore);
            OnPixelCompleted(tile, textureAdapter[tile]);
        }
    }


    private bool IsInTexture(IntVector2 tile)
    {
        return tile.x >= 0 && tile.y >= 0 &&
               tile.x < textureAdapter.Width && tile.y < textureAdapter.Height;
    }

    private void OnArtClosed()
    {
    }

    public Texture2D GetShareTexture()
    {
        // Size comes from the art sprite's texture, and pixels are copied one by one from the
        // canvas.
        int w = localArtProgress.ArtSprite.texture.width;
        int h = localArtProgress.ArtSprite.texture.height;

        Texture2D texture = new Texture2D(w, h, TextureFormat.RGBA32, false);

        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                texture.SetPixel(x, y, textureAdapter[x, y]);
            }
        }

        texture.Apply();

        return texture;
    }

    public void SetUndoController(UndoController undoController)
    {
        this.undoController = undoController;
    }

    public void Undo(List<UndoRecord> records)
    {
        // Each record puts its tile back to the colour for its colorID; Apply and save run once
        // after the whole batch.
        foreach (UndoRecord record in records)
        {
            textureAdapter[record.tileID] = colorPalette.GetColorForColorID(record.colorID);
        }

        textureAdapter.Apply();
        localArtsProgressAccess.SaveArt(artID, localArtProgress, true);
    }
}
