/*
 * Draws a string through a SystemFontRenderer texture and keeps its scale and position in step
 * with the requested text box. Text is set directly or taken from textId through TextDataManager.
 * UpdateView recomputes texture size, scale, wrapped text, color and alignment offset. Update
 * reruns UpdateView whenever text, id, alignment or color differ from the last applied values. The
 * renderer stays hidden from Awake until a later LateUpdate, then takes the visibility asked for
 * with SetVisible.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/Label")]
[RequireComponent(typeof(SystemFontRendererAutoBind))]
public class Label : MonoBehaviour
{
    public enum Align
    {
        Left,
        Center,
        Right
    }

    public Align drawAlign = Align.Left;
    public string text = string.Empty;
    public string textId = string.Empty;
    public Color textColor = Color.white;
    public int textSize = 30;
    public int textWidth = 200;
    public int textHeight = 30;

    private bool isDrawOneLine = true;
    private int drawWidth;

    private SystemFontRenderer view;

    // Inspectorで設定されたtext(初期Text)保持
    private string initText;
    private string initTextId;

    // Update判定用
    private string lastText;
    private string lastTextId;
    private Align lastAlign;
    private Color lastColor = Color.white;

    private bool firstUpdate = true;
    private bool visible = true;

    /// <summary>
    /// Offset applied last time; UpdateView subtracts it before adding the new one, so offsets do
    /// not pile up.
    /// </summary>
    private Vector3 changePos = Vector3.zero;

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            // Clearing textId stops UpdateView from overwriting the new text with the id's text.
            textId = string.Empty;
            UpdateView();
        }
    }

    public void Awake()
    {
        // 初期値を保存
        initText = text;
        initTextId = textId;

        // view取得
        view = GetComponent<SystemFontRenderer>();
        if (view == null)
        {
            DebugTool.LogError("Label#Awake not found SystemFontRenderer.");
        }

        // AutoBind対策 一旦見えなくする
        renderer.enabled = false;
    }

    public void Start()
    {
        UpdateView();
    }

    public void Update()
    {
        // 描画の内容を変更した場合に更新
        if (lastText != text || lastTextId != textId || lastAlign != drawAlign || lastColor != textColor)
        {
            UpdateView();
        }
    }

    /// <summary>
    /// Starts at 1, so the renderer is revealed on the second LateUpdate, not the first.
    /// </summary>
    private int enableCount = 1;

    /// <summary>
    /// LateUpdate(カメラ計算後)
    /// </summary>
    public void LateUpdate()
    {
        if (firstUpdate)
        {
            // カメラの更新後で見えるように設定
            if (enableCount-- <= 0)
            {
                firstUpdate = false;
                renderer.enabled = visible;
            }
        }
    }

    /// <summary>
    /// 初期のTextに設定
    /// </summary>
    public void SetInitialText()
    {
        lastText = null;

        Text = initText;
    }

    /// <summary>
    /// 初期のTextIdに設定
    /// </summary>
    public void SetInitialTextId()
    {
        lastTextId = null;

        textId = initTextId;
        UpdateView();
    }

    public void UpdateView()
    {
        if (view == null)
        {
            return;
        }

        // Integer division: height 30 with size 30 gives 1, a single line; 60 with size 30 gives 2
        // and wraps.
        isDrawOneLine = (textHeight / textSize) < 2;

        int textureW = Utility.CalcTextureSize(textWidth);
        int textureH = Utility.CalcTextureSize(textHeight);
        view.textureWidth = textureW;
        view.textureHeight = textureH;

        Transform t = gameObject.transform;
        // Local scale is reset first so lossyScale reflects only the parents; diff then cancels
        // them, making the object textureW by textureH in world terms.
        t.localScale = Vector3.one;
        Vector3 ls = t.lossyScale;
        Vector3 diff = new Vector3(1f / ls.x, 1f / ls.y, 1f / ls.z);
        t.localScale = Vector3.Scale(new Vector3(textureW, textureH, 1f), diff);

        view.textSize = textSize;

        if (!string.IsNullOrEmpty(textId))
        {
            text = TextDataManager.Change(textId);
        }

        UpdateLabelText();

        Renderer r = renderer;
        r.material.color = textColor;

        // 描画領域設定
        Vector3 ppos = t.localPosition - changePos;

        // Centers the box inside the larger texture; e.g. texture 256 and textWidth 200 shift x by
        // 28.
        changePos = new Vector3((textureW - textWidth) / 2, -(textureH - textHeight) / 2, 0);
        // Only single-line text narrower than the box is aligned; Center with box 200 and text 120
        // adds 40.
        if (drawWidth < textWidth && isDrawOneLine)
        {
            switch (drawAlign)
            {
                case Align.Left:
                default:
                    // 変更なし
                    break;

                case Align.Center:
                    changePos.x += (textWidth - drawWidth) / 2.0f;
                    break;

                case Align.Right:
                    changePos.x += textWidth - drawWidth;
                    break;
            }
        }

        changePos.Scale(diff);
        t.localPosition = ppos + changePos;

        // Update判定用に保存
        lastText = text;
        lastTextId = textId;
        lastAlign = drawAlign;
        lastColor = textColor;
    }

    protected void UpdateLabelText()
    {
        if (view == null)
        {
            return;
        }

        string drawText;
        if (isDrawOneLine)
        {
            drawWidth = SystemFontUtility.GetWidth(text, textSize); // 全部表示する場合のサイズ
            drawText = text;
        }
        else
        {
            // Wrapped text counts as filling the box, so it never gets an alignment shift.
            drawWidth = textWidth;
            drawText = SystemFontUtility.MakeLineString(text, textSize, textWidth);
        }

        view.text = drawText;
    }

    public void SetVisible(bool visible)
    {
        this.visible = visible;
        // Before the first reveal the request is only stored, and LateUpdate applies it.
        if (!firstUpdate)
        {
            renderer.enabled = visible;
        }
    }

    public void SetText(string text)
    {
        // Sets the field without clearing textId or redrawing; Update picks it up next frame, and
        // a non-empty textId replaces it.
        this.text = text;
    }
}
