/*
 * Holds a user's club profile loaded from JSON and derives non-serialized working data from it.
 * AfterSetup looks up the club level data and builds the field and keeper uniform appearances from
 * their item sets, and every change made through SetUniformItemSet rebuilds them. Other members
 * decode packed values: training points are stored XOR-masked, help flags and tutorial progress
 * are bits of one int, and greeting and friend lists are comma-separated IDs. Clone and CopyFrom
 * produce new item sets and uniforms through Clone and merge the mission state, while the club
 * level data reference is shared.
 */
using UnityEngine;
using System;
using Network;

/// <summary>
/// ユーザー
/// </summary>
[JsonSerializable]
public class UserData : ICloneable, IDataAfterSetup
{
	/// <summary>
	/// ユーザーＩＤ
	/// </summary>
	public int id;

	/// <summary>
	/// 招待ID
	/// </summary>
	public string invitation_id;

	/// <summary>
	/// Facebook ID
	/// </summary>
	public string facebook_id;

	/// <summary>
	/// Twitter ID
	/// </summary>
	public string twitter_id;

	/// <summary>
	/// クラブ名
	/// </summary>
	public string club_name = string.Empty;

	/// <summary>
	/// クラブレベル
	/// </summary>
	public int level;

	/// <summary>
	/// サポーター
	/// </summary>
	public long supporter_cnt;

	/// <summary>
	/// 現在のレベル
	/// </summary>
	public int level_supporter_cnt;

	/// <summary>
	/// 最大所持選手（累計）
	/// </summary>
	public int max_footballer_cnt;

	/// <summary>
	/// エンブレムID
	/// </summary>
	public int emblem_id;

	/// <summary>
	/// 本拠地ID
	/// </summary>
	public int hometown_id;

	/// <summary>
	/// リーグID
	/// </summary>
	public int league_id;

	/// <summary>
	/// クラブ挨拶1への登録ID
	/// </summary>
	public int club_phrases_id1;

	/// <summary>
	/// クラブ挨拶2への登録ID
	/// </summary>
	public int club_phrases_id2;

	/// <summary>
	/// クラブ挨拶3への登録ID
	/// </summary>
	public int club_phrases_id3;

	/// <summary>
	/// ゲームコイン
	/// </summary>
	public long game_point;

	/// <summary>
	/// 課金コイン
	/// </summary>
	public int money;

	/// <summary>
	/// 招待コイン
	/// </summary>
	public int invitation_point;

	/// <summary>
	/// あいさつコイン
	/// </summary>
	public int greeting_point;

	/// <summary>
	/// 戦術トレーニングID
	/// </summary>
	public int tactical_training_id;


	/// <summary>
	/// 自主トレーニングポイント
	/// 乱数化された値をあつかう
	/// </summary>
	private int training_point;
	
	/// <summary>
	/// 自主トレーニングポイント乱数
	/// </summary>
	[JsonNonSerialized]
	private int trainingramdom;

	/// <summary>
	/// 自主トレーニング
	/// </summary>
	public int training_Point
	{
		// The stored field never holds the plain value; reading XORs it with the mask again. For
		// example, value 100 with mask 3 is stored as 103 and read back as 103 ^ 3 = 100.
		get
		{
			return training_point ^ trainingramdom;
		}
		set{
			training_point = value;
			// A fresh mask is drawn on every write, so the same value is stored differently each
			// time. The int overload of Random.Range excludes its upper bound.
			trainingramdom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			training_point ^= trainingramdom;
		}
	}

	/// <summary>
	/// トレーニングポイント最大値
	/// </summary>
	public int max_training_point;

	/// <summary>
	/// トレーニング回復秒数
	/// </summary>
	public int seconds_to_recover_training_point;

    /// <summary>
    /// プレイポイント
    /// </summary>
    public int match_point;

    /// <summary>
    /// プレイポイント最大値
    /// </summary>
    public int max_match_point;

