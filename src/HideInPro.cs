/*
 * On every enable, sets its own GameObject active, keeping it shown.
 */
using UnityEngine;

public class HideInPro : MonoBehaviour {

	void OnEnable () {
	
		gameObject.SetActive (true);
	
	}
}
