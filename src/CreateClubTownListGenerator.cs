/*
 * Fills the hometown list for one area: a prompt row with data 0, which the scene treats as no
 * hometown, then one row per hometown.
 */
using UnityEngine;

// マスターデータ連携用
public class CreateClubTownListGenerator : ListGenerator {

	private int				area;
	private HometownData[] dataList = new HometownData[0];
	
	public CreateClubTownListGenerator() : base (false) {
	}
	
	public void SetArea (int area) {
		this.area = area;
		// Towns load here, not on each count, so the list holds only the prompt until SetArea
		// runs.
		dataList = HometownDataManager.MakeList (this.area);
		SetupList();
	}
	
	protected override int GetListCount() {
		return dataList.Length + 1;
	}
	
	protected override void SetListItem(ref IUIListObject item) {
		int index = item.Index;
		if(index == 0) {
			item.Text = TextDataManager.Change ("C_CREATECLUB_LISTITEM_SELECT_HOMETOWN");
			item.Data = (int)0;
		} else {
			// Row i maps to hometown i - 1.
			HometownData data = dataList[index - 1];
			item.Text = data.name;
			item.Data = (int)data.id;
	    }
	}
	
}
