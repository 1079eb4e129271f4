using System;

/// <summary>
/// NONE through SKILL_BALL run from 0 to 11, so ITEM3 is 4. SOLMELOR_POINT and CLUB_MONEY follow
/// GACHA_LOW implicitly as 103 and 104.
/// </summary>
public enum ItemCategoryId
{
	NONE,
	FOR_TRAINING,
	FOR_MATCH,
	FRIEND_POINT,

	ITEM3,
	AVATAR,
	EMBLEM,
	LEVEL_UP,
	STATUS_RESET,
	FOR_LEGEND,
	SKILL_SPOIT,
	SKILL_BALL,
	GACHA_LOW = 100,
	GACHA_MID,
	GACHA_HIG,
	SOLMELOR_POINT,
	CLUB_MONEY,
	GACHA_CAMPAIGN = 200
}

/// <summary>
/// KIND is 6 and counts NONE among the parts.
/// </summary>
public enum ItemAvatarPartType
{
    NONE,
    SHIRT,
    TROUSERS,
    SOCKS,
    SHOES,
    GLOVE,
    KIND
}

public interface IGameStateParam
{
    void SetupData(Network.Message message);

    Type TypeGetMessage { get; }
    bool IsExecute { get; set; }
}
