using UnityEngine;

/// <summary>
/// The label text is applied on the next Update after Number is set, not straight away.
/// </summary>
public class NumberListItem : MonoBehaviour {
	public int		m_nId;
	public string	m_strNumber;
	private bool	m_bUpdate;

	public void Id(int nId) {
		m_nId = nId;
	}
	public void Number(string strNumber)
	{
		m_strNumber = strNumber;
		m_bUpdate = true;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bUpdate) {
			Label tft = gameObject.GetComponentInChildren<Label>();
			tft.Text = m_strNumber;
			m_bUpdate = false;
		}
	}
}
