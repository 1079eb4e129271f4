using System;
using System.Runtime.Serialization;
using DataBase;
using UnityEngine;

/// <summary>
/// One row of the "club_levels" table: what a club of level id gets: stadium, background, the caps of
/// training and match points, footballers and friends, and the supporters that fill the level.
/// </summary>
[Serializable]
public class ClubLevelData : DataBasis
{
	public readonly int id;
	public readonly int stadium_id;
	public readonly int background_id;
	public readonly int max_training_point;
	public readonly int max_match_point;
	public readonly int max_footballer_cnt;
	public readonly int max_friend_cnt;
	public readonly int supporter_cnt;

	private ClubLevelData(){}

	protected ClubLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/BackGround/";

	/// <summary>
	/// The club-house background texture GUI/BackGround/{id}; null (logged) when it is missing.
	/// </summary>
	public static Texture LoadBackground(int id)
	{
		Texture texture = Resources.Load(RESOURCE_TEXTURE_PATH + id) as Texture;
		if (texture == null) {
			DebugTool.LogError("ClubLevelData#LoadBackground not found id=" + id);
		}
		return texture;
	}
}
