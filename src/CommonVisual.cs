/*
 * Asset holding shared UI colours set in the inspector, read-only: popup background, the blocker
 * shown after premium was used for video, and the colour of disabled button objects.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CommonVisual", menuName = "ScriptableObjects/CommonVisual", order = 1)]
public class CommonVisual : ScriptableObject
{
    [SerializeField] private Color popupsBackground;
    [SerializeField] private Color screenBlockerAfterUsedPremiumForVideo;
    [SerializeField] private Color disabledButtonObjectsColor;

    public Color PopUpsBackground => popupsBackground;
    public Color ScreenBlockerAfterUsedPremiumForVideo => screenBlockerAfterUsedPremiumForVideo;
    public Color DisabledButtonObjectsColor => disabledButtonObjectsColor;
}
