/*
 * Creates a PresentScene from a prefab under the panel manager and starts it with a fixed id and
 * title. When it ends, its callback destroys the object and forces a garbage collection.
 */
using UnityEngine;
using System;

public class tmp_Scene : MonoBehaviour
{
  public GameObject mPresentPrefab;
  public UIPanelManager mPanelManager;
  public Camera mUiCamera;

  public tmp_Scene()
  {
  }

  //架空写真表示
  public void onStartPresentScene()
  {
    var presentObj = Instantiate(mPresentPrefab) as GameObject;
    // Parented to the panel manager so it appears inside the UI panel hierarchy.
    presentObj.transform.parent = mPanelManager.transform;
    PresentScene scene = presentObj.GetComponent<PresentScene>();

    // 架空写真ダミー。FOOTBALLIST_IDを埋める
    scene.presentStart(136, "Masked Rider", mPanelManager, mUiCamera, () =>
       {
         // gc
         GameObject.Destroy(presentObj);
         presentObj = null;
         System.GC.Collect();
       });
  }
}
