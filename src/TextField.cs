/*
 * A text input that keeps its text in textBuf and mirrors it to the view label, while blanking the
 * base field's own text. Each frame it redirects the base completion callback to OnFinishHook and
 * saves the old target and method. When input finishes, the hook plays a sound, resets the
 * keyboard type and then calls the saved method.
 */
using UnityEngine;

[AddComponentMenu("GUI/Parts/TextField")]
public class TextField : UITextField
{
	public Label view = null;
	public string textBuf = string.Empty;
	public bool isPlaySeStart = true;
	public bool isPlaySeFinish = true;

	private string originalMethodToInvoke = string.Empty;
	private MonoBehaviour originalScriptWithMethodToInvoke = null;
	
	public string TextBuf
	{
		get { return textBuf; }
		set { Text = value; }
	}

	public override void Start()
	{
		base.Start();
		// The reassignment pushes textBuf to view and blanks base.Text.
		Text = Text;
	}

	public void Update()
	{
		UpdateInvokeSetting();
	}

	public override string GetInputText(ref KEYBOARD_INFO info)
	{
		if (isPlaySeStart) {
			Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		}
		
		base.GetInputText(ref info);

		return textBuf;
	}

	public override string Text
	{
		get {
			return textBuf;
		}
		set {
			textBuf = value;
			if (view != null) {
				view.Text = value;
			}
			base.Text = string.Empty;
		}
	}

	public void UpdateInvokeSetting()
	{
		if (!Application.isPlaying) {
			return;
		}

		// Only a target or method other than this hook is saved, so later frames never overwrite
		// the saved originals with the hook itself.
		if (scriptWithMethodToInvoke != this) {
			originalScriptWithMethodToInvoke = scriptWithMethodToInvoke;
			scriptWithMethodToInvoke = this;
		}

		if (methodToInvoke != "OnFinishHook") {
			originalMethodToInvoke = methodToInvoke;
			methodToInvoke = "OnFinishHook";
		}
	}

	private void OnFinishHook()
	{
		if (isPlaySeFinish) {
			Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		}
		if (type != TouchScreenKeyboardType.Default) {
			type = TouchScreenKeyboardType.Default;
		}

		if (originalScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(originalMethodToInvoke)) {
			// The saved method is called by name through Invoke with zero delay.
			originalScriptWithMethodToInvoke.Invoke(originalMethodToInvoke, 0);
		}
	}
}
