/*
 * Turns collisions into score and sound. A hit from the player-tagged object scores once its power
 * reaches Config.MinCollisionPowerForScore; any other body needs
 * Config.MinCollisionPowerForNonPlayerObject and this object within Config.MaxCollisionRadius of
 * Player. The static lookups give each kind its points and display name.
 */
using UnityEngine;

/// <summary>
/// Scores when the player hits it, or when another body hits it hard near the player.
/// </summary>
public class ScoringObject : MonoBehaviour
{
	#region variables

	public ScoringObjectType objectType;

	public Vector3 effectOffset = Vector3.zero;

	#endregion

	#region static

	/// <summary>
	/// People, and any value outside the enum, falls to the default, so a People hit gives 25 and a
	/// Boat 50.
	/// </summary>
	public static int GetScoreForObject(ScoringObjectType type)
	{
		switch (type)
		{
		case ScoringObjectType.Ring:
			return 10;
		case ScoringObjectType.Boat:
			return 50;
		case ScoringObjectType.Whale:
			return 100;
		default:
			return 25;
		}
	}

	public static string GetObjectNameByType(ScoringObjectType type)
	{
		switch (type)
		{
		case ScoringObjectType.Ring:
			return "Ring";
		case ScoringObjectType.Boat:
			return "Boat";
		case ScoringObjectType.Whale:
			return "Whale";
		default:
			return "Beach Goer";
		}
	}

	#endregion

	#region unity events

	void OnCollisionEnter(Collision collision)
	{
		// GameRoot's statics stay null until its Awake runs, so collisions before then are
		// ignored.
		if (GameRoot.instance == null)
		{
			return;
		}

		float power = collision.relativeVelocity.magnitude;

		bool scores;
		if (collision.gameObject.CompareTag(Config.PlayerTag))
		{
			scores = power >= Config.MinCollisionPowerForScore;
		}
		else
		{
			scores = power >= Config.MinCollisionPowerForNonPlayerObject &&
				Vector3.Distance(transform.position, Player.position) <= Config.MaxCollisionRadius;
		}

		if (scores)
		{
			GameRoot.Game.HitScoringObject(this);
		}

		if (power >= Config.MinCollisionPowerForSound)
		{
			GameRoot.Sound.GenerateSoundForCollider(collider, collision.contacts[0].point);
		}
	}

	#endregion
}
