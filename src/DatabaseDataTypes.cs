/*
 * Holds the client-side data records for a football game: text-log parameters that are written out
 * as JSON, login and login-bonus data, night-cup schedule and result records, opponent teams,
 * owned footballers, avatar and uniform appearance, and team lineups. Several types implement
 * IDataAfterSetup and expose AfterSetup, which rebuilds the fields marked JsonNonSerialized from
 * the serialized ones. For example, OwnedFootballerData looks up its master, level and dynamic
 * data, and TeamData turns its nullable id slots into plain id arrays. OpponentData.AfterSetup
 * runs SetupOtherTeam on every footballer before it rebuilds its id dictionary. When a footballer
 * or team belongs to the current user, it reads the shared GameStateManager collections instead of
 * the data passed in. TeamData.WorkToParam writes the edited arrays back into the slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named value of a text log entry. param_type decides which of the three data fields
/// TextLoginfo.TextLogToJson writes, and the other two are not output.
/// </summary>
public class LogInfoParam {
    // パラメータタイプ
    public const int TYPE_STRING = 0;       // 文字列
    public const int TYPE_INT    = 1;       // 数値
    public const int TYPE_ARREY  = 2;       // 配列

    //---------------------------------
    // メンバ
    //---------------------------------
    public string param_name;               // 名前
    public int    param_type;               // タイプ
    public string param_string_data;        // 文字列用
    public int    param_int_data;           // 数値用
    /// <summary>
    /// Created empty in the constructor; only the five-argument SetInfoParam adds to it.
    /// </summary>
    public List<int> param_intlist;         // リスト用

    //--------------------------------------------
    // コンストラクタ
    //--------------------------------------------
    public LogInfoParam()
    {
        // With these defaults a param that was never set serializes as "":"" in TextLogToJson,
        // because the type is string and both strings are empty.
        param_name        = string.Empty;
        param_type        = TYPE_STRING;
        param_string_data = string.Empty;
        param_int_data    = 0;
        param_intlist = new List<int>();
    }

    //--------------------------------------------
    // パラメータ設定
    //--------------------------------------------
    public void SetInfoParam(string _name, int _type, string _sData, int _iData)
    {
        // This overload leaves param_intlist untouched, so values added by an earlier call to the
        // list overload remain.
        param_name = _name;
        param_type = _type;
        param_string_data = _sData;
        param_int_data = _iData;
    }

    //--------------------------------------------
    // パラメータ設定
    //--------------------------------------------
    public void SetInfoParam(string _name, int _type, string _sData, int _iData, List<int> _lData)
    {
        param_name = _name;
        param_type = _type;
        param_string_data = _sData;
        param_int_data = _iData;
        // Values are appended, not replaced: a call with {1,2} followed by one with {3} leaves
        // {1,2,3}. A null list makes the foreach throw.
        foreach( int val in _lData) {
            param_intlist.Add(val);
        }
    }
}
// テキストログ情報クラス
public class TextLoginfo
{
    // Member ------------------------
    public List<LogInfoParam> pParam = new List<LogInfoParam>();

    // Constructor -------------------
    public TextLoginfo()
    {
    }

    // パラメータ追加
    public void ParamAdd(LogInfoParam _log_info_param)
    {
        // The order of ParamAdd calls is the order of keys in the JSON. Names are not checked, so
        // two params with the same name are both written.
        pParam.Add(_log_info_param);
    }

    // テキストをjson形式に変換する
    public string TextLogToJson()
    {
        // Builds the JSON by string concatenation, key by key. For example, ("id", TYPE_INT, 5)
        // followed by ("tags", TYPE_ARREY, {1,2}) gives {"id":5,"tags":[1,2]}. An empty pParam
        // gives {}.
        string restext = "";
        restext += "{";
        DebugTool.Log("pParam.Count = " + pParam.Count);
        for (int i = 0; i < pParam.Count; i++)
        {
            // ""で括る
            restext += "\"";
            // 名前追加
            restext += pParam[i].param_name;
            // ""で括る
            restext += "\"";
            restext += ":";
            // タイプに応じて書き込む
            switch (pParam[i].param_type)
            {
            case LogInfoParam.TYPE_STRING:              // 文字列
                // ""で括る
                restext += "\"";
                restext += pParam[i].param_string_data;
                // ""で括る
                restext += "\"";
                break;
            case LogInfoParam.TYPE_INT:              // 数値
                // Integers are written without quotes, in the current culture's default number
                // format.
                restext += pParam[i].param_int_data;
                break;
            case LogInfoParam.TYPE_ARREY:              // 配列
                restext += "[";
                // Elements are joined with commas only between them, so an empty list writes []
                // and {4} writes [4].
                for (int j = 0; j < pParam[i].param_intlist.Count; j++)
                {
                    restext += pParam[i].param_intlist[j];
                    if ((j + 1) < pParam[i].param_intlist.Count)
                    {
                        restext += ",";
                    }
                }
                restext += "]";
                break;

        }
            // A comma goes after every entry except the last, so no trailing comma is produced.
            if ((i + 1) < pParam.Count)
            {
                restext += ",";
            }
    }
restext += "}";
return restext;
    }
}
/// <summary>
/// Bonus payload. The three lists start empty, and isBonus and friendPoint keep their defaults of
/// false and 0 until they are set.
/// </summary>
public class LoginBonus
{
    public bool isBonus;
    public int friendPoint;
    public List<int> item_id;
    public List<int> item_amount;
    public List<int> footballer_id;

    public LoginBonus()
    {
        item_id = new List<int>();
        item_amount = new List<int>();
        footballer_id = new List<int>();
    }
}

// -------------------------------------------
// セッションデータ
// -------------------------------------------
[JsonSerializable]
public class LoginData
{
    public readonly string session_id;
    public readonly int user_id;
    public LoginData()
    {
    }

    /// <summary>
    /// Formats the object through Utility.ToDefaultString, like the other records here.
    /// </summary>
    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }
}

/// <summary>
/// 夜会情報
/// </summary>
public class NightCupInfo
{
    /// <summary>
    /// 今開催中の夜会スケジュールID
    /// </summary>
    public int current_night_cup_schedule_id;
    /// <summary>
    /// 前回開催された夜会スケジュールID
    /// </summary>
    public int previous_night_cup_schedule_id;
    /// <summary>
    /// 次回開催される夜会スケジュールID
    /// </summary>
    public int next_night_cup_schedule_id;
    /// <summary>
    /// 今開催中の夜会成績
    /// </summary>
    public NightCupResultInfo current_night_cup_result;
    /// <summary>
    /// 前回開催された夜会成績
    /// </summary>
    public NightCupResultInfo previous_night_cup_result;
    /// <summary>
    /// 地元で何番か
    /// </summary>
    public int league_ranking_in_hometown;
    /// <summary>
    /// 全国で何番か
    /// </summary>
    public int league_ranking;

    /// <summary>
    /// The numeric values are explicit and not consecutive, so code that casts stored integers to
    /// this enum must use exactly these numbers.
    /// </summary>
    public enum NIGHT_CUP_RAGIST_STATE {
        NOT_RAGIST = 0,
        NOT_SIGNUP = 1,
        SIGNUP     = 2,
        SIGNUP_NON_ENTRY = 5,                       //夜会を申し込んだがリーグにエントリーしていない
        SIGNUP_ENTRY     = 7,                       //夜会を申し込んでリーグにエントリーしている
    }

    /// <summary>
    /// Both result objects are created here so that Clear can call into them without null checks.
    /// Their own constructors already reset them.
    /// </summary>
    public NightCupInfo()
    {
        current_night_cup_result = new NightCupResultInfo();
        previous_night_cup_result = new NightCupResultInfo();
    }

    /// <summary>
    /// Resets the ids and rankings to 0 and clears the two result objects in place, so any code
    /// holding those result references sees the reset values.
    /// </summary>
    public void Clear()
    {
        current_night_cup_schedule_id = 0;
        previous_night_cup_schedule_id = 0;
        next_night_cup_schedule_id = 0;
        current_night_cup_result.Clear();
        previous_night_cup_result.Clear();
        league_ranking_in_hometown = 0;
        league_ranking = 0;
    }
}

/// <summary>
/// 夜会情報
/// </summary>
public class NightCupResultInfo
{
    /// <summary>
    /// 夜会開催回数
    /// </summary>
    public int cup_number;
    /// <summary>
    /// ユーザID
    /// </summary>
    public int user_id;
    /// <summary>
    /// リージョンID
    /// </summary>
    public int region_id;
    /// <summary>
    /// ブロックID
    /// </summary>
    public int block_id;
    /// <summary>
    /// エリアID
    /// </summary>
    public int area_id;
    /// <summary>
    /// 地元ID
    /// </summary>
    public int hometown_id;
    /// <summary>
    /// 開催リーグ
    /// </summary>
    public int level;
    /// <summary>
    /// 予選ラウンドグループ番号（初回）
    /// </summary>
    public int group_number;
    /// <summary>
    /// 獲得勝ち点
    /// </summary>
    public int win_point;
    /// <summary>
    /// 順位
    /// </summary>
    public int ranking;
    /// <summary>
    /// 勝ち抜けフラグ
    /// </summary>
    public enum PASSED {
        /// <summary>
        /// There is no member for 0. Convert casts the server integer directly, so a missing passed
        /// value becomes (PASSED)0, which matches no named member.
        /// </summary>
        LOSE            = 1, // 落選フラグON
        WIN             = 2, // 当選フラグON
        WIN_BY_DEFAULT  = 3, // 不戦勝フラグON
    }
    /// <summary>
    /// Starts as LOSE (through Clear) rather than the enum default of 0.
    /// </summary>
    public PASSED passed;
    /// <summary>
    /// 勝試合数
    /// </summary>
    public int win_cnt;
    /// <summary>
    /// 敗試合数
    /// </summary>
    public int lose_cnt;
    /// <summary>
    /// 引分試合数
    /// </summary>
    public int draw_cnt;
    /// <summary>
    /// 夜会成績表示済みフラグ
    /// </summary>
    public bool result_viewed;
    /// <summary>
    /// 得失点差
    /// </summary>
    public int score_diff;

    /// <summary>
    /// Calls Clear so that a new instance starts from the same values Clear produces, including
    /// passed = LOSE.
    /// </summary>
    public NightCupResultInfo()
    {
        Clear();
    }

    public void Clear()
    {
        cup_number     = 0;
        user_id        = 0;
        region_id      = 0;
        area_id        = 0;
        hometown_id    = 0;
        level          = 0;
        group_number   = 0;
        win_point      = 0;
        ranking        = 0;
        passed         = PASSED.LOSE;
        win_cnt        = 0;
        lose_cnt       = 0;
        draw_cnt       = 0;
        result_viewed  = false;
    }

    /// <summary>
    /// Fills the record from a server response. A null response clears the record and returns
    /// false. Otherwise each nullable field is copied, with null mapped to 0 or false, and true is
    /// returned. cup_number comes from night_cup_schedule_id and score_diff from goal_diff.
    /// </summary>
    public bool Convert(Network.ResNightCupResultInfo _info)
    {
        if (_info == null)
        {
            Clear();
            return false;
        }
        cup_number    = ConvertInt(_info.night_cup_schedule_id);
        user_id       = ConvertInt(_info.user_id);
        level         = ConvertInt(_info.level);
        group_number  = ConvertInt(_info.group_no);
        win_point     = ConvertInt(_info.point);
        ranking       = ConvertInt(_info.ranking);
        // A direct cast, so any integer the server sends is accepted, even one outside the named
        // members.
        passed        = (PASSED)ConvertInt(_info.passed);
        win_cnt       = ConvertInt(_info.win);
        lose_cnt      = ConvertInt(_info.lose);
        draw_cnt      = ConvertInt(_info.draw);
        result_viewed = ConvertBool(_info.result_viewed);
        score_diff    = ConvertInt(_info.goal_diff);
        return true;
    }

    /// <summary>
    /// Returns the stored group only for the cup it belongs to. With cup_number 12 and group_number
    /// 3, GetGroupNumber(12, n) returns 3 and GetGroupNumber(13, n) returns 0.
    /// </summary>
    public int GetGroupNumber(int _cup_number, int _phase_number)
    {
        if (cup_number != _cup_number)
        {
            return 0;
        }
        return group_number;
    }

    /// <summary>
    /// Maps a missing value to 0, so an absent field cannot be told apart from a real zero after
    /// conversion.
    /// </summary>
    private int ConvertInt(int? _data)
    {
        if (_data.HasValue)
            return _data.Value;
        else
            return 0;
    }

    /// <summary>
    /// Maps a missing flag to false.
    /// </summary>
    private bool ConvertBool(bool? _data)
    {
        if (_data.HasValue)
            return _data.Value;
        else
            return false;
    }
}

/// <summary>
/// Groups one ranking row. The constructor stores the passed user and result references as they
/// are, without copying them.
/// </summary>
public class NightCupRankingInfo
{
    public UserData         user;
    public NightCupResultInfo    info;
    public int              phase_ranking;
    public int              league_ranking;
    public int              friend_status;

    public NightCupRankingInfo(UserData _user, NightCupResultInfo _info
        , int _phase_rank, int _league_rank, int _status)
    {
        user           = _user;
        info           = _info;
        phase_ranking  = _phase_rank;
        league_ranking = _league_rank;
        friend_status  = _status;
    }
}
[JsonSerializable]
public class OpponentData : IDataAfterSetup
{
    /// <summary>
    /// These four fields are the serialized payload. userFootballers is a working index of
    /// user_footballers keyed by id.
    /// </summary>
    public readonly UserData user;
    public readonly TeamData user_team;
    public readonly OwnedFootballerData[] user_footballers;
    public readonly BarcodeFootballerData[] barcode_footballers;
    [JsonNonSerialized]
    public Dictionary<long, OwnedFootballerData> userFootballers = new Dictionary<long, OwnedFootballerData>();
    public OpponentData()
    {
    }

    /// <summary>
    /// Builds an opponent from a dictionary. The dictionary itself becomes userFootballers, and its
    /// values are copied into user_footballers in the dictionary's enumeration order.
    /// </summary>
    public OpponentData(
        UserData _user, TeamData _user_team
        , Dictionary<long, OwnedFootballerData> _user_footballers
        , BarcodeFootballerData[] _barcode_footballers)
    {
        user = _user;
        user_team = _user_team;
        userFootballers = _user_footballers;
        barcode_footballers = _barcode_footballers;
        int i = 0;
        Dictionary<long, OwnedFootballerData> data = _user_footballers;
        DebugTool.Log("OwnedFootballerData cnt = " + data.Count);
        // The array is sized to the dictionary's count, so every value fills exactly one slot.
        user_footballers = new OwnedFootballerData[data.Count];
        foreach (OwnedFootballerData ownedFootballerData in data.Values) {
            user_footballers[i++] = ownedFootballerData;
        }
    }

    /// <summary>
    /// Links the footballers first: SetupOtherTeam searches barcode_footballers for each
    /// barcode-type footballer that belongs to another user, and throws if the card is missing.
    /// Then the id dictionary is rebuilt from the array. Dictionary.Add throws if two footballers
    /// share an id.
    /// </summary>
    public void AfterSetup()
    {
        foreach (var data in user_footballers) {
            data.SetupOtherTeam(barcode_footballers);
        }
        Dictionary<long, OwnedFootballerData> _user_footballers = new Dictionary<long, OwnedFootballerData>();
        foreach (var data in user_footballers) {
            _user_footballers.Add(data.id , data);
        }
        // Assigns a new dictionary instead of changing the old one, so any code holding the
        // previous dictionary is unaffected.
        userFootballers = _user_footballers;
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }
}
[JsonSerializable]
public class OwnedFootballerData : IDataAfterSetup
{
    /// <summary>
    /// The owned-footballer id. It is the key in OpponentData.userFootballers and the value stored
    /// in TeamData's slots and arrays.
    /// </summary>
    public readonly long id;
    public readonly int user_id;
    public readonly OwnedFootballerType footballer_type;
    public readonly int footballer_id;
    public int level;
    public long experience;
    public int level_experience;
    public int bonus_point;
    public int kick;
    public int heading;
    public int speed;
    public int toughness;
    public int finish;
    public int assist;
    public int control;
    public int defense;
    public int strategy;
    public int stamina;
    public int jump;
    public int saving;
    public int trade;
    public int is_cup_helper;
    public int is_legend_helper;
    public int can_gift;

    // スキル関連
    public int skill_id1;
    public int skill_id2;
    public int skill_id3;
    /// <summary>
    /// 追加したスロット数
    /// </summary>
    public int skill_slot_number;

    /// <summary>
    /// This field and the ones below are derived by SetupCommon and are not serialized.
    /// </summary>
    [JsonNonSerialized]
    public PcFootballerData pcData;
    [JsonNonSerialized]
    public BarcodeFootballerData barcodeData;
    [JsonNonSerialized]
    public CommonFootballerData commonData;
    [JsonNonSerialized]
    public DynamicFootballerData dynamicData;
    [JsonNonSerialized]
    public FootballerLevelData levelData;
    [JsonNonSerialized]
    public int levelMax;

    public OwnedFootballerData()
    {
    }

    // コンストラクタ
    public OwnedFootballerData(
        long _id, int _user_id
        , OwnedFootballerType _type, int _footballer_id)
    {
        id = _id;
        user_id = _user_id;
        footballer_type = _type;
        footballer_id = _footballer_id;
    }

    /// <summary>
    /// Treats the footballer as belonging to the user's own team.
    /// </summary>
    public void AfterSetup()
    {
        SetupMyTeam();
    }

    /// <summary>
    /// 自チーム用
    /// </summary>
    public void SetupMyTeam()
    {
        // Passing true skips the array search for barcode cards of other users, so such a card
        // gets no barcodeData on this path.
        SetupCommon(true, null);
    }

    /// <summary>
    /// 対戦相手用
    /// </summary>
    /// <param name="barcodeFootballers"></param>
    public void SetupOtherTeam(BarcodeFootballerData[] barcodeFootballers)
    {
        // The array must contain the card of every barcode-type footballer that belongs to another
        // user, or SetupCommon throws.
        SetupCommon(false, barcodeFootballers);
    }

    /// <summary>
    /// ヘルパー用
    /// </summary>
    /// <param name="barcodeFootballer"></param>
    public void SetupHelper(BarcodeFootballerData barcodeFootballer)
    {
        // Wraps the single card in a one-element array. If its id differs from footballer_id,
        // SetupCommon throws.
        SetupCommon(false, new BarcodeFootballerData[] { barcodeFootballer });
    }

    /// <summary>
    /// Derives the non-serialized fields from footballer_type. Pc reads PcFootballerDataManager. A
    /// barcode card of the current user comes from GameStateManager and only logs a warning when
    /// missing. A barcode card of another user is searched in the given array, and a miss throws.
    /// Any other type throws.
    /// </summary>
    private void SetupCommon(bool isIgnoreSearch, BarcodeFootballerData[] barcodeFootballers)
    {
        // Every derived field is reset first, so nothing from an earlier setup survives a failed
        // lookup.
        pcData = null;
        barcodeData = null;
        commonData = null;
        dynamicData = null;
        levelData = null;
        levelMax = 0;
        switch (footballer_type) {
        case OwnedFootballerType.Pc:
            DebugTool.Log("OwnedFootballerType.Pc: " + footballer_id);
            pcData = PcFootballerDataManager.Get(footballer_id);
            commonData = pcData;
            break;
        case OwnedFootballerType.Barcode:
            DebugTool.Log("OwnedFootballerType.Barcode: " + footballer_id);
            // The owner is compared with the logged-in user, so the same card data is read from
            // shared state for the user and from the payload for others.
            if (user_id == GameStateManager.UserId) {
                // ユーザー自身のバーコードカードならGameStateManagerから取る
                Dictionary<int, BarcodeFootballerData> data = GameStateManager.BarcodeFootballerData.Value;
                if (data != null && data.ContainsKey(footballer_id)) {
                    DebugTool.Log("OwnedFootballerData#SetupCommon find barcode-footballer idnt=" + footballer_id);
                    barcodeData = data[footballer_id];
                } else {
                    DebugTool.LogWarning("OwnedFootballerData#SetupCommon nothing barcode-footballer idnt=" + footballer_id);
                    barcodeData = null;
                }
            } else {
                // When isIgnoreSearch is true, nothing is looked up here, so commonData ends up
                // null and the level fields keep their reset values.
                if (isIgnoreSearch == false) {
                    barcodeData = Array.Find(
                        barcodeFootballers, delegate(BarcodeFootballerData data) {
                            return data.id == footballer_id;
                        });
                    if (barcodeData == null)
                        throw new Exception("OwnedFootballerData#SetupCommon nothing barcode-footballer idnt=" + footballer_id + " user_id=" + user_id);
                }
            }
            commonData = barcodeData;
            break;
        default:
            throw new Exception("OwnedFootballerData#SetupCommon wrong footballer_type=" + footballer_type);
        }
        // Level data is only derived once master data exists. Without it, levelData and
        // dynamicData stay null and GetTotal returns 0.
        if (commonData != null) {
            levelData = FootballerLevelDataManager.Get(commonData.rarity_id, level);
            // LevelMax is indexed by rarity_id, so all footballers of one rarity share a maximum
            // level.
            levelMax = FootballerLevelDataManager.Instance.LevelMax[commonData.rarity_id];
            // DynamicFootballerData is built last, after levelData and levelMax are assigned.
            dynamicData = new DynamicFootballerData(this);
        }
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    /// <summary>
    /// Copies growth values and stats from src onto this instance and keeps its readonly identity
    /// fields. It then reruns AfterSetup so that levelData follows the new level.
    /// </summary>
    public void ParamCopyFrom(OwnedFootballerData src) {
        // レベル
        level = src.level;
        // 経験値
        experience = src.experience;
        // レベル内経験値
        level_experience = src.level_experience;
        // ボーナスポイント
        bonus_point = src.bonus_point;
        // キック力
        kick = src.kick;
        // ヘディング力
        heading = src.heading;
        // スピード
        speed = src.speed;
        // 強さ
        toughness = src.toughness;
        // フィニッシュ力
        finish = src.finish;
        // パス力
        assist = src.assist;
        // コントロール力
        control = src.control;
        // ディフェンス力
        defense = src.defense;
        // ストラテジー力
        strategy = src.strategy;
        // スタミナ
        stamina = src.stamina;
        // ジャンプ
        jump = src.jump;
        // セービング
        saving = src.saving;
        // 譲渡許可
        can_gift = src.can_gift;
        // Setup runs as for the own team, with isIgnoreSearch true.
        AfterSetup();
    }

    // 2014.08.21 マイチーム選手の能力値合計を返す
    public int GetTotal()
    {
        // Sums derived stats from dynamicData, not the raw fields. A goalkeeper adds five stats:
        // jump 10, saving 20, defense 5, toughness 5 and stamina 10 give 50. Other positions add
        // nine. Before a successful setup the result is 0.
        var retVal = 0;
        if (commonData != null && dynamicData != null) 
        {
            if (commonData.position_id == FootballerPositionType.GK)
            {
                retVal = dynamicData.jump + dynamicData.saving + dynamicData.defense + dynamicData.toughness + dynamicData.stamina;
            }
            else
            {
                retVal = dynamicData.kick + dynamicData.heading + dynamicData.finish + dynamicData.assist + dynamicData.control + dynamicData.defense + dynamicData.speed + dynamicData.toughness + dynamicData.stamina;
            }
        }
        return retVal;
    }

    // 各能力値の合計を返す
    public int GetParamTotal()
    {
        // Adds all twelve raw serialized stats, whatever the position and whether or not setup has
        // run. For example, twelve stats of 10 each give 120.
        return kick + 
                   heading +
                   speed +
                   toughness +
                   finish +
                   assist +
                   control +
                   defense +
                   strategy +
                   stamina +
                   jump +
                   saving;
    }


}
/// <summary>
/// A pair of owned-footballer id and experience amount, with a default constructor for JSON.
/// </summary>
[JsonSerializable]
public class OwnedFootballerExperienceData
{
    public long user_footballer_id;
    public int experience;

    public OwnedFootballerExperienceData()
    {
    }

    public OwnedFootballerExperienceData(long user_footballer_id, int experience)
    {
        this.user_footballer_id = user_footballer_id;
        this.experience = experience;
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

}
/// <summary>
/// face_all_id and nose_shape_id are not serialized. CopyFrom still copies them, so Clone keeps
/// them while a JSON round trip does not.
/// </summary>
[JsonSerializable]
public class PersonAvatarInfomation : ICloneable
{
    /// <summary>
    /// 肌色
    /// </summary>
    public int skin_id;
    /// <summary>
    /// 髪の形状
    /// </summary>
    public int hair_shape_id;
    /// <summary>
    /// 髪の毛の色
    /// </summary>
    public int hair_color_id;
    /// <summary>
    /// 髪の毛のテクスチャ
    /// </summary>
    public int hair_texture_id;
    /// <summary>
    /// 顔後半形状
    /// </summary>
    public int face_shape_id;
    /// <summary>
    /// 顔全体ID
    /// </summary>
    [JsonNonSerialized]
    public int face_all_id;
    /// <summary>
    /// 鼻の形状
    /// </summary>
    [JsonNonSerialized]
    public int nose_shape_id;
    /// <summary>
    /// しわ
    /// </summary>
    public int wrinkle_id;
    /// <summary>
    /// 象徴的特徴　目
    /// </summary>
    public int eye_id;
    /// <summary>
    /// 象徴的特徴　眉
    /// </summary>
    public int eyebrow_id;
    /// <summary>
    /// 象徴的特徴　口
    /// </summary>
    public int mouth_id;
    /// <summary>
    /// 髭
    /// </summary>
    public int beard_id;

    public PersonAvatarInfomation()
    {
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    /// <summary>
    /// Returns object as ICloneable requires, so callers cast the result. All fields are ints, so
    /// the clone shares nothing with the source.
    /// </summary>
    public object Clone()
    {
        var clone = new PersonAvatarInfomation();
        clone.CopyFrom(this);
        return clone;
    }

    public void CopyFrom(PersonAvatarInfomation src)
    {
        skin_id = src.skin_id;
        hair_shape_id = src.hair_shape_id;
        hair_color_id = src.hair_color_id;
        hair_texture_id = src.hair_texture_id;
        face_shape_id = src.face_shape_id;
        face_all_id = src.face_all_id;
        nose_shape_id = src.nose_shape_id;
        wrinkle_id = src.wrinkle_id;
        eye_id = src.eye_id;
        eyebrow_id = src.eyebrow_id;
        mouth_id = src.mouth_id;
        beard_id = src.beard_id;
    }
}

[JsonSerializable]
public class UniformAvatarInfomation : ICloneable
{
    /// <summary>
    /// Used as an index into the uniforms array by UniformItemSet.SetupUniform.
    /// </summary>
    public PlayerAvatarType player_type;

    /// <summary>
    /// シャツ形状
    /// </summary>
    public int shirt_id;
    /// <summary>
    /// シャツ色
    /// </summary>
    public int shirt_color_id;
    /// <summary>
    /// パンツ形状
    /// </summary>
    public int pants_id;
    /// <summary>
    /// パンツ色
    /// </summary>
    public int pants_color_id;
    /// <summary>
    /// 靴下形状
    /// </summary>
    public int socks_id;
    /// <summary>
    /// 靴下色
    /// </summary>
    public int socks_color_id;
    /// <summary>
    /// シューズ形状
    /// </summary>
    public int shoes_id;
    /// <summary>
    /// シューズ色
    /// </summary>
    public int shoes_color_id;
    /// <summary>
    /// グローブ形状
    /// </summary>
    public int gloves_id;
    /// <summary>
    /// グローブ色
    /// </summary>
    public int gloves_color_id;
    /// <summary>
    /// 背番号
    /// </summary>
    public int number_id;

    public UniformAvatarInfomation()
    {
    }

    /// <summary>
    /// Sets only the player type. Every part and color id stays 0.
    /// </summary>
    public UniformAvatarInfomation(PlayerAvatarType player)
    {
        player_type = player;
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    public object Clone()
    {
        var clone = new UniformAvatarInfomation();
        clone.CopyFrom(this);
        return clone;
    }

    /// <summary>
    /// Copies every field, player_type included, so the copy selects the same uniforms slot.
    /// </summary>
    public void CopyFrom(UniformAvatarInfomation src)
    {
        player_type = src.player_type;
        shirt_id = src.shirt_id;
        shirt_color_id = src.shirt_color_id;
        pants_id = src.pants_id;
        pants_color_id = src.pants_color_id;
        socks_id = src.socks_id;
        socks_color_id = src.socks_color_id;
        shoes_id = src.shoes_id;
        shoes_color_id = src.shoes_color_id;
        gloves_id = src.gloves_id;
        gloves_color_id = src.gloves_color_id;
        number_id = src.number_id;
    }
}

public class PlayerAvatarInfomation : ICloneable
{
    public int footballer_id;

    /// <summary>
    /// Both parts are created up front because CopyFrom copies into these existing instances.
    /// </summary>
    public PersonAvatarInfomation person = new PersonAvatarInfomation();
    public UniformAvatarInfomation uniform = new UniformAvatarInfomation();
    /// <summary>
    /// The number starts at 1, not 0.
    /// </summary>
    public int number = 1;

    public PlayerAvatarInfomation()
    {
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    public object Clone()
    {
        var clone = new PlayerAvatarInfomation();
        clone.CopyFrom(this);
        return clone;
    }

    public void CopyFrom(PlayerAvatarInfomation src)
    {
        // Copies into this instance's own person and uniform objects instead of taking src's
        // references, so the copy and the source stay independent.
        person.CopyFrom(src.person);
        uniform.CopyFrom(src.uniform);
        number = src.number;
    }
}

[JsonSerializable]
public class UniformItemSet : ICloneable
{
    /// <summary>
    /// One item id per uniform part. An id of 0 or less means the slot is empty.
    /// </summary>
    public int shirt_item_id;
    public int pants_item_id;
    public int socks_item_id;
    public int shoes_item_id;
    public int gloves_item_id;

    public UniformItemSet()
    {
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    public object Clone()
    {
        var clone = new UniformItemSet();
        clone.CopyFrom(this);
        return clone;
    }

    public void CopyFrom(UniformItemSet src)
    {
        shirt_item_id = src.shirt_item_id;
        pants_item_id = src.pants_item_id;
        socks_item_id = src.socks_item_id;
        shoes_item_id = src.shoes_item_id;
        gloves_item_id = src.gloves_item_id;
    }

    /// <summary>
    /// 各アイテムがアバター用アイテムか、同じプレイヤータイプか、正しいパーツとして使われているかを判定する
    /// </summary>
    /// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
    public bool IsValid()
    {
        // Pairs each slot's item id with the part type that item must have.
        int[][] ids = new int[][] {
            new int[] { shirt_item_id, (int)ItemAvatarPartType.SHIRT },
            new int[] { pants_item_id, (int)ItemAvatarPartType.TROUSERS },
            new int[] { socks_item_id, (int)ItemAvatarPartType.SOCKS  },
            new int[] { shoes_item_id, (int)ItemAvatarPartType.SHOES  },
            new int[] { gloves_item_id, (int)ItemAvatarPartType.GLOVE }
        };
        // The expected player type comes from the shirt item alone, and every part must then match
        // it.
        var player_type = GetPlayerType();
        foreach (var id in ids) {
            var item_id = id[0];
            var part_type = (ItemAvatarPartType)id[1];
            // The first failing slot returns false. An empty slot fails, so a valid set needs all
            // five parts.
            if (item_id <= 0) {
                DebugTool.Log("UniformItemSet#IsValid nothing part=" + part_type);
                return false;
            }
            var data = ItemDataManager.Get(item_id);
            if (data.category_id != ItemCategoryId.AVATAR) {
                DebugTool.Log("UniformItemSet#IsValid not avatar part=" + part_type + " set-category=" + data.category_id);
                return false;
            }
            if (data.avatar_part_type != part_type) {
                DebugTool.Log("UniformItemSet#IsValid not match part=" + part_type + " set-part=" + data.avatar_part_type);
                return false;
            }
            if (data.avatar_player_type != player_type) {
                DebugTool.Log("UniformItemSet#IsValid not match player type part=" + part_type + " set-player-type=" + data.avatar_player_type);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Looks up only the shirt item, so a set's player type is decided by its shirt.
    /// </summary>
    public PlayerAvatarType GetPlayerType()
    {
        var item = ItemDataManager.Get(shirt_item_id);
        return item.avatar_player_type;
    }

    /// <summary>
    /// Selects the array element at the player type's index. Field changes made through the local
    /// reach the object in the array because UniformAvatarInfomation is a class. If the callee
    /// assigned a new object, only the local would change.
    /// </summary>
    public void SetupUniform(ref UniformAvatarInfomation[] uniforms)
    {
        PlayerAvatarType playerType = GetPlayerType();
        UniformAvatarInfomation v = uniforms[(int)playerType];
        SetupUniform(ref v);
    }

    /// <summary>
    /// Sets player_type, then lets each non-empty item apply itself in the order shirt, pants,
    /// socks, shoes, gloves. Empty slots leave the uniform's current values.
    /// </summary>
    public void SetupUniform(ref UniformAvatarInfomation uniform)
    {
        uniform.player_type = GetPlayerType();
        if (shirt_item_id > 0) {
            ItemDataManager.Get(shirt_item_id).SetupUniform(ref uniform);
        }
        if (pants_item_id > 0) {
            ItemDataManager.Get(pants_item_id).SetupUniform(ref uniform);
        }
        if (socks_item_id > 0) {
            ItemDataManager.Get(socks_item_id).SetupUniform(ref uniform);
        }
        if (shoes_item_id > 0) {
            ItemDataManager.Get(shoes_item_id).SetupUniform(ref uniform);
        }
        if (gloves_item_id > 0) {
            ItemDataManager.Get(gloves_item_id).SetupUniform(ref uniform);
        }
    }

    /// <summary>
    /// Returns true when the id sits in any slot. Ids of 0 or less always return false, so an empty
    /// slot never counts as using item 0.
    /// </summary>
    public bool CheckUse(int item)
    {
        if (item <= 0)
            return false;
        if (shirt_item_id == item)
            return true;
        if (pants_item_id == item)
            return true;
        if (socks_item_id == item)
            return true;
        if (shoes_item_id == item)
            return true;
        if (gloves_item_id == item)
            return true;
        return false;
    }
}

/// <summary>
/// The serialized slots are nullable ids, where null means empty. The working arrays use 0 for
/// empty. The ParamToWork variants fill the arrays from the slots, and WorkToParam writes them
/// back.
/// </summary>
[JsonSerializable]
public class TeamData : IDataAfterSetup
{
    public int user_id;
    public int formation_id;
    public long? user_footballer_id1;
    public long? user_footballer_id2;
    public long? user_footballer_id3;
    public long? user_footballer_id4;
    public long? user_footballer_id5;
    public long? user_footballer_id6;
    public long? user_footballer_id7;
    public long? user_footballer_id8;
    public long? user_footballer_id9;
    public long? user_footballer_id10;
    public long? user_footballer_id_keeper;
    public long? user_footballer_id_bench1;
    public long? user_footballer_id_bench2;
    public long? user_footballer_id_bench3;
    public long? user_footballer_id_bench4;
    public long? user_footballer_id_bench5;
    [JsonNonSerialized]
    public long? cup_number;

    [JsonNonSerialized]
    public long goalKeeper;
    [JsonNonSerialized]
    public long[] fieldPlayers = new long[10];
    [JsonNonSerialized]
    public long[] subPlayers = new long[5];
    [JsonNonSerialized]
    public long[] reserves = new long[0];

    public TeamData()
    {
    }

    public void AfterSetup()
    {
        ParamToWork();
    }

    /// <summary>
    /// Like AfterSetup, but footballers with trade &gt; 0 are left out of reserves.
    /// </summary>
    public void AfterSetupTradeOut()
    {
        ParamToWork(true);
    }

    public void AfterSetupCupTradeOut()
    {
        ParamToWorkCup(true);
    }

    public void AfterSetupLegendTradeOut()
    {
        ParamToWorkLegend(true);
    }

    /// <summary>
    /// Converts the slots to arrays and packs the bench. For the current user it also collects
    /// reserves: every owned footballer not already on the field, in goal or on the bench, leaving
    /// out traded ones when trade_out is true. Other users get an empty reserves array.
    /// </summary>
    public void ParamToWork(bool trade_out = false)
    {
        fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10)
        };
        goalKeeper = ToLong(user_footballer_id_keeper);
        subPlayers = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5)
        };
        // Moves non-zero bench ids to the front and keeps their order. [0,7,0,9,0] first becomes
        // [7,0,9,0,0] with empty_end 3, then [7,9,0,0,0] with empty_end 2, and the loop stops at i
        // = 2.
        for (int empty_end = subPlayers.Length - 1, i = 0; i < empty_end; ) {
            if (subPlayers[i] == 0) {
                Array.Copy(subPlayers, i + 1, subPlayers, i, empty_end - i);
                subPlayers[empty_end] = 0;
                --empty_end;
            } else {
                ++i;
            }
        }
        List<long> reserves = new List<long>();
        if (user_id == GameStateManager.UserId) {
            // ユーザー自身ならGameStateManagerから取る
            if (GameStateManager.OwnedFootballerData.Value != null) {
                DebugTool.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
                    long id = data.id;
                    if (Array.IndexOf(fieldPlayers, id) >= 0)
                        continue;
                    if (goalKeeper == id)
                        continue;
                    if (Array.IndexOf(subPlayers, id) >= 0)
                        continue;
                    if (data.trade > 0 && trade_out == true)
                        continue;
                    reserves.Add(id);
                }
            } else {
                DebugTool.LogWarning("nothing owned-footballer data");
            }
        }
        // The reserves follow the enumeration order of GameStateManager's dictionary.
        this.reserves = reserves.ToArray();
    }

    // 夜会用(補欠12人超えても空きスレッドがあれば追加)
    public void ParamToWorkCup(bool trade_out = false)
    {
        fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10)
        };
        goalKeeper = ToLong(user_footballer_id_keeper);
        subPlayers = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5)
        };
        List<long> reserves = new List<long>();
        if (user_id == GameStateManager.UserId) {
            // ユーザー自身ならGameStateManagerから取る
            if (GameStateManager.OwnedFootballerData.Value != null) {
                DebugTool.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
                    long id = data.id;
                    if (Array.IndexOf(fieldPlayers, id) >= 0)
                        continue;
                    if (goalKeeper == id)
                        continue;
                    if (Array.IndexOf(subPlayers, id) >= 0)
                        continue;
                    if (data.trade > 0 && trade_out == true)
                        continue;
                    bool hit = false;
                    // Takes the first empty slot in slot order, so the bench fills from left to
                    // right.
                    for (int i = 0; i < subPlayers.Length; ++i) {
                        if (subPlayers[i] == 0) {
                            subPlayers[i] = id;
                            hit = true;
                            break;
                        }
                    }
                    if (hit == true)
                        continue;
                    reserves.Add(id);
                }
            } else {
                DebugTool.LogWarning("nothing owned-footballer data");
            }
        }
        this.reserves = reserves.ToArray();
    }
    // レジェンド用(補欠12人超えても空きスレッドがあれば追加)
    public void ParamToWorkLegend(bool trade_out = false)
    {
        fieldPlayers = new long[] {
            ToLong(user_footballer_id1),
            ToLong(user_footballer_id2),
            ToLong(user_footballer_id3),
            ToLong(user_footballer_id4),
            ToLong(user_footballer_id5),
            ToLong(user_footballer_id6),
            ToLong(user_footballer_id7),
            ToLong(user_footballer_id8),
            ToLong(user_footballer_id9),
            ToLong(user_footballer_id10)
        };
        goalKeeper = ToLong(user_footballer_id_keeper);
        subPlayers = new long[] {
            ToLong(user_footballer_id_bench1),
            ToLong(user_footballer_id_bench2),
            ToLong(user_footballer_id_bench3),
            ToLong(user_footballer_id_bench4),
            ToLong(user_footballer_id_bench5)
        };
        List<long> reserves = new List<long>();
        if (user_id == GameStateManager.UserId) {
            // ユーザー自身ならGameStateManagerから取る
            if (GameStateManager.OwnedFootballerData.Value != null) {
                DebugTool.Log("find owned-footballer cound=" + GameStateManager.OwnedFootballerData.Value.Count);
                foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
                    long id = data.id;
                    if (Array.IndexOf(fieldPlayers, id) >= 0)
                        continue;
                    if (goalKeeper == id)
                        continue;
                    if (Array.IndexOf(subPlayers, id) >= 0)
                        continue;
                    if (data.trade > 0 && trade_out == true)
                        continue;
                    bool hit = false;
                    for (int i = 0; i < subPlayers.Length; ++i) {
                        if (subPlayers[i] == 0) {
                            subPlayers[i] = id;
                            hit = true;
                            break;
                        }
                    }
                    if (hit == true)
                        continue;
                    reserves.Add(id);
                }
            } else {
                DebugTool.LogWarning("nothing owned-footballer data");
            }
        }
        this.reserves = reserves.ToArray();
    }

    /// <summary>
    /// Writes the arrays back into the nullable slots, with 0 turned into null. It also sets
    /// cup_number to null, because ToLongNull(0) is null. The arrays must hold at least 10 field
    /// ids and 5 bench ids.
    /// </summary>
    public void WorkToParam()
    {
        user_footballer_id1 = ToLongNull(fieldPlayers[0]);
        user_footballer_id2 = ToLongNull(fieldPlayers[1]);
        user_footballer_id3 = ToLongNull(fieldPlayers[2]);
        user_footballer_id4 = ToLongNull(fieldPlayers[3]);
        user_footballer_id5 = ToLongNull(fieldPlayers[4]);
        user_footballer_id6 = ToLongNull(fieldPlayers[5]);
        user_footballer_id7 = ToLongNull(fieldPlayers[6]);
        user_footballer_id8 = ToLongNull(fieldPlayers[7]);
        user_footballer_id9 = ToLongNull(fieldPlayers[8]);
        user_footballer_id10 = ToLongNull(fieldPlayers[9]);
        user_footballer_id_keeper = ToLongNull(goalKeeper);
        user_footballer_id_bench1 = ToLongNull(subPlayers[0]);
        user_footballer_id_bench2 = ToLongNull(subPlayers[1]);
        user_footballer_id_bench3 = ToLongNull(subPlayers[2]);
        user_footballer_id_bench4 = ToLongNull(subPlayers[3]);
        user_footballer_id_bench5 = ToLongNull(subPlayers[4]);
        cup_number = ToLongNull(0);
    }

    /// <summary>
    /// null becomes 0. Together with ToLongNull this makes a round trip, since 0 is never stored as
    /// a real id.
    /// </summary>
    private static long ToLong(long? val)
    {
        return val.HasValue ? val.Value : 0;
    }

    /// <summary>
    /// 0 becomes null, so an empty array entry clears its slot.
    /// </summary>
    private static long? ToLongNull(long val)
    {
        return val != 0 ? (long?)val : null;
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }

    /// <summary>
    /// テスト用初期値セット
    /// </summary>
    /// <returns></returns>
    public TeamData SetTest()
    {
        // With all slots null, AfterSetup leaves every field and bench entry at 0. Reserves are
        // filled only if user_id equals GameStateManager.UserId.
        formation_id = 1;
        AfterSetup();

        return this;
    }

    /// <summary>
    /// Builds a new team and copies into it through CopyFrom, which also copies the working arrays
    /// element by element.
    /// </summary>
    public object Clone()
    {
        var clone = new TeamData();
        clone.CopyFrom(this);
        return clone;
    }

    /// <summary>
    /// Copies the slots and cup_number, then copies the field and bench arrays element by element
    /// into this instance's own arrays, so the two teams never share arrays. The loops run over
    /// this instance's array lengths and read src at the same indexes.
    /// </summary>
    public void CopyFrom(TeamData src)
    {
        user_id = src.user_id;
        formation_id = src.formation_id;
        user_footballer_id1 = src.user_footballer_id1;
        user_footballer_id2 = src.user_footballer_id2;
        user_footballer_id3 = src.user_footballer_id3;
        user_footballer_id4 = src.user_footballer_id4;
        user_footballer_id5 = src.user_footballer_id5;
        user_footballer_id6 = src.user_footballer_id6;
        user_footballer_id7 = src.user_footballer_id7;
        user_footballer_id8 = src.user_footballer_id8;
        user_footballer_id9 = src.user_footballer_id9;
        user_footballer_id10 = src.user_footballer_id10;
        user_footballer_id_keeper = src.user_footballer_id_keeper;
        user_footballer_id_bench1 = src.user_footballer_id_bench1;
        user_footballer_id_bench2 = src.user_footballer_id_bench2;
        user_footballer_id_bench3 = src.user_footballer_id_bench3;
        user_footballer_id_bench4 = src.user_footballer_id_bench4;
        user_footballer_id_bench5 = src.user_footballer_id_bench5;
        cup_number = src.cup_number;

        int i = 0;
        for (i = 0; i < fieldPlayers.Length; ++i) {
            fieldPlayers[i] = src.fieldPlayers[i];
        }
        for (i = 0; i < subPlayers.Length; ++i) {
            subPlayers[i] = src.subPlayers[i];
        }
        goalKeeper = src.goalKeeper;
    }

    // cup_numberパラメータのセット
    public void SetCupNumber(long _cup_number)
    {
        // A cup number of 0 is stored as null, the same way WorkToParam clears it.
        cup_number = ToLongNull(_cup_number);
    }
}
