using UnityEngine;
using System.Collections;

/// <summary>
/// Fills the UIScrollList beside it with copies of a row prefab, setting each row through its
/// component's methods named by the keys of that row's Hashtable (as CoverFlowList does). A
/// selected row is passed to scriptWithMethodToInvoke's methodToInvokeOnSelect.
/// </summary>
[RequireComponent(typeof(UIScrollList))]
public class ScrollListForPrefab : MonoBehaviour
{
	public GameObject m_ListItemPrefab;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect;

	private UIScrollList m_List;

	private UIScrollList List
	{
		get {
			if (m_List == null) {
				m_List = GetComponent<UIScrollList>();
				m_List.scriptWithMethodToInvoke = this;
				m_List.methodToInvokeOnSelect = "OnListSelect";
			}
			return m_List;
		}
	}

	/// <summary>The selected row (its list item), or null.</summary>
	public object SelectItem
	{
		get { return List.SelectedItem; }
	}

	/// <summary>Replaces the rows; returns how many were made. Null rows are skipped.</summary>
	public int SetItem(System.Type t, Hashtable[] tableData)
	{
		List.ClearList(true);
		int nCount = 0;
		for (int i = 0; i < tableData.Length; i++) {
			if (tableData[i] == null) {
				continue;
			}
			IUIListObject item = List.CreateItem(m_ListItemPrefab);
			if (item == null) {
				continue;
			}
			nCount++;
			object ser = item.gameObject.GetComponent(t);
			foreach (DictionaryEntry entry in tableData[i]) {
				System.Reflection.MethodInfo method = t.GetMethod((string)entry.Key);
				if (ser != null && method != null) {
					try {
						method.Invoke(ser, new object[] { entry.Value });
					} catch {
						DebugTool.LogError("ScrollListForPrefab SetItem set param error");
					}
				}
			}
		}
		return nCount;
	}

	public void OnListSelect()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvokeOnSelect)) {
			return;
		}
		System.Reflection.MethodInfo method = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvokeOnSelect);
		if (method != null) {
			method.Invoke(scriptWithMethodToInvoke, new object[] { SelectItem });
		}
	}
}
