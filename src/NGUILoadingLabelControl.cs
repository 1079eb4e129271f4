/*
 * Animates a loading label with zero to three trailing dots, stepping about every half second and
 * then wrapping back to none.
 */
using UnityEngine;

public class NGUILoadingLabelControl : MonoBehaviour
{
    private NGUILabel label;
    private string str = "正在加载中";
    private float a = 0;
    private int n = 0;

    void Start()
    {
        label = GetComponent<NGUILabel>();
    }

    void Update()
    {
        // a accumulates frame time. Once it passes 0.5 s it resets and n advances, so each step
        // lasts a little over half a second.
        if (a > 0.5f)
        {
            a = 0;
            n += 1;
        }
        else
        {
            a += Time.deltaTime;
        }

        if(n>3)
        {
            n = 0;
        }

        switch(n)
        {
            case 0:
                label.text = str + string.Empty;
                break;
            case 1:
                label.text = str + ".";
                break;
            case 2:
                label.text = str + ". .";
                break;
            case 3:
                label.text = str + ". . .";
                break;
            default:
                break;
        }
    }
}
