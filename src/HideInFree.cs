/*
 * Turns its own GameObject off whenever enabled, keeping it hidden.
 */
using UnityEngine;

public class HideInFree : MonoBehaviour {

	void OnEnable () {
	
		gameObject.SetActive (false);
	
	}
}
