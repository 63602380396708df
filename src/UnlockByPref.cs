/*
 * Locks or unlocks a button based on an integer preference reaching a threshold and toggles two
 * sets of objects to match. It listens for preference changes only while enabled.
 */
using UnityEngine;

public class UnlockByPref : MonoBehaviour {

	public PlayerPrefsExt.PrefKeys prefKey;
	public int minUnlockValue;
	public GameObject[] showWhenLocked;
	public GameObject[] showWhenUnlocked;
	
	public bool locked
	{
		get;
		private set;
	}
	
	void OnEnable()
	{
		PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
	}
	
	void OnDisable()
	{
		PlayerPrefsExt.onPrefChanged -= HandleonPrefChanged;
	}

	void HandleonPrefChanged (PlayerPrefsExt.PrefKeys key, string newValue)
	{
		if(key == prefKey) UpdateState();
	}
	
	
	// Use this for initialization
	void Start () {
		UpdateState();
	}
	
	void UpdateState()
	{
		int value = PlayerPrefsExt.GetInt(prefKey, 0);
		// Needs a UIButton on the same GameObject.
		UIButton button = GetComponent<UIButton>();
		
		// A value equal to minUnlockValue counts as unlocked. For example, with a minimum of 3, a
		// value of 3 unlocks and 2 stays locked.
		locked = value < minUnlockValue;
		
		button.isEnabled = !locked;
		
		foreach(GameObject obj in showWhenLocked)
		{
			obj.SetActive(locked);
		}
		
		foreach(GameObject obj in showWhenUnlocked)
		{
			obj.SetActive(!locked);
		}
	}
}
