/*
 * One helper row in the cup list. SetData shows the owner's club, level, league rank and emblem,
 * and the player's name, position, rarity and total. For a non-zero schedule it also shows the
 * furthest cup phase the helper reached. The info button reports the helper's footballer through
 * the callback with result 1, and the greeting button opens the scene's greeting view.
 * SetupGreetingButton shows the greeted label once the user has been greeted.
 */
using UnityEngine;

[AddComponentMenu("FootballGameScene/CupFriendPlayerPanel")]
public class CupFriendPlayerPanel : MonoBehaviour {

    public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

    private int index							= 0;
    public	Label		labelUserName			= null;
    public	Label		labelPlayerName			= null;
    public	Label		labelRecord				= null;
    public	Label		labelLeagueRank			= null;
    public	Label		labelRank				= null;
    public	Label		labelLevel				= null;
    public	Label		labelTotal				= null;
    public	Label		valueTotal				= null;
    public	Label		labelGreeted			= null;
    public	GameObject	imgEmblem				= null;
    public	GameObject	imgPosition				= null;
    public	LabelButton	buttonGreeting			= null;
    public	CupHelper	helper					= null;
    public	UserData	user					= null;
    private int schedule_id						= 0;
    private RepresentationGameScene scene		= null;
    private Callback callback					= null;
    public	LabelButton	infoButton				= null;
    //--------------------------------------------
    // Sets up the component.
    //--------------------------------------------
    void Awake () {
        // infoButton must be assigned in the prefab, since Awake uses it without a check.
        infoButton.scriptWithMethodToInvoke = this;
    }
	
