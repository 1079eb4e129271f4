/*
 * Shows one of three child objects for a checkbox according to its state, and reports clicks.
 * m_checkBoxList is indexed by the integer value of ECheckBoxState, so it needs an entry for each
 * of CHECK, DISABLE and DONE. defaultCheckBoxState brings the visuals in line with m_eCheckState
 * at Start and whenever ECheckState is set. A click runs changeBoxState first, so the new state is
 * already visible when the registered callback receives the index read from the object's name.
 */
using UnityEngine;

public class CheckBoxController : MonoBehaviour
{

  // ------------------------------------------------------------------------
  //  delegates

  public delegate void _CallBack(int in_index);

  // ------------------------------------------------------------------------
  //  variables

    public GameObject[] m_checkBoxList;
    /// <summary>
    /// Writing this field directly does not refresh the visuals; set ECheckState instead so that
    /// defaultCheckBoxState runs.
    /// </summary>
    public ECheckBoxState m_eCheckState;
    /// <summary>
    /// While this is null, clicks still change the state but notify nobody.
    /// </summary>
    public _CallBack m_callBack = null;

  // ------------------------------------------------------------------------
  //  set/get property

    public ECheckBoxState ECheckState
    {
       set { m_eCheckState = value; defaultCheckBoxState(); }
       get { return m_eCheckState; }
    }

  // ------------------------------------------------------------------------
  //  methods

  // Use this for initialization
  void Start ()
  {
    defaultCheckBoxState();
  }

  // Update is called once per frame
  void Update ()
  {
  
  }

  public void setCallBack(_CallBack in_callBack)
  {
    m_callBack = in_callBack;
  }

  public void onClickCheckBox()
  {
    changeBoxState();

    if(m_callBack != null)
    {
      // the name of game object is 0->"0_eCheckBox01"
      int nIndex = int.Parse(gameObject.name.Substring(0, 1));
      DebugTool.Log("<color=lime>Click CheckBox Index = "+nIndex+"</color>");
      m_callBack(nIndex);
    }
  }

  public void defaultCheckBoxState()
  {
    // Each case turns on exactly one of the three children. Any other value only logs an error and
    // leaves the objects as they were.
    switch(m_eCheckState)
    {
      case ECheckBoxState.CHECK :
      {
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(true);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(false);

        break;
      }
      case ECheckBoxState.DISABLE :
      {
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(true);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(false);
        break;
      }
      case ECheckBoxState.DONE :
      {
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(true);

        break;
      }
      default:
      {
        DebugTool.LogError("m_eCheckState Out = MAX Or ???");
        break;
      }
    }
  }

  private void changeBoxState()
  {
    // A click moves CHECK to DONE. DISABLE and DONE keep their state and only reassert their
    // visuals, so this method can tick a box but never untick it.
    switch(m_eCheckState)
    {
      case ECheckBoxState.CHECK:
      {
        m_eCheckState = ECheckBoxState.DONE;
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(true);
        break;
      }
      case ECheckBoxState.DISABLE:
      {
        m_eCheckState = ECheckBoxState.DISABLE;
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(true);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(false);
        break;
      }
      case ECheckBoxState.DONE:
      {
        m_eCheckState = ECheckBoxState.DONE;
        m_checkBoxList[(int)ECheckBoxState.CHECK].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DISABLE].SetActive(false);
        m_checkBoxList[(int)ECheckBoxState.DONE].SetActive(true);
        break;
      }
      default:
      {
        DebugTool.LogError("m_eCheckState Out = MAX Or ???");
        break;
      }
    }
  }

  public ECheckBoxState getCheckState()
  {
    return m_eCheckState;
  }
}
