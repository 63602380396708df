/*
 * Plays collision sounds and background music. Collision clips are looked up by physic material
 * name under a per-frame cap that Update resets, and PlaySoundLimited enforces a minimum time gap
 * between clips. Music state comes from the Music preference, which defaults to on. Because the
 * manager listens to onPrefChanged, turning the setting off anywhere stops the music. Music plays
 * musicClips in order on this object's AudioSource, wrapping back to the start after the last
 * clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    [System.Serializable]
    public class MaterialSound
    {
        public PhysicMaterial material;
        public AudioClip sound;
    }

    public MaterialSound[] soundBinding;

    public AudioClip defaultCollisionSound;
    
    public float minSoundTimeout = 0.1f;

    /// <summary>
    /// Reset to 0 in each Update, so GenerateSoundForCollider plays at most
    /// Config.MaxSoundsPerFrame clips per frame.
    /// </summary>
    private int soundsThisFrame = 0;

    private bool isMusicOn = false;

    public AudioClip[] musicClips;

    public bool musicAutoPlay = false;

    public bool randomMusic = true;

    private int currentMusicTrack = 0;

    private float lastSoundTime = 0;

    #region unity events

    void Awake()
    {
        // On first run the default of true is stored, because GetBool writes missing keys.
        isMusicOn = PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.Music, true);
        Debug.Log("SoundManager > music is " + isMusicOn);
        // Subscribed after the initial read, so the default write in GetBool above does not reach
        // this handler.
        PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
        UpdateMusicState();
        if (musicAutoPlay)
        {
            PlayMusic();
        }
    }

    void HandleonPrefChanged(PlayerPrefsExt.PrefKeys key, string newValue)
    {
        if (key == PlayerPrefsExt.PrefKeys.Music)
        {
            // Turning music back on only sets the flag; playback starts again only through
            // PlayMusic.
            isMusicOn = bool.Parse(newValue);
            UpdateMusicState();
        }
    }

    void Update()
    {
        soundsThisFrame = 0;
    }

    void UpdateMusicState()
    {
        if (!isMusicOn)
        {
            StopMusic();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        UpdateMusicState();
    }

    #endregion

    #region sound events

    public AudioClip GetSoundForMaterial(PhysicMaterial material)
    {
        foreach (var sound in soundBinding)
        {
            // Substring match: a collider material named "Metal (Instance)" matches a binding
            // whose material is named "Metal". The first matching binding in array order wins.
            if (material.name.Contains(sound.material.name))
            {
                return sound.sound;
            }
        }
        return null;
    }

    public void GenerateSoundForCollider(Collider collider, Vector3 contactPoint)
    {
        if (soundsThisFrame >= Config.MaxSoundsPerFrame)
        {
            return;
        }
        AudioClip soundClip = null;
        if (collider.sharedMaterial == null)
        {
            soundClip = defaultCollisionSound;
        }
        else
        {
            soundClip = GetSoundForMaterial(collider.sharedMaterial);
            if (soundClip == null)
            {
                soundClip = defaultCollisionSound;
            }
        }
        // When no binding matches and there is no default clip, nothing plays and the cap is not
        // used up.
        if (soundClip != null)
        {
            AudioSource.PlayClipAtPoint(soundClip, contactPoint);
            soundsThisFrame++;
        }
    }

    public void SwitchMusicState()
    {
        isMusicOn = !isMusicOn;
        // Saving the preference raises onPrefChanged, which calls HandleonPrefChanged with the
        // same value and stops the music if it is now off.
        PlayerPrefsExt.SetBool(PlayerPrefsExt.PrefKeys.Music, isMusicOn);
    }

    public bool isMusicEnabled
    {
        get
        {
            return isMusicOn;
        }
    }

    public void PlayMusic()
    {
        if (musicClips.Length == 0)
        {
            return;
        }

        if (!isMusicOn)
        {
            return;
        }

        // Example with three clips: successive calls play index 0, 1, 2, then 0 again.
        AudioClip playedMusicClip = musicClips[currentMusicTrack];

        currentMusicTrack++;
        if (currentMusicTrack >= musicClips.Length)
        {
            currentMusicTrack = 0;
        }

        Debug.Log("Sound > play music " + playedMusicClip);

        audio.clip = playedMusicClip;
        audio.loop = true;
        audio.Play();
    }

    public void PlaySoundLimited(AudioClip clip, Vector3 position)
    {
        // Example with the default 0.1: after a clip at 1.00 s, further clips are dropped, not
        // queued, until Time.time passes 1.10 s.
        if (Time.time > lastSoundTime + minSoundTimeout)
        {
            AudioSource.PlayClipAtPoint(clip, position);
            lastSoundTime = Time.time;
        }
    }

    public void StopMusic()
    {
        audio.Stop();
        audio.clip = null;
    }

    #endregion

}
