using UnityEngine;

/// <summary>
/// Confirmation pop-up for swapping two members by drag and drop: it names both players and
/// answers the callback with 1 for yes (swap) or 0 for no (put back). The caller destroys it.
/// </summary>
public class MemberChangeWindow : MonoBehaviour
{
	public delegate void Callback(int _result);

	public Label labelPlayerA;
	public Label labelPlayerB;

	private Callback callback;
	private bool answered;

	public void OpendWindow(GameObject _playerA, GameObject _playerB, Callback _callback)
	{
		callback = _callback;
		answered = false;
		if (labelPlayerA != null && _playerA != null)
		{
			labelPlayerA.Text = _playerA.name;
		}
		if (labelPlayerB != null && _playerB != null)
		{
			labelPlayerB.Text = _playerB.name;
		}
	}

	public void OnClickYes()
	{
		Answer(1);
	}

	public void OnClickNo()
	{
		Answer(0);
	}

	private void Answer(int result)
	{
		if (answered)
		{
			return;
		}
		answered = true;
		if (callback != null)
		{
			callback(result);
		}
	}
}
