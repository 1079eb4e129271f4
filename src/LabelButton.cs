/*
 * A button that shows its caption through a separate Label and routes clicks through itself. Each
 * frame, UpdateInvokeSetting saves the inspector's target script and method and points the button
 * at OnClickHook on this object. OnClickHook plays a click sound, then calls the saved method. The
 * caption comes from textBuf, or from TextDataManager when textId is set, and the base button's
 * own text is kept empty.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/LabelButton")]
public class LabelButton : UIButton
{
    public Label view;
    public string textBuf = string.Empty;
    public string textId = string.Empty;

    public bool isPlaySeClick = true;
    public static readonly string DEFAULT_SE_CLICK = "13_button";
    public string seNameClick = string.Empty;

    public string TextBuf
    {
        get
        {
            return textBuf;
        }
        set
        {
            // Goes through Text so textId is cleared and the label is refreshed.
            Text = value;
        }
    }

    public override void Start()
    {
        base.Start();
        UpdateView();
    }

    private bool isYetNotSettingVisible = false;
    public void Update()
    {
        // UIButtonではStart()でcolliderが取得できないため、collider取得可能な
        // Update()から呼ぶように変更
        if (isYetNotSettingVisible)
        {
            // SetVisible is retried each frame until a collider exists, so the collider's enabled
            // state follows the renderer.
            SetVisible(IsVisible());
        }

        UpdateInvokeSetting();
    }

    public void UpdateView()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if (!string.IsNullOrEmpty(textId))
        {
            textBuf = TextDataManager.Change(textId);
        }

        UpdateLabelText();
    }

    public bool IsVisible()
    {
        return renderer.enabled;
    }

    public void SetVisible(bool visible)
    {
        renderer.enabled = visible;
        // With no collider yet, the flag makes Update retry this later.
        isYetNotSettingVisible = collider == null;
        if (!isYetNotSettingVisible)
        {
            collider.enabled = visible;
        }

        if (view != null)
        {
            view.SetVisible(visible);
        }
    }

    public override string Text
    {
        get
        {
            return textBuf;
        }
        set
        {
            textBuf = value;
            textId = string.Empty;
            UpdateLabelText();
        }
    }

    protected void UpdateLabelText()
    {
        if (view != null)
        {
            view.Text = textBuf;
        }

        // 親のLabel表示をクリアする
        // NOTE:Textプロパティをoverrideすると、
        // プレハブ側のLabelComponentから値を参照できるTextプロパティを利用できなくなってしまう
        // 親のUpdateLabelTextを使わないなら、clearさせる必要はないのだが、将来的に影響が出ないように空文字列に設定しておく
        base.Text = string.Empty;
    }

    // UIButtonで、methodToInvokeをprivateで使用しているため、内部で使う値を保存しておく変数を用意
    private MonoBehaviour originalScriptWithMethodToInvoke;
    private string originalMethodToInvoke = string.Empty;

    // Inspector上の設定の上書きを反映させる
    public void UpdateInvokeSetting()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // Once the target points here, later calls leave the saved target alone; a new target
        // assigned from outside is saved on the next Update.
        if (scriptWithMethodToInvoke != this)
        {
            originalScriptWithMethodToInvoke = scriptWithMethodToInvoke;
            scriptWithMethodToInvoke = this;
        }
        if (methodToInvoke != "OnClickHook")
        {
            originalMethodToInvoke = methodToInvoke;
            methodToInvoke = "OnClickHook";
        }
    }

    private void OnClickHook()
    {
        if (isPlaySeClick)
        {
            string se = seNameClick;
            if (string.IsNullOrEmpty(se))
            {
                se = DEFAULT_SE_CLICK;
            }
            Sound.PlaySe(se);
        }

        // method起動
        if (originalScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(originalMethodToInvoke))
        {
            // Calls the saved method by name on the saved script.
            originalScriptWithMethodToInvoke.Invoke(originalMethodToInvoke, 0.0f);
        }
    }
}
