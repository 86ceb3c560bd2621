/*
 * Each frame in Normal mode, shows the art's correct pixels over all its pixels; other modes leave
 * the text unchanged.
 */
using TMPro;
using UnityEngine;

public class DebugCompletedPixels : MonoBehaviour
{
    public TextMeshProUGUI txt;
    public ArtTexture art;

    void Update()
    {
        if (GameDirector.CurrentGameMode == GameMode.Normal)
            txt.text = $"{art.GetCorrectPixels()}/{art.GetAllPixels()}";
    }
}
