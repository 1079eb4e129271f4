/*
 * Shows one string from m_strList and lets the player pick another from a pop-up list. Start fills
 * the list with one entry per string and selects index 0. OnClickNumSelect opens the list and
 * disables SimpleButton and CoverFlowList after saving their states. OnNumSelect, a modal dialog
 * seen in Update, or a click while the list is disabled restores those states. Update applies the
 * shown flag to the list every frame.
 */
using System.Collections;
using UnityEngine;

public class NumSelector : MonoBehaviour {
	private		int				m_nCount;

	public		ScrollListForPrefab	m_List;
	public		string[]		m_strList = new string[10];
	public		Label			m_Number;
	public		bool			m_bUseTextId;
	private		bool			m_bEnableList			= true;
	private		bool			m_bEnableSimpleButton;
	private		bool			m_bEnableCoverFlowList;
	private		bool			m_bShowList;
	private		string			m_strNumber				= string.Empty;
	private		int				m_nIndex				= -1;
	private		static bool		m_bEnable				= true;
	public static bool Enable
	{
		get { return m_bEnable; }
		set { m_bEnable = value; }
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect;
	public bool EnableList
	{
		get { return m_bEnableList; }
		set { m_bEnableList = value; }
	}
	public string Number
	{
		get { return m_strNumber; }
	}
	public string m_strSelectedSe	= "13_button";
	public int Index
	{
		get { return m_nIndex; }
		set {
			m_nIndex = value;
			// The value must be a valid index into m_strList, or the lookup throws; with
			// m_bUseTextId the string goes through TextDataManager.Change before display.
			m_strNumber = m_strList[m_nIndex];
			if (m_bUseTextId) {
				m_Number.Text = TextDataManager.Change( m_strNumber );
			} else {
				m_Number.Text = m_strNumber;
			}
		}
	}

	private void Awake()
	{
		m_nCount = m_strList.Length;
	}

	private void Start()
	{
		GameStateManager.DeactivateChildren(m_List.gameObject, false);
		m_List.gameObject.SetActiveRecursively(false);
		if(m_nCount > 0) {
			Hashtable[] htItems = new Hashtable[m_nCount];
			for(int i=0; i<m_nCount; i++) {
				htItems[i] = new Hashtable();
				// The keys match the names of NumberListItem's Id and Number methods.
				htItems[i].Add("Id", i);
				htItems[i].Add("Number", m_strList[i]);
			}
			System.Type classType = typeof(NumberListItem);
			m_List.SetItem(classType, htItems);
			// An index set before Start is kept; otherwise the first string is shown.
			if(m_nIndex < 0) Index = 0;
		}
	}

	private void Update()
	{
		// モーダル時にリストを開いていたら閉じる
		DialogManager dm = DialogManager.Instance;
		if (dm.IsModal && m_bShowList) {
			SimpleButton.Enable				= m_bEnableSimpleButton;
			CoverFlowList.Enable			= m_bEnableCoverFlowList;

			m_bShowList = false;
		}

		// Runs every frame, so any change to m_bShowList shows or hides the list on the next
		// Update.
		GameStateManager.DeactivateChildren(m_List.gameObject, m_bShowList);
		m_List.gameObject.SetActiveRecursively(m_bShowList);
	}

	public void OnClickNumSelect()
	{
		if(!m_bEnableList) {
			if (m_bShowList) {
				SimpleButton.Enable				= m_bEnableSimpleButton;
				CoverFlowList.Enable			= m_bEnableCoverFlowList;

				m_bShowList = false;
			}
			return;
		}

		m_bShowList = true;

		// SimpleButton と CoverFlowList の無効化
		m_bEnableSimpleButton				= SimpleButton.Enable;
		SimpleButton.Enable					= false;
		m_bEnableCoverFlowList				= CoverFlowList.Enable;
		CoverFlowList.Enable				= false;

	}
	public void OnNumSelect(object objSelectItem)
	{
		m_bShowList						= false;

		if(objSelectItem != null) {
			UIListItem selectItem = (UIListItem)(objSelectItem);
			int nIndex = selectItem.Index;
			Index = nIndex;
			if( scriptWithMethodToInvoke != null ) {
				System.Type type = scriptWithMethodToInvoke.GetType();
				// Without binding flags GetMethod finds only public methods. When none is found
				// nothing is invoked, and a found method is called with no arguments.
				System.Reflection.MethodInfo method = type.GetMethod( methodToInvokeOnSelect );
				if ( method != null )
					method.Invoke( scriptWithMethodToInvoke, null );
			}
		}
		Sound.PlaySe(m_strSelectedSe);

		SimpleButton.Enable				= m_bEnableSimpleButton;
		CoverFlowList.Enable			= m_bEnableCoverFlowList;
	}
}
