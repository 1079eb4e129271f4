/*
 * A result-list row with per-column label arrays indexed by LEFT, RIGHT and KIND.
 */
using UnityEngine;

public class GameResultScreenListItem : UIListItem
{
		public static readonly int LEFT = 0;
		public static readonly int RIGHT = 1;
		public static readonly int KIND = 2;

		public GameObject[] baseAnchor;

		public Label[] viewName;
		public Label[] viewValue;
}
