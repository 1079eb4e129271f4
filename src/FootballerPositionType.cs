/// <summary>
/// Footballer positions 0 to 4; every member except Non carries a LabelAttribute holding a GUI path
/// string.
/// </summary>
public enum FootballerPositionType
{
		Non = 0,
		[LabelAttribute( "GUI/Position/uiTeamForward" )]
		FW = 1,
		[LabelAttribute( "GUI/Position/uiTeamFieldMidfielder" )]
		MF = 2,
		[LabelAttribute( "GUI/Position/uiTeamPositionDefense" )]
		DF = 3,
		[LabelAttribute( "GUI/Position/GKButton" )]
		GK = 4,
}
