using UnityEngine;

/// <summary>
/// ナビゲーションのアイコン
/// </summary>
public class NavigationIconController : MonoBehaviour 
{
	/// <summary>
	/// ナビゲーションの外見
	/// </summary>
	public GameObject m_navigationOn;

	/// <summary>
	/// ナビゲーションの外見
	/// </summary>
	public GameObject m_navigationOff;

	/// <summary>
	/// Every icon starts in the off look until a cursor index turns one on.
	/// </summary>
	void Awake()
	{
		m_navigationOn.SetActive(false);
		m_navigationOff.SetActive(true);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	///アクティブ処理
	public void setNavigation(ENAVIGATION in_eNavigation)
	{
		switch(in_eNavigation)
		{
			case ENAVIGATION.ON:
				m_navigationOn.SetActive(true);
				m_navigationOff.SetActive(false);
				break;
			case ENAVIGATION.OFF:
				m_navigationOn.SetActive(false);
				m_navigationOff.SetActive(true);
				break;
			// NOT_ACTION hides both looks.
			case ENAVIGATION.NOT_ACTION:
				m_navigationOn.SetActive(false);
				m_navigationOff.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// ポジション設定
	/// </summary>
	/// <param name="in_pos">ローカル位置</param>
	public void createPosition(Vector3 in_pos)
	{
		transform.localPosition = in_pos;
	}

}
