/*
 * Drives a modal legend dialog. It registers itself with DialogManager as modal when it starts or
 * gets its text, and it shows either an OK button or a Yes/Cancel pair, chosen by the button type.
 * Each click handler hides m_parent, clears the modal state and destroys the dialog. For OK, the
 * callback type picks what follows: ENTRY and RESULT send a save-viewed message to the server,
 * whose handler requests fresh legend info, stores it in GameStateManager.LegendInfo and only then
 * runs m_callBack, while SKILLSLOT runs m_callBack at once.
 */
using UnityEngine;
using Network;

public class LegendDialog : MonoBehaviour
{
    public Label m_mainTextLabel = null;

    public LabelButton m_buttonOk = null;
    public LabelButton m_buttonYes = null;
    public LabelButton m_buttonCancel = null;

    public GameObject m_parent = null;

    private bool isEntry = false;
    private eLegendDialogButtonType eButtonType = eLegendDialogButtonType.NONE;
    /// <summary>
    /// Read only by the switch in OnClickOK; NONE and any value other than ENTRY, RESULT or
    /// SKILLSLOT just destroy the dialog there.
    /// </summary>
    private eLegendDialogCallBackType eCallBaclType = eLegendDialogCallBackType.NONE;

    private bool isPush = false;
    public delegate void legendDialogCallBack();
    /// <summary>
    /// Run by OnClickPositive, and by OnClickOK either directly or after the server refresh;
    /// m_negativeCallBack is run only by OnClickNegative.
    /// </summary>
    public legendDialogCallBack m_callBack = null;
    public legendDialogCallBack m_negativeCallBack = null;

    public bool Entry
    {
        get
        {
            return this.isEntry;
        }
        set
        {
            this.isEntry = value;
        }
    }

    public eLegendDialogCallBackType ELegendDialogCallBackType
    {
        get
        {
            return this.eCallBaclType;
        }
        set
        {
            this.eCallBaclType = value;
        }

    }

    public eLegendDialogButtonType ELegendDialogButtonType
    {
        get
        {
            return this.eButtonType;
        }
        set
        {
            this.eButtonType = value;
            // Any value other than YESNO, NONE included, shows only OK. The null checks let a
            // dialog that lacks some of the buttons still switch modes.
            switch ( this.eButtonType )
            {
                default:
                    if ( this.m_buttonOk != null )
                    {
                        this.m_buttonOk.gameObject.SetActive( true );
                    }
                    if ( this.m_buttonYes != null )
                    {
                        this.m_buttonYes.gameObject.SetActive( false );
                    }
                    if ( this.m_buttonCancel != null )
                    {
                        this.m_buttonCancel.gameObject.SetActive( false );
                    }
                    break;
                case eLegendDialogButtonType.YESNO:
                    if ( this.m_buttonOk != null )
                    {
                        this.m_buttonOk.gameObject.SetActive( false );
                    }
                    if ( this.m_buttonYes != null )
                    {
                        this.m_buttonYes.gameObject.SetActive( true );
                    }
                    if ( this.m_buttonCancel != null )
                    {
                        this.m_buttonCancel.gameObject.SetActive( true );
                    }
                    break;
            }

        }
    }

