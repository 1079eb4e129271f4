using UnityEngine;

/// <summary>
/// Plain push button: a touch that starts and ends on its renderer (seen through m_Camera) pushes
/// it in by PushOfs while held and, on release, calls scriptWithMethodToInvoke's methodToInvoke,
/// passing methodParam when the method takes a parameter. The static Enable switch turns off
/// every SimpleButton at once; a modal dialog blocks them too.
/// </summary>
public class SimpleButton : MonoBehaviour
{
	private static bool m_bEnable = true;
	public static bool Enable
	{
		get { return m_bEnable; }
		set { m_bEnable = value; }
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public object methodParam;
	public Camera m_Camera;
	public float PushOfs;
	public string m_strSe = "13_button";

	private bool m_bPush;
	private Vector3 m_vBasePos;

	void Update()
	{
		if (!m_bEnable || (DialogManager.IsExistInstance && DialogManager.Instance.IsModal)) {
			Release();
			return;
		}
		if (!m_bPush) {
			if (Input.GetMouseButtonDown(0) && IsTouched()) {
				m_bPush = true;
				m_vBasePos = transform.localPosition;
				transform.localPosition = m_vBasePos + new Vector3(0f, -PushOfs, 0f);
			}
		} else if (Input.GetMouseButtonUp(0)) {
			bool inside = IsTouched();
			Release();
			if (inside) {
				OnClick();
			}
		}
	}

	private bool IsTouched()
	{
		Renderer r = GetComponentInChildren<Renderer>();
		if (r == null || m_Camera == null) {
			return false;
		}
		Vector3 pos = Input.mousePosition;
		pos.z = r.transform.position.z;
		Vector3 world = m_Camera.ScreenToWorldPoint(pos);
		world.z = r.bounds.center.z;
		return r.bounds.Contains(world);
	}

	private void Release()
	{
		if (m_bPush) {
			m_bPush = false;
			transform.localPosition = m_vBasePos;
		}
	}

	/// <summary>Calls the target as a release over the button does.</summary>
	public void OnClick()
	{
		if (!m_bEnable || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) {
			return;
		}
		Sound.PlaySe(m_strSe);
		System.Reflection.MethodInfo method = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke);
		if (method == null) {
			return;
		}
		object[] args = (method.GetParameters().Length == 1) ? new object[] { methodParam } : null;
		method.Invoke(scriptWithMethodToInvoke, args);
	}
}
