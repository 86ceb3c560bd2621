/*
 * One palette swatch. It stores its color and ID, shows its mark in a text color that contrasts
 * with the fill, and reports a tap to UIPalette with its anchored position.
 */
using SelbeDor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIColorButton : MonoBehaviour
{
    [SerializeField] private Image img;
    [SerializeField] private TextMeshProUGUI text;

    private UIPalette uiPalette;
    private Color color;
    private int colorID;

    public void Init(UIPalette uiPalette, Color color, int colorID, char displayingMark)
    {
        this.uiPalette = uiPalette;
        this.color = color;
        this.colorID = colorID;

        // A fully transparent color is shown as white so the swatch stays visible; the text
        // contrast is then based on that displayed color.
        img.color = color == Color.clear ? Color.white : color;
        text.text = displayingMark.ToString();

        // If the mean of RGB is below 0.4, the text is light. For example, (0.2, 0.3, 0.4)
        // averages 0.3, so the text becomes 0.88 gray; pure white averages 1 and gets 0.2 gray.
        if ((img.color.r + img.color.g + img.color.b)/3 < 0.4f )
        {
            text.color = new Color(0.88f, 0.88f, 0.88f);
        }
        else
        {
            text.color = new Color(0.2f, 0.2f, 0.2f);
        }
    }

    public void OnButtonDown()
    {
        Select();

        Onboarding.Milestones.ColorInPaletteChanged.LogEvent();
    }

    public void Select()
    {
        uiPalette.SelectColor(color, img.rectTransform.anchoredPosition, false);
    }
}
