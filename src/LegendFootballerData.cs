using UnityEngine;

/// <summary>
/// Component with no behaviour in Start or Update.
/// </summary>
public class LegendFootballerData : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
