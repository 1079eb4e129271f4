/*
 * Fills each row's CupFriendPanel from a friend array and passes the panel's button callback on to
 * the caller. SetFriendList stores the array and callback before calling SetupList. GetListCount
 * reports the array length, or 0 for null, and SetListItem binds the entry at each row's index.
 */
using UnityEngine;

//世界大会の対人戦のフレンドのリストのgenerator

[AddComponentMenu("FootballGameScene/CupFriendListGenerator")]
public class CupFriendListGenerator : ListGenerator 
{
    public CupFriendListGenerator():base(false){}

    public delegate void Callback( int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype );

    private Callback callback				= null;
    private FriendData[] dataList			= new FriendData[0];
    //--------------------------------------------
    public void SetFriendList(FriendData[] _list,Callback _callback)
    {
        dataList		= _list;
        callback		= _callback;
        this.SetupList();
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


    protected override void SetListItem(ref IUIListObject item)
    {
        if (dataList != null){
            UIListItem listItem 				= item as UIListItem;
            CupFriendPanel panel				= listItem.gameObject.GetComponent<CupFriendPanel>();
            if (panel!=null){
                // Each panel gets a delegate to this generator, so a click reaches whatever
                // callback is stored at that moment.
                panel.SetData(item.Index,dataList[item.Index],new CupFriendPanel.Callback(this.CallbackFriendListGenerator));
            }

        }

    }

    private void CallbackFriendListGenerator(int _index,FriendData _data,FM_FriendView.SHORTCUT_TYPE _stype)
    {
        // The panel callback has no activity data, so null fills that argument.
        if (callback!=null) callback(_index,_data,null,_stype);
    }



}
