using System;
using System.Collections.Generic;
using SelbeDor;
using UnityEngine;

/// <summary>
/// The open picture in normal mode. Its progress texture holds the target palette index in R, the
/// painted index in G (0 = empty) and the colourable flag in B bit 128; a pixel is right when R == G.
/// A tile is "empty" when no colourable pixel is there (outside the picture or transparent).
/// </summary>
public class ArtTexture : MonoBehaviour, IGameTexture, IUndoDependent
{
    private static readonly int[] ReportedPercentages = { 5, 10, 30, 50, 80 };
    private static readonly Action[] PercentageMilestones =
    {
        Onboarding.Milestones.PictureColoredPercentage5.LogEvent,
        Onboarding.Milestones.PictureColoredPercentage10.LogEvent,
        Onboarding.Milestones.PictureColoredPercentage30.LogEvent,
        Onboarding.Milestones.PictureColoredPercentage50.LogEvent,
        Onboarding.Milestones.PictureColoredPercentage80.LogEvent
    };

    [SerializeField] private SpriteRenderer artRenderer;
    [SerializeField] private LocalArtsProgressAccess localArtsProgressAccess;
    [SerializeField] private Timelapse timelapse;

    public static Action<IntVector2, Color> OnPixelCompleted = (a, b) => { };
    public static Action OnArtCompleted = () => { };
    public static Action<string> OnArtSaveProgressChanged = (a) => { };

    private string artID;
    private LocalArtProgess progress;
    private CustomTexture2D texture;
    private ColorPalette palette;
    private ArtConfig config;
    private UndoController undoController;
    private int reportedPercent;
    private bool startedCorrectly;

    private void OnEnable()
    {
        InputController.OnTileTouched += OnTileTouched;
    }

    private void OnDisable()
    {
        InputController.OnTileTouched -= OnTileTouched;
    }

    public void Setup(string artID, LocalArtProgess progress, ColorPalette palette, ArtConfig config)
    {
        this.artID = artID;
        this.progress = progress;
        this.palette = palette;
        this.config = config;
        texture = progress.ArtProgress;
        reportedPercent = Percent();
        startedCorrectly = progress.CorrectPixels > 0;

        artRenderer.sprite = Sprite.Create(texture, new Rect(0, 0, texture.Width, texture.Height), Vector2.zero, texture.Width);
        transform.localScale = new Vector3(texture.Width, texture.Height, 1f);
    }

    public int GetCorrectPixels()
    {
        return progress == null ? 0 : progress.CorrectPixels;
    }

    public int GetAllPixels()
    {
        return progress == null ? 0 : progress.ColorablePixelsCount;
    }

    public bool IsTileEmpty(IntVector2 tile)
    {
        return !IsColorable(tile);
    }

    public bool IsTileCorrect(IntVector2 tile)
    {
        return IsColorable(tile) && texture[tile].r.AsColor0_255() == Painted(tile);
    }

    private bool IsColorable(IntVector2 tile)
    {
        return texture != null && texture.Contains(tile) && texture[tile].b.AsColor0_255().GetBit(128);
    }

    private int Painted(IntVector2 tile)
    {
        return texture[tile].g.AsColor0_255();
    }

    private int Percent()
    {
        return progress.ColorablePixelsCount == 0 ? 100 : progress.CorrectPixels * 100 / progress.ColorablePixelsCount;
    }

    private void OnTileTouched(IntVector2 tile)
    {
        if (!IsColorable(tile) || Painted(tile) == palette.SelectedColorID)
        {
            return;
        }

        int colorID = palette.SelectedColorID;
        bool wasCompleted = progress.IsCompleted;
        undoController.Record(tile, Painted(tile));
        bool correct = SetTile(tile, colorID);
        Save();

        if (colorID != ColorPalette.EMPTY_COLOR_ID)
        {
            Onboarding.Milestones.PictureStartedColoring.LogEvent();
        }
        if (InputController.CurrentInputMode == InputController.InputMode.Coloring)
        {
            Onboarding.Milestones.ContinuousColoringUsed.LogEvent();
        }
        if (correct)
        {
            ReportCorrectPixel();
            OnPixelCompleted(tile, palette.GetColorForColorID(colorID));
        }
        CheckCompleted(wasCompleted);
    }

