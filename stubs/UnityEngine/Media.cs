// Stand-in for the Unity engine's animation, audio, particle and rendering components. Nothing is
// drawn or heard: clips only have names and lengths, and each sound is logged as it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;

		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1;

		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
	}

	/// <summary>
	/// One clip plays at a time, for length/speed seconds of game time, or until stopped when it loops;
	/// a queued clip follows when it ends.
	/// </summary>
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private string playing;
		private string queued;
		private float started;

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		/// <summary>
		/// The clip playing now, or null.
		/// </summary>
		public string clipName
		{
			get
			{
				Advance();
				return playing;
			}
		}

		/// <summary>
		/// A clip already playing goes on from where it is.
		/// </summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (this[animation] == null)
				return false;
			if (!IsPlaying(animation))
			{
				playing = animation;
				started = Time.time;
			}
			queued = null;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			if (isPlaying)
				queued = animation;
			else
				Play(animation);
			return this[animation];
		}

		public void Stop()
		{
			playing = null;
			queued = null;
		}

		public bool IsPlaying(string name)
		{
			Advance();
			return playing == name;
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return playing != null;
			}
		}

		private void Advance()
		{
			while (playing != null)
			{
				AnimationState state = states[playing];
				if (state.clip.wrapMode == WrapMode.Loop || state.clip.wrapMode == WrapMode.ClampForever || state.speed == 0)
					return;
				float end = started + state.length / Math.Abs(state.speed);
				if (Time.time < end)
					return;
				playing = queued;
				queued = null;
				started = end;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>
	/// Logs what it plays; it counts as playing for the clip's length, or until stopped when it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		private bool clipPlaying;
		private float clipEnd;
		private float oneShotEnd;

		public void Play()
		{
			if (clip == null)
				return;
			clipPlaying = true;
			clipEnd = Time.time + clip.length;
			Debug.Log("AudioSource " + name + " > play " + clip.name + (loop ? " (loop)" : string.Empty));
		}

		public void Stop()
		{
			if (clipPlaying && clip != null)
				Debug.Log("AudioSource " + name + " > stop " + clip.name);
			clipPlaying = false;
			oneShotEnd = 0;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				return;
			oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
			Debug.Log("AudioSource " + name + " > play once " + clip.name);
		}

		public bool isPlaying
		{
			get { return (clipPlaying && (loop || Time.time < clipEnd)) || Time.time < oneShotEnd; }
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Debug.Log("AudioSource > play " + clip.name + " at " + position);
		}
	}

	public class ParticleSystem : Component
	{
		private bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play(bool withChildren = true)
		{
			playing = true;
		}

		public void Pause(bool withChildren = true)
		{
			playing = false;
		}

		public void Stop(bool withChildren = true)
		{
			playing = false;
		}
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}
}
