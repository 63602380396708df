using UnityEngine;

/// <summary>
/// The player's hurt sound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayerHurtSound : MonoBehaviour
{
	public AudioClip[] clips;

	/// <summary>
	/// Plays one of the clips unless a sound is still playing.
	/// </summary>
	public void PlaySound()
	{
		if (clips.Length == 0 || audio.isPlaying)
		{
			return;
		}

		audio.PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}
}
