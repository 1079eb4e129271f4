using UnityEngine;

/// <summary>
/// Row of the past cup list: the cup's name and start time; keeps its CupResultInfo for the
/// phase detail list.
/// </summary>
public class CupMatchPanel : MonoBehaviour
{
	public Label labelName;
	public Label labelStartTime;
	private CupResultInfo info = null;

	public void SetData(CupResultInfo _data)
	{
		info = _data;
		if (info == null) {
			return;
		}
		// The first phase carries the cup's name and opening time.
		CupScheduleData scheduleData = CupScheduleDataManager.GetData(info.cup_number, 1);
		if (scheduleData != null) {
			labelName.Text = "■" + scheduleData.GetCupName(false);
			labelStartTime.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), scheduleData.start_at);
		}
	}

	public CupResultInfo GetCupResultInfo()
	{
		return info;
	}
}
