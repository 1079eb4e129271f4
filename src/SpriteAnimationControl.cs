/*
 * Whenever the sprite animation raises changeAnimation, picks a random frame prefix and a matching
 * frame rate for the next run.
 */
using UnityEngine;

public class SpriteAnimationControl : MonoBehaviour
{
    private NGUISpriteAnimation animation;

    void Start()
    {
        // The subscription needs an NGUISpriteAnimation on the same object; without one,
        // GetComponent returns null and the next line throws.
        animation = GetComponent<NGUISpriteAnimation>();
        animation.changeAnimation += animation_changeAnimation;
    }

    void animation_changeAnimation()
    {
        int rnd = Random.Range(0, 2);
        switch (rnd)
        {
            case 0:
                animation.namePrefix = "100";
                animation.framesPerSecond = 30;
                break;
            case 1:
                animation.namePrefix = "200";
                animation.framesPerSecond = 15;
                break;
            case 2:
                animation.namePrefix = "300";
                animation.framesPerSecond = 30;
                break;
            default:
                break;
        }
    }

    void Update()
    {

    }
}
