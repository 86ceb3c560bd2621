using System.Collections.Generic;
using SelbeDor;
using UnityEngine;

/// <summary>
/// The gameplay palette: one UIColorButton per colour of the current ColorPalette (id 0 the eraser),
/// laid out in rows of ButtonSize pixels from the top left of the container.
/// </summary>
public class UIPalette : MonoBehaviour
{
    private const float ButtonSize = 120f;

    [SerializeField] private UIColorButton colorButtonPrefab;
    [SerializeField] private Transform container;
    [SerializeField] private RectTransform selectionMarker;
    [SerializeField] private ArtPreviewTransitionControllerUI artPreviewTransitionController;

    private readonly List<UIColorButton> buttons = new List<UIColorButton>();
    private ColorPalette palette;

    private void OnEnable()
    {
        ColorPalette.OnPaletteChanged += OnPaletteChanged;
    }

    private void OnDisable()
    {
        ColorPalette.OnPaletteChanged -= OnPaletteChanged;
    }

    private void OnPaletteChanged(ColorPalette palette)
    {
        this.palette = palette;
        foreach (UIColorButton button in buttons)
        {
            button.gameObject.SetActive(false);
            Destroy(button.gameObject);
        }
        buttons.Clear();

        List<Color> colors = palette.GetPalette();
        int columns = Mathf.Max(1, (int)(Screen.width / ButtonSize));
        for (int i = 0; i < colors.Count; i++)
        {
            UIColorButton button = Instantiate(colorButtonPrefab, container);
            button.name = "Color" + i;
            button.Init(this, colors[i], i, GetMark(i));
            RectTransform rect = button.transform as RectTransform;
            if (rect != null)
            {
                rect.anchoredPosition = new Vector2((i % columns + 0.5f) * ButtonSize, -(i / columns + 0.5f) * ButtonSize);
            }
            buttons.Add(button);
        }

        int rows = (colors.Count + columns - 1) / columns;
        artPreviewTransitionController.OnPalleteSizeChanged(rows * ButtonSize / Screen.height);

        if (buttons.Count > 0)
        {
            buttons[Mathf.Min(1, buttons.Count - 1)].Select();
        }
    }

    /// <summary>
    /// The eraser shows X; picture colours 1-9 then A, B, ...; sandbox colours carry no number.
    /// </summary>
    private static char GetMark(int colorID)
    {
        if (colorID == ColorPalette.EMPTY_COLOR_ID)
        {
            return 'X';
        }
        if (GameDirector.CurrentGameMode == GameMode.Sandbox)
        {
            return ' ';
        }
        return colorID < 10 ? (char)('0' + colorID) : (char)('A' + colorID - 10);
    }

    public void SelectColor(Color color, Vector2 anchoredPosition, bool isEraser)
    {
        palette.SelectColor(color);
        selectionMarker.anchoredPosition = anchoredPosition;

        if (isEraser || palette.GetIDForColor(color) == ColorPalette.EMPTY_COLOR_ID)
        {
            Onboarding.Milestones.EraserSelected.LogEvent();
        }
    }
}
