// Stand-in for NGUI's UIInput/UIPopupList/Localization/NGUITools (here NGUI-prefixed): an input keeps its text and runs onChange/onSubmit; a popup keeps its items and choice; localization looks keys up.
using System.Collections.Generic;
using UnityEngine;

public class NGUIInput : MonoBehaviour
{
    public static NGUIInput current;

    public List<NGUIEventDelegate> onChange = new List<NGUIEventDelegate>();
    public List<NGUIEventDelegate> onSubmit = new List<NGUIEventDelegate>();
    [SerializeField] private string mValue = string.Empty;

    /// <summary>The typed text; a change runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? string.Empty;
            if (v == mValue) return;
            mValue = v;
            Run(onChange);
        }
    }

    /// <summary>Same as value (what the screen shows).</summary>
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>The keyboard's Done: runs onSubmit.</summary>
    public void Submit()
    {
        Run(onSubmit);
    }

    private void Run(List<NGUIEventDelegate> list)
    {
        NGUIInput previous = current;
        current = this;
        try { NGUIEventDelegate.Execute(list); }
        finally { current = previous; }
    }
}

public class NGUIPopupList : MonoBehaviour
{
    /// <summary>The popup whose onChange is running.</summary>
    public static NGUIPopupList current;

    public List<string> items = new List<string>();
    /// <summary>When set, the items are localization keys (see NGUILocalization.Get).</summary>
    public bool isLocalized;
    public List<NGUIEventDelegate> onChange = new List<NGUIEventDelegate>();
    [SerializeField] private string mValue;

    /// <summary>The chosen item; choosing another one runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            NGUIPopupList previous = current;
            current = this;
            try { NGUIEventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    /// <summary>Same as value (what the screen shows; the host's `text` command chooses an item through it).</summary>
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }
}

public static class NGUILocalization
{
    /// <summary>Key → text of the current language.</summary>
    public static Dictionary<string, string> dictionary = new Dictionary<string, string>();

    /// <summary>The text for <paramref name="key"/>; a key with no entry comes back as itself.</summary>
    public static string Get(string key)
    {
        string text;
        if (key != null && dictionary.TryGetValue(key, out text)) return text;
        return key;
    }
}

public static class NGUITools
{
    /// <summary>Gives the object a box collider covering its widget, so it can be clicked.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        NGUIWidget w = go.GetComponent<NGUIWidget>();
        if (w != null)
        {
            box.center = Vector3.zero;
            box.size = new Vector3(w.width, w.height, 0f);
        }
        return box;
    }
}
