/// <summary>
/// Spreads the legend team's power correction (LegendInfo.correctionValue; TeamManager adds it,
/// or subtracts it when plus_minus is set) over the stats of the legend club's players, so that
/// the club's total power meets the level's target. Each of the 95 stats (10 field players x 9
/// FP_Param slots, the keeper's 5 GK_Param slots) gets an equal share; the remainder goes one
/// point at a time to the main stat of each slot, keeper first: saving, then, by the position the
/// formation gives the slot, kick (FW), control (MF) or defence (DF).
/// </summary>
public class LegendCorrectionParam
{
	const int FIELD_PLAYERS = 10;
	const int FP_STATS = 9;
	const int GK_STATS = 5;
	const int GK_SAVING = 2, FP_KICK = 0, FP_CONTROL = 6, FP_DEFENSE = 7;

	public void SetLegendCorrectionParam(LegendClubData club, int formation_id)
	{
		LegendInfo info = GameStateManager.LegendInfo.Value;
		if (info == null || club == null)
		{
			return;
		}
		int total = System.Math.Max(0, info.correctionValue);
		int share = total / (FIELD_PLAYERS * FP_STATS + GK_STATS);
		int rest = total % (FIELD_PLAYERS * FP_STATS + GK_STATS);

		GK_CorrectionParam gk = new GK_CorrectionParam();
		for (int i = 0; i < GK_STATS; i++)
		{
			gk.param[i] = share;
		}
		info.FP_Param.Clear();
		for (int p = 0; p < FIELD_PLAYERS; p++)
		{
			FP_CorrectionParam fp = new FP_CorrectionParam();
			for (int i = 0; i < FP_STATS; i++)
			{
				fp.param[i] = share;
			}
			info.FP_Param.Add(fp);
		}
		int formation = formation_id - 1;
		bool hasFormation = formation >= 0 && formation < Formation.LAYOUTS.Length;
		for (int slot = -1; rest > 0; slot = (slot + 1 == FIELD_PLAYERS) ? -1 : slot + 1)
		{
			if (slot < 0)
			{
				gk.param[GK_SAVING]++;
			}
			else
			{
				int type = hasFormation ? Formation.GetPositionType(formation, slot) : (int)FootballerPositionType.MF;
				int stat = type == (int)FootballerPositionType.FW ? FP_KICK : (type == (int)FootballerPositionType.DF ? FP_DEFENSE : FP_CONTROL);
				info.FP_Param[slot].param[stat]++;
			}
			rest--;
		}
		info.GK_Param = gk;
		GameStateManager.LegendInfo.UpdateData(info);
	}
}
