/*
 * Grays out and locks the game as the video-earned premium time from PremiumController runs out.
 * StartFading runs a coroutine that blinks a gray overlay, stronger as the time nears its end, and
 * then locks input, the palette and share buttons and enables the popup activator. Block applies
 * that lock at once, and Hide undoes it. All three check isActiveAndEnabled, so calls made while
 * already in the target state do nothing.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class ScreenBlockerAfterUsedPremiumForVideo : MonoBehaviour
{
    [SerializeField, Required] private GameplayInputBlocker inputBlocker;
    [SerializeField, Required] private Image fadeImage;
    [SerializeField, Required] private ArtTextureVisualizer artTextureVisualizer;
    [SerializeField, Required] private GameObject palleteInputBlocker;
    [SerializeField, Required] private GameObject shareInputBlocker;
    [SerializeField, Required] private PremiumPopupActivator popupActivator;

    /// <summary>
    /// Seconds of remaining premium time over which the phase ramps from 0 to 1.
    /// </summary>
    [SerializeField]
    private float fadeDuration = 3.0f;

    /// <summary>
    /// Length in seconds of one blink cycle; the overlay shows in the first half and clears in the
    /// second.
    /// </summary>
    [SerializeField] 
    private float blinkFrequency = 1.0f;

    private Coroutine fadeCor;
    private float phase;

    public float FadingTime => fadeDuration;

    private void OnDisable()
    {
        StopFadeCorIfExist();
    }

    /// <summary>
    /// With a phase of 1 or more the fade loop is skipped and the lock happens on the first frame;
    /// otherwise FadeCor overwrites the stored value.
    /// </summary>
    public void StartFading(float phase)
    {
        if (!isActiveAndEnabled)
        {
            this.phase = phase;
            gameObject.SetActive(true);

            StopFadeCorIfExist();
            fadeCor = StartCoroutine(FadeCor());
        }
    }

    /// <summary>
    /// Full lock with no fade; it applies only while the object is inactive.
    /// </summary>
    public void Block()
    {
        if (!isActiveAndEnabled)
        {
            inputBlocker.Lock();

            gameObject.SetActive(true);
            palleteInputBlocker.SetActive(true);
            shareInputBlocker.SetActive(true);
            popupActivator.Enable = true;
           
            SetVisuals(1.0f);
        }
    }

    /// <summary>
    /// Clears the visuals, stops the fade, unlocks input and returns the input mode to Idle.
    /// </summary>
    public void Hide()
    {
        if (isActiveAndEnabled)
        {
            SetVisuals(0.0f);

            StopFadeCorIfExist();
            inputBlocker.Unlock();

            gameObject.SetActive(false);
            palleteInputBlocker.SetActive(false);
            shareInputBlocker.SetActive(false);
            popupActivator.Enable = false;

            InputController.CurrentInputMode = InputController.InputMode.Idle;
        }
    }

    public void HideIfActive()
    {
        if (isActiveAndEnabled)
        {
            Hide();
        }
    }

    private void StopFadeCorIfExist()
    {
        if (fadeCor != null)
        {
            StopCoroutine(fadeCor);
        }

        fadeCor = null;
    }

    private IEnumerator FadeCor()
    {
        SetVisuals(0.0f);

        while (phase < 1.0f)
        {
            // Example: blinkFrequency 1 with Time.time 12.3 gives 0.3, the visible half; 12.7
            // gives 0.7 and clears the overlay.
            var blinkTimePhase = Time.time % blinkFrequency / blinkFrequency;
            if (blinkTimePhase <= 0.5f)
            {
                // Example: fadeDuration 3 with 1.5 s of premium left gives (3 - 1.5) / 3 = 0.5.
                // With no time left the result is 1, which ends the loop.
                phase = (fadeDuration - Singleton<PremiumController>.Instance.TimeToEndPremiumForVideo) / fadeDuration;
            }
            else
            {
                phase = 0.0f;
            }
            SetVisuals(phase);
            
            yield return null;
        }

        // Locks only after the time has run out, and sets the input mode to Moving rather than
        // Idle.
        phase = 1.0f;
        SetVisuals(phase);
        inputBlocker.Lock();
        
        palleteInputBlocker.SetActive(true);
        shareInputBlocker.SetActive(true);
        popupActivator.Enable = true;
        InputController.CurrentInputMode = InputController.InputMode.Moving;
    }

    /// <summary>
    /// Phase 0 is clear and ungrayed, and 1 is the full blocker color and grayscale; the effect
    /// scale drops from 1 to 0.8 over that range.
    /// </summary>
    private void SetVisuals(float phase)
    {
        fadeImage.color = Color.Lerp(Color.clear, DBs.CommonVisual.ScreenBlockerAfterUsedPremiumForVideo, phase);
        SetMaterialsEffectAmount(phase);
        SetMaterialsEffectScale(1.0f - phase * 0.2f);
    }

    private void SetMaterialsEffectAmount(float value)
    {
        // Both shared UI grayscale materials, and the current art material when there is one, get
        // the same value.
        var overlayColorMat1 = Singleton<MaterialsFactory>.Instance.GetMaterialInstance(MaterialsFactory.MaterialCopyType.UIGrayscale1);
        var overlayColorMat2 = Singleton<MaterialsFactory>.Instance.GetMaterialInstance(MaterialsFactory.MaterialCopyType.UIGrayscale2);
                
        overlayColorMat1.SetFloat("_EffectAmount", value);
        overlayColorMat2.SetFloat("_EffectAmount", value);
            
        var mat = artTextureVisualizer.GetCurrentArtMaterial();
        if (mat != null)
        {
            mat.SetFloat("_Grayscale_Effect", value);
        }
    }
    
    private void SetMaterialsEffectScale(float value)
    {
        var overlayColorMat1 = Singleton<MaterialsFactory>.Instance.GetMaterialInstance(MaterialsFactory.MaterialCopyType.UIGrayscale1);
        var overlayColorMat2 = Singleton<MaterialsFactory>.Instance.GetMaterialInstance(MaterialsFactory.MaterialCopyType.UIGrayscale2);
                
        overlayColorMat1.SetFloat("_Scaler", value);
        overlayColorMat2.SetFloat("_Scaler", value);
            
        var mat = artTextureVisualizer.GetCurrentArtMaterial();
        if (mat != null)
        {
            mat.SetFloat("_Grayscale_Effect_Scale", value);
        }
    }
}
