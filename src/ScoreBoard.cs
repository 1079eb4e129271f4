/*
 * Sets which scoreboard parts are visible when the scene wakes, based on whether a TheGame object
 * exists and which half it is in. It also lets other code show or hide the deck cost board, which
 * starts hidden.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{

    private TheGame game;
    public GameObject scoreBoardBack;
    public GameObject briefingBoard;
    public GameObject deckCostBoard;
    public GameObject helpButton;
	
	public Label board;
	
	// Use this for initialization
	void Awake()
    {
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        deckCostBoard.active = false;

        // Without a TheGame in the scene, only the help button shows. In the second half the score
        // appears as text such as 2 - 1, and in the first half the briefing board is shown
        // instead.
        if (!game)
        {
            scoreBoardBack.active = false;
            briefingBoard.active = false;
            helpButton.active = true;

            board.enabled = false;
        }
        else
        {
            if (game.is2ndHalf)
            {
                board.enabled = true;

                board.text = GameResult.playerTeamScore + " - " + GameResult.opposingTeamScore;
                scoreBoardBack.active = true;
                briefingBoard.active = false;
                helpButton.active = false;
            }
            else
            {
                board.enabled = false;

                scoreBoardBack.active = false;
                briefingBoard.active = true;
                helpButton.active = false;
            }

        }
	}

    void Start()
    {

	}

    void Update()
    {
	}

    public void SetDeckCost(bool enable)
    {
        deckCostBoard.active = enable;
    }
}
