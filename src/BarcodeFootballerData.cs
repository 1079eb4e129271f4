using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// A footballer created from a barcode. It is user data, not a master table: the server sends it as
/// JSON (barcode_footballers, barcode_footballer) and the client builds one to send when a new code
/// is scanned. code is the scanned barcode, appearance the avatar.
/// </summary>
[Serializable]
[JsonSerializable]
public class BarcodeFootballerData : CommonFootballerData
{
	public readonly int id;
	public readonly string code;
	public readonly int user_id;
	public readonly int region_id;
	public readonly int status;
	public readonly int sell_price;
	public readonly int can_gift;
	public readonly PersonAvatarInfomation appearance;

	private BarcodeFootballerData(){}

	protected BarcodeFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// A footballer generated on the device from a scanned code, sent to the server to be created.
	/// </summary>
	public BarcodeFootballerData(long id, string code, int user_id, int region_id, int status, long sell_price,
		int can_gift, PersonAvatarInfomation appearance, int rarity_id, FootballerPositionType position_id,
		int nationality_id, string name, int? kick, int? heading, int? speed, int? toughness, int? finish,
		int? assist, int? control, int? defense, int? strategy, int? stamina, int jump, int saving,
		int? skill_id1, int? skill_id2, int? skill_id3)
		: base(rarity_id, position_id, nationality_id, name, kick.GetValueOrDefault(), heading.GetValueOrDefault(),
			speed.GetValueOrDefault(), toughness.GetValueOrDefault(), finish.GetValueOrDefault(),
			assist.GetValueOrDefault(), control.GetValueOrDefault(), defense.GetValueOrDefault(),
			strategy.GetValueOrDefault(), stamina.GetValueOrDefault(), jump, saving, skill_id1.GetValueOrDefault(),
			skill_id2.GetValueOrDefault(), skill_id3.GetValueOrDefault())
	{
		this.id = (int)id;
		this.code = code;
		this.user_id = user_id;
		this.region_id = region_id;
		this.status = status;
		this.sell_price = (int)sell_price;
		this.can_gift = can_gift;
		this.appearance = appearance;
		this.person = appearance;
	}

	/// <summary>
	/// Links rarity and nationality; the avatar is the one sent with the footballer.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		person = appearance;
	}
}
