/*
 * Displays one cup entry: SetData looks up the cup's START schedule data by info.cup_number and
 * writes the cup name, prefixed with "■", and the localized next start time into the two labels.
 * The entry and cup number are kept for the getters; a null entry clears info but keeps the
 * previous cup number and labels.
 */
using UnityEngine;

public class NightCupMatchPanel : MonoBehaviour 
{
    public Label labelName;
    public Label labelStartTime;
    private NightCupResultInfo info = null;
    private int cup_number = 0;

	// Use this for initialization
	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{        
	}
	
	// Update is called once per frame
	void Update () 
	{       
	}

    public void SetData(NightCupResultInfo _data)
    {
        info = _data;

        if (info != null)
        {
            cup_number = info.cup_number;
            
			NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData(cup_number, NightCupScheduleData.STEP.START);
            if (scheduleData != null)
            {
                labelName.Text = "■" + scheduleData.GetCupName(false);
            }

			scheduleData = NightCupScheduleDataManager.GetData(cup_number, NightCupScheduleData.STEP.START);
            if (scheduleData != null)
            {
                // start_at fills the first placeholder of the localized template.
                labelStartTime.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), scheduleData.start_at);
            }
        }
    }

    public int GetCupNumber()
    {
        return cup_number;
    }

    public NightCupResultInfo GetNightCupResultInfo()
    {
        return info;
    }
}
