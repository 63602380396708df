/*
 * Keeps a label reading the Music preference as ON or OFF, set in Start and refreshed only when a
 * pref-changed event reports the Music key.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class MusicButton : MonoBehaviour
{
	void Start()
	{
		UpdateButton();

		PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
	}

	void UpdateButton()
	{
		bool isMusic = PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.Music, false);

		UILabel label = GetComponent<UILabel>();
		label.text = "MUSIC: " + (isMusic ? "ON" : "OFF");
	}

	void HandleonPrefChanged(PlayerPrefsExt.PrefKeys key, string newValue)
	{
		switch (key)
		{
		case PlayerPrefsExt.PrefKeys.Music:
				UpdateButton();
				break;
		}
	}

	void OnDestroy()
	{
		PlayerPrefsExt.onPrefChanged -= HandleonPrefChanged;
	}
}
