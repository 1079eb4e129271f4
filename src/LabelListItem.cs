/*
 * List item whose text is kept in textBuf and shown through a separate Label, with the base item's
 * own text kept empty. Start reapplies the buffer so text set beforehand reaches the label.
 */
using UnityEngine;

[AddComponentMenu("GUI/List/LabelListItem")]
public class LabelListItem : UIListItem
{
    public Label view;
    public string textBuf = string.Empty;

    public string TextBuf
    {
        get
        {
            return textBuf;
        }
        set
        {
            Text = value;
        }
    }

    public override void Start()
    {
        base.Start();

        // buffを反映
        Text = Text;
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

            if (view != null)
            {
                // NOTE:Textを書き換え後にview.Textで適用させるので、親で適切に扱えるように空文字列に設定
                view.Text = value;
            }

            base.Text = string.Empty;
        }
    }
}
