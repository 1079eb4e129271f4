/*
 * Holds one footballer's data and scene behaviour. Most numeric stats are stored XORed with a
 * fresh random key on every write and decoded in the getter. Skills sit in the 3x3 ownedSkill
 * table and are resolved through SkillDataManager with the key skillId*10+level. The rest moves
 * the avatar between field, management and cut-scene presentation by changing scale, colliders,
 * rigidbody, visibility and animation speed. Energy and MaxEnergy feed GetRunningSpeed, which
 * StartRunningAnimation uses to pick a run clip, and isScaling is shared state that StartScaling
 * and StopScaling must keep in step.
 */
using UnityEngine;
using PlayerAvatar;
public class Player : MonoBehaviour {
    public  enum category {
		FW=1,
		MF,
		DF,
		GK,
    };

    /// <summary>
    /// Each private value/random pair below is read and written only through its property; the raw
    /// field alone holds the value XORed with its key, not the value itself.
    /// </summary>
    private long numberInTheClub;           // The number of player in the club. (Only the user team uses this number.)
    private long numberInTheClubRandom;
    private int npcid;
    private int npcidrandom;
    private int positionid;
    private int positionidrandom;

    private int maxlevel;
    private int maxlevelrandom;
    private int currentlevel;
    private int currentlevelrandom;
    private int currentexp;
    private int currentexprandom;
    private int neededexp;
    private int neededexprandom;
    private int allocatablept;
    private int allocatableptrandom;
    /// <summary>
    /// Both keys start at 0, so before any set MaxEnergy and Energy read 1000000 / 10000 = 100 and
    /// GetRunningSpeed starts at 1.0; every other masked stat reads 0 until first set.
    /// </summary>
    private int maxenergy = 1000000;
    private int maxenergyrandom;
    private int energy = 1000000;
    private int energyrandom;
    private int idd;
    private int idrandom;

    /// <summary>
    /// The key is an int widened to long, so its upper 32 bits are all 0 or all 1; XORing twice
    /// with the same key still returns exactly the long that was set.
    /// </summary>
    public long NumberInTheClub
    {
        get
        {
            return numberInTheClub ^ numberInTheClubRandom;
        }
        set
        {
            numberInTheClub = value;
            // A new key is drawn on each write, so the stored pattern changes even when the same
            // value is written again; Random.Range with int bounds never returns int.MaxValue.
            numberInTheClubRandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            numberInTheClub ^= numberInTheClubRandom;
        }
    }

    public int npcID
    {
        get
        {
            return npcid ^ npcidrandom;
        }
        set
        {
            npcid = value;
            npcidrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            npcid ^= npcidrandom;
        }
    }

    public int positionID
    {
        get
        {
            return positionid ^ positionidrandom;
        }
        set
        {
            positionid = value;
            positionidrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            positionid ^= positionidrandom;
        }
    }

    public int MaxLevel
    {
        get
        {
            return maxlevel ^ maxlevelrandom;
        }
        set
        {
            maxlevel = value;
            maxlevelrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            maxlevel ^= maxlevelrandom;
        }
    }

    public int CurrentLevel
    {
        get
        {
            return currentlevel ^ currentlevelrandom;
        }
        set
        {
            currentlevel = value;
            currentlevelrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            currentlevel ^= currentlevelrandom;
        }
    }

    public int CurrentEXP
    {
        get
        {
            return currentexp ^ currentexprandom;
        }
        set
        {
            currentexp = value;
            currentexprandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            currentexp ^= currentexprandom;
        }
    }

    public int NeededEXP
    {
        get
        {
            return neededexp ^ neededexprandom;
        }
        set
        {
            neededexp = value;
            neededexprandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            neededexp ^= neededexprandom;
        }
    }

    public int AllocatablePt
    {
        get
        {
            return allocatablept ^ allocatableptrandom;
        }
        set
        {
            allocatablept = value;
            allocatableptrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            allocatablept ^= allocatableptrandom;
        }
    }

    /// <summary>
    /// Fixed point with four decimals: setting 55.55555 stores (int)555555.5 = 555555, which reads
    /// back as 55.5555; values above about 214748 do not fit in the int.
    /// </summary>
    public float MaxEnergy
    {
        get
        {
            return (maxenergy ^ maxenergyrandom) / 10000f;
        }
        set
        {
            maxenergy = (int)(value * 10000f);
            maxenergyrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            maxenergy ^= maxenergyrandom;
        }
    }

