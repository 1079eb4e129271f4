/// <summary>
/// Phase numbers of the cup schedule table (CupScheduleData.phase_number, 1-based, compared as
/// ints): the preliminary round is the first phase, the one in which teams register.
/// </summary>
public static class CupPhaseId
{
	public const int PRELIMINARY = 1;
}
