/*
 * Replays an art's coloring: it clears the texture's G channel, then writes the pixels back in
 * artConfig order over about 150 frames, raising static start and end events. Init starts the
 * replay at once for a completed art. BreakTimeLapse stops it and writes the remaining pixels in
 * one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timelapse : MonoBehaviour
{
    /// <summary>
    /// These start as empty delegates, so they can be invoked without null checks.
    /// </summary>
    public static System.Action OnTimelapseStarted = () => { };
    public static System.Action<bool> OnTimelapseEnded = (a) => { };

    private Coroutine timelapseCoroutine;

    private ArtConfig artConfig;
    private CustomTexture2D textureAdapter;
    /// <summary>
    /// Index of the next pixel to write, shared with BreakTimeLapse so the finish continues where
    /// the replay stopped.
    /// </summary>
    private int currentTimeLapseIndex;

    public void Init(ArtConfig artConfig, CustomTexture2D textureAdapter, bool isCompleted)
    {
        this.artConfig = artConfig;
        this.textureAdapter = textureAdapter;

        if (isCompleted)
        {
            StartTimelapse(true);
        }
    }

    /// <summary>
    /// Does not stop a running replay; it only replaces the stored handle.
    /// </summary>
    public void StartTimelapse(bool isOnInit)
    {
        timelapseCoroutine = StartCoroutine(TimelapseCor(isOnInit));
    }

    public void BreakTimeLapse()
    {
        if (timelapseCoroutine != null)
        {
            StopCoroutine(timelapseCoroutine);
            timelapseCoroutine = null;
            List<ArtConfig.PixelData> pixels = artConfig.GetPixels();
            for (int i = (currentTimeLapseIndex - 1); i <= pixels.Count; i++)
            {
                if (currentTimeLapseIndex < pixels.Count)
                {
                    ProcessTimelapseColoring(pixels[currentTimeLapseIndex].X, pixels[currentTimeLapseIndex].Y, pixels[currentTimeLapseIndex].ColorID, false);
                }
                currentTimeLapseIndex++;
            }
            
            textureAdapter.Apply();
        }
    }

    private IEnumerator TimelapseCor(bool isOnInit)
    {
        OnTimelapseStarted();
        currentTimeLapseIndex = 0;
        ResetArtTexture();
        yield return new WaitForSeconds(0.3f);
        List<ArtConfig.PixelData> pixels = artConfig.GetPixels();
        currentTimeLapseIndex = 0;
        int iterations = 150;
        // Example: 3000 pixels gives 3000 / 150 + 1 = 21, and the inner loop writes 22 pixels per
        // frame, about 137 frames in all. The +1 keeps the count above zero for arts with fewer
        // than 150 pixels.
        int pixelsPerIteration = pixels.Count / iterations;
        pixelsPerIteration++;
        int iteration = 0;
        while ((iteration <= iterations) && (currentTimeLapseIndex < pixels.Count))
        {
            for (int i = 0; i <= pixelsPerIteration; i++)
            {
                if (currentTimeLapseIndex < pixels.Count)
                {
                    ProcessTimelapseColoring(pixels[currentTimeLapseIndex].X, pixels[currentTimeLapseIndex].Y, pixels[currentTimeLapseIndex].ColorID, false);
                }
                currentTimeLapseIndex++;
            }

            textureAdapter.Apply();
            iteration++;
            

            yield return null;
        }

        OnTimelapseEnded(isOnInit);
        timelapseCoroutine = null;
    }

    /// <summary>
    /// Marks every cell empty in the G channel without applying; the first batch's Apply shows the
    /// result.
    /// </summary>
    private void ResetArtTexture()
    {
        for (int h = 0; h < textureAdapter.Height; h++)
        {
            for (int w = 0; w < textureAdapter.Width; w++)
            {
                textureAdapter.SetChannelValue(w, h, ColorPalette.EMPTY_COLOR_ID, "G");
            }
        }
    }

    /// <summary>
    /// Only the G channel changes; callers here pass false and call Apply once per batch.
    /// </summary>
    private void ProcessTimelapseColoring(int x, int y, int colorID, bool apply)
    {
        textureAdapter.SetChannelValue(x, y, colorID, "G");
        if (apply)
        {
            textureAdapter.Apply();
        }
    }
}
