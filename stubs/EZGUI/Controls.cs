// Stand-in for EZ GUI's controls (IEZDragDrop/IUIObject/IUIListObject, AutoSpriteControlBase, UIButton, UIListItem, UITextField): a control keeps its text, data and enabled state; a click (OnClick, as the host's `click` sends it) calls its delegate and its target's method by name, as EZ GUI does.
using UnityEngine;

public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IEZDragDrop
{
    GameObject gameObject { get; }
    Transform transform { get; }
    object Data { get; set; }
}

public interface IUIObject : IEZDragDrop
{
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
    string Text { get; set; }
    bool selected { get; set; }
    /// <summary>The list the item now belongs to (null: none).</summary>
    void SetList(UIScrollList list);
}

/// <summary>Keyboard settings a text field asks for when it opens the keyboard.</summary>
public struct KEYBOARD_INFO
{
    public TouchScreenKeyboardType type;
    public bool multiline;
    public bool secure;
}

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    [SerializeField] private string mText = string.Empty;
    [SerializeField] private bool mControlIsEnabled = true;
    private object data;
    protected EZValueChangedDelegate changeDelegate;

    public virtual string Text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    /// <summary>What the control shows (the host's `tree` prints it); the host's `text` command sets it as typed input.</summary>
    public string text
    {
        get { return Text; }
        set { OnTextInput(value); }
    }

    protected virtual void OnTextInput(string value)
    {
        Text = value;
    }

    public object Data
    {
        get { return data; }
        set { data = value; }
    }

    /// <summary>A disabled control ignores input.</summary>
    public virtual bool controlIsEnabled
    {
        get { return mControlIsEnabled; }
        set { mControlIsEnabled = value; }
    }

    /// <summary>The one delegate called when the control is used (replaces any set before).</summary>
    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = del;
    }

    protected void CallChangeDelegate()
    {
        if (changeDelegate != null) changeDelegate(this);
    }

    GameObject IEZDragDrop.gameObject { get { return gameObject; } }
    Transform IEZDragDrop.transform { get { return transform; } }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    /// <summary>Seconds between the click and the call of methodToInvoke.</summary>
    public float delay;
    [SerializeField] private CONTROL_STATE state = CONTROL_STATE.NORMAL;

    public CONTROL_STATE controlState
    {
        get { return state; }
    }

    public override bool controlIsEnabled
    {
        get { return base.controlIsEnabled; }
        set
        {
            base.controlIsEnabled = value;
            state = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED;
        }
    }

    /// <summary>Shows the button in that state; a button shown DISABLED does not take clicks.</summary>
    public void SetControlState(CONTROL_STATE s)
    {
        state = s;
    }

    /// <summary>A tap on the button: calls the target's method by name (after delay) and the value-changed delegate.</summary>
    public virtual void OnClick()
    {
        if (!controlIsEnabled || state == CONTROL_STATE.DISABLED) return;
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
        {
            scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
        }
        CallChangeDelegate();
    }
}

public class UIListItem : UIButton, IUIListObject
{
    private int index;
    private bool mSelected;
    private UIScrollList list;

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public bool selected
    {
        get { return mSelected; }
        set { mSelected = value; }
    }

    public UIScrollList List
    {
        get { return list; }
    }

    public void SetList(UIScrollList l)
    {
        list = l;
    }

    /// <summary>A tap on the item: its own button behaviour, then its list selects it and calls the list's target.</summary>
    public override void OnClick()
    {
        if (!controlIsEnabled || controlState == CONTROL_STATE.DISABLED) return;
        base.OnClick();
        if (list != null) list.DidClick(this);
    }
}

public class UITextField : AutoSpriteControlBase
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    public TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;
    public int maxLength;
    /// <summary>True while the keyboard is open for this field.</summary>
    public bool keyboardOpen;

    /// <summary>Called as the keyboard opens: fills in the keyboard settings and gives the text to edit.</summary>
    public virtual string GetInputText(ref KEYBOARD_INFO info)
    {
        info.type = type;
        return Text;
    }

    /// <summary>A tap on the field opens the keyboard.</summary>
    public void OnClick()
    {
        if (!controlIsEnabled) return;
        KEYBOARD_INFO info = new KEYBOARD_INFO();
        GetInputText(ref info);
        keyboardOpen = true;
    }

    protected override void OnTextInput(string value)
    {
        Type(value);
    }

    /// <summary>The keyboard's side: the user typed <paramref name="value"/> and pressed Done. The field takes the
    /// text (cut to maxLength) and calls its delegate and its target's method by name.</summary>
    public void Type(string value)
    {
        if (!controlIsEnabled) return;
        if (!keyboardOpen)
        {
            KEYBOARD_INFO info = new KEYBOARD_INFO();
            GetInputText(ref info);
        }
        keyboardOpen = false;
        string v = value ?? string.Empty;
        if (maxLength > 0 && v.Length > maxLength) v = v.Substring(0, maxLength);
        Text = v;
        CallChangeDelegate();
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
        {
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
        }
    }
}
