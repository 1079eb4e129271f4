/*
 * Builds opponent Team objects for a match. Each static factory creates a new GameObject named
 * Opposing Team and adds a Team component. It copies the opponent's name, emblem, source record
 * and OpponentType into that component, so later code can tell a user, NPC or legend opponent
 * apart by userOrNPC and read the matching source field. Each call makes a separate object that
 * the caller then owns.
 */
using UnityEngine;

public class OpposingTeamManager : MonoBehaviour {

    public TheGame.MatchType matchType;


    /**
     * ユーザの敵対チームを生成
     * @param	oppData 対戦相手ユーザのデータ
     * @return 生成された敵チームのGameObject
     */
    public static GameObject InstantiateOpposingTeam(OpponentData oppData)
    {
        // Unlike the NPC and legend variants, which take a formation as a parameter, this one does
        // not set SelectedFormationID.
        GameObject gameObj = new GameObject("Opposing Team");
        Team team = gameObj.AddComponent<Team>();

        // oppData.user must be non-null, since both the club name and the emblem are read from it.
        team.teamName = oppData.user.club_name;
        team.teamSource = oppData;
        team.userOrNPC = OpponentType.UserTeam;
        team.emblermID = oppData.user.emblem_id;

        return gameObj;
    }


    /**
     * NPCの敵対チームを生成
     * @param	NpcClubData 生成するNPCのクラブデータ
     * @return 生成された敵チームのGameObject
     */
    public static GameObject InstantiateNPCTeam(NpcClubData npcData, int formation_id)
    {
        GameObject gameObj = new GameObject("Opposing Team");
        Team team = gameObj.AddComponent<Team>();

        team.teamName = npcData.name;
        team.npcTeamSource = npcData;
        team.userOrNPC = OpponentType.NpcTeam;
        team.emblermID = npcData.emblem_id;

        team.SelectedFormationID = formation_id;

        return gameObj;
    }



    /**
     * レジェンドの敵対チームを生成
     * @param	LegendClubData 生成するクラブデータ
     * @return 生成された敵チームのGameObject
     */
    public static GameObject InstantiateLegendTeam(LegendClubData legendData, int formation_id)
    {
        GameObject gameObj = new GameObject("Opposing Team");
        Team team = gameObj.AddComponent<Team>();

        team.teamName = legendData.name;
        team.legendSource = legendData;
        team.userOrNPC = OpponentType.LegendTeam;
        team.emblermID = legendData.emblem_id;
        team.SelectedFormationID = formation_id;

        return gameObj;
    }



    /// <summary>
    /// Returns the given team unchanged.
    /// </summary>
    /// <returns>The team.</returns>
    /// <param name="team">Team.</param>
    public static Team SetOpposingPlayers(Team team){
        return team;
    }




}
