/*
 * On each left-button release, casts a ray from m_dialogCamera through the mouse position. When
 * the first collider hit is this object's own, it invokes the method named m_invokeMethodName on
 * m_targetObject with no delay.
 */
using UnityEngine;

public class ITemSkillBallUse_BGTrigger : MonoBehaviour
{  
  public Camera m_dialogCamera;
  public string m_invokeMethodName;
  public MonoBehaviour m_targetObject;

  // Use this for initialization
  void Start ()
  {
  }
  
  // Update is called once per frame
  void Update ()
  {
    if(Input.GetMouseButtonUp(0))
    {
      Ray objRay = m_dialogCamera.ScreenPointToRay(Input.mousePosition);
      RaycastHit objHit = new RaycastHit();
      if(Physics.Raycast(objRay.origin, objRay.direction, out objHit, Mathf.Infinity))
      {
        DebugTool.Log("<color=cyan> Hit !!!</color>");
        if(objHit.collider == this.gameObject.collider)
        {
          DebugTool.Log("<color=cyan> Hit !!!</color>");
          m_targetObject.Invoke(m_invokeMethodName, 0.0f);
        }
      }
    }
  }
}