    /// <summary>
    /// プレイポイント回復秒数
    /// </summary>
    public int seconds_to_recover_match_point;

    /// <summary>
    /// 伝説ポイント
    /// </summary>
    public int legend_point;

    /// <summary>
    /// 最大値：伝説ポイント
    /// </summary>
    public int max_legend_point;

    /// <summary>
    /// プレイ回復秒数
    /// </summary>
    public int seconds_to_recover_legend_point;


	/// <summary>
	/// フレンド本登録数（次のオンライン時に本登録になるのも含む
	/// </summary>
	public int friend_count;

	/// <summary>
	/// フレンド申請中数（まだ申請中だけど申請済みになってないのも含む
	/// </summary>
	public int friend_inviting_count;

	/// <summary>
	/// フレンド申請され中（返事してない）数（まだ申請なのだけど申請されてると表示されていないのも含む
	/// </summary>
	public int friend_invited_count;

	/// <summary>
	/// 招待した数
	/// </summary>
	public int invitation_count;

	/// <summary>
	/// 招待された状態か
	/// </summary>
	public int was_invited;

	/// <summary>
	/// ユーザーボックス数
	/// </summary>
	public int user_box_cnt;

	/// <summary>
	/// 新規チュートリアル
	/// </summary>
	public int tutorial;

	/// <summary>
	/// ミッション
	/// </summary>
	public Tutorial2State tutorial2=new Tutorial2State();

	/// <summary>
	/// あいさつ済みのユーザーIDリスト
	/// カンマ区切り
	/// </summary>
	public string greeted_list;

	/// <summary>
	/// フレンドになっているユーザーIDリスト
	/// （ニックネーム取得用仮対応で使用中）
	/// カンマ区切り
	/// </summary>
	public string friend_list;
	
	/// <summary>
	/// フレンド申請中のIDリスト。
	/// （ニックネーム取得用仮対応で使用中）
	/// </summary>
	public string inviting_list;
	
	/// <summary>
	/// フレンド申請された（返事してない）IDリスト
	/// （ニックネーム取得用仮対応で使用中）
	/// </summary>
	public string invited_list;
	
	/// <summary>
	/// ヘルプ
	/// </summary>
	public int help;

    /// <summary>
    /// ニックネーム
    /// </summary>
    public string nickname = string.Empty;

	/// <summary>
	///カップ戦通知ID
	/// </summary>
	public int notified_cup_schedule_id;

	/// <summary>
	/// 試合プレイした時間（試合をプレイするごとに記録して、複数機体でちゃんとプレイできてるかどうかの検証に利用
	/// </summary>
	public string played_at;

	/// <summary>
	/// デバイストークン
	/// </summary>
	public string device_token;

	/// <summary>
	/// 利用規約同意済
	/// </summary>
	public int use_agreement;

	/// <summary>
	/// ニックネーム情報ID
	/// </summary>
	public int? user_nickname_id;

	/// <summary>
	/// クラブレベルデータ
	/// </summary>
	[JsonNonSerialized]
	public ClubLevelData clubLevelData;

	/// <summary>
	/// フィールドユニフォームアイテムセット
	/// </summary>
	public UniformItemSet field_uniform_items = new UniformItemSet();

	/// <summary>
	/// キーパーユニフォームアイテムセット
	/// </summary>
	public UniformItemSet keeper_uniform_items = new UniformItemSet();

	/// <summary>
	/// フィールドユニフォーム
	/// </summary>
	[JsonNonSerialized]
	public UniformAvatarInfomation field_uniform = new UniformAvatarInfomation (PlayerAvatarType.FieldPlayer);
	
	/// <summary>
	/// キーパーユニフォーム
	/// </summary>
	[JsonNonSerialized]
	public UniformAvatarInfomation keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

	/// <summary>
	/// Json読み込み後の処理
	/// </summary>
	public void AfterSetup()
	{
		// clubLevelData is looked up by level at this moment, so a later change to level leaves it
		// unchanged until AfterSetup runs again.
		this.clubLevelData = ClubLevelDataManager.Get(this.level);
		UpdateWorkUniform ();
	}
	
