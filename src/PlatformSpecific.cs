/*
 * On Awake, shows the object only on the chosen platform, or only elsewhere when show is false.
 */
using UnityEngine;

public class PlatformSpecific : MonoBehaviour {

	public RuntimePlatform platform;
	public bool show = true;
	
	void Awake () 
	{	
		if(Application.platform == platform)
			gameObject.SetActive(show);
		else 
			gameObject.SetActive(!show);
	}
}
