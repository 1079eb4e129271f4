using UnityEngine;

/// <summary>
/// 選手データ
/// </summary>
[JsonSerializable]
public class TutorialFootballerData : IDataAfterSetup
{
	/// <summary>
	/// レアリティID
	/// </summary>
	public readonly int rarity_id;

	/// <summary>
	/// ポジションID
	/// </summary>
	public readonly FootballerPositionType position_id;

	/// <summary>
	/// 国籍
	/// </summary>
	public int nationality_id;

	/// <summary>
	/// 選手名
	/// </summary>
	public readonly string name;

	/// <summary>
	/// 基礎キック力
	/// </summary>
	public int kick;

	/// <summary>
	/// 基礎ヘディング力
	/// </summary>
	public int heading;

	/// <summary>
	/// 基礎スピード
	/// </summary>
	public int speed;

	/// <summary>
	/// 基礎耐久力（基礎ボディーバランス）
	/// </summary>
	public int toughness;

	/// <summary>
	/// 基礎フィニッシュ力（基礎ゴール前テクニック）
	/// </summary>
	public int finish;

	/// <summary>
	/// 基礎アシスト力（基礎パスセンス）
	/// </summary>
	public int assist;

	/// <summary>
	/// 基礎コントロール力（基礎ボール捌き）
	/// </summary>
	public int control;

	/// <summary>
	/// 基礎ディフェンス力（基礎タイマン強さ）
	/// </summary>
	public int defense;

	/// <summary>
	/// 基礎戦略（基礎戦術理解度）
	/// </summary>
	public int strategy;

	/// <summary>
	/// 基礎スタミナ（走行力）
	/// </summary>
	public int stamina;

	/// <summary>
	/// 基礎跳躍（基礎ジャンプ力）
	/// </summary>
	public int jump;

	/// <summary>
	/// 基礎セービング力（基礎キーパー能力）
	/// </summary>
	public int saving;

	/// <summary>
	/// スキルID1
	/// </summary>
	public int skill_id1;

	/// <summary>
	/// スキルID2
	/// </summary>
	public int skill_id2;

	/// <summary>
	/// スキルID3
	/// </summary>
	public int skill_id3;

	/// <summary>
	/// 肌
	/// </summary>
	public int skin_id;

	/// <summary>
	/// 髪の形
	/// </summary>
	public int hair_shape_id;

	/// <summary>
	/// 髪の色
	/// </summary>
	public int hair_color_id;

	/// <summary>
	/// 髪の艶
	/// </summary>
	public int hair_texture_id;

	/// <summary>
	/// 顔の形
	/// </summary>
	public int face_shape_id;

	/// <summary>
	/// フェイス部品(1度に全部登録)
	/// </summary>
	public int face_all_id;
	/// <summary>
	/// しわ
	/// </summary>
	public int wrinkle_id;

	/// <summary>
	/// 目
	/// </summary>
	public int eye_id;

	/// <summary>
	/// 眉
	/// </summary>
	public int eyebrow_id;

	/// <summary>
	/// 口
	/// </summary>
	public int mouth_id;

	/// <summary>
	/// 髭
	/// </summary>
	public int beard_id;
	/// <summary>
	/// 選手ID
	/// </summary>
	public readonly long id;

	/// <summary>
	/// レベル
	/// </summary>
	public int level;

	/// <summary>
	/// 所持選手データ
	/// </summary>
	[JsonNonSerialized]
	public OwnedFootballerData ownData;

	/// <summary>
	/// Json読み込み後の処理
	/// </summary>
	public void AfterSetup()
	{
		// Runs after JSON loading, so every derived object is rebuilt from the serialized fields.
		Setup();
	}

	/// <summary>
	/// 出力
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	/// <summary>
	/// 準備
	/// </summary>
	private void Setup() {
		// The owned data must exist first, because SetupPcFootballerData attaches pcData to it and
		// returns early when it is null.
		SetupOwnedFootballerData();
		SetupPcFootballerData();
		if(null != ownData)
		{
			// commonData has to point at pcData before the level lookups, because they read
			// rarity_id from commonData.
			ownData.commonData = ownData.pcData;
			if(null != ownData.commonData)
			{
				ownData.levelData = FootballerLevelDataManager.Get(ownData.commonData.rarity_id, ownData.level);
				// LevelMax is indexed by rarity_id, so the rarity must have an entry there.
				ownData.levelMax = FootballerLevelDataManager.Instance.LevelMax[ownData.commonData.rarity_id];
				// The dynamic data is built last, after the level data and common data it takes
				// from ownData are in place.
				ownData.dynamicData = new DynamicFootballerData(ownData);
			}
		}
	}