    public float Energy
    {
        get
        {
            return (energy ^ energyrandom) / 10000f;
        }
        set
        {
            energy = (int)(value * 10000f);
            energyrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            energy ^= energyrandom;
        }
    }

    public int id
    {
        get
        {
            return idd ^ idrandom;
        }
        set
        {
            idd = value;
            idrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            idd ^= idrandom;
        }
    }
    

    /// <summary>
    /// Overwritten with the GameObject's name every time the component is enabled.
    /// </summary>
    public string Name; 						// Player name
    public int AvatarID; 						// Avatar ID
    public int UniformID; 						// Uniform ID
    public int UniformNumber; 					// Uniform number
    public int startingListIndex; 				// The preset of player on the field.
    public Team hisTeam; 						// Player's team.
    private int expinthegame;
    private int expinthegamerandom;
    public int EXPinTheGame					// EXP
    {
        get
        {
            return expinthegame ^ expinthegamerandom;
        }
        set
        {
            expinthegame = value;
            expinthegamerandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            expinthegame ^= expinthegamerandom;
        }
    }
	public float ratingOnThePlay;				// rating about the game. 
    private int legendd;
    private int legendrandom;
    public int legend							// legend use
    {
        get
        {
            return legendd ^ legendrandom;
        }
        set
        {
            legendd = value;
            legendrandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            legendd ^= legendrandom;
        }
    }
	public bool isScaling;
	public int positionCategory;
    public int rarityCount;
    public int nationalityID;
    private int scored;	//ハーフタイムのポップアップに使うので、全てを新しい目標得点に置き換える
    private int scorerandom;
    public int score
    {
        get
        {
            return scored ^ scorerandom;
        }
        set
        {
            scored = value;
            scorerandom = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            scored ^= scorerandom;
        }
    }

    /// <summary>
    /// 要素: [0]:スキルID(FOOTBALLER.csで定義したID), [1]:使用レベル, [2]:論理的なスキルID(SkillDataManager.csのCategoryID)
    /// </summary>
    public int[] skillIdByName = new int[3];

    //スキルに持たせる情報
    /// <summary>
    /// ownedSkill[v, w]
    /// 1つ目の添字 v: スキルを獲得した順に添字を降る（昇順ではない）
    /// 2つ目の添字 w=0: 獲得したスキルのスキルID(FOOTBALLER.csで定義したID)
    /// 2つ目の添字 w=1: 獲得したスキルの使用レベル
    /// 2つ目の添字 w=2: 論理的なスキルのカテゴリーID(SkillDataManager.csのCategoryID)
    /// </summary>
    public int[,] ownedSkill = new int[3, 3];

    public OwnedFootballerType footballer_type = OwnedFootballerType.Pc;

    public enum SkillID
    {
        NULL = 0,

        /// <summary>インターセプト</summary>
        Intercept = 1,
        /// <summary>オーバーラップ</summary>
        Overlap = 2,
        /// <summary>キラーパス</summary>
        KillerPass = 3,
        /// <summary>コントロールショット</summary>
        ControlShot = 4,
        /// <summary>スーパークリア</summary>
        SuperClear = 5,
        /// <summary>スーパーセーブ</summary>
        SuperSaving = 6,
        /// <summary>スーパーヘディング</summary>
        SuperHeader = 7,
        /// <summary>ドリブル</summary>
        Dribbling = 8,
        /// <summary>ピンポイントクロス</summary>
        PinpointCross = 9,
        /// <summary>ファンタジスタ</summary>
        Fantasista = 10,
        /// <summary>チェイス</summary>
        Chasing = 11,
        /// <summary>スピンレスシュート</summary>
        SpinlessShot = 12,
        /// <summary>難解キックストップ</summary>
        OneOnOne = 13,
        /// <summary>PKストップ</summary>
        StopPK = 14,
        /// <summary>摩耶嶺ヘッド</summary>
        MayaHead = 15,
        /// <summary>摩耶嶺クリア</summary>
        MayaClear = 16,
        /// <summary>クラック</summary>
        Craque = 17,
        /// <summary>ザ・レフト</summary>
        TheLeft = 18,
        /// <summary>アメイジングドリブル</summary>
        AmazingDribble = 19,
        /// <summary>生まれ持った才能</summary>
        TheGifted = 20,
        /// <summary>天才的なパス</summary>
        GeniusPass = 21,
        /// <summary>ウィンディードリブル</summary>
        WindyDribble = 22,
        /// <summary>優雅なパス</summary>
        ElegantPass = 23,
        /// <summary>バスターチェイス</summary>
        BusterChasing = 24,
        /// <summary>レジスタ―</summary>
        Regista = 25,
        /// <summary>ダイレクトシュート</summary>
        DirectShot = 26,
        /// <summary>カットイン</summary>
        CutInDribble = 27,
        /// <summary>ディフェンスカバリング</summary>
        DefenseCovering = 28,
        /// <summary>パンチングセーブ</summary>
        PunchingSave = 29,
    }

