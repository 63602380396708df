/*
 * Spawns zombies around the player and removes distant ones, checking about once every
 * checkFrequency seconds. While under maxZombieAmount, each check spawns with probability
 * spawnProbability. The zombie is placed on the ground found by a downward raycast at a random
 * angle and distance from the player. Each tracked zombie then gets a despawnProbability chance of
 * removal if it is at least despawnDistance away. spawnTotal counts tracked zombies, and deaths
 * reported by DamageManager remove a zombie from both the list and the count.
 */
using UnityEngine;
using System.Collections.Generic;


public class ZombieSpawner : MonoBehaviour {

    public GameObject zombiePrefab;
    public LayerMask spawnableLayers;
    public float checkFrequency = 1;
    public int maxZombieAmount = 10;
    /// <summary>
    /// RangeAttribute is used only as a min/max pair; the default spawn radius is 30 to 50 units.
    /// </summary>
    public RangeAttribute spawnDistance = new RangeAttribute(30f, 50f);
    public float spawnProbability = 0.05f;
    public float despawnDistance = 70;
    public float despawnProbability = 0.05f;

    private float lastCheckTime;
    private int spawnTotal;
    private List<GameObject> zombies;

    void Start()
    {
        lastCheckTime = Time.time;
        zombies = new List<GameObject>();
    }

    void Update()
    {
        // The comparison is strict: with checkFrequency 1, a check runs on the first frame more
        // than one second after the previous one.
        if (Time.time - lastCheckTime > checkFrequency)
        {
            lastCheckTime = Time.time;
            Process();
        }
    }

    private void Process()
    {
        if (spawnTotal < maxZombieAmount && Random.value < spawnProbability)
        {
            Spawn();
        }

        Despawn();
    }

    void Spawn()
    {
        if (spawnTotal >= maxZombieAmount)
        {
            return;
        }
        var angle = Random.Range(0f, 360f);
        var distance = Random.Range(spawnDistance.min, spawnDistance.max);
        // Example: angle 90 and distance 40 give an offset of (0, 0, 40) from the player before
        // the ground raycast.
        Vector3 newPosition = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * distance, 0f,  Mathf.Sin(angle * Mathf.Deg2Rad) * distance);
        newPosition += Player.position;
        // The ray starts 10000 units above the point so the ground is hit from above. A miss
        // creates no zombie and adds nothing to the count.
        var newRay = new Ray(newPosition + Vector3.up * 10000, Vector3.down);
        
        RaycastHit hit;
        if (Physics.Raycast(newRay, out hit, 100000, spawnableLayers))
        {
            var go = (GameObject)Instantiate(zombiePrefab, hit.point, Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up)); 
            zombies.Add(go);
            var dm = go.GetComponent<DamageManager>();
            if(dm != null)
            {
                dm.onDeath += HandleonDeath;
            }
            // Counted only after a successful raycast, which keeps spawnTotal equal to the list
            // length.
            spawnTotal++;
        }
    }

    void HandleonDeath(GameObject target)
    {
        var dm = target.GetComponent<DamageManager>();
        if (dm != null)
        {
            dm.onDeath -= HandleonDeath;
        }
        zombies.Remove(target);
        spawnTotal--;
    }

    void Despawn()
    {
        var playerPos = Player.position;
        var zombiesToRemove = new List<GameObject>();
        // Zombies are collected first and removed afterwards, so the list is not changed while it
        // is being indexed.
        for (var i = 0; i < spawnTotal; i++)
        {
            var zombie = zombies[i];
            if (Random.value < despawnProbability && Vector3.Distance(playerPos, zombie.transform.position) >= despawnDistance)
            {
                zombiesToRemove.Add(zombie);
            }
        }

        var removeCount = zombiesToRemove.Count;
        for (var i = 0; i < removeCount; i++)
        {
            var zombie = zombiesToRemove[i];
            var dm = zombie.GetComponent<DamageManager>();
            if (dm != null)
            {
                // The death listener is removed so that only this loop decrements spawnTotal for
                // the despawned zombie.
                dm.onDeath -= HandleonDeath;
            }
            zombies.Remove(zombie);
            Destroy(zombie);
            spawnTotal--;
        }
    }
}