    private bool SetTile(IntVector2 tile, int colorID)
    {
        bool wasCorrect = IsTileCorrect(tile);
        texture.SetChannelValue(tile, colorID, "G");
        bool isCorrect = IsTileCorrect(tile);

        if (wasCorrect && !isCorrect)
        {
            progress.RemoveCorrectPixels(1);
            config.Remove(tile.x, tile.y);
        }
        else if (!wasCorrect && isCorrect)
        {
            progress.AddCorrectPixels(1);
            config.Add(tile.x, tile.y, colorID);
        }
        return isCorrect;
    }

    private void Save()
    {
        texture.Apply();
        localArtsProgressAccess.SaveArt(artID, progress, false);
        OnArtSaveProgressChanged(artID);
    }

    /// <summary>
    /// Per opened picture, the start and each percentage are reported once, when first reached.
    /// </summary>
    private void ReportCorrectPixel()
    {
        Onboarding.Milestones.PictureStartedColoringCorrectly.LogEvent();
        if (!startedCorrectly)
        {
            startedCorrectly = true;
            PlayerPerformance.Picture.StartedColoringCorrectly.LogEvent(artID);
        }

        int percent = Percent();
        for (int i = 0; i < ReportedPercentages.Length; i++)
        {
            if (reportedPercent < ReportedPercentages[i] && percent >= ReportedPercentages[i])
            {
                PercentageMilestones[i]();
                PlayerPerformance.Picture.CompletedPercentage.LogEvent(artID, ReportedPercentages[i]);
            }
        }
        reportedPercent = Mathf.Max(reportedPercent, percent);
    }

    private void CheckCompleted(bool wasCompleted)
    {
        if (wasCompleted || !progress.IsCompleted)
        {
            return;
        }

        Onboarding.Milestones.PictureFinished.LogEvent();
        PlayerPerformance.Picture.FinishedColoring.LogEvent(artID);
        OnArtCompleted();
        timelapse.StartTimelapse(false);
    }

    public void SetUndoController(UndoController undoController)
    {
        this.undoController = undoController;
    }

    public void Undo(List<UndoRecord> records)
    {
        bool wasCompleted = progress.IsCompleted;
        for (int i = records.Count - 1; i >= 0; i--)
        {
            SetTile(records[i].tileID, records[i].colorID);
        }
        Save();

        Onboarding.Milestones.UndoUsed.LogEvent();
        PlayerPerformance.Picture.UndoUsed.LogEvent();
        CheckCompleted(wasCompleted);
    }

    /// <summary>
    /// The picture as it looks: painted pixels in their palette colour, unpainted ones as a light grey
    /// of the original, the rest transparent.
    /// </summary>
    public Texture2D GetShareTexture()
    {
        Texture2D share = new Texture2D(texture.Width, texture.Height, TextureFormat.RGBA32, false);
        List<Color> colors = progress.ColorsPaletteList;
        for (int y = 0; y < texture.Height; y++)
        {
            for (int x = 0; x < texture.Width; x++)
            {
                IntVector2 tile = new IntVector2(x, y);
                int painted = Painted(tile);
                Color original = progress.ArtSprite.texture.GetPixel(x, y);
                float grey = (original.r + original.g + original.b) / 3f * 0.3f + 0.7f;

                if (!IsColorable(tile))
                {
                    share.SetPixel(x, y, Color.clear);
                }
                else if (painted > 0 && painted < colors.Count)
                {
                    share.SetPixel(x, y, colors[painted]);
                }
                else
                {
                    share.SetPixel(x, y, new Color(grey, grey, grey, 1f));
                }
            }
        }
        share.Apply();
        return share;
    }
}
