/*
 * Drop-down selector built on NGUI listeners. The button toggles the list, and clicking a list
 * item sets Current from that item's GameObject name and updates what is shown. Losing selection
 * hides the list after a delay. Changes to Current raise onValueChange, and zero means nothing is
 * chosen, which brings the placeholder label back on the next button click.
 */
using UnityEngine;
using System.Collections;


public class NDropDownList : MonoBehaviour
{
    public delegate void OnValueChange(int value);
    public event OnValueChange onValueChange;

    public GameObject button;
    public GameObject label;
    public GameObject showObj;
    public GameObject[] showItems;
    public string[] showItemNames;

    public GameObject listObj;
    public GameObject[] listItems;

    private int current = 0;
    /// <summary>
    /// The setter fires onValueChange only when the value actually differs, so picking the same
    /// item again raises nothing.
    /// </summary>
    public int Current
    {
        get { return current; }
        private set
        {
            int oldValue = current;
            current = value;
            if (current != oldValue)
            {
                if (onValueChange != null)
                {
                    onValueChange(current);
                }
            }
        }
    }

    void Start()
    {
        NGUIEventListener nel = NGUIEventListener.Get(button);
        nel.onClick += OnButtonClick;
        nel.onSelect += OnButtonSelect;
        foreach (GameObject item in listItems)
        {
            nel = NGUIEventListener.Get(item);
            nel.onClick += OnListItemClick;
        }
    }

    void OnButtonSelect(GameObject go, bool state)
    {
        if (state == false)
        {
            // The delay leaves the list visible briefly after the button loses selection, so a
            // click on one of its items can still arrive.
            StartCoroutine(Close());
        }
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(0.5f);
        listObj.SetActive(false);
    }


    void OnListItemClick(GameObject go)
    {
        int index = int.Parse(go.name);
        // Item names must parse as integers, or int.Parse throws. With four items, the one named
        // "1" gives Current 3.
        Current = listItems.Length - index;
        if (Current != 0)
        {
            label.SetActive(false);
            showObj.SetActive(true);
        }
        if (showItemNames.Length > 0)
        {
            showObj.SetActive(true);
            showItems[0].GetComponent<NGUISprite>().spriteName = showItemNames[index];
            showItems[1].GetComponent<NGUISprite>().spriteName = showItemNames[index] + "Z";
        }
        else if (showItems.Length > 0)
        {
            // Without sprite names, the first Current entries are shown and the rest hidden; for
            // example, Current 2 shows items 0 and 1.
            for (int i = 0; i < showItems.Length; i++)
            {
                if (i < Current)
                {
                    showItems[i].SetActive(true);
                }
                else
                {
                    showItems[i].SetActive(false);
                }
            }
        }
        listObj.SetActive(false);
    }

    void OnButtonClick(GameObject go)
    {
        listObj.SetActive(!listObj.active);
        if (Current == 0)
        {
            label.SetActive(true);
            showObj.SetActive(false);
        }
    }

    void Update()
    {

    }
}
