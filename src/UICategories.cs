/*
 * Builds one tab per art category, in the order ArtDBHelper gives, and keeps one of them selected.
 * A selection can come from a tab tap, a horizontal swipe or Refresh. Each selection updates every
 * tab's sprite, moves the outline and asks UIMain to show the category. A swipe right goes to the
 * previous category and a swipe left to the next. When ArtDBHelper returns the same category,
 * nothing changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICategories : MonoBehaviour
{
    [SerializeField] private UICategoryItem categoryItemPrefab;
    [SerializeField] private Transform container;
    [SerializeField] private GameObject selectionOutline;

    private List<UICategoryItem> categoryItems;
    private UIMain uiMain;
    private ArtCategory selectedCategory;

    private void OnEnable()
    {
        // Swipes are handled only while this object is enabled.
        SwipeHandler.OnSwipe += OnSwipe;
    }

    private void OnDisable()
    {
        SwipeHandler.OnSwipe -= OnSwipe;
    }

    public void Setup(UIMain uiMain)
    {
        this.uiMain = uiMain;

        LoadCategories();
    }

    public void Refresh()
    {
        // Reselects the current category. UIArtSelection reloads only for Sandbox or when the
        // category changes.
        SelectCategory(selectedCategory);
    }

    private void SelectDefault()
    {
        SelectCategory(ArtDBHelper.GetDefaultCategory());
    }

    public void SelectCategory(ArtCategory category)
    {
        selectedCategory = category;

        foreach (var item in categoryItems)
        {
            item.SetSelectionState(category);
        }

        // The outline moves one frame later, so it reads the tab's position after layout has run.
        StartCoroutine(SetSelectionOutline(category));

        uiMain.ShowCategory(category);

    }

    private IEnumerator SetSelectionOutline(ArtCategory category)
    {
        yield return null;
        selectionOutline.transform.position = categoryItems
            .Where(x => x.Info.Category == category)
                .FirstOrDefault()
                    .transform.position;
    }

    private void OnSwipe(SwipeDirection direction)
    {
        if(direction == SwipeDirection.Right)
        {
            SelectPreviousCategory();
        }
        else if(direction == SwipeDirection.Left)
        {
            SelectNextCategory();
        }
    }

    private void SelectPreviousCategory()
    {
        ArtCategory previousCategory = ArtDBHelper.GetPreviousCategory(selectedCategory, true);
        // Stops when there is no other category to move to, so nothing is re-shown for nothing.
        if(previousCategory != selectedCategory)
        {
            SelectCategory(previousCategory);
        }
    }

    private void SelectNextCategory()
    {
        ArtCategory nextCategory = ArtDBHelper.GetNextCategory(selectedCategory, true);
        if(nextCategory != selectedCategory)
        {
            SelectCategory(nextCategory);
        }
    }

    private void LoadCategories()
    {
        categoryItems = new List<UICategoryItem>();

        List<ArtCategory> allCategories = ArtDBHelper.GetAllCategories();
        allCategories = ArtDBHelper.OrderCategoryList(allCategories);

        for (int i = 0; i < allCategories.Count; i++)
        {
            UICategoryItem categoryItem = Instantiate(categoryItemPrefab, container);
            categoryItem.Setup(this, ArtDBHelper.GetCategoryInfo(allCategories[i]));
            categoryItems.Add(categoryItem);
        }

        // Runs after every tab exists, because SelectCategory updates all entries in
        // categoryItems.
        SelectDefault();
    }
}
