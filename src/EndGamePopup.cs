/*
 * Pauses the game while the popup is enabled and resumes it when disabled, and marks a new best
 * score.
 */
using UnityEngine;

public class EndGamePopup : MonoBehaviour {
	
	public GameObject[] hideWhenShown;
	
	public GameObject bestScoreIndicator;
	
	// Use this for initialization
	void OnEnable () {
	
		int score 		= GameRoot.Game.score;
		int bestScore   = GameRoot.Game.highscore;
		
		// Checks for equality, which assumes highscore already includes this round's score.
		bestScoreIndicator.SetActive(score == bestScore);
		
		foreach(GameObject obj in hideWhenShown)
			obj.SetActive(false);
		
		Time.timeScale = 0;
	}
	
	void OnDisable()
	{
		Time.timeScale = 1;
	}
}
