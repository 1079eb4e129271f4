/*
 * Sends the game on to the scene set by setNextScene. The target scene and the changed flag are
 * static, so setNextScene can run before this scene exists. The first Update asks for the scene
 * change, and waitRecovery returns false on that call. The mask created in Awake is therefore
 * destroyed on the same frame, and later calls return true.
 */
using UnityEngine;

/// <summary>
/// プレイ中のリカバリー専用
/// このシーンに来たら、指定されたシーンへ遷移する
/// </summary>
public class PurchaseRecoveryScene : MonoBehaviour
{
    public	GameObject prefabScreenMask;

    private	GameObject objectScreenMask;

    static GameScene	m_eNextScene;
    static bool			m_bChangeScene;

    public static void setNextScene (GameScene eScene)
    {
        m_eNextScene = eScene;
    }
	
	void Awake()
    {
		objectScreenMask = (GameObject)GameObject.Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = this.transform;
		objectScreenMask.transform.position	= this.transform.position;
    }


	void Start () {
		// Reset for each instance, so each visit triggers exactly one scene change.
		m_bChangeScene	= false;
	}
	
	void Update()
    {
        bool bWaitLoad = waitRecovery();
        
        if( !bWaitLoad ) {		// ローディング終了
            if( objectScreenMask != null ) {
                Destroy( objectScreenMask );
                objectScreenMask = null;
            }
        }
    }


    static bool waitRecovery ()
    {
        if (!m_bChangeScene)
        {
            // シーン遷移を行う
            GameStateManager.GotoScene (m_eNextScene, true);
            m_bChangeScene	= true;
            return false;
        }
        return true;
    }

}
