/*
 * Shows a player's position through two renderers, a normal icon and a drag icon. SetIcon loads
 * both textures from Resources by position number, then Show enables whichever matches isDrag, so
 * exactly one is visible until Hide turns both off.
 */
using UnityEngine;

public class PlayerPositionIcon : MonoBehaviour {

    public Renderer normalIcon;
    public Renderer dragIcon;

    public bool isDrag;

	void Awake () 
    {
        
	}

    void OnDestroy()
    {
    }

    void Start()
    {
    }

	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Stores the drag state and redraws at once, so later Show calls keep it.
    /// </summary>
    public void SetDrag(bool _drag)
    {
        isDrag = _drag;
        Show();
    }
    
    public void Show()
    {
        normalIcon.enabled = !isDrag;
        dragIcon.enabled = isDrag;
    }

    public void Hide()
    {
        normalIcon.enabled = false;
        dragIcon.enabled = false;
    }

    /// <summary>
    /// For a position GetIconPath does not know, both paths are null and the current textures stay,
    /// but Show still enables one icon.
    /// </summary>
    public void SetIcon(int _position)
    { 
        string _normalUrl;
        string _dragUrl;

        _normalUrl = GetIconPath(_position, false);

        if (_normalUrl != null)
        {
			normalIcon.material.mainTexture = Resources.Load(_normalUrl, typeof(Texture2D)) as Texture2D;
        }
        
        _dragUrl = GetIconPath(_position, true);
        
        if (_dragUrl != null)
        {
			dragIcon.material.mainTexture = Resources.Load(_dragUrl, typeof(Texture2D)) as Texture2D;
        }
        

        Show();
    }

    /// <summary>
    /// 1 maps to the forward paths, 2 to midfielder, 3 to defense and 4 to goalkeeper; any other
    /// number gives null.
    /// </summary>
    public static string GetIconPath(int _position, bool _drag) 
    {
        string _res = null;

        switch (_position)
        {
            case 3 :
                if(!_drag)
                {
                    _res = "GUI/Position/uiTeamPositionDefense";
                }
                else
                {
                    _res = "GUI/Position/uiTeamPositionDefenseDrag";
                }
                break;
           case 2 :
                if(!_drag)
                {
					_res = "GUI/Position/uiTeamFieldMidfielder";
                }
                else{
                     _res = "GUI/Position/uiTeamFieldMidfielderdDrag";
                }
                break;
           case 1 :
                if(!_drag)
                {
                     _res = "GUI/Position/uiTeamForward";
                }
                else{
                     _res = "GUI/Position/uiTeamForwardDrag";
                }
                break;
           case 4 :
                if(!_drag)
                {
                   _res = "GUI/Position/GKButton";
                }
                else{
                     _res = "GUI/Position/uiTeamGoalKeeperDrag";
                }
                break;
         }

        return _res;
    }
}
