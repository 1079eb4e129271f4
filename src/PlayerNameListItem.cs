/*
 * A scroll-list row that shows one of four layouts for a player entry. List-building code fills it
 * through the setter methods; Name also raises a flag so that Update pushes the new text to the
 * font renderer. Start finds the list components two levels up the hierarchy and wires the child
 * SimpleButton to the list's callback, passing this row as its parameter. Update runs every frame:
 * it picks the layout from m_nItemType and, for the name layout, highlights the frame when this
 * row is the list's selected item and lights the rarity stars.
 */
using UnityEngine;

public class PlayerNameListItem : MonoBehaviour {
	
    public long     m_nId = -1;             // プレイヤーコード
    public int      m_nPosition;            // ポジション
    public string   m_strName;              // プレイヤー名
    public int      m_nItemType;            // アイテムタイプ
    /// <summary>
    /// Stays -1 until Rare is called; a negative value skips the star refresh in Update.
    /// </summary>
    public int      m_nRare = -1;           // レア度
    public int      m_nNumber;              // ナンバー
    /// <summary>
    /// Only stored here; no code in this class reads it.
    /// </summary>
    public object   m_Player;           // プレイヤー
    
    public GameObject           m_NameType;
    public GameObject           m_StamenType;
    public GameObject           m_BenchType;
    public GameObject           m_ReserveType;

    public GameObject           m_SelectFrame;
    /// <summary>
    /// Start refills entries from children named "Star1" to "Star8"; a missing child leaves its
    /// slot as it was, which may be null.
    /// </summary>
    public ImageSelectSprite[]  m_objStars = new ImageSelectSprite[8];
    
    public ImageSelectSprite    m_Position;
    
    private bool                m_bUpdate;
    private UIScrollList        m_List;
    private ScrollListForPrefab m_ListScript;
    
    public void Id( long nId)
    {
        m_nId = nId;
    }
    
    public void Name(string strName)
    {
        m_strName = strName;
        // The text is not drawn here; Update applies it on a later frame and then clears the flag.
        m_bUpdate = true;
    }
    
    public void ItemType( int nItemType )
    {
        m_nItemType = nItemType;
    }
    
    public void Position( int nPosition )
    {
        m_nPosition = nPosition;
        // The position value is used directly as the sprite's image index, so it must be a valid
        // index for that sprite.
        m_Position.SelectImage = nPosition;
    }
    
    public void Number( int nNumber )
    {
        m_nNumber = nNumber;
    }
    
    public void Player( object player )
    {
        m_Player = player;
    }
    
    public void Rare( int nRare )
    {
        m_nRare = nRare;
    }
    
    void Start()
    {
        Transform t = this.transform.parent.parent;
        if( m_List == null )
        {
            m_List = t.GetComponent("UIScrollList") as UIScrollList;
        }
        if( m_ListScript == null )
        {
            m_ListScript = t.GetComponent("ScrollListForPrefab") as ScrollListForPrefab;
        }
        SimpleButton sb = this.GetComponentInChildren<SimpleButton>();
        sb.scriptWithMethodToInvoke = m_ListScript.scriptWithMethodToInvoke;
        // Passing the row itself lets the list's callback read this item's fields when the button
        // is pressed.
        sb.methodParam = this;
        sb.m_Camera = m_List.renderCamera;
        sb.PushOfs = 5.0f;
        for( int i = 0; i < m_objStars.Length; ++i )
        {
            Transform star = this.transform.FindChild( "Star" + ( i + 1 ) );
            if( star != null )
            {
                m_objStars[i] = star.GetComponent<ImageSelectSprite>();
            }
            // Resets every found star to image 0 so nothing shows lit before Update sets the
            // rarity.
            if( m_objStars[i] != null )
            {
                m_objStars[i].SelectImage = 0;
            }
        }
    }
    
