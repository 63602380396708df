/*
 * Plays a sound on the attached AudioSource when the player collides, unless it is already
 * playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerSound : MonoBehaviour {
	
	public AudioClip[] clips;
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == Config.PlayerTag && !audio.isPlaying){
			// An empty clips array falls back to the source's own clip.
			audio.PlayOneShot(clips.Length == 0 ? audio.clip : clips[Random.Range(0, clips.Length)]);
		}
	}
	
}
