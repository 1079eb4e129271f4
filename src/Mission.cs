/*
 * Holds inspector references to the labels, icon renderer and buttons of a mission and award
 * panel.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
		public NGUILabel missionInfoName;
		public NGUILabel missionInfoDescription;
		public NGUILabel awardInfoName;
		public NGUILabel awardInfoDescription;
		public Renderer awardInfoIcon;
		public GameObject challengeButton;
		public GameObject challengeBackButton;
}
