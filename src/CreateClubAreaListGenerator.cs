/*
 * Fills the area list: a leading prompt row with data 0, then one row per area.
 */
using UnityEngine;

// マスターデータ連携用
public class CreateClubAreaListGenerator : ListGenerator {

	private AreaData[] dataList = new AreaData[0];
	
	public CreateClubAreaListGenerator() : base (false) {
	}
	
	protected override int GetListCount() {
		dataList = AreaDataManager.MakeList();
		// Reloads areas on every count and adds one row for the prompt.
		return dataList.Length + 1;
	}
	
	protected override void SetListItem(ref IUIListObject item) {
		int index = item.Index;
		if(index == 0) {
			item.Text = TextDataManager.Change ("C_CREATECLUB_LISTITEM_SELECT_AREA");
			item.Data = (int)0;
		} else {
			// Row i shows area i - 1 because row 0 is the prompt.
			AreaData data = dataList[index - 1];
			item.Text = data.name;
			item.Data = (int)data.id;
	    }
	}
	
}
