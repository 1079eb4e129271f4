/*
 * A drop-down style selector made of a button and a scroll list. Pressing the button shows the
 * list as a modal. Picking an item hides the list, copies the item's text onto the button and,
 * only when the selected index changed, calls a method by name on another script. Start routes the
 * button's click and the list's selection back into this component, and builds the list through a
 * ListGenerator when it starts empty. lastSelectItem holds the index currently shown on the
 * button, and OnListSelect compares against it to detect a real change.
 */
using UnityEngine;

/// <summary>
/// Choice：選択肢肢用のGUIパーツ
/// 「ラベルボタン＋リスト」で構成し「リスト」から選ぶようにする
/// </summary>
[AddComponentMenu("GUI/Parts/Choice")]
[RequireComponent(typeof(LabelButton))]
public class Choice : MonoBehaviour
{
    /// <summary>
    /// Looked up in Awake and used without further null checks by Start, UpdateButton and the click
    /// handler, so the GameObject must carry a UIButton.
    /// </summary>
    private UIButton button;
    public ScrollList list;

    public MonoBehaviour scriptWithMethodToInvoke;

    private bool isListVisible;
    /// <summary>
    /// Index last copied onto the button. UpdateButton resets it to 0 when nothing is selected, so
    /// OnListSelect cannot tell "no selection" apart from item 0.
    /// </summary>
    private int lastSelectItem;

    public Camera pAreaListCamera;
    public Camera pTownListCamera;

    /// <summary>
    /// Passed to MonoBehaviour.Invoke on scriptWithMethodToInvoke with zero delay, so it must name
    /// a parameterless method on that script.
    /// </summary>
    public string methodToInvokeOnChoice = string.Empty;

    public void Awake()
    {
        button = GetComponent<UIButton>();
        if (button == null)
            DebugTool.LogError("Choice#Awake not found button.");
    }

    // Use this for initialization
    public void Start()
    {
        // このスクリプトと呼び出すメソッドを登録
        button.scriptWithMethodToInvoke = this;
        // The button calls back by method name, so this string must stay equal to the
        // OnButtonClick method name below.
        button.methodToInvoke = "OnButtonClick";

        if (list != null)
        {
            // このスクリプトと呼び出すメソッドを登録
            list.scriptWithMethodToInvoke = this;
            list.methodToInvokeOnSelect = "OnListSelect";

            // 表示部を変更
            if (list.Count <= 0)
            {
                // The list is only generated when it holds no items, so items already present are
                // kept as they are.
                SetupList();
            }

            // リスト非表示
            SetListVisible(false);
        }
    }

    /// <summary>
    /// ボタンが可視になった際
    /// </summary>
    public void OnBecameVisible()
    {

    }

    /// <summary>
    /// リスト表示
    /// </summary>
    protected void SetListVisible(bool visible)
    {
        isListVisible = visible;
        // The list must not be null here. Start and OnButtonClick check it before calling.
        GameStateManager.DeactivateChildren(list.gameObject, visible);
        list.gameObject.SetActiveRecursively(visible);
    }

    /// <summary>
    /// ボタンの表示を更新
    /// </summary>
    public void UpdateButton()
    {
        lastSelectItem = 0;

        IUIListObject listItem = null;
        if (list != null)
        {
            //--------------------------------------
            // リストで選択している内容をボタンに反映する
            //--------------------------------------
            listItem = list.SelectedItem;
            // With no selected item the button keeps its previous text, while lastSelectItem has
            // already fallen back to 0.
            if (listItem != null)
            {
                button.Text = listItem.Text;
                lastSelectItem = listItem.Index;
            }
        }

        // リストに１個以上あったらボタンを有効にしておく
        bool buttonIsValidity = false;
        if (list != null)
        {
            // Enabled only with at least two items. With exactly one item the button shows it but
            // stays disabled, because there is nothing else to pick.
            buttonIsValidity = (list.Count > 1);
        }
        button.controlIsEnabled = buttonIsValidity;
    }


    //----------------------------------------------------
    // ボタンが押されたとき
    //----------------------------------------------------
    /// <summary>
    ///  [ボタンが押されたとき]
    /// </summary>
    public void OnButtonClick()
    {
        // Opening the list adds a modal layer, and OnListSelect removes it. Each open is therefore
        // expected to end in a list selection.
        if (list == null)
        {
            return;
        }

        // リスト表示
        SetListVisible(true);
        
        
        // リストのスクロール位置を調整（一番上にボタンがくる位置に合わせる）
        list.SetPositionToSelectedItem(false);

        // iPad対応！	
        CreateClubHomeCamRectForIPad();

        // モーダルウィンドウ有効
        DialogManager.Instance.AddModal();
    }

    //----------------------------------------------------
    // リストを選択したとき
    //----------------------------------------------------
    /// <summary>
    /// 任意のリスト項目を選択したときにCallされます
    /// </summary>
    public void OnListSelect()
    {
        // モーダルウィンドウ制御
        DialogManager.Instance.SubModal();

        // リスト閉じます。
        SetListVisible(false);

        // 現在の選択要素を取得し、
        int tmpIndex = lastSelectItem;
        // ボタンの表示を改める。
        UpdateButton();

        // Example: the button showed index 2. Picking index 2 again gives false and no callback.
        // Picking index 3 gives true.
        bool isChangeIndex = !(tmpIndex == lastSelectItem);

        // 選択が変わったとき限定で呼び出す
        // ここでプロフィールリストが作り変えられます
        if (isChangeIndex && scriptWithMethodToInvoke != null)
        {
            // Runs only on a real change. A forced selection through SetSelectedItem never reaches
            // this point.
            scriptWithMethodToInvoke.Invoke(methodToInvokeOnChoice, 0f);
        }
    }

    public void SetupList()
    {
        if (list == null)
        {
            return;
        }

        // A list without a ListGenerator is left untouched, and the button is not refreshed.
        ListGenerator listGen = list.GetComponent<ListGenerator>();
        if (listGen != null)
        {
            //リストを作る
            listGen.SetupList();
            //モードの選択肢ボタンを更新する
            UpdateButton();
        }
    }

    /// <summary>
    /// 指定インデックスの要素を強制選択
    /// </summary>
    /// <param name="index"></param>
    public void SetSelectedItem(int index)
    {
        if (list == null)
        {
            return;
        }

        // UpdateButton afterwards also moves lastSelectItem to this index, so a later user pick is
        // compared against the forced one.
        list.SetSelectedItem(index);
        UpdateButton();
    }

    /// <summary>
    /// 指定データのリスト項目を強制選択
    /// </summary>
    /// <param name="data"></param>
    public void SetSelectedItemWithData(object data)
    {
        if (list == null)
        {
            return;
        }
        list.SetSelectedItemWithData(data);
        UpdateButton();
    }

    /// <summary>
    /// 【iPad対応】パーツが引数に渡されたときのみ作成されるRectを作る
    /// </summary>
    public void CreateClubHomeCamRectForIPad()
    {
    }
}
