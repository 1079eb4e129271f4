/// <summary>
/// ダイアログ設定用ボタンタイプ
/// </summary>
public enum eLegendDialogButtonType
{
	NONE = -1,
	OK,
	YESNO,
	/// <summary>
	/// MAX is 2, the count of button types between NONE at -1 and itself.
	/// </summary>
	MAX
}

public enum eLegendDialogCallBackType
{
	NONE = -1,
	ENTRY,
	RESULT,
	SKILLSLOT,
	MAX
}
