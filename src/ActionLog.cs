/*
 * Shows a rolling log of the last three scoring hits in a UI label, fed by the game's hit event,
 * which is subscribed in Awake and removed on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ActionLog : MonoBehaviour
{
	private UILabel label;

	void Start ()
	{
		label = GetComponent<UILabel>();
		label.text = string.Empty;
	}

	void Awake ()
	{
		if (GameRoot.instance == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		GameRoot.Game.onHitScoringObject += HandleonHitScoringObject;
	}

	void HandleonHitScoringObject(ScoringObject objectRef, int score)
	{
		// An empty label still splits into one empty entry, so the first hit takes the append
		// branch with no leading newline.
		string[] s = label.text.Split("\n".ToCharArray());

		if (s.Length < 3)
		{
			label.text += (label.text.Length > 0 ? "\n" : string.Empty) +
						  ScoringObject.GetObjectNameByType(objectRef.objectType) + " +" + score.ToString("D");
		}
		else
		{
			// With three lines, the oldest is dropped: "X +5", "Y +10", "Z +3" plus a 7-point hit
			// becomes "Y +10", "Z +3" and the new entry.
			s[0] = s[1];
			s[1] = s[2];
			s[2] = ScoringObject.GetObjectNameByType(objectRef.objectType) + " +" + score.ToString("D");

			label.text = string.Join("\n", s);
		}
	}

	void OnDestroy()
	{
		if (GameRoot.instance != null)
		{
			GameRoot.Game.onHitScoringObject -= HandleonHitScoringObject;
		}
	}
}