    // Use this for initialization
    void Start ()
    {
        // AddModal is guarded by IsModal, so when Start and setTextLabel both run, the second call
        // adds nothing while IsModal already reports true.
        DialogManager dialogManager = DialogManager.Instance;
        if ( dialogManager != null )
        {
            DebugTool.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
            if ( !dialogManager.IsModal )
            {
                DebugTool.Log( "<color=magenta>IsAdd Modal</color>" );
                dialogManager.AddModal();
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// The negative callback defaults to null, so calling this with one argument also clears any
    /// negative callback set earlier.
    /// </summary>
    public void setCallBack( legendDialogCallBack in_callBack, legendDialogCallBack in_negativeCallBack = null )
    {
        this.m_callBack = in_callBack;
        this.m_negativeCallBack = in_negativeCallBack;
    }

    public void setNegativeCallBack( legendDialogCallBack in_negativeCallBack )
    {
        this.m_negativeCallBack = in_negativeCallBack;
    }

    public void setTextLabel( string in_text )
    {
        // Sets the text first and then makes sure the dialog is registered as modal, so a dialog
        // that gets its text before Start has run is already modal.
        this.m_mainTextLabel.Text = in_text;
        DialogManager dialogManager = DialogManager.Instance;
        if ( dialogManager != null )
        {
            DebugTool.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
            if ( !dialogManager.IsModal )
            {
                DebugTool.Log( "<color=magenta>IsAdd Modal</color>" );
                dialogManager.AddModal();
            }
        }
    }

    public void OnClickOK()
    {
        this.m_parent.SetActive( false );
        DialogManager dialogManager = DialogManager.Instance;
        if ( dialogManager != null )
        {
            // Unlike the Yes and Cancel handlers, which call SubModal once, this keeps calling
            // SubModal until IsModal reports false.
            while ( true )
            {
                DebugTool.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
                if ( dialogManager.IsModal )
                {
                    DebugTool.Log( "<color=lime>IsSub Modal</color>" );
                    dialogManager.SubModal();
                }
                else
                {
                    break;
                }
            }
        }

        // With no callback set, the dialog is destroyed before the switch, so the ENTRY and RESULT
        // server messages are sent only when m_callBack is set.
        if(m_callBack == null)
        {
            Destroy(gameObject);
            return;
        }

        // Unity's Destroy takes effect at the end of the frame, so the switch below still runs for
        // YESNO dialogs.
        if(this.eButtonType == eLegendDialogButtonType.YESNO)
        {
            Destroy(gameObject);
        }

        switch ( this.eCallBaclType )
        {
            case eLegendDialogCallBackType.ENTRY:
                // The reply goes to entryMessage, and a connection error goes to
                // onCallBackErrorDialog.
                MessageSaveLegendEntryViewed messageSaveLegendEntryViewed = new MessageSaveLegendEntryViewed(entryMessage, GameStateManager.LegendInfo.Value.legend_schedule_id, onCallBackErrorDialog);
                messageSaveLegendEntryViewed.Send();
                break;

            case eLegendDialogCallBackType.RESULT:
                // The previous schedule wins over the current one. For example, previous id 12
                // with result_viewed 0 gives 12 and the current one is never checked. With
                // previous id 0 and current id 15 unviewed, it gives 15. If neither applies,
                // resultID stays 0 and the dialog is destroyed without a message.
                int resultID = 0;
                LegendInfo resultInfo = GameStateManager.LegendInfo.Value;
                if (resultInfo.previous_legend_schedule_id != 0 &&
                    resultInfo.previous_legend_circle_result != null &&
                    resultInfo.previous_legend_circle_result[1].result_viewed == 0)
                {
                    resultID = resultInfo.previous_legend_schedule_id;
                }
                if(resultID == 0 &&
                   resultInfo.legend_schedule_id != 0 &&
                   resultInfo.legend_circle_result != null &&
                   resultInfo.legend_circle_result[1].result_viewed == 0)
                {
                    resultID = resultInfo.legend_schedule_id;
                }

                if (resultID != 0)
                {
                    MessageSaveLegendResultViewed messageSaveLegendResultViewed = new MessageSaveLegendResultViewed(resultID, endMessage, onCallBackErrorDialog);
                    messageSaveLegendResultViewed.Send();
                }
                else
                {
                    Destroy(gameObject);
                }
                break;

            // Runs the callback at once, with no server round trip.
            case eLegendDialogCallBackType.SKILLSLOT:
                m_callBack();
                Destroy(gameObject);
                break;

            default:
                Destroy(gameObject);
                break;
        }
    }

    public void OnClickNegative()
    {
        DebugTool.Log("<color=lime> OnClickNegative </color>");

        this.m_parent.SetActive( false );

        DialogManager dialogManager = DialogManager.Instance;
        if ( dialogManager != null )
        {
            DebugTool.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
            // Removes only one modal level, unlike the loop in OnClickOK.
            if ( dialogManager.IsModal )
            {
                DebugTool.Log( "<color=lime>IsSub Modal</color>" );
                dialogManager.SubModal();
            }
        }

        // The dialog is destroyed in both branches; the callback, when there is one, runs before
        // the Destroy call.
        if(m_negativeCallBack == null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_negativeCallBack();
            Destroy(gameObject);
        }
    }

    public void OnClickPositive()
    {
        this.m_parent.SetActive(false);
        DebugTool.Log("<color=lime> OnClickPositive </color>");
        DialogManager dialogManager = DialogManager.Instance;
        if ( dialogManager != null )
        {
            DebugTool.Log( "<color=magenta>DialogCheck" + dialogManager.IsModal + "</color>" );
            if ( dialogManager.IsModal )
            {
                DebugTool.Log( "<color=lime>IsSub Modal</color>" );
                dialogManager.SubModal();
            }
        }
        if(m_callBack == null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_callBack();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// On a connection error it leaves for the Top scene and returns true. Every other error
    /// returns false, and nothing else is done here.
    /// </summary>
    private bool onCallBackErrorDialog( Message message, ErrorType error, StatusCode status )
    {
        if(error == ErrorType.Connect)
        {
            GameStateManager.GotoScene( GameScene.Top, false );
            return true;
        }
        return false;
    }

    public bool entryMessage( Message in_message )
    {
        MessageSaveLegendEntryViewed messageSaveLegendEntryViewed = (MessageSaveLegendEntryViewed)in_message;
        // Stops, with no refresh, only when the call failed and the entry is also not marked
        // viewed. Either a success or IsEntryViewed goes on to request the legend info.
        if ( in_message.IsSuccess == false && messageSaveLegendEntryViewed.IsEntryViewed == false )
            return false;

        MessageGetLegendInfo messageGetLegendInfo = new MessageGetLegendInfo(getMessageLegendInfo, onCallBackErrorDialog);
        messageGetLegendInfo.Send();
        return true;
    }

    public bool endMessage( Message in_message )
    {
        MessageSaveLegendResultViewed messageSaveLegendResultViewed = (MessageSaveLegendResultViewed)in_message;
        // Same rule as entryMessage: a failed reply still refreshes if IsResultViewed is true.
        if ( in_message.IsSuccess == false && messageSaveLegendResultViewed.IsResultViewed == false )
            return false;

        MessageGetLegendInfo messageGetLegendInfo = new MessageGetLegendInfo(getMessageLegendInfo, onCallBackErrorDialog);
        messageGetLegendInfo.Send();
        return true;
    }

    public bool getMessageLegendInfo( Message in_message )
    {
        if ( in_message.IsSuccess == false )
            return false;

        MessageGetLegendInfo messageGetLegendInfo = (MessageGetLegendInfo)in_message;
        // The stored legend info is updated before m_callBack runs, so the callback sees the
        // refreshed data; the dialog is destroyed only after that.
        GameStateManager.LegendInfo.UpdateData(messageGetLegendInfo.InfoData);
        if(m_callBack != null)
        {
            m_callBack();
        }
        Destroy(gameObject);
        return true;
    }
}
