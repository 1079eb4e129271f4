/// <summary>
/// The legend club of a legend event as the match builds it: filled by
/// LegendScheduleData.SetUpLegendClubData, with its power summed by GetLegendCorrection.
/// </summary>
public class LegendClubData
{
	public string name;
	public int emblem_id;
	public UniformAvatarInfomation field_uniform;
	public UniformAvatarInfomation keeper_uniform;
	public int footballer_id_keeper;
	public int footballer_id1;
	public int footballer_id2;
	public int footballer_id3;
	public int footballer_id4;
	public int footballer_id5;
	public int footballer_id6;
	public int footballer_id7;
	public int footballer_id8;
	public int footballer_id9;
	public int footballer_id10;

	/// <summary>
	/// The club's power, counted like a user team's: the keeper's jump, toughness, saving, stamina and
	/// defense plus each field player's kick, heading, finish, assist, control, defense, speed,
	/// toughness and stamina.
	/// </summary>
	public int LegendPlayerPow;

	public void GetLegendCorrection()
	{
		PcFootballerData keeper = PcFootballerDataManager.Get(footballer_id_keeper);
		int pow = keeper.jump + keeper.toughness + keeper.saving + keeper.stamina + keeper.defense;
		int[] ids = { footballer_id1, footballer_id2, footballer_id3, footballer_id4, footballer_id5,
			footballer_id6, footballer_id7, footballer_id8, footballer_id9, footballer_id10 };
		foreach (int id in ids) {
			PcFootballerData p = PcFootballerDataManager.Get(id);
			pow += p.kick + p.heading + p.finish + p.assist + p.control + p.defense + p.speed + p.toughness + p.stamina;
		}
		LegendPlayerPow = pow;
	}
}
