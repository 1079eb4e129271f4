/*
 * Creates theGame, builds the opposing team from leagueManager.opponent, and loads the "Blank"
 * scene only when that team exists.
 */
using UnityEngine;

public class LockerRoom : MonoBehaviour
{
    public LeagueManager leagueManager;
    public GameObject theGame;

    public void GoToLockerRoom()
    {
        Instantiate(theGame, Vector3.zero, Quaternion.identity);
        Team team = OpposingTeamManager.InstantiateOpposingTeam(leagueManager.opponent).GetComponent<Team>();

        if (team)
        {
            GameStateManager.LoadLevelAndEffect("Blank");
        }
    }
}
