using UnityEngine;

/// <summary>
/// Position marker on the training pitch view: setting Position shows that position's icon.
/// </summary>
public class TrainingTeamPositionIcon : MonoBehaviour
{
	private FootballerPositionType position = FootballerPositionType.Non;

	public FootballerPositionType Position
	{
		get { return position; }
		set
		{
			position = value;
			string path = PlayerPositionIcon.GetIconPath((int)value, false);
			if (path != null && gameObject.renderer != null)
			{
				gameObject.renderer.material.mainTexture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
			}
		}
	}
}
