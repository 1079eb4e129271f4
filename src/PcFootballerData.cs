using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "pc_footballers" table: a footballer the game hands out (gacha, awards, legends),
/// with its base values (see CommonFootballerData), price, gift flag, legend flag and avatar parts.
/// </summary>
[Serializable]
public class PcFootballerData : CommonFootballerData
{
	public readonly int id;
	public readonly int can_gift;
	public readonly int sell_price;
	public readonly int legend;
	public readonly int skin_id;
	public readonly int hair_shape_id;
	public readonly int hair_color_id;
	public readonly int hair_texture_id;
	public readonly int face_shape_id;
	public readonly int face_all_id;
	public readonly int wrinkle_id;
	public readonly int eye_id;
	public readonly int eyebrow_id;
	public readonly int mouth_id;
	public readonly int beard_id;

	private PcFootballerData(){}

	protected PcFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// A footballer made in code (the tutorial team): the base values plus its avatar, whose part ids
	/// also fill the part columns.
	/// </summary>
	public PcFootballerData(int rarity_id, FootballerPositionType position_id, int nationality_id, string name,
		int kick, int heading, int speed, int toughness, int finish, int assist, int control, int defense,
		int strategy, int stamina, int jump, int saving, int skill_id1, int skill_id2, int skill_id3,
		PersonAvatarInfomation person)
		: base(rarity_id, position_id, nationality_id, name, kick, heading, speed, toughness, finish, assist,
			control, defense, strategy, stamina, jump, saving, skill_id1, skill_id2, skill_id3)
	{
		this.person = person;
		if (person != null) {
			skin_id = person.skin_id;
			hair_shape_id = person.hair_shape_id;
			hair_color_id = person.hair_color_id;
			hair_texture_id = person.hair_texture_id;
			face_shape_id = person.face_shape_id;
			face_all_id = person.face_all_id;
			wrinkle_id = person.wrinkle_id;
			eye_id = person.eye_id;
			eyebrow_id = person.eyebrow_id;
			mouth_id = person.mouth_id;
			beard_id = person.beard_id;
		}
	}

	/// <summary>
	/// Links rarity and nationality, and builds the avatar from the part columns unless one was given.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		if (person == null) {
			person = MakePerson();
		}
	}

	/// <summary>
	/// The avatar made from the part columns.
	/// </summary>
	private PersonAvatarInfomation MakePerson()
	{
		var p = new PersonAvatarInfomation();
		p.skin_id = skin_id;
		p.hair_shape_id = hair_shape_id;
		p.hair_color_id = hair_color_id;
		p.hair_texture_id = hair_texture_id;
		p.face_shape_id = face_shape_id;
		p.face_all_id = face_all_id;
		p.wrinkle_id = wrinkle_id;
		p.eye_id = eye_id;
		p.eyebrow_id = eyebrow_id;
		p.mouth_id = mouth_id;
		p.beard_id = beard_id;
		return p;
	}
}
