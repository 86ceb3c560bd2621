using System.Collections.Generic;
using UnityEngine;

public class UIArtItemsPool : MonoBehaviour
{
    [SerializeField] private UIArtItem prefab;

    private readonly List<UIArtItem> freeItems = new List<UIArtItem>();

    /// <summary>
    /// A returned item if one is left, else a new copy of the prefab.
    /// </summary>
    public UIArtItem GetObject()
    {
        if (freeItems.Count > 0)
        {
            UIArtItem item = freeItems[freeItems.Count - 1];
            freeItems.RemoveAt(freeItems.Count - 1);
            return item;
        }

        UIArtItem newItem = Instantiate(prefab, transform);
        newItem.SetPool(ReturnObject);
        return newItem;
    }

    private void ReturnObject(UIArtItem item)
    {
        item.transform.SetParent(transform);
        freeItems.Add(item);
    }
}