	/// <summary>
	/// ユニフォームワーク更新
	/// </summary>
	public void UpdateWorkUniform()
	{
		//ユニフォームデータ更新
		field_uniform_items.SetupUniform (ref field_uniform);
		// Each uniform is passed by ref, so SetupUniform may replace the object instead of
		// updating it, and references taken before this call can then point at the old uniform.
		keeper_uniform_items.SetupUniform (ref keeper_uniform);
	}
	
	/// <summary>
	/// 出力
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		// The new instance starts with its own Tutorial2State, which CopyFrom fills in place.
		UserData clodeData = new UserData();
		clodeData.CopyFrom(this);
		return clodeData;
	}

	/// <summary>
	/// データコピー
	/// </summary>
	public void CopyFrom(UserData src)
	{
		id                               = src.id;
		invitation_id                    = src.invitation_id;
		facebook_id                      = src.facebook_id;
		twitter_id                       = src.twitter_id;
		club_name                        = src.club_name;
		level                            = src.level;
		supporter_cnt                    = src.supporter_cnt;
		level_supporter_cnt              = src.level_supporter_cnt;
		max_footballer_cnt               = src.max_footballer_cnt;
		emblem_id                        = src.emblem_id;
		hometown_id                      = src.hometown_id;
		league_id                        = src.league_id;
		club_phrases_id1                 = src.club_phrases_id1;
		club_phrases_id2                 = src.club_phrases_id2;
		club_phrases_id3                 = src.club_phrases_id3;
		game_point                       = src.game_point;
		money                            = src.money;
		invitation_point                 = src.invitation_point;
		greeting_point                   = src.greeting_point;
		tactical_training_id             = src.tactical_training_id;
		// Both sides go through the property, so the copy receives the plain value re-masked with
		// a new random mask rather than src's stored masked field.
		training_Point                   = src.training_Point;
		max_training_point               = src.max_training_point;
		seconds_to_recover_training_point= src.seconds_to_recover_training_point;
		match_point                      = src.match_point;
		max_match_point                  = src.max_match_point;
		seconds_to_recover_match_point   = src.seconds_to_recover_match_point;
		legend_point                     = src.legend_point;
		max_legend_point                 = src.max_legend_point;
		seconds_to_recover_legend_point  = src.seconds_to_recover_legend_point;
		// Item sets, and the uniforms further down, are replaced with Clone results instead of
		// shared references. clubLevelData, by contrast, is assigned directly and shared with src.
		field_uniform_items				 = (UniformItemSet)src.field_uniform_items.Clone();
		keeper_uniform_items			 = (UniformItemSet)src.keeper_uniform_items.Clone();
		friend_count                     = src.friend_count       ;       
		friend_inviting_count            = src.friend_inviting_count;       
		friend_invited_count             = src.friend_invited_count;                
		invitation_count                 = src.invitation_count ;       
		was_invited                      = src.was_invited      ;       
		user_box_cnt                     = src.user_box_cnt     ;       
		tutorial                         = src.tutorial         ;
		// This merges into the existing mission object instead of replacing it. Missions achieved
		// in src but not here are added to clear_status, and CopyFrom does not overwrite
		// clear_status, so clears already pending on this instance are kept.
		tutorial2.CopyFrom(src.tutorial2);
		help                             = src.help             ;       
		greeted_list                     = src.greeted_list     ;       
		friend_list                      = src.friend_list      ;       
		inviting_list                    = src.inviting_list    ;       
		invited_list                     = src.invited_list     ;       
		notified_cup_schedule_id         = src.notified_cup_schedule_id;                          
		played_at                        = src.played_at        ;       
		device_token                     = src.device_token;
		nickname                         = src.nickname;
		use_agreement                    = src.use_agreement;
		user_nickname_id                 = src.user_nickname_id;
		clubLevelData                    = src.clubLevelData;
		field_uniform                    = (UniformAvatarInfomation)src.field_uniform.Clone();
		keeper_uniform                   = (UniformAvatarInfomation)src.keeper_uniform.Clone();
	}

	/// <summary>
	/// クラブ挨拶文を作成
	/// </summary>
	public string CreateClubPhrase()
	{
		System.Text.StringBuilder tmp = new System.Text.StringBuilder();
		// The three phrases are joined in slot order with no separator. Each lookup result is
		// dereferenced directly, so every ID needs an entry that ClubPhraseDataManager.Get
		// returns.
		tmp.Append(	ClubPhraseDataManager.Get(club_phrases_id1).phrase );
		tmp.Append( ClubPhraseDataManager.Get(club_phrases_id2).phrase );
		tmp.Append( ClubPhraseDataManager.Get(club_phrases_id3).phrase );
		return tmp.ToString();
	}
	
	//ヘルプを見たかどうか
	public bool IsHelp( HelpFlag flag)
	{
		// Each HelpFlag value is a bit index into help; for example, flag value 3 tests mask 1 <<
		// 3 = 8.
		int cflg = (1 << (int)flag);
		return( (help & cflg)!=0 );
		
	}
	
	//ヘルプを見た
	public void SetHelp(HelpFlag flag, bool on)
	{
		int cflg = (1 << (int)flag);
		// When on is true the bit is set, otherwise it is cleared; the other flags are left
		// unchanged.
		if(on){
			help |= cflg;
		}else{
			help &= ~cflg;
		}
	}

	/// <summary>
	/// 利用ユニフォームアイテムチェック
	/// </summary>
	public bool CheckUniformUseItem(int item)
	{
		// Returns true if either the field set or the keeper set uses the item, checking the field
		// set first.
		if(field_uniform_items.CheckUse(item))
		{
			return true;
		}
		if(keeper_uniform_items.CheckUse(item))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ユニフォームアイテムセット
	/// </summary>
	public void SetUniformItem(int item)
	{
		// This works on copies: the item data edits the two-element array by ref, and
		// SetUniformItemSets copies the results back and rebuilds both uniforms.
		UniformItemSet[] data = GetUniformItemSets();
		ItemData itemData = ItemDataManager.Get(item);
		itemData.SetUniformItem(ref data);
		SetUniformItemSets(data);

	}

	/// <summary>
	/// ユニフォームセット取得
	/// </summary>
	public UniformItemSet GetUniformItemSet(PlayerAvatarType type)
	{
		// Returns a new set filled by CopyFrom, not the stored object, so changes reach the user
		// only when passed back to SetUniformItemSet.
		UniformItemSet set = new UniformItemSet ();
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			set.CopyFrom(field_uniform_items);
			break;
		case PlayerAvatarType.GoalKeeper:
			set.CopyFrom(keeper_uniform_items);
			break;
		default:
			// Any type other than FieldPlayer or GoalKeeper, including Kind, throws.
			throw new Exception( "wrong type="+ type );
		}
		return set;
	}

	/// <summary>
	/// ユニフォームセット設定
	/// </summary>
	public void SetUniformItemSet(PlayerAvatarType type, UniformItemSet itemset)
	{
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			// Copies into the stored set so the object stays the same, then rebuilds the uniform
			// working data from it.
			field_uniform_items.CopyFrom(itemset);
			break;
		case PlayerAvatarType.GoalKeeper:
			keeper_uniform_items.CopyFrom(itemset);
			break;
		default:
			throw new Exception( "wrong type="+ type );
		}
		UpdateWorkUniform ();
	}

	/// <summary>
	/// ユニフォームセット取得
	/// </summary>
	public UniformItemSet[] GetUniformItemSets()
	{
		UniformItemSet[] set = new UniformItemSet[2];
		// Relies on FieldPlayer and GoalKeeper being the values 0 and 1 just below Kind, which
		// matches the fixed array size of 2.
		for (PlayerAvatarType type = PlayerAvatarType.FieldPlayer; type < PlayerAvatarType.Kind; ++type) {
			set[(int)type] = GetUniformItemSet(type);
		}
		return set;
	}
	
	/// <summary>
	/// ユニフォームセット設定
	/// </summary>
	public void SetUniformItemSets(UniformItemSet[] itemsets)
	{
		for (PlayerAvatarType type = PlayerAvatarType.FieldPlayer; type < PlayerAvatarType.Kind; ++type) {
			 // Each call to SetUniformItemSet rebuilds both uniforms, so they are rebuilt once per
			 // type. itemsets needs at least two entries.
			 SetUniformItemSet(type, itemsets[(int)type]);
		}
	}

	/// <summary>
	/// ユニフォーム取得
	/// </summary>
	public UniformAvatarInfomation GetUniform(PlayerAvatarType type)
	{
		// Returns a new uniform filled by CopyFrom, not the stored one; other types throw just as
		// in GetUniformItemSet.
		UniformAvatarInfomation uni = new UniformAvatarInfomation ();
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			uni.CopyFrom(field_uniform);
			break;
		case PlayerAvatarType.GoalKeeper:
			uni.CopyFrom(keeper_uniform);
			break;
		default:
			throw new Exception( "wrong type="+ type );
		}
		return uni;
	}

	/// <summary>
	/// ユニフォーム取得
	/// </summary>
	public UniformAvatarInfomation[] GetUniforms()
	{
		UniformAvatarInfomation[] uni = new UniformAvatarInfomation[2];
		for (PlayerAvatarType type = PlayerAvatarType.FieldPlayer; type < PlayerAvatarType.Kind; ++type) {
			uni[(int)type] = GetUniform(type);
		}
		return uni;
	}

	/// <summary>
	/// テストデータ作成
	/// </summary>
	public UserData SetTest()
	{
		// Fills fixed sample values and then runs AfterSetup, so clubLevelData and the uniforms
		// are derived from them. The training point goes through the masking setter.
		this.club_name = "TEST";
		this.level = 1;
		this.emblem_id = 1;
		this.hometown_id = 1;
		this.league_id = 1;
		this.club_phrases_id1 = 1;
		this.club_phrases_id2 = 16;
		this.club_phrases_id3 = 31;
		this.tactical_training_id = 2;
		this.training_Point = 100;
		this.max_training_point = 100;
		this.seconds_to_recover_training_point = 0;
		AfterSetup ();
		return this;
	}


	public bool IsGreeting( int _user_id )
	{
		if ( false == string.IsNullOrEmpty (greeted_list) ) {
			// Splits greeted_list on commas and compares each piece as an int. A piece that
			// int.Parse rejects, such as the empty one in "1,,2", is logged as a warning and
			// skipped, and the search continues.
			string[] strlist = greeted_list.Split(new char[]{ ',' });
			if( null != strlist ){
				foreach( string str in strlist ){
					try{
						int user_id = int.Parse( str );	
						if( _user_id == user_id )
							return true;
					}catch( Exception e ){
						DebugTool.LogWarning(e.ToString());
					}
				}
			}
		}	
		return false;
	}
	public void SetGreeting( int _user_id )
	{
	}
	
	
	public bool IsFriend( int _user_id )
	{
		// An ID counts as a friend if it appears in friend_list, inviting_list or invited_list,
		// checked in that order, so a pending request in either direction also returns true.
		// Parsing works as in IsGreeting.
		if ( false == string.IsNullOrEmpty (friend_list) ) {
			string[] strlist = friend_list.Split (new char[]{ ',' });
			if (null != strlist) {
				foreach (string str in strlist) {
					try {
						int user_id = int.Parse (str);	
						if (_user_id == user_id)
							return true;
					} catch (Exception e) {
						DebugTool.LogWarning(e.ToString());
					}
				}
			}
		}
		if ( false == string.IsNullOrEmpty (inviting_list) ) {
			string[] strlist = inviting_list.Split (new char[]{ ',' });
			if (null != strlist) {
				foreach (string str in strlist) {
					try {
						int user_id = int.Parse (str);	
						if (_user_id == user_id)
							return true;
					} catch (Exception e) {
						DebugTool.LogWarning(e.ToString());
					}
				}
			}
		}
		
		if ( false == string.IsNullOrEmpty (invited_list) ) {
			string[] strlist = invited_list.Split (new char[]{ ',' });
			if (null != strlist) {
				foreach (string str in strlist) {
					try {
						int user_id = int.Parse (str);	
						if (_user_id == user_id)
							return true;
					} catch (Exception e) {
						DebugTool.LogWarning(e.ToString());
					}
				}
			}
		}
		return false;
	}
	//デバイストークンの更新（空は許容できない
	public void UpdateDeviceToken()
	{
		string token = Utility.GetDeviceToken();
		// A null or empty token leaves the stored device_token unchanged.
		if(!string.IsNullOrEmpty(token))
		{
			device_token =  token;
		}
	}
	/// <summary>
	/// チュートリアル完了しているか
	/// </summary>
	public bool IsCompletedTutorial()
	{
		// A negative value means the sign bit is set, which SetShortTutorialCompletion does by
		// storing -1. This state overrides both packed tutorial states.
		return ( tutorial < 0 );		// 0x80000000 が立っているか
	}

	/// <summary>
	/// 現在のチュートリアルステートを取得
	/// 旧チュートリアルが完了している場合はTutorialState.COMPLETED
	/// </summary>
	public TutorialState GetTutorial()
	{
		if( IsCompletedTutorial() ) {
			// When completed, the whole int, -1 after SetShortTutorialCompletion, is cast to the
			// enum as it is.
			return (TutorialState)tutorial;
		}
		// Otherwise the old tutorial state is the low 16 bits; for example, tutorial 0x00030005
		// gives 5.
		return (TutorialState)(tutorial & 0xFFFF);
	}

	/// <summary>
	/// 現在のチュートリアルステートを更新
	/// </summary>
	public void SetTutorial( TutorialState state )
	{
		// Keeps bits 16 to 30 and replaces the low 16 bits with state; clearing bit 31 ends a
		// completed record. For example, -1 becomes 0x7FFF0000 and then 0x7FFF0002 for state 2,
		// which is positive and no longer complete.
		tutorial = ( tutorial & 0x7FFF0000 ) | (int)state;	// チュートリアル完了していたら壊すつもりで上書き
	}

	/// <summary>
	/// 現在の新規チュートリアルをステートを取得
	/// 新規チュートリアルが完了している場合はShortTutorialState.COMPLETED
	/// </summary>
	public ShortTutorialState GetShortTutorial()
	{
		if( IsCompletedTutorial() ) {
			return (ShortTutorialState)tutorial;
		}
		// The new tutorial state occupies bits 16 to 29; for example, 0x00030005 gives 3. The
		// 0x3FFF mask excludes bits 30 and 31.
		return (ShortTutorialState)(( tutorial >> 16 ) & 0x3FFF);
	}
	
	/// <summary>
	/// 現在の新規チュートリアルステートを更新
	/// </summary>
	public void SetShortTutorial( ShortTutorialState state )
	{
		// Keeps the low 16 bits and bit 30, clears bits 16 to 29 and bit 31, then shifts state
		// into bit 16 and up. For example, 0x00000005 with state 3 becomes 0x00030005.
		tutorial = ( tutorial & 0x4000FFFF ) | ((int)state << 16 );	// チュートリアル完了していたら壊すつもりで上書き
	}

	/// <summary>
	/// チュートリアル完了を記録
	/// </summary>
	public void SetShortTutorialCompletion()
	{
		// -1 sets every bit, so IsCompletedTutorial returns true and both getters return -1 cast
		// to their enum.
		tutorial = -1;
	}
}
