/*
 * One friend row in the cup friend list. SetData fills club name, level, last play date, friend
 * count and emblem, and routes both buttons to OnClickButton2. Update shows the buttons that match
 * currentState every frame. OnClickButton2 toggles between SELECT and NO_SELECT and reports the
 * click, and the next Update shows the new button set. Invited or inviting friends are forced to
 * NON, which hides all three buttons.
 */
using UnityEngine;

[AddComponentMenu("FootballGameScene/CupFriendPanel")]
public class CupFriendPanel : MonoBehaviour {

    public delegate void Callback( int _index,FriendData _data,FM_FriendView.SHORTCUT_TYPE stype );
	
    /// <summary>
    /// NO_SELECT shows the number selector and button, SELECT shows button2 only, and NON hides all
    /// three.
    /// </summary>
    public enum STATE {
        SELECT,
        NO_SELECT,
        NON
    }

    private	int		index					= 0;
    public	FriendData	friendData			= null;
    public	Label		labelName			= null;
    public	Label		labelLevel			= null;
    public	Label		labelLastPlay		= null;
    public	Label		labelTime			= null;
    public	Label		labelFriendNumber	= null;
    public	Label		labelGreeted		= null;
    public	GameObject	imageEmblem			= null;
    public	Transform	positionButton1		= null;
    public	Transform	positionButton2		= null;
    public	LabelButton button 				= null;
    public	LabelButton button2 			= null;
    private	Callback callback				= null;
    private	FM_FriendView.SHORTCUT_TYPE stype1;
    private	FM_FriendView.SHORTCUT_TYPE stype2;
    private	FriendMatchScene scene					= null;
    public	CupFriendPanel.STATE	currentState;
    public	GameObject	numselectorButton	= null;
    public	Label	numstr				= null;
    public	int		currentNumber;

    //--------------------------------------------
    // Sets up the component.
    //--------------------------------------------
    void Awake () {
        scene					= Object.FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
        // Kept out of the inspector and hidden until Update shows it for NO_SELECT.
        numselectorButton.hideFlags = HideFlags.HideInInspector;
        GameStateManager.DeactivateChildren( numselectorButton, false );
        numselectorButton.SetActiveRecursively(false);
    }

    public void OnDestroy()
    {

    }

    //--------------------------------------------
    // Use this for initialization
    //--------------------------------------------
    void Start () {
    }
	