    #region サポートカード
    [SerializeField]
    public CupHelper helperData;
	[SerializeField]
	public LegendHelper legend_helperData;

    /// <summary>
    /// True whenever a helper record is assigned; IsLegendHelper checks legend_helperData the same
    /// way, and the two are independent, so both can be true at once.
    /// </summary>
    public bool IsHelper
    {
        get
        {
            return helperData == null ? false : true;
        }
    }
	
	public bool IsLegendHelper
	{
		  get
		  {
			  return legend_helperData == null ? false : true;
		  }
	}
    #endregion


    /**
     * 初期化
     */
    void OnEnable()
    {
        // Keeps the player object alive across scene loads, so its stats and skills persist after
        // a scene change.
        DontDestroyOnLoad(gameObject);
        Name = gameObject.name;
    }


    /**
     * OnLevelWasLoaded
     */
    void OnLevelWasLoaded(int level)
    {
    }


    /**
     * 指定スキルの使用倍率を返す
     * @param	SkillID 倍率を調べたいスキルID
     */
    public int GetSkillUseRatio(SkillID id)
    {
        // Scans the three owned-skill rows by skill ID in column 0, and the first match wins. Its
        // level in column 1 completes the SkillDataManager key, e.g. skill 3 at level 2 gives
        // 3*10+2 = 32, and that record's possibility is returned. Returns 0 when no row holds the
        // skill.
        for (int i = 0; i < 3; i++)
        {
			if(ownedSkill[i,0] == (int)id)
			{
	            SkillData data = SkillDataManager.Get(((int)id * 10) + (ownedSkill[i, 1]));
	            return data.possibility;
			}
        }
        return 0;
    }


    public int GetSkillUseRatioByLogicID(SkillID logic_id)
    {
        // Passes this player's own ownedSkill table to the static overload.
        return GetSkillUseRatioByLogicID(logic_id, ownedSkill);
    }

    public static int GetSkillUseRatioByLogicID(SkillID logic_id, int[,] _skillarray)
    {
        // Matches on the logic category in column 2 but builds the key from that row's skill ID
        // and level, so whichever owned skill has the category is found. Works on any table with
        // at least three rows and three columns, not only a Player's.
        for (int i = 0; i < 3; i++)
        {
            if (_skillarray[i, 2] == (int)logic_id)
            {
                //使用レベルから使用率を返します
                SkillData data = SkillDataManager.Get((_skillarray[i, 0] * 10) + (_skillarray[i, 1]));
                return data.possibility;
            }
        }
        return 0;
    }


    /**
    * 指定スキルのスキルレベルを返す
    * @param	SkillID レベルを調べたいスキルID
    */
    public int GetSkillLevel(SkillID id)
    {
        // Returns the level from the first row with a matching skill ID; an unowned skill reports
        // 0.
        for (int i = 0; i < 3; i++)
        {
			if(ownedSkill[i,0] == (int)id)
			{
	            return ownedSkill[i, 1];
			}
        }
        return 0;
    }
    /// <summary>
    /// Same as GetSkillLevel but matched on the logic category in column 2.
    /// </summary>
    public int GetSkillLevelByLogicID(SkillID logic_id)
    {
        for (int i = 0; i < 3; i++)
        {
            if (ownedSkill[i, 2] == (int)logic_id)
            {
                return ownedSkill[i, 1];
            }
        }
        return 0;
    }



    /**
    * 指定スキルの番号から実際のスキル名を返す
    * @param    int 名前を調べたいスキルの番号
    */
    public string GetSkillNameByIndex(int index)
    {
        // index addresses a row directly and must be 0 to 2; a row whose skill ID is 0 counts as
        // empty and yields string.Empty without any lookup.
        if (ownedSkill[index, 0] != 0)
        {
            SkillData data = SkillDataManager.Get(ownedSkill[index, 0] * 10 + ownedSkill[index, 1]);
            return data.name;
        }
        else
        {
            return string.Empty;
        }
    }


