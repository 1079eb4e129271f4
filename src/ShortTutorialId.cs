/// <summary>
/// Tutorial-2 statuses at which the team screen points the way. The status is the bit set of
/// cleared missions, cleared in order, so each value means "the first n missions are done".
/// </summary>
public enum ShortTutorialId
{
	/// <summary>Missions 1-3 done; next is winning a league match (LeagueManager checks 7).</summary>
	PLAY_GAME = 7,
	/// <summary>Missions 1-4 done; next is allocating bonus points (PlayerInformationWindow checks 15).</summary>
	BONUS_POINT = 15,
	/// <summary>Missions 1-8 done; the training match of the last mission (TrainingScene checks 255).</summary>
	DONE = 255,
}