	/// <summary>
	/// 所持選手データ情報初期化
	/// </summary>
	private void SetupOwnedFootballerData()
	{
		// The player is recorded as a PC-type owned player, built from this player's id with the
		// other identifiers set to 0.
		ownData = new OwnedFootballerData(
			this.id,                // ID
			0,                      // 識別ＩＤ
			OwnedFootballerType.Pc, // タイプ ：PCはPC
			0
			);
		// Only the level and the skill ids come from the source data. Experience, bonus stats and
		// flags all start at 0, so the player's abilities come from the base values in pcData.
		ownData.level             = level;           // 現在のレベル            
		ownData.experience        = 0;   // 累積経験値              
		ownData.level_experience  = 0;   // 現在のレベル経験値      
		ownData.bonus_point       = 0;   // 強化ポイント            
		ownData.kick              = 0;   // キック力　　　　-       
		ownData.heading           = 0;   // ヘディング力    -       
		ownData.speed             = 0;   // スピード        -       
		ownData.toughness         = 0;   // ボディバランス  -       
		ownData.finish            = 0;   // フィニッシュ力  -       
		ownData.assist            = 0;   // アシスト力      -       
		ownData.control           = 0;   // コントロール力  -       
		ownData.defense           = 0;   // ディフェンス力  -       
		ownData.strategy          = 0;   // 戦術理解度      -       
		ownData.stamina           = 0;   // スタミナ        -       
		ownData.jump              = 0;   // 跳躍            -       
		ownData.saving            = 0;   // セービング力    -       
		ownData.trade             = 0;   // 交換軸か
		ownData.is_cup_helper     = 0;   // カップサポート選手
		ownData.is_legend_helper  = 0;   // 伝説サポート選手
		ownData.can_gift          = 0;   // ギフト可能か
		ownData.skill_id1         = this.skill_id1;    // スキルID1
		ownData.skill_id2         = this.skill_id2;    // スキルID2                                                                                                        
		ownData.skill_id3         = this.skill_id3;    // スキルID3                                       
		ownData.skill_slot_number = 0;   // スキルスロット枠        -       
	}

	/// <summary>
	/// PCデータを代入
	/// </summary>
	private void SetupPcFootballerData()
	{
		// If ownData is missing, no PC data is attached and the player keeps no base stats.
		if (null == ownData)
			return;
		
		// The avatar face and hair part ids are copied one to one from the serialized fields.
		PersonAvatarInfomation personInfo = new PersonAvatarInfomation ();
		personInfo.skin_id 			= this.skin_id;			// int 肌
		personInfo.hair_shape_id 	= this.hair_shape_id;	// int 髪の形                   頭
		personInfo.hair_color_id 	= this.hair_color_id;	// int 髪の色                   頭
		personInfo.hair_texture_id 	= this.hair_texture_id;	// int 髪の艶                   頭
		personInfo.face_shape_id 	= this.face_shape_id;	// int 顔の形                   顔型
		personInfo.face_all_id 		= this.face_all_id;		// int フェイス部品(1度に全部登録)  パーツ一括設定
		personInfo.wrinkle_id 		= this.wrinkle_id;		// int しわ                     顔型
		personInfo.eye_id 			= this.eye_id;			// int 目                       顔
		personInfo.eyebrow_id 		= this.eyebrow_id;		// int 眉                       顔
		personInfo.mouth_id 		= this.mouth_id;		// int 口                       顔
		personInfo.beard_id 		= this.beard_id;		// int 髭                       顔

		// The argument order must follow the PcFootballerData constructor parameters, because many
		// of them are ints and a swap would still compile.
		ownData.pcData = new PcFootballerData 
		(
			rarity_id,		// int レアリティID
			position_id,	// int ポジションID
			nationality_id,	// int 国籍
			name,			// string 選手名
			kick,			// int 基礎キック力
			heading,		// int 基礎ヘディング力
			speed,			// int 基礎スピード
			toughness,		// int 基礎耐久力（基礎ボディーバランス）
			finish,			// int 基礎フィニッシュ力（基礎ゴール前テクニック）
			assist,			// int 基礎アシスト力（基礎パスセンス）
			control,		// int 基礎コントロール力（基礎ボール捌き）
			defense,		// int 基礎ディフェンス力（基礎タイマン強さ）
			strategy,		// int 基礎戦略（基礎戦術理解度）
			stamina,		// int 基礎スタミナ（走行力）
			jump,			// int 基礎跳躍（基礎ジャンプ力）
			saving,			// int 基礎セービング力（基礎キーパー能力）
			skill_id1,		// int スキルID1
			skill_id2,		// int スキルID2
			skill_id3,		// int スキルID3
			personInfo		// PersonAvatarInfomation アバターパーツ情報
		);

		// The new PC data runs its own post-load step here, since it is created in code rather
		// than loaded from JSON.
		ownData.pcData.AfterSetup ();
	}

}