    /**
    * 指定スキルのスキル名を返す
    * @param	SkillID 名前を調べたいスキルID
    */
    public string GetSkillNameByID(SkillID id)
    {
        // Same key as GetSkillUseRatio (skill ID * 10 + level), returning the record's name, or
        // string.Empty when the skill is not owned.
        for (int i = 0; i < 3; i++)
        {
			if(ownedSkill[i,0] == (int)id)
			{
	            SkillData data = SkillDataManager.Get(((int)id * 10) + (ownedSkill[i, 1]));
	            return data.name;
			}
        }

        return string.Empty;
    }
    public string GetSkillNameByLogicID(SkillID logic_id)
    {
        for(int i = 0; i < 3; i++)
        {
            if(ownedSkill[i, 2] == (int)logic_id)
            {
                SkillData data = SkillDataManager.Get(ownedSkill[i, 0] * 10 + ownedSkill[i, 1]);
                return data.name;
            }
        }
        return string.Empty;
    }

    /**
    * 指定スキルの論理IDを返す
    * @param	SkillID 名前を調べたいスキルID
    * @return	論理的なスキルID(SkillDataManager.CategoryID)
    */
    public int GetLogicalID(SkillID id)
    {
        // Unlike the other lookups it returns -1 rather than 0 for an unowned skill, and takes the
        // category from the SkillDataManager record instead of column 2; it logs every row it
        // checks.
        for (int i = 0; i < 3; i++)
        {
            DebugTool.Log("#GetLogicalID i=" + i);
            if (ownedSkill[i, 0] == (int)id)
            {
                SkillData data = SkillDataManager.Get(((int)id * 10) + (ownedSkill[i, 1]));
                return data.logic_skill_id;
            }
        }

        return -1;
    }
    /**
    * 指定スキルの強さを返す
    * @param	SkillID 強さを調べたい論理的なスキルID
    * @return	スキルの強さ
    */
    public int GetSkillIntensityByLogicID(SkillID logic_id)
    {
        // Category match as in GetSkillUseRatioByLogicID, returning the record's intensity or 0.
        for (int i = 0; i < 3; i++)
        {
            if (ownedSkill[i, 2] == (int)logic_id)
            {
                SkillData data = SkillDataManager.Get(ownedSkill[i, 0] * 10 + ownedSkill[i, 1]);
                return data.intensity;
            }
        }

        return 0;
    }


    /**
    * アニメーションの状態を初期化する
    */
    public void ResetAnimationState()
    {
        // Restores playback speed on the four clips StartRunningAnimation changes; does nothing
        // without an Animation in the children, but when one exists all four clips must be
        // present.
        Animation anime = gameObject.GetComponentInChildren<Animation>();
        if (anime != null)
        {
            anime["fullspeed"].speed = 1.0f;
            anime["halfspeed"].speed = 1.0f;
            anime["walk"].speed = 1.0f;
            anime["decline"].speed = 1.0f;
        }
    }//ResetAnimationState


    /**
    * アニメーションを返す
    * @return	アニメーション
    */
    public Animation GetAnimation()
    {
        Animation anime = gameObject.GetComponentInChildren<Animation>();
        return anime;
    }//GetAnimation


    /**
    * 実行速度を返す
    * @return	実行速度
    */
    public float GetRunningSpeed()
    {
        // Ratio of current to maximum energy, e.g. Energy 60 with MaxEnergy 100 gives 0.6; it is
        // not clamped here.
        return Energy / MaxEnergy;
    }//GetRunningSpeed


