/*
 * Builds and drives a player avatar model from an AvatarInfomation description. All controllers
 * share a static one-element prefab list that is loaded on first use. Create copies the
 * description and calls Generate, which builds the model, parents it under this object and finds
 * the pack child whose renderer controls visibility. The static LoadMotion helpers instantiate a
 * motion resource and copy its clips onto the prefab or onto the players of the current match. The
 * animation methods turn AnimationId values into clip labels and do nothing while no avatar is
 * built.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace PlayerAvatar
{
	/// <summary>
	/// Avatarが変わる場合はAvatarInfomationの方に手を加える。
	/// </summary>
	public class AvatarController : MonoBehaviour
	{
		public static readonly string NAME_AVATAR = "PlayerAvatar";

		/// <summary>
		/// Shared by all controllers; filled on first PrefabList access and cleared on application
		/// quit or by InitialCheck.
		/// </summary>
		private static GameObject[] prefabList = null;

		private GameObject avatar = null;
		private GameObject pack = null;

		protected AvatarInfomation infomation = new AvatarInfomation();

		public static GameObject[] PrefabList {
			get {
				if (prefabList == null) {
					// The list always has one slot, loaded from RESOURCE_PREFAB_PATH + "Player";
					// Resources.Load leaves the slot null when nothing is found.
					prefabList = new GameObject[1];
					for (int i = 0; i < prefabList.Length; i++) {
						string resource = AvatarDefine.RESOURCE_PREFAB_PATH
										+ "Player";
						prefabList [i] = Resources.Load (resource) as GameObject;
					}
				}

				return prefabList;
			}
		}

		// モデルを作り直さなくても着せ替え可能にする場合はコレを使う
		public static void SetupPrefab (GameObject _prefab)
		{
			if (prefabList == null) {
				prefabList = new GameObject[1];
			}
			// Replaces slot 0 only; avatars already generated keep their models until Generate
			// runs again.
			prefabList [0] = _prefab;
		}

		public AvatarInfomation Infomation {
			get {
				return infomation;
			}
			set {
				infomation.CopyFrom (value);
			}
		}

		#region initialize method

		public void OnApplicationQuit ()
		{
			if (prefabList != null) {
				prefabList = null;
			}
		}

		public void Awake ()
		{
			LoadPrefab ();
		}

		// キャラクター用モーションをロードする。相変わらずどうしようもない。
		public static void LoadMotion ()
		{
			// Needs prefabList already loaded, because the Animation of slot 0 receives the clips.
			Instantiate (Resources.Load ("Character/Motion/modelMotion"));
			animetionData = FindObjectOfType (typeof(Animation)) as Animation;

			Animation prefabAnime = prefabList [0].animation;
			Animation motionAnime = animetionData;

			DebugTool.LogWarning ("_anime=" + prefabAnime);

			// Walks AnimationId values from F_Stand while their numeric value is below 60, copying
			// each clip the motion source has under that label.
			for (AnimationId anime = AnimationId.F_Stand; (int)anime < 60; ++anime) {
				string name = anime.GetLabel ();
				AnimationState state = motionAnime [name];
				if (state != null) {
					prefabAnime.AddClip (motionAnime.GetClip (name), name);
				}
			}			
		}

		public static void LoadMotion2 ()
		{
			GameObject motionObject = Instantiate (Resources.Load ("Character/Motion/modelMotion")) as GameObject;
			// Here the clips come from the Animation under the instantiated motion object. They
			// are copied onto each field player, each non-null sub player and the goal keeper; the
			// opposing team has no sub player pass.
			animetionData = motionObject.GetComponentInChildren<Animation> ();

			Animation playerAnime = animetionData;
			Animation motionAnime = null;
			Player player = null;

			TheGame gameOb = FindObjectOfType (typeof(TheGame)) as TheGame;

			int ii = 0;
			if (gameOb.playerTeam != null) {
				for (ii = 0; ii < gameOb.playerTeam.fieldPlayers.Length; ii++) {
					player = gameOb.playerTeam.fieldPlayers [ii].GetComponent<Player> ();
					motionAnime = player.GetAnimation ();
					setUpMotion (playerAnime, motionAnime);
				}

				for (ii = 0; ii < gameOb.playerTeam.subPlayers.Length; ii++) {
					if (gameOb.playerTeam.subPlayers [ii] == null) {
						continue;
					}
					player = gameOb.playerTeam.subPlayers [ii].GetComponent<Player> ();
					motionAnime = player.GetAnimation ();
					setUpMotion (playerAnime, motionAnime);
				}

				player = gameOb.playerTeam.goalKeeper.GetComponent<Player> ();
				motionAnime = player.GetAnimation ();
				setUpMotion (playerAnime, motionAnime);
			}

			if (gameOb.opposingTeam != null) {
				for (ii = 0; ii < gameOb.opposingTeam.fieldPlayers.Length; ii++) {
					player = gameOb.opposingTeam.fieldPlayers [ii].GetComponent<Player> ();
					motionAnime = player.GetAnimation ();
					setUpMotion (playerAnime, motionAnime);
				}
				player = gameOb.opposingTeam.goalKeeper.GetComponent<Player> ();
				motionAnime = player.GetAnimation ();
				setUpMotion (playerAnime, motionAnime);
			}
		}

		/// <summary>
		/// fromAnime is the source and distAnime the receiver; labels the source lacks are skipped.
		/// </summary>
		private static void setUpMotion (Animation fromAnime, Animation distAnime)
		{
			DebugTool.Log ("setUpMotion");
			for (AnimationId anime = AnimationId.F_Stand; (int)anime < 60; ++anime) {
				string name = anime.GetLabel ();
				AnimationState state = fromAnime [name];
				if (state != null) {
					distAnime.AddClip (fromAnime.GetClip (name), name);
				}
			}
		}

		public static void DestroyMotion ()
		{
			// Destroys the stored Animation component, clears the reference and unloads assets
			// that are no longer referenced.
			Destroy (animetionData);
			animetionData = null;
			Resources.UnloadUnusedAssets ();
		}

		// 初期チェック
		public static void InitialCheck ()
		{
			// Clearing the cache first forces a fresh Resources load.
			prefabList = null;
			LoadPrefab ();

			if (prefabList == null) {
				throw new Exception ("nothing avatar prefab list");
			}
		}

		private static void LoadPrefab ()
		{
			// リソース関連(キャッシュ化は不可能)
			if (prefabList == null) {
				// Reading PrefabList performs the load; the check only drives the log line.
				if (PrefabList != null) {
					DebugTool.Log ("AvatarController#LoadPrefab load prefabList");
				}
			}
		}
		#endregion
		#region avatar instantiate method
		public static AvatarController Create (AvatarInfomation info)
		{
			GameObject go = new GameObject();
			AvatarController controller = go.AddComponent (typeof(AvatarController)) as AvatarController;
			controller.infomation.CopyFrom (info);
			controller.Generate ();
			return controller;
		}

		public static AvatarController Create2 (AvatarInfomation info)
		{
			GameObject go = new GameObject();
			// Unlike Create, no model is built here; the caller must call Generate later.
			AvatarController controller = go.AddComponent (typeof(AvatarController)) as AvatarController;
			controller.infomation.CopyFrom (info);
			return controller;
		}
		#endregion
		#region public method
		public void CleanAvatar ()
		{
			Destroy (avatar);
			avatar = null;
			pack = null;
			// Runs a collection right after the model is destroyed.
			MemoryUtility.SystemGC ();
		}

		public bool IsClean ()
		{
			return (avatar == null && pack == null);
		}

		public void Generate ()
		{
			// 着せ替えアイテムを外す
			CleanAvatar ();

			// The previous model was destroyed just above, so each Generate builds from scratch.
			GameObject go = infomation.Generate (PrefabList);
			avatar = go;
			if (avatar == null) {
				DebugTool.LogError ("AvatarController#Generate can not create avatar.");
			} else {
				avatar.name = NAME_AVATAR;

				// パックはアバターパッケージからのみ検索
				Transform trans = Utility.SearchComponentInChildren<Transform> (avatar, AvatarInfomation.NAME_PACK);
				// If no child named NAME_PACK exists, the built model is discarded by the final
				// CleanAvatar, which leaves IsClean true.
				if (trans == null) {
					DebugTool.LogError ("AvatarController#Generate not found pack.");
				} else {
					pack = trans.gameObject;
					avatar.transform.parent = base.transform;
					// The local transform is reset so the avatar sits at this object's origin with
					// unit scale and no rotation.
					avatar.transform.localPosition = Vector3.zero;
					avatar.transform.localRotation = Quaternion.identity;
					avatar.transform.localScale = Vector3.one;

					// レイヤ(書いてはいるが、おそらく効果は無い。FrustrumCullingで消されているものは無効。)
					Utility.SetLayerRecursively (avatar, gameObject.layer);

					// 点滅禁止(ニュアンス含まれてる？)
					if (!gameObject.active) {
						// When this controller is inactive, the new model is switched off too, so
						// it does not show on its own.
						GameStateManager.DeactivateChildren (avatar.gameObject, gameObject.active);
						avatar.gameObject.SetActiveRecursively (gameObject.active);
					}

					return;
				}
			}

			// Reached only on failure; successful generation returns before this point.
			CleanAvatar ();
		}

		public bool IsVisible ()
		{
			// Without a pack the avatar counts as invisible, and SetVisible does nothing.
			if (pack == null) {
				return false;
			}
			return pack.renderer.enabled;
		}

		public void SetVisible (bool visible)
		{
			if (pack == null) {
				return;
			}
			pack.renderer.enabled = visible;
		}
		/*
		 * アニメーション関連
		 */
		public Animation GetAnimation ()
		{
			if (avatar == null) {
				DebugTool.LogWarning ("AvatarController#GetAnimation nothing.");
				return null;
			}

			return avatar.animation;
		}

		public AnimationState GetAnimationState (AnimationId a)
		{
			Animation anim = GetAnimation ();
			if (anim == null) {
				return null;
			}

			string state = a.GetLabel ();
			return anim [state];
		}

		public bool IsPlayingAnimation (AnimationId? a = null)
		{
			Animation anim = GetAnimation ();
			if (anim == null) {
				return false;
			}

			// With no id, this reports whether any clip is playing.
			if (!a.HasValue) {
				return anim.isPlaying;
			}

			string state = a.Value.GetLabel ();
			return anim.IsPlaying (state);
		}

		public void PlayAnimation ([Optional] AnimationId? a, [Optional, DefaultParameterValue(PlayMode.StopSameLayer)] PlayMode mode)
		{
			Animation anim = GetAnimation ();
			if (anim == null) {
				return;
			}

			// With no id, the default clip plays. The mode defaults to StopSameLayer, and
			// CrossFadeAnimation's fade length defaults to 0.3 seconds.
			if (!a.HasValue) {
				anim.Play (mode);
			} else {
				string state = a.Value.GetLabel ();
				anim.Play (state, mode);
			}
		}

		public void CrossFadeAnimation (AnimationId a, [Optional, DefaultParameterValue(0.3f)] float fadeLength, [Optional, DefaultParameterValue(PlayMode.StopSameLayer)] PlayMode mode)
		{
			Animation anim = GetAnimation ();
			if (anim == null) {
				return;
			}

			string state = a.GetLabel ();
			anim.CrossFade (state, fadeLength, mode);
		}

		public void StopAnimation (AnimationId? a = null)
		{
			Animation anim = GetAnimation ();
			if (anim == null) {
				return;
			}

			if (!a.HasValue) {
				anim.Stop ();
			} else {
				string state = a.Value.GetLabel ();
				anim.Stop (state);
			}
		}
		#endregion

		/// <summary>
		/// Motion source kept from LoadMotion or LoadMotion2 until DestroyMotion.
		/// </summary>
		private static Animation animetionData;
	}
}
