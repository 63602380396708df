/*
 * Drives a zombie through a small state machine of idle, follow, attack, hit and death, choosing
 * each frame from the distance to the player. It reacts to its DamageManager's hit and death
 * events, picks random clips from attackAnimations and from the per-state sound bindings, and
 * deals damage halfway through an attack clip if the player is still close. On death it stops
 * listening for damage and lets the death clip play. Then it disables animation, freezes rotation
 * and adds DespawnOnIdle.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class ZombieAI : MonoBehaviour {
	
	/// <summary>
	/// Current state. It is reset to Idle on every enable, so a re-enabled zombie starts in Idle.
	/// </summary>
	private BehaviourPattern pattern;
	public AnimationClip walkAnimation;
    public AnimationClip[] attackAnimations;
    public AnimationClip idleAnimation;
    public AnimationClip hitAnimation;
    public AnimationClip deathAnimation;

    public SoundBinding[] behaviourSounds;

    public float walkSpeed = 10;
    public float walkAnimationSpeed = 1;
    public int playerSenseDistance = 50;
    public float attackDistance = 0.5f;
    /// <summary>
    /// Chance per frame while following. At 0.05 and 60 frames per second that is about three tries
    /// a second, and each try is skipped while a sound is still playing.
    /// </summary>
    public float followSoundProbabilty = 0.05f;

    public GameManager.DamageType damageType;

    public enum BehaviourPattern
    {
        Idle,
        Follow,
        Attack,
        Hit,
        Death
    }

    void OnEnable()
    {
        pattern = BehaviourPattern.Idle;
        if (idleAnimation != null)
            animation.Play(idleAnimation.name, PlayMode.StopAll);
        var damageManager = GetComponent<DamageManager>();
        if (damageManager != null)
        {
            // Subscribed on enable and removed on disable or death, so handlers do not pile up
            // when the object is re-enabled.
            damageManager.onHit += HandleonHit;
            damageManager.onDeath += HandleonDeath;
        }
    }

    void OnDisable()
    {
        RemoveDamageListeners();
    }

    private void RemoveDamageListeners()
    {
        var damageManager = GetComponent<DamageManager>();
        if (damageManager != null)
        {
            damageManager.onHit -= HandleonHit;
            damageManager.onDeath -= HandleonDeath;
        }
    }

    void HandleonDeath(GameObject target)
    {
        Death();
    }

    void HandleonHit(int damage, int hpLeft)
    {
        Hit();
    }

    void Update()
    {
        var playerPos = Player.position;
        var distVector = playerPos - transform.position;
        var dist = Vector3.Distance(transform.position, playerPos);
        if (pattern == BehaviourPattern.Idle)
        {
            // An idle zombie starts following once the player is within playerSenseDistance.
            if (dist <= playerSenseDistance)
            {
                Follow();
            }
        }
        else if (pattern == BehaviourPattern.Attack)
        {
            // In the Attack state the zombie waits for any attack clip to finish. Then it attacks
            // again if still in range, or goes back to following.
            transform.LookAt(new Vector3(playerPos.x, transform.position.y, playerPos.z), Vector3.up);
            var isAnimating = false;
            foreach (var attAnimation in attackAnimations)
            {
                if (animation.IsPlaying(attAnimation.name))
                {
                    isAnimating = true;
                    break;
                }
            }
            if (!isAnimating)
            {
                if (dist <= attackDistance)
                {
                    Attack();
                }
                else
                {
                    Follow();
                }
            }
        }
        else if (pattern == BehaviourPattern.Follow)
        {
            // Moves straight at the player, including any height difference. LookAt uses the
            // zombie's own height, so it only turns around the vertical axis.
            transform.position += distVector.normalized * walkSpeed * Time.deltaTime;
            transform.LookAt(new Vector3(playerPos.x, transform.position.y, playerPos.z), Vector3.up);
            // Being in attack range takes precedence over going idle.
            if (dist <= attackDistance)
            {
                Attack();
            }
            else if (dist >= playerSenseDistance)
            {
                Idle();
            }
            if (followSoundProbabilty != 0 && Random.value < followSoundProbabilty)
            {
                PlaySound(BehaviourPattern.Follow);
            }
        }
        else if (pattern == BehaviourPattern.Hit)
        {
            // Without a hit clip this state is never entered, because Hit only switches state when
            // the clip exists.
            if (hitAnimation != null && !animation.IsPlaying(hitAnimation.name))
            {
                Idle();
            }
        }
        else if (pattern == BehaviourPattern.Death)
        {
        }
    }

    void Attack()
    {
        pattern = BehaviourPattern.Attack;
        // Random.Range with ints excludes the upper bound, so the index is between 0 and Length-1.
        var attAnimation = attackAnimations[Random.Range(0, attackAnimations.Length)];
        animation.CrossFade(attAnimation.name, 0.01f);
        PlaySound(BehaviourPattern.Attack);
        // Example: a 1.2 s attack clip checks for damage 0.6 s after the attack starts.
        StartCoroutine(ApplyDamageLater(attAnimation.length / 2));
    }

    void PlaySound(BehaviourPattern pattern, bool repeat = false)
    {
        // A sound already playing on this source blocks the new one instead of cutting it off.
        if (audio.isPlaying)
            return;
        foreach (var binding in behaviourSounds)
        {
            if (binding.pattern == pattern)
            {
                if (binding.sounds.Length > 0)
                {
                    if (repeat)
                    {
                        audio.loop = true;
                        audio.clip = binding.sounds[Random.Range(0, binding.sounds.Length)];
                        audio.Play();
                    }
                    else
                    {
                        audio.PlayOneShot(binding.sounds[Random.Range(0, binding.sounds.Length)]);
                    }
                }
                // Only the first binding for a pattern is used, even if that binding has no clips.
                break;
            }
        }
    }

    IEnumerator ApplyDamageLater(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Damage is skipped if the zombie died during the delay or if no GameRoot exists.
        if (GameRoot.instance != null && pattern != BehaviourPattern.Death)
        {
            var distance = Vector3.Distance(Player.position, transform.position);
            // The hit range is 1.5 times attackDistance, so with 0.5 the player avoids damage
            // beyond 0.75 units.
            if (distance <= attackDistance * 1.5f)
            {
                Debug.Log("Zombie > attack");
                GameRoot.Game.ApplyDamage(transform.position, damageType);
            }
            else
            {
                Debug.Log("Zombie > miss");
            }
        }
    }

    void Follow()
    {
        pattern = BehaviourPattern.Follow;
        animation.CrossFade(walkAnimation.name, 0.1f);
        animation[walkAnimation.name].speed = walkAnimationSpeed;
    }

    void Idle()
    {
        pattern = BehaviourPattern.Idle;
        if (idleAnimation != null)
        {
            animation.CrossFade(idleAnimation.name, 0.1f);
        }
        else
        {
            // Without an idle clip, all animation stops.
            animation.Stop();
        }
    }

    void Hit()
    {
        if (hitAnimation != null)
        {
            animation.CrossFade(hitAnimation.name, 0.1f);
            pattern = BehaviourPattern.Hit;
        }
        PlaySound(BehaviourPattern.Hit);
    }

    void Death()
    {
        pattern = BehaviourPattern.Death;
        if (deathAnimation != null)
        {
            animation.Play(deathAnimation.name, PlayMode.StopAll);
            // Waits the length of the death clip so the clip finishes before animation is
            // disabled.
            StartCoroutine(DisableAnimationsLater(deathAnimation.length));
        }
        PlaySound(BehaviourPattern.Death);
        RemoveDamageListeners();
    }

    IEnumerator DisableAnimationsLater(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if (animation != null)
        {
            animation.Stop();
            animation.enabled = false;
        }
        // Only rotation is frozen, which leaves position to the physics body.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        gameObject.AddComponent<DespawnOnIdle>();
    }

    [System.Serializable]
    public class SoundBinding
    {
        public BehaviourPattern pattern;
        public AudioClip[] sounds;
    }
}
