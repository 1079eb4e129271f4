using UnityEngine;

public class StadiumMaterialRenderQueue : MonoBehaviour {
	public int[] renderQueue;
	public Material[] materials;

	// Use this for initialization
	void Awake () {
		// Pairs materials with renderQueue by position; renderQueue needs at least as many entries
		// as materials, or indexing throws.
		int i = 0;
		foreach (Material mat in materials) {
			mat.renderQueue = renderQueue[i];
			i ++;
		}
	
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
}
