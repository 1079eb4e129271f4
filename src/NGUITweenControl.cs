/*
 * Click toggle between two tweens. Each click resets one tween and plays the other forward,
 * alternating between them. It also disables the collider, so further clicks are ignored until
 * ResetCollider is called.
 */
using UnityEngine;

public class NGUITweenControl : MonoBehaviour
{
    public NGUITweener forward;
    public NGUITweener reverse;

    private BoxCollider collider;
    private bool isForward = true;

    void Start()
    {
        collider = GetComponent<BoxCollider>();
        NGUIEventListener listener = NGUIEventListener.Get(gameObject);
        listener.onClick += OnSelfClick;
    }

    private void OnSelfClick(GameObject go)
    {
        collider.enabled = false;
        if (isForward)
        {
            // Resetting the other tween first means that tween starts from its beginning when it
            // is played on the next toggle.
            reverse.ResetToBeginning();
            forward.PlayForward();
            isForward = !isForward;
        }
        else
        {
            forward.ResetToBeginning();
            reverse.PlayForward();
            isForward = !isForward;
        }
    }

    public void ResetCollider()
    {
        collider.enabled = true;
    }
}
