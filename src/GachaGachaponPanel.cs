/*
 * Plays the player-get scene for a drawn player, then hands control back to the gacha scene. setup
 * picks the field or keeper uniform and body texture by the player's position, spawns the prefab
 * under the gachapon panel and, when the scene reports back, destroys it and calls
 * onCLick_ToResult. initialize must come first for that callback.
 */
using UnityEngine;

public class GachaGachaponPanel : MonoBehaviour
{
	public GameObject mPlayerGetScenePrefab;
	public UIPanel mGachaponPanel;

	private GachaScene	mGachaScene = null;

	public void initialize( GachaScene gachaScene )
	{
		this.mGachaScene	= gachaScene;
	}

	public void setup( int playerId )
	{
		CommonFootballerData		footballer		= DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get( playerId );
		UserData					userData		= GameStateManager.UserData.Value;
		UniformAvatarInfomation		uniform			= null;
		Texture[]					texture			= null;
		// Without user data, uniform and texture stay null and are passed on as null.
		if( userData != null ) {
			if( footballer.position_id != FootballerPositionType.GK ) {
				uniform		= userData.field_uniform;
				texture		= GameStateManager.Instance.GetFeildPlayerBodyTexture();
			} else {
				uniform		= userData.keeper_uniform;
				texture		= GameStateManager.Instance.GetGoalKeeperBodyTexture();
			}
		}

		GameObject playerGetSceneObj = (GameObject)Instantiate(this.mPlayerGetScenePrefab);
        PlayerGetScene playerGetScene = playerGetSceneObj.GetComponent<PlayerGetScene>();

		this.mGachaponPanel.gameObject.SetActive( true );
		playerGetSceneObj.transform.parent 			= this.mGachaponPanel.gameObject.transform;

		playerGetScene.StartAction( footballer, uniform, texture, delegate( PlayerGetScene _scene, int _result ) {
			Destroy( playerGetSceneObj );
			this.mGachaScene.onCLick_ToResult();
		});
	}
}
