/*
 * Opens the player information window when its button is pressed. Awake hooks ShowTheWindow to the
 * button, which gives up while a window is already open, a drag is in progress or the match is
 * starting. Otherwise it replaces any existing window with a fresh instance and tells it whether
 * the shown player belongs to the opposing team. It also ends the first bonus-point guidance step
 * if that step is active.
 */
using UnityEngine;

public class PlayerInformationButton : MonoBehaviour
{
    public UIButton button;
    public GameObject theWindow;

    public PlayerListItem playerListItem;

    private TeamManager teamManager;

    // Use this for initialization
    void Awake()
    {
        button.SetValueChangedDelegate(ShowTheWindow);
    }

    public void ShowTheWindow(IUIObject obj)
    {
        if (PlayerDragAndDrop.windowOn)
        {
            return;
        }
        if (PlayerDragAndDrop.isDragging)
        {
            return;
        }
        // FindObjectOfType may return null outside a match; only a found game that is starting
        // blocks the window.
        TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (null != game && game.isStarting)
        {
            return;
        }
        GameObject playerObject = playerListItem.currentPlayer;
        if (playerObject.tag == "Field Player")
        {
            FieldPlayer fieldPlayer = playerObject.GetComponent<FieldPlayer>();
            if (fieldPlayer.positionID > 14)
            {
            }
        }
        else if (playerObject.tag == "Goal Keeper")
        {
            GoalKeeper goalKeeper = playerObject.GetComponent<GoalKeeper>();
            if (goalKeeper.positionID > 14)
            {
            }
        }
        bool isOpposingTeam = false;
        // Instantiate names copies with a (Clone) suffix, so this finds an earlier window only
        // when the prefab is named Player Information Window; Destroy is deferred to the end of
        // the frame.
        GameObject existingWindow = GameObject.Find("Player Information Window(Clone)");
        if (existingWindow) // We will close existing window before opening new one
        {
            Destroy(existingWindow);
        }


        GameObject newWindow = Instantiate(theWindow, new Vector3(0, 40, 390), Quaternion.identity) as GameObject;
        // A TeamManager must exist in the scene; the player counts as an opponent when it is
        // currently showing the opposing team.
        teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        if (teamManager.nowShowing == teamManager.opposingTeam)
        {
            isOpposingTeam = true;
        }
        PlayerInformationWindow info = newWindow.GetComponent<PlayerInformationWindow>();
        info.UpdateTheInformation(playerObject, isOpposingTeam, null);

        if(GuidanceManager.IsGuidanceStateEasy(GuidanceState.BONUS_POINT_FIRST_DIALOG))
        {
            GuidanceManager.EndGuidanceStateEasy(GuidanceState.BONUS_POINT_FIRST_DIALOG);
        }
    } // ShowTheWindow(IUIObject obj)



}
