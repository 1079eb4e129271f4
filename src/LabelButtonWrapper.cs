/*
 * Creates a LabelButton from a prefab as a child in Awake. In Start it copies its click target,
 * method name and text settings onto that button. LabelButton's Update then moves the copied
 * target into its saved fields, so clicks reach methodToInvoke on scriptWithMethodToInvoke.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/LabelButtonWrapper")]
public class LabelButtonWrapper : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke; // buttonDownEmbedded起動用の参照
    public string text = string.Empty;
    public string textId = string.Empty;
    public string methodToInvoke = string.Empty; // scriptWithMethodToInvokeで起動するMethod名
    public LabelButton prefab;

    /// <summary>
    /// Only stores the value; the button receives it when UpdatePart runs.
    /// </summary>
    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            textId = string.Empty;
            // Updateで適用させるため変数のみ書き換え
            text = value;
        }
    }

    public LabelButton Button
    {
        get;
        private set;
    }

    public void Awake()
    {
        CreatePart();
    }

    public void Start()
    {
        UpdatePart();
    }

    private void CreatePart()
    {
        var instance = Instantiate(prefab) as LabelButton;
        Transform myTransform = transform;
        instance.transform.parent = myTransform;
        instance.transform.localPosition = Vector3.zero;

        Utility.SetActiveAndLayerRecursively(instance.gameObject, gameObject);

        Button = instance;
    }

    public void UpdatePart()
    {
        LabelButton button = Button;
        button.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
        button.methodToInvoke = methodToInvoke;

        button.textId = textId;
        // A textId wins: text is copied only when no id is set, and UpdateView then resolves the
        // id.
        if (string.IsNullOrEmpty(textId))
        {
            button.Text = text;
        }

        button.UpdateView();
    }
}
