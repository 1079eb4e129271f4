/*
 * Fills a list of cup helper rows. SetupList stores the helper array and schedule id, rebuilds
 * through the base SetupList, then stores the callback. Each row's CupFriendPlayerPanel gets its
 * entry by index and a delegate to CallbackGenerator. That delegate reads the callback field when
 * called, so a callback stored after the rebuild still reaches clicks.
 */
using UnityEngine;

[AddComponentMenu("FootballGameScene/CupFriendPlayerListGenerator")]
public class CupFriendPlayerListGenerator : ListGenerator 
{
    public CupFriendPlayerListGenerator():base(false){}

    public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

    private int schedule_id				= 0;
    private Callback callback			= null;
    private CupHelper[] dataList		= new CupHelper[0];
    //--------------------------------------------
    public void SetupList( CupHelper[] _list, int _schedule_id, Callback _callback)
    {
        dataList		= _list;
        schedule_id		= _schedule_id;
        this.SetupList();
        // Stored after the rebuild; rows hold CallbackGenerator rather than this value, so they
        // still see it.
        callback		= _callback;
    }
    
    //--------------------------------------------
    
    protected override int GetListCount()
    {
        int count 	= 0;
        if (dataList  != null){
            count = dataList.Length; 
        }
        return count;
    }

    
    private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result)
    {
        // With no callback stored, the click is dropped.
        if( callback != null ) {
            callback( _index, _data, _result );
        }
    }

    protected override void SetListItem(ref IUIListObject item)
    {
        if (dataList != null){
            UIListItem listItem 				= item as UIListItem;
            CupFriendPlayerPanel panel				= listItem.gameObject.GetComponent<CupFriendPlayerPanel>();
            if (panel!=null){
                panel.SetData(item.Index,dataList[item.Index],schedule_id,new CupFriendPlayerPanel.Callback(this.CallbackGenerator));
            }
            
        }
        
    }
}