    /**
    * 実行速度アニメーションの状態を開始する
    * @param	
    */
    public void StartRunningAnimation()
    {
        // The ratio selects the clip and also becomes its playback speed: above 0.8 full speed,
        // above 0.5 half speed, above 0.3 walk, otherwise decline, so 0.6 plays the half-speed
        // clip at 0.6x.
        float speed = GetRunningSpeed();

        // Requires an AvatarController in the children; nothing plays while its IsClean reports
        // true.
        AvatarController _avatar_controller = gameObject.GetComponentInChildren<AvatarController>();
        if (_avatar_controller.IsClean() == false)
        {
            Animation anime = gameObject.GetComponentInChildren<Animation>();
            //実行アニメーション
            if (speed > 0.8)
            {
                anime["fullspeed"].speed = speed;
                _avatar_controller.PlayAnimation(AnimationId.F_Fullspeed, PlayMode.StopSameLayer);
            }
            else if (speed > 0.5)
            {
                anime["halfspeed"].speed = speed;
                _avatar_controller.PlayAnimation(AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
            }
            else if (speed > 0.3)
            {
                anime["walk"].speed = speed;
                _avatar_controller.PlayAnimation(AnimationId.F_Walk, PlayMode.StopSameLayer);
            }
            else
            {
                anime["decline"].speed = speed;
                _avatar_controller.PlayAnimation(AnimationId.F_Decline, PlayMode.StopSameLayer);
            }
        }
    }//StartRunningAnimation


    /**
    * 拡大
    */
    public void Selected()
    {
        // 64 is the enlarged size; NotSelected's 48 is the resting size that StopScaling and
        // ReadyForManagement also restore.
        gameObject.transform.localScale = new Vector3(64f, 64f, 64f);
    }
    

    /**
    * 戻す
    */
	public void NotSelected()
    {
		gameObject.transform.localScale = new Vector3(48f, 48f, 48f);
	}

	public void StartScaling()
    {
        // isScaling keeps a second looping tween from starting on top of the first; the tween
        // pulses the object and its children toward 96 and back every 0.65 seconds until
        // StopScaling.
        if (!isScaling)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("name", "Scaling", "scale", new Vector3(96f, 96f, 96f), "includechildren", true, "time", 0.65f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        isScaling = true;
        }
	}
	
	public void StopScaling()
    {
        if (isScaling)
        {
    		// Stops every iTween on the object, not only the one named Scaling, then snaps back to
    		// the resting 48 scale.
    		iTween.Stop(gameObject);
            NotSelected();
    		isScaling = false;
        }
	}

    public void ReadyForCutScene()
    {
        // StopScaling must run first: it resets scale to 48, which the next line overrides with 1,
        // whereas in the other order the player would end at 48 and a running tween would keep
        // changing the scale.
        StopScaling();
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        gameObject.transform.position = new Vector3(0, 180, 0);
        // Expects an existing BoxCollider, shrunk here to a unit box at the origin; the kinematic,
        // gravity-free Rigidbody keeps physics from moving the player.
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        collider.size = new Vector3(1, 1, 1);
        collider.center = Vector3.zero;
        Rigidbody r = gameObject.AddComponent<Rigidbody>();
        r.useGravity = false;
        r.isKinematic = true;
        // The player starts hidden, with its touch collider disabled.
        ShowOrHide(false);
    }

    /// <summary>
    /// Reverses the cut-scene setup: resting scale 48, turned 180 degrees around Y, a BoxCollider
    /// ensured and reshaped, and any Rigidbody removed. Destroy takes effect at the end of the
    /// frame, so the Rigidbody exists until then.
    /// </summary>
    public void ReadyForManagement()
    {
        gameObject.transform.localScale = new Vector3(48, 48, 48);
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if (!collider)
        {
            collider = gameObject.AddComponent<BoxCollider>();
        }
        collider.center = new Vector3(0, 1, 0);
        collider.size = new Vector3(1, 2, 2);
        Rigidbody r = gameObject.GetComponent<Rigidbody>();
        if (r)
        {
            Destroy(r);
        }
    }

    public void RemoveRigidBody()
    {
        // Stops all tweens on the object as well as removing the Rigidbody.
        iTween.Stop(gameObject);
        Rigidbody rigidBody = gameObject.GetComponent<Rigidbody>();
        if (rigidBody)
        {
            Destroy(rigidBody);
        }
    }

    /// <summary>
    /// Recursively moves target and every object beneath it to the named layer.
    /// </summary>
    public void ChangeLayerTo(Transform target, string layerName)
    {
        target.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in target)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
            ChangeLayerTo(child, layerName);
        }
    }

    public void ShowOrHide(bool showOrHide)
    {
        // Prefers the AvatarController's own visibility switch; otherwise it toggles the first
        // SkinnedMeshRenderer found, which must then exist. The touch collider follows visibility,
        // so a hidden player cannot be tapped.
        AvatarController ac = gameObject.GetComponentInChildren<AvatarController>();
        if (ac)
        {
            ac.SetVisible(showOrHide);
        }
        else
        {
            SkinnedMeshRenderer smr = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            smr.enabled = showOrHide;
        }
        ColliderOnOff(showOrHide);
    }

    // 現在表示中の選手のタッチコライダをOnOffする
    public void ColliderOnOff(bool onOff)
    {
        // Does nothing when the object has no BoxCollider.
        BoxCollider existingCollider = gameObject.GetComponent<BoxCollider>();
        if (existingCollider != null)
        {
            existingCollider.enabled = onOff;
        }
    }

    /**
    * スタミナの回復を行う
    */
    public void ResetEnergy()
    {
        // The refill passes through the fixed-point setter, so Energy keeps at most four decimals.
        Energy = MaxEnergy;
    }//ResetEnergy




}
