/*
 * Attaches per-player-type arrays of name formats and material indices to enum members, and reads
 * one entry back by using the PlayerType value as the array index.
 */
namespace PlayerAvatar
{
	public class PlayerNameFormatAttribute : LabelArrayAttributeBase
	{
		public PlayerNameFormatAttribute(params string[] values)
			: base(values)
		{
		}
	}

	// Index.
	public class PlayerMaterialIndexAttribute : IntArrayAttributeBase
	{
		public PlayerMaterialIndexAttribute(params int[] values)
			: base(values)
		{
		}
	}

	public static class PlayerAttributeExtensions
	{
		/// <summary>
		/// The attribute must list one entry per PlayerType, ordered by the enum's integer values.
		/// </summary>
		public static string GetNameFormat(this System.Enum value, PlayerType playerType)
		{
			var str = LabelArrayAttributeBase.Get<PlayerNameFormatAttribute>(value);
			return str[(int)playerType];
		}

		public static int GetMaterialIndex(this System.Enum value, PlayerType playerType)
		{
			var str = IntArrayAttributeBase.Get<PlayerMaterialIndexAttribute>(value);
			return str[(int)playerType];
		}
	}
}
