/*
 * Closes a window through its button: a press clears PlayerDragAndDrop.windowOn and destroys the
 * button's parent object.
 */
using UnityEngine;

public class WindowCloseButton : MonoBehaviour
{
    UIButton button;




    void Awake()
    {
        button = this.gameObject.GetComponent<UIButton>();
        button.SetValueChangedDelegate(CloseTheWindow);
    }




    public void CloseTheWindow(IUIObject obj)
    {
        PlayerDragAndDrop.windowOn = false;

        Transform parent = this.gameObject.transform.parent;

        Destroy(parent.gameObject);
    }
}
