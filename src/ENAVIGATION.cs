/// <summary>
/// Navigation states: NONE is -1, ON 0, OFF 1 and NOT_ACTION 2.
/// </summary>
public enum ENAVIGATION
{
	NONE = -1,
	ON = 0,
	OFF,
	NOT_ACTION
}
