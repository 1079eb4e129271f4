/// <summary>
/// Ids of the tutorial steps.
/// </summary>
public static class ShortTutorial
{
	public static class Tutorial2
	{
		/// <summary>
		/// The tutorial-2 status is a bit set of the nine cleared missions (Tutorial2State), so
		/// END, all nine bits, is the first status past the tutorial.
		/// </summary>
		public enum ID
		{
			START = 0,
			END = 511,
		}
	}
}
