/*
 * Lists every uniform set with no prompt row; each row reads "Uniform Set " plus the id and
 * carries the id as data.
 */
using UnityEngine;

// マスターデータ連携用
public class CreateClubUniformListGenerator : ListGenerator {

	private UniformSetData[] dataList = new UniformSetData[0];
	
	public CreateClubUniformListGenerator() : base (false) {
	}
	
	protected override int GetListCount() {
		// Reloaded on every count.
		dataList = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.AllDataToArray;
		return dataList.Length;
	}
	
	protected override void SetListItem(ref IUIListObject item) {
		int index = item.Index;
		UniformSetData data = dataList[index];
		item.Text = "Uniform Set "+ data.id;
		item.Data = (int)data.id;
	}
	
}
