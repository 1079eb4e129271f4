using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "npc_footballers" table: a footballer of a computer club, with its level and avatar
/// parts.
/// </summary>
[Serializable]
public class NpcFootballerData : CommonFootballerData
{
	public readonly int id;
	public readonly int level;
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

	private NpcFootballerData(){}

	protected NpcFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		person = MakePerson();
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
