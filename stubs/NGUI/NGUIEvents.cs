// Stand-in for NGUI's event plumbing (EventDelegate, UIEventListener, UIButton, UICamera, here NGUI-prefixed): a click (OnClick, as the host's `click` sends it) selects the object and runs its delegates; a disabled button takes none.
using System.Collections.Generic;
using UnityEngine;

public class NGUIEventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public NGUIEventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    /// <summary>Runs every delegate of the list, in order (a copy, so a callback may change the list).</summary>
    public static void Execute(List<NGUIEventDelegate> list)
    {
        if (list == null) return;
        foreach (NGUIEventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }
}

/// <summary>The UI camera: which camera and object the last event went through.</summary>
public class NGUICamera : MonoBehaviour
{
    private static readonly List<NGUICamera> cameras = new List<NGUICamera>();
    private static Camera mCurrentCamera;
    private static GameObject mSelected;

    /// <summary>The camera of the last event; before any, the first enabled UI camera (else the main camera).</summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera != null) return mCurrentCamera;
            foreach (NGUICamera c in cameras)
            {
                if (c != null && c.GetComponent<Camera>() != null) return c.GetComponent<Camera>();
            }
            return Camera.main;
        }
        set { mCurrentCamera = value; }
    }

    /// <summary>The selected object; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null && mSelected == value) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnEnable()
    {
        cameras.Add(this);
    }

    public void OnDisable()
    {
        cameras.Remove(this);
    }
}

public class NGUIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onSelect;

    public static NGUIEventListener Get(GameObject go)
    {
        NGUIEventListener listener = go.GetComponent<NGUIEventListener>();
        if (listener == null) listener = go.AddComponent<NGUIEventListener>();
        return listener;
    }

    /// <summary>A click; none reaches a disabled button (its collider is off, as in NGUI).</summary>
    public void OnClick()
    {
        NGUIButton button = GetComponent<NGUIButton>();
        if (button != null && !button.isEnabled) return;
        NGUICamera.selectedObject = gameObject;
        if (onClick != null) onClick(gameObject);
    }

    public void OnSelect(bool selected)
    {
        if (onSelect != null) onSelect(gameObject, selected);
    }
}

public class NGUIButton : MonoBehaviour
{
    public static NGUIButton current;

    public List<NGUIEventDelegate> onClick = new List<NGUIEventDelegate>();
    [SerializeField] private bool mIsEnabled = true;
    [SerializeField] private string mNormalSprite;

    /// <summary>A disabled button ignores clicks; its collider follows the state, as in NGUI.</summary>
    public bool isEnabled
    {
        get { return mIsEnabled && enabled; }
        set
        {
            mIsEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
        }
    }

    /// <summary>The sprite shown in the normal state; setting it shows it on the button's sprite.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            NGUISprite sprite = GetComponentInChildren<NGUISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    public void OnClick()
    {
        if (!isEnabled) return;
        NGUICamera.selectedObject = gameObject;
        NGUIButton previous = current;
        current = this;
        try { NGUIEventDelegate.Execute(onClick); }
        finally { current = previous; }
    }
}
