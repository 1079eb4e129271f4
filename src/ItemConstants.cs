/// <summary>
/// Holds shared string values for the item screens: keys beginning with C_, one of which,
/// ITEM_BUTTON_BACK, reuses a gacha key, and sound names that ItemScene passes to Sound.PlaySe when
/// tabs change. The fields are static but not readonly, and SE_ITEM_PART_CHANGE and
/// SE_ITEM_SELECTED hold the same value.
/// </summary>
public class ItemConstants
{
	public static string ITEM_LABEL_OWNED_COUNT = "C_ITEM_LABEL_OWNED_COUNT";
	public static string ITEM_LABEL_CHANGED_COUNT = "C_ITEM_LABEL_CHANGED_COUNT";
	public static string ITEM_BUTTON_POS_TRAINING = "C_ITEM_BUTTON_POS_TRAINING";
	public static string ITEM_BUTTON_POS_MATCH = "C_ITEM_BUTTON_POS_MATCH";
	public static string ITEM_MESSAGE_CANNOT_USE = "C_ITEM_MESSAGE_CANNOT_USE";
	public static string ITEM_MESSAGE_USED_OK = "C_ITEM_MESSAGE_USED_OK";
	public static string ITEM_MESSAGE_SOLD_OK = "C_ITEM_MESSAGE_SOLD_OK";
	public static string ITEM_BUTTON_NEG_OTHER = "C_ITEM_BUTTON_NEG_OTHER";
	public static string ITEM_BUTTON_BACK = "C_GACHA_BUTTON_BACK";
	public static string ITEM_LABEL_PRESENT_TO = "C_ITEM_LABEL_PRESENT_TO_CLUB_MONEY";
	public static string ITEM_MESSAGE_PRESENT_DONE = "C_ITEM_MESSAGE_PRESENT_DONE";

	public static string SE_ITEM_TAB_CHANGE = "17_gamen";
	public static string SE_ITEM_PART_CHANGE = "13_button";
	public static string SE_ITEM_SELECTED = "13_button";
}
