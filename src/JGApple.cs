/*
 * Persists across scene loads only for channel id 13; for every other channel Awake destroys its
 * GameObject.
 */
using UnityEngine;
using LitJson;

public class JGApple : MonoBehaviour
{


    private void Awake()
    {
        var m_channel = Zalrarel.ZalrarelCore.isChannelSDK;
        switch (m_channel)
        {
            case 13:
                DontDestroyOnLoad(this);
                break;
            default:
                Destroy(gameObject);
                break;
        }
    }

}
