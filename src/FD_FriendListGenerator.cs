/*
 * Supplies an array of FriendData as rows to the ListGenerator base, giving each row's
 * FD_FriendPanel its index and data and a relay that forwards panel events to the caller's
 * delegate with a null ActivityData.
 */
using UnityEngine;
using Network;

public class FD_FriendListGenerator : ListGenerator {

    // コールバック
    public delegate void Callback( int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype );
    private Callback callback = null;
    
    // フレンドリスト (FriendData)
    private FriendData[] dataList = new FriendData[0];


    public FD_FriendListGenerator() : base(false){

    }
    

    public void SetFriendList( FriendData[] _list, Callback _callback )
    {
        dataList = _list;
        callback = _callback;        
        SetupList();
    }


    // リストの数を設定する
    protected override int GetListCount()
    {
        if(dataList != null)
        {
            return dataList.Length;
        }
        return 0;
    }
    
    // lineに応じたデータセットを行う
    protected override void SetListItem( ref IUIListObject item )
    {
        if(dataList != null)
        {
            UIListItem listitem = (UIListItem)item;
            
            FD_FriendPanel itempanel = listitem.gameObject.GetComponent<FD_FriendPanel>();
            
            if(itempanel != null)
            {
                // item.Index indexes dataList directly, so the row count must match the array that
                // was set last.
                itempanel.SetData( item.Index, dataList[item.Index], CallbackFriendListGenerator );
            }
        }
    }

    private void CallbackFriendListGenerator( int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype )
    {
        if(callback != null)
        {
            // This list has no activity data, so that argument is always null.
            callback( _index, _data, null, _stype );
        }
    }

}
