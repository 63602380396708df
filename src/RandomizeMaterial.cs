/*
 * Assigns a randomly chosen material to a renderer each time the component is enabled, in the
 * editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomizeMaterial : MonoBehaviour {
	
	public Renderer targetRenderer;
	
	public Material[] materials;
	
	void OnEnable () {
		RandomizeMaterialNow ();
	}
	
	private void RandomizeMaterialNow () {
		if (materials.Length == 0) return;
		
		if (targetRenderer == null) {
			targetRenderer = GetComponent<Renderer> ();
			if (targetRenderer == null) {
				targetRenderer = GetComponentInChildren<Renderer> ();
			}
		}
		
		if (targetRenderer == null) return;
		
		// The integer Random.Range excludes its upper bound, so every index it returns is valid.
		targetRenderer.material = materials[Random.Range (0, materials.Length)];
	}
	
}
