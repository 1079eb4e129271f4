// Stand-in for EZ GUI's UIScrollList: holds its items in order, lays them out top to bottom, keeps the selection and the scroll position; a clicked item becomes selected and calls the list's target, a finished ScrollToItem snaps and calls the snap delegates.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
    public delegate void ItemSnappedDelegate(IUIListObject item);

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvokeOnSelect = string.Empty;
    public bool touchScroll = true;
    public float itemSpacing;
    public Camera renderCamera;

    /// <summary>Items placed under the list in the scene or prefab; added in order when the list wakes.</summary>
    public GameObject[] sceneItems = new GameObject[0];

    private readonly List<IUIListObject> items = new List<IUIListObject>();
    private IUIListObject selectedItem;
    private IUIListObject snappedItem;
    private ItemSnappedDelegate snapDelegates;
    private float scrollPosition;
    private int scrollRun;

    public int Count
    {
        get { return items.Count; }
    }

    void Awake()
    {
        foreach (GameObject go in sceneItems) if (go != null) AddItem(go);
    }

    /// <summary>0 at the top of the list, 1 at the bottom.</summary>
    public float ScrollPosition
    {
        get { return scrollPosition; }
    }

    /// <summary>The selected item; setting it selects without calling the target (as SetSelectedItem does).</summary>
    public IUIListObject SelectedItem
    {
        get { return selectedItem; }
        set { Select(value != null && items.Contains(value) ? value : null); }
    }

    /// <summary>The item the last ScrollToItem came to rest on.</summary>
    public IUIListObject SnappedItem
    {
        get { return snappedItem; }
    }

    public IUIListObject GetItem(int index)
    {
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    /// <summary>Selects the item at index without calling the target; -1 (or out of range) clears the selection.</summary>
    public void SetSelectedItem(int index)
    {
        Select(GetItem(index));
    }

    /// <summary>Makes a copy of the prefab and adds it at the end; null when the prefab is not a list item.</summary>
    public IUIListObject CreateItem(GameObject prefab)
    {
        if (prefab == null) return null;
        GameObject go = (GameObject)Instantiate(prefab);
        IUIListObject item = FindItem(go);
        if (item == null)
        {
            Debug.LogError("UIScrollList.CreateItem: " + prefab.name + " has no list item component");
            Destroy(go);
            return null;
        }
        InsertItem(item, items.Count);
        return item;
    }

    /// <summary>Adds an existing object (carrying a list item component) at the end.</summary>
    public void AddItem(GameObject itemGO)
    {
        IUIListObject item = FindItem(itemGO);
        if (item == null)
        {
            Debug.LogError("UIScrollList.AddItem: object has no list item component");
            return;
        }
        InsertItem(item, items.Count);
    }

    public void AddItem(IUIListObject item)
    {
        InsertItem(item, items.Count);
    }

    public void InsertItem(IUIListObject item, int position)
    {
        if (item == null) return;
        items.Remove(item);
        position = Mathf.Clamp(position, 0, items.Count);
        items.Insert(position, item);
        item.SetList(this);
        item.gameObject.transform.parent = transform;
        PositionItems();
    }

    public void RemoveItem(int index, bool destroy, bool doEasing)
    {
        IUIListObject item = GetItem(index);
        if (item != null) RemoveItem(item, destroy, doEasing);
    }

    public void RemoveItem(IUIListObject item, bool destroy, bool doEasing)
    {
        if (item == null || !items.Remove(item)) return;
        if (selectedItem == item) selectedItem = null;
        if (snappedItem == item) snappedItem = null;
        item.selected = false;
        item.SetList(null);
        if (destroy) Destroy(item.gameObject);
        PositionItems();
    }

    public void ClearList(bool destroy)
    {
        while (items.Count > 0) RemoveItem(items.Count - 1, destroy, false);
        scrollPosition = 0f;
    }

    public void ScrollListTo(float pos)
    {
        scrollRun++;
        scrollPosition = Mathf.Clamp01(pos);
    }

    /// <summary>Scrolls to the item over scrollTime seconds of the frame clock, then snaps to it (SnappedItem and the snap delegates).</summary>
    public void ScrollToItem(int index, float scrollTime)
    {
        IUIListObject item = GetItem(index);
        if (item == null) return;
        float target = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
        int run = ++scrollRun;
        if (scrollTime <= 0f || !gameObject.activeInHierarchy)
        {
            scrollPosition = target;
            Snap(item);
        }
        else
        {
            StartCoroutine(Scroll(run, item, target, scrollTime));
        }
    }

    public void AddItemSnappedDelegate(ItemSnappedDelegate del)
    {
        snapDelegates += del;
    }

    /// <summary>An item of this list was tapped: it becomes the selection and the list's target method is called by name.</summary>
    public void DidClick(IUIListObject item)
    {
        if (item == null || !items.Contains(item)) return;
        Select(item);
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
        {
            scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0f);
        }
    }

    private IEnumerator Scroll(int run, IUIListObject item, float target, float time)
    {
        float start = scrollPosition;
        float t = 0f;
        while (t < time)
        {
            yield return null;
            if (run != scrollRun) yield break;
            t += Time.deltaTime;
            scrollPosition = start + (target - start) * Mathf.Clamp01(t / time);
        }
        if (items.Contains(item)) Snap(item);
    }

    private void Snap(IUIListObject item)
    {
        snappedItem = item;
        if (snapDelegates != null) snapDelegates(item);
    }

    private void Select(IUIListObject item)
    {
        if (selectedItem != null) selectedItem.selected = false;
        selectedItem = item;
        if (item != null) item.selected = true;
    }

    /// <summary>Renumbers the items and stacks them top to bottom, each below the one before.</summary>
    private void PositionItems()
    {
        float y = 0f;
        for (int i = 0; i < items.Count; i++)
        {
            IUIListObject item = items[i];
            item.Index = i;
            SpriteRoot sprite = item as SpriteRoot;
            float h = sprite != null ? sprite.height : 0f;
            item.transform.localPosition = new Vector3(0f, y - h / 2f, 0f);
            y -= h + itemSpacing;
        }
    }

    private static IUIListObject FindItem(GameObject go)
    {
        if (go == null) return null;
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            IUIListObject item = c as IUIListObject;
            if (item != null) return item;
        }
        return null;
    }
}