    //--------------------------------------------
    // Use this for initialization
    //--------------------------------------------
    void Start () {
        if( buttonGreeting != null ) {
            buttonGreeting.scriptWithMethodToInvoke = this;
        }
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
    public void SetData( int _index, CupHelper _data, int _schedule_id, Callback _callback )
    {
        // With null data, every label and field keeps what the earlier call set.
        if( _data != null ){
            index			= _index;
            helper			= _data;
            schedule_id		= _schedule_id;
            callback		= _callback;
            user			= helper.user;
                
            string playername			= string.Empty;
            FootballerPositionType posType = FootballerPositionType.MF;
            // Barcode players take name and position from helper.footballer, and others from PC
            // data by footballer_id. Both branches assign, so the MF default is not shown.
            if (helper.footballer_type == OwnedFootballerType.Barcode){
                //バーコードだったらバーコードデータから
                playername				= helper.footballer.name;
                posType					= helper.footballer.position_id;
            }else{
                PcFootballerData pcData		= DataBase.ManagerBase< PcFootballerDataManager, PcFootballerData >.Get(helper.footballer_id);
                playername					= pcData.name;
                posType						= pcData.position_id;
            }
            labelPlayerName.Text			= playername;
            labelUserName.Text 				= user.club_name;
            labelLevel.Text					= "Level:" + user.level;
            string rank_str					= string.Empty;
            // A zero schedule id skips the cup result, and the rank and record labels keep their
            // earlier text.
            if( this.schedule_id != 0 ) {
                if( helper.cup_result != null ) {
                    rank_str						= string.Empty;
                    HometownData hometownData		= DataBase.ManagerBase< HometownDataManager, HometownData >.Get(user.hometown_id);
                    AreaData areaData					= DataBase.ManagerBase< AreaDataManager, AreaData >.Get(hometownData.area_id);
                    BlockData blockData					= DataBase.ManagerBase< BlockDataManager, BlockData >.Get(areaData.block_id);

                    // Phases are scanned from 3 down to 0, stopping at the first non-zero group
                    // number, so only the furthest phase is shown. For example, group_number {5,
                    // 2, 0, 0} stops at i = 1 and shows the area name with its rank suffix.
                    for( int i = 3; i >= 0 ; i-- ) {
                        rank_str							= string.Empty;
                        if( helper.cup_result.group_number[i] != 0 ) {
                            switch( i ) {
                            case 0:		rank_str	= hometownData.name;		break;
                            case 1:		rank_str	= areaData.name;			break;
                            case 2:		rank_str	= blockData.name;			break;
                            case 3:		rank_str	= TextDataManager.Change("C_CUP_NAME_PHASE_FINAL");		break;
                            }

                            // A default win is checked before the ranking, and a ranking of 0
                            // shows the out text.
                            if( helper .cup_result.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT ) {
                                rank_str						= rank_str + " " + TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
                            } else if(  helper .cup_result.ranking[i] != 0 ) {
                                rank_str						= rank_str + " " + string.Format( TextDataManager.Change("C_CUP_VALUE_RANK"), helper .cup_result.ranking[i] );
                            } else {
                                rank_str						= rank_str + " " + TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
                            }
                            labelRank.Text					= rank_str;
                            rank_str						= string.Empty;
                            int win							= helper.cup_result.win_cnt[i];
                            int lose						= helper.cup_result.lose_cnt[i];
                            int draw						= helper.cup_result.draw_cnt[i];
                            int score_diff					= helper.cup_result.score_diff[i];
                            // Wins, losses, draws and score difference come from the same phase
                            // index.
                            rank_str						= string.Format( TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD2"), win, lose, draw, score_diff );
                            labelRecord.Text				= rank_str;

                            break;

                        }
                    }
                }
            }
            rank_str						= string.Empty;
            // The hometown name is followed by a space. rank_skip 1 adds only one more space, a
            // positive league ranking adds the rank, and anything else adds the out text.
            rank_str					= DataBase.ManagerBase< HometownDataManager, HometownData >.Get(user.hometown_id).name + " ";
            if( helper.rank_skip == 1 ) {
                rank_str	= rank_str + " ";
            } else if( helper.league_ranking > 0 ){
                rank_str	= rank_str + string.Format( TextDataManager.Change("C_CUP_VALUE_RANK"), helper.league_ranking );
            } else {
                rank_str	= rank_str + TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
            }
            labelLeagueRank.Text					= rank_str;
            // _data is the same object as helper at this point.
            labelTotal.Text					= string.Format( TextDataManager.Change("C_CUP_LABEL_FRIEND_RARYTY"), _data.user_footballer.commonData .rarity_id);
            valueTotal.Text					= helper.user_footballer.GetTotal().ToString();
            imgPosition.renderer.material.mainTexture	 = Resources.Load( PlayerPositionIcon.GetIconPath( (int)posType, true ), typeof(Texture2D) ) as Texture2D;
            EmblemData emblemData = DataBase.ManagerBase< EmblemDataManager, EmblemData >.Get(user.emblem_id);
            imgEmblem.renderer.material.mainTexture		= emblemData.LoadIcon();
            // The greeting button object is destroyed on every SetData with data.
            Destroy( buttonGreeting.gameObject );

        }
    }

    //--------------------------------------------
    // Invoked when this button is clicked.
    //--------------------------------------------
    public void OnClickButton(){
        if(scene != null ) {
            // Opens the view for this row's user, if Start found the scene.
            scene.OpenGreetingView( user.id );
        }

    }


    public void OnClickInfoButton()
    {
        DebugTool.Log("OnClickInfoButton" );
        if( callback != null ) {
            callback( index, helper.user_footballer, 1 );
        }
    }

    //--------------------------------------------
    // 対する選手が挨拶されているか調べる
    //--------------------------------------------	
    public void SetupGreetingButton()
    {
        if( buttonGreeting != null ) {
            string labelstr						= string.Empty;
            // When the user is already greeted, the button is removed and the greeted text is
            // shown; otherwise the label is cleared.
            if( GameStateManager.UserData.Value.IsGreeting( user.id ) ) {
                //挨拶してる場合は、パネルを変更
                Destroy( buttonGreeting.gameObject );
                buttonGreeting				= null;
                labelstr						= TextDataManager.Change("C_FRIEND_LABEL_GREETED");								
            
            }
            labelGreeted.Text				= labelstr;
        }
    }

}
