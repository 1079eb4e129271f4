/*
 * Base for dialogs: the owner registers one callback with SetCallback, and a subclass calls
 * Finish, which invokes that callback with the result and then destroys the dialog's GameObject.
 */
using UnityEngine;

[AddComponentMenu("GUI/Misc/Dialog")]
public class Dialog : MonoBehaviour
{
	public delegate void Callback (Dialog dialog, int result);

	public DialogManager.CallType CallType { get; set; }

	private Callback callback;

	public virtual void Enter ()
	{
	}

	protected void Finish (int result)
	{
		DebugTool.Log ("Dialog#Finish result=" + result);
		if (callback != null) {
			callback (this, result);
		}
		Destroy (gameObject);
	}

	public void SetCallback (Callback callback)
	{
		this.callback = callback;
	}
}