    void Update()
    {
        // Each case enables one layout group and disables the other three; any value outside 0 to
        // 3 changes nothing.
        switch( m_nItemType )
        {
        case 0:
            GameStateManager.DeactivateChildren(m_NameType, true);
            GameStateManager.DeactivateChildren(m_StamenType, false);
            GameStateManager.DeactivateChildren(m_BenchType, false);
            GameStateManager.DeactivateChildren(m_ReserveType, false);

            m_NameType.SetActiveRecursively( true );
            m_StamenType.SetActiveRecursively( false );
            m_BenchType.SetActiveRecursively( false );
            m_ReserveType.SetActiveRecursively( false );
            // The selection frame and the stars are refreshed only while the list has a selected
            // item, so with no selection both keep their last state.
            UIListItem li = ( UIListItem) m_ListScript.SelectItem;
            if( li != null )
            {
                PlayerNameListItem li2 = (PlayerNameListItem) li.GetComponent("PlayerNameListItem");
                if( li2 == this )
                {
                    m_SelectFrame.active = true;
                }
                else
                {
                    m_SelectFrame.active = false;
                }
                if( m_nRare >= 0 )
                {
                    RarityData rare = RarityDataManager.Get( m_nRare );
                    if( rare != null )
                    {
                        for( int i = 0; i < m_objStars.Length; ++i )
                        {
                            if( m_objStars[i] != null )
                            {
                                // Lights the stars below the rarity id: with rare.id 3, stars 0 to
                                // 2 get image 1 and stars 3 to 7 get image 0.
                                if( i < rare.id )
                                {
                                    m_objStars[i].SelectImage = 1;
                                }
                                else
                                {
                                    m_objStars[i].SelectImage = 0;
                                }
                            }
                        }
                    }
                }
            }
            break;
        case 1:
            GameStateManager.DeactivateChildren(m_NameType, false);
            GameStateManager.DeactivateChildren(m_StamenType, true);
            GameStateManager.DeactivateChildren(m_BenchType, false);
            GameStateManager.DeactivateChildren(m_ReserveType, false);

            m_NameType.SetActiveRecursively( false );
            m_StamenType.SetActiveRecursively( true );
            m_BenchType.SetActiveRecursively( false );
            m_ReserveType.SetActiveRecursively( false );
            break;
        case 2:
            GameStateManager.DeactivateChildren(m_NameType, false);
            GameStateManager.DeactivateChildren(m_StamenType, false);
            GameStateManager.DeactivateChildren(m_BenchType, true);
            GameStateManager.DeactivateChildren(m_ReserveType, false);

            m_NameType.SetActiveRecursively( false );
            m_StamenType.SetActiveRecursively( false );
            m_BenchType.SetActiveRecursively( true );
            m_ReserveType.SetActiveRecursively( false );
            break;
        case 3:
            GameStateManager.DeactivateChildren(m_NameType, false);
            GameStateManager.DeactivateChildren(m_StamenType, false);
            GameStateManager.DeactivateChildren(m_BenchType, false);
            GameStateManager.DeactivateChildren(m_ReserveType, true);

            m_NameType.SetActiveRecursively( false );
            m_StamenType.SetActiveRecursively( false );
            m_BenchType.SetActiveRecursively( false );
            m_ReserveType.SetActiveRecursively( true );
            break;
        }
        // The flag is cleared only once the name layout is active and a SystemFontRenderer child
        // is found, so a name set while another layout shows is applied when the name layout next
        // appears.
        if( m_bUpdate == true )
        {
            // 表示中なら
            if (m_NameType.active == true)
            {
                SystemFontRenderer fr = this.gameObject.GetComponentInChildren<SystemFontRenderer>() as SystemFontRenderer;
                if (fr != null)
                {
                    fr.text = m_strName;
                    // Calls the renderer's Update at once, so the new text is shown on this frame.
                    fr.Update();
                    m_bUpdate = false;
                }
            }
        }
    }
}
