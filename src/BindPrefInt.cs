/*
 * Shows an integer preference in the attached label and refreshes it whenever that preference
 * changes. The label's starting text serves as the format when none is set, so {0} marks where the
 * value goes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class BindPrefInt : MonoBehaviour {

	public PlayerPrefsExt.PrefKeys bindedKey;
	
	public string textFormat;
	
	private UILabel label;
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		
		if(textFormat == string.Empty)
			textFormat = label.text;
		
		PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
		
		UpdateText();
	}

	void HandleonPrefChanged (PlayerPrefsExt.PrefKeys key, string newValue)
	{
		if(key == bindedKey)
			UpdateText();
	}
	
	void UpdateText()
	{
		label.text = string.Format(textFormat, PlayerPrefsExt.GetInt(bindedKey, 0));
	}

	void OnDestroy()
	{
		PlayerPrefsExt.onPrefChanged -= HandleonPrefChanged;
	}
}
