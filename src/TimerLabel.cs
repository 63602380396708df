/*
 * Shows the game's remaining time as MM:SS inside the label's starting text, used as the format.
 * It turns itself off when there is no GameRoot instance.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TimerLabel : MonoBehaviour {
	
	UILabel label;
	string format;
	
	// Use this for initialization
	void Awake () {
		
		if(GameRoot.instance == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		label = GetComponent<UILabel>();
		format = label.text;
	}
	
	// Update is called once per frame
	void Update () {
		float time = GameRoot.Game.timeLeft;
		
		// For example, 125.7 seconds gives minutes 2 and seconds 5, which display as "02:05".
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = Mathf.FloorToInt(time - minutes * 60);
		
		string showTime = minutes.ToString("D2") + ":" + seconds.ToString("D2");
		label.text = string.Format(format, showTime);
		
	}
}
