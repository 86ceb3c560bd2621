/*
 * One category tab. Setup fills the icon and name from CategoryInfo, SetSelectionState swaps the
 * background between the pressed and normal sprites, and a tap asks UICategories to select this
 * category. A tap also logs milestone events, with an extra event for the gallery and sandbox
 * tabs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICategoryItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI categoryName;
    [SerializeField] private Image background;
    [SerializeField] private Image icon;

    private UICategories uiCategories;
    private CategoryInfo info;

    public CategoryInfo Info => info;

    public void Setup(UICategories uiCategories, CategoryInfo info)
    {
        this.uiCategories = uiCategories;
        this.info = info;

        icon.sprite = info.ButtonSpriteIcon;
        categoryName.text = info.CategoryName;

        gameObject.SetActive(true);
    }

    public void SetSelectionState(ArtCategory category)
    {
        // Called on every tab for each selection, so only tabs whose category matches show the
        // pressed sprite.
        if(info.Category == category)
        {
            SetSelected();
        }
        else
        {
            SetDeselected();
        }
    }

    private void SetSelected()
    {
        background.sprite = info.ButtonSpritePressed;
    }

    private void SetDeselected()
    {
        background.sprite = info.ButtonSpriteNormal;
    }

    public void OnButtonSelect()
    {
        // Selection happens before the milestone events are logged.
        uiCategories.SelectCategory(info.Category);
        
        SelbeDor.Onboarding.Milestones.CategoryTabChanged.LogEvent();
        if(info.Category == ArtCategory.MyGallery)
        {
            SelbeDor.Onboarding.Milestones.MyArtTabClicked.LogEvent();
        }
        else if(info.Category == ArtCategory.Sandbox)
        {
            SelbeDor.Onboarding.Milestones.SandboxTabClicked.LogEvent();
        }
    }
}
