// Stand-in for NGUI's UIProgressBar/UISlider/UIScrollBar (here NGUI-prefixed): keeps a 0..1 value and runs onChange (with `current` set) when it changes.
using System.Collections.Generic;
using UnityEngine;

public class NGUIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange is running.</summary>
    public static NGUIProgressBar current;

    public NGUIWidget foregroundWidget;
    public Transform thumb;
    public List<NGUIEventDelegate> onChange = new List<NGUIEventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            NGUIProgressBar previous = current;
            current = this;
            try { NGUIEventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }
}

public class NGUISlider : NGUIProgressBar
{
}

public class NGUIScrollBar : NGUISlider
{
    /// <summary>The visible share of the content (1: everything fits).</summary>
    public float barSize = 1f;
}
