/*
 * Shows one cup stage row from a CupState: its name, a rank text decoded from rank codes and two
 * record strings. It may also add a button that opens the rank list for the state's id.
 */
using UnityEngine;

[AddComponentMenu("FootballGameScene/CupGameStatePanel")]
public class CupGameStatePanel : MonoBehaviour {
    public Label labelName			= null;
    public Label labelRank			= null;
    public Label labelRecord		= null;
    public Label labelRecord2		= null;
    public GameObject objectLine	= null;

    public GameObject buttonPos		= null;
    public LabelButton buttonPrefab	= null;
    private LabelButton button		= null;

    private CupState state			= null;
    private RepresentationGameScene scene		= null;
    //--------------------------------------------
    // Sets up the component.
    //--------------------------------------------
    void Awake () {
    }
	
    //--------------------------------------------
    // Use this for initialization
    //--------------------------------------------
    void Start () {
        scene					= Object.FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
    }
	
    //--------------------------------------------
    // Update is called once per frame
    //--------------------------------------------
    void Update () {

    }

    //--------------------------------------------
    // Sets up the player data.
    //--------------------------------------------
    public void SetData( CupState _data, bool _hideLine)
    {
        if( _hideLine ) {
            // The line is destroyed for good, so a later call cannot bring it back.
            Destroy( objectLine );
            objectLine = null;
        }
        if (_data != null){
            state							= _data;
            labelName.Text 					= state.name;
            // -2 means not entered, -1 a default win and 0 out; any other value is formatted as a
            // rank.
            if( state.rank == -2 ) {
                labelRank.Text				= TextDataManager.Change("C_CUP_VALUE_NOT_ENTRY");
            } else if( state.rank == -1 ) {
                labelRank.Text				= TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
            } else if ( state.rank == 0 ) {
                labelRank.Text				= TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
            } else {
                labelRank.Text					= string.Format( TextDataManager.Change("C_CUP_VALUE_RANK"), state.rank );
            }
            labelRecord.Text				= state.state;
            labelRecord2.Text				= state.state2;
            // A rank of -1 never gets a button, and a rank of 0 or more always does. Other
            // negative ranks get one only in phase 4, so rank -2 gets a button in phase 4 and none
            // in phase 3.
            if( (state.rank != -1) && ((state.rank >= 0) || (state.phase == 4)) ) {
                // Each button is parented to this panel and placed at buttonPos.
                button						= Instantiate( buttonPrefab ) as LabelButton;
                if( button != null ) {
                    button.scriptWithMethodToInvoke		= this;
                    button.gameObject.transform.parent = gameObject.transform;
                    button.gameObject.transform.position = buttonPos.transform.position;
                }
            }
        }
    }

    public void OnClickButton()
    {
        DebugTool.Log("OnClickButton" );
        if( scene != null ) {
            // Uses the id of the state from the last SetData with data.
            scene.ShowGameRankList( state.id );
        }
    }
}
