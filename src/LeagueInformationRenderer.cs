using UnityEngine;

public class LeagueInformationRenderer : MonoBehaviour
{
		private SystemFontRenderer fontRenderer;

		/// <summary>
		/// Binds the text renderer to this object's material once, before any frame draws.
		/// </summary>
		void Awake()
		{
				fontRenderer = gameObject.GetComponent<SystemFontRenderer>();
				fontRenderer.BindMaterial(gameObject.renderer.material);
		}

		// Use this for initialization
		void Start()
		{
	
		}
	
		// Update is called once per frame
		void Update()
		{
	
		}
}