    //--------------------------------------------
    // Update is called once per frame
    //--------------------------------------------
    void Update () {
        //状態の管理
        if( button2 != null ) {
            // When button2 is assigned, SetData must run before the first Update because
            // friendData is read here. This override beats any state a click sets, so an invited
            // or inviting row stays hidden.
            if( (friendData.FriendState == FriendData.STATE.STATUS_INVITED) 
               || (friendData.FriendState == FriendData.STATE.STATUS_INVITING ) ) {
                currentState = CupFriendPanel.STATE.NON;
            }
            // In each state, the children and the objects themselves are switched together, in the
            // same order.
            if( ( currentState == CupFriendPanel.STATE.NO_SELECT ) ) {
                GameStateManager.DeactivateChildren( numselectorButton.gameObject, true );
                GameStateManager.DeactivateChildren( button2.gameObject, false );
                GameStateManager.DeactivateChildren( button.gameObject, true );
                numselectorButton.gameObject.SetActiveRecursively(true);
                button2.gameObject.SetActiveRecursively(false);
                button.gameObject.SetActiveRecursively(true);
                // Both buttons get the same text, whichever of them is visible.
                button2.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_INVALID_BUTTON");
                button.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_INVALID_BUTTON");
            } else if( ( currentState == CupFriendPanel.STATE.SELECT ) ) {
                GameStateManager.DeactivateChildren( numselectorButton.gameObject, false );
                GameStateManager.DeactivateChildren( button2.gameObject, true );
                GameStateManager.DeactivateChildren( button.gameObject, false );
                numselectorButton.gameObject.SetActiveRecursively(false);
                button2.gameObject.SetActiveRecursively(true);
                button.gameObject.SetActiveRecursively(false);
                button2.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_ENABLE_BUTTON");
                button.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_ENABLE_BUTTON");
            } else {
                GameStateManager.DeactivateChildren( numselectorButton.gameObject, false );
                GameStateManager.DeactivateChildren( button2.gameObject, false );
                GameStateManager.DeactivateChildren( button.gameObject, false );
                numselectorButton.gameObject.SetActiveRecursively(false);
                button2.gameObject.SetActiveRecursively(false);
                button.gameObject.SetActiveRecursively(false);
            }            
        }
    }

	
    //--------------------------------------------
    // Sets up the player data.
    //--------------------------------------------
    public void SetData( int _index, FriendData _data,Callback _callback )
    {
        // Reset on each SetData so a reused row starts with the selector hidden until Update.
        GameStateManager.DeactivateChildren( numselectorButton, false );
        numselectorButton.SetActiveRecursively(false);
        index 			= _index;
        friendData		= _data;
        //リスト項目の更新処理

        bool isLastPlay			= false;
        if (friendData != null){
            UserData user = friendData .UserData;
            if (user != null){
                labelName.Text 		= user.club_name;
                labelLevel.Text		= "Lv." + user.level;

                labelTime.Text		=string.Empty;
                
                DebugTool.Log(user.club_name + " - " + user.played_at);
                // When played_at is empty, labelTime stays empty and labelLastPlay keeps its
                // earlier text.
                if (string.IsNullOrEmpty(user.played_at)==false){
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
                    System.DateTime playdate		= System.DateTime.Parse(user.played_at);
                    // The date is shown as year, month and day, with month and day zero-padded to
                    // two digits.
                    string laststr 					= string.Format("{0}-{1:D2}-{2:D2}",playdate.Year,playdate.Month,playdate.Day);
                    labelTime.Text 					= laststr;
                }
                

                int maxCount	= DataBase.ManagerBase< ClubLevelDataManager, ClubLevelData >.Get(user.level).max_friend_cnt;
                // Friends plus received and sent invitations; for example 10 + 2 + 1 = 13 is shown
                // against the maximum for the user's club level.
                int currentCount= user.friend_count + user.friend_invited_count + user.friend_inviting_count;
                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"),currentCount,maxCount);

                // The emblem is set only for a positive id; otherwise the earlier texture stays.
                if (user.emblem_id>0){
                    EmblemData emblemdata		= DataBase.ManagerBase< EmblemDataManager, EmblemData >.Get(user.emblem_id);
                    imageEmblem.renderer.material.mainTexture 	= emblemdata.LoadIcon();
                }
            }

            System.TimeSpan since = System.DateTime.Now - System.DateTime.Parse(friendData.LastLogin);
            isLastPlay			= ((int)(since.TotalHours)) < 24;

            DebugTool.Log(since.TotalHours);
        }

        //コールバック
        callback		= _callback;

        // Buttons are set up only when a callback is given. Both buttons go to OnClickButton2 with
        // empty text, and Update replaces that text.
        if (callback!=null){

            string	lebel1_str		= string.Empty;
            string	lebel2_str		= string.Empty;

            string greetedStr 		= string.Empty;

            // Fixed here, so every click through OnClickButton2 reports INVITED_COMPETITION.
            stype2		= FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;

            if( button != null ) {
                button.Text				= lebel1_str;
                button.scriptWithMethodToInvoke		= this;
                button.methodToInvoke				= "OnClickButton2";
            }
            if( button2 != null ) {
                button2.Text				= lebel2_str;
                button2.scriptWithMethodToInvoke		= this;
                button2.methodToInvoke				= "OnClickButton2";
            }

            labelGreeted.Text = greetedStr;


        }
    }

    //--------------------------------------------
    // Invoked when this button is clicked.
    //--------------------------------------------
    public void OnClickButton(){
        DebugTool.Log("OnClickButton " +(callback != null));
        if (callback != null){
            callback(index,friendData,stype1);
        }
    }


    public void OnClickButton2()
    {
        DebugTool.Log("OnClickButton " + (callback != null));
        // A NON row keeps its state, but the callback still fires.
        if( currentState == CupFriendPanel.STATE.NO_SELECT ) {
            currentState = CupFriendPanel.STATE.SELECT;
        } else if( currentState == CupFriendPanel.STATE.SELECT ) {
            currentState = CupFriendPanel.STATE.NO_SELECT;
        }
        if (callback != null)
        {
            callback(index, friendData, stype2);
        }
        
    }


    public void Clone( CupFriendPanel _cup )
    {
        // Copies selection, number and the shown number text from another panel, so numstr must be
        // set on both.
        currentState = _cup.currentState;
        currentNumber = _cup.currentNumber;
        numstr.Text = _cup.numstr.Text;
    }

}
