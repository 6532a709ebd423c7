/*
 * Runs one level's sequence of zombie waves. Awake collects each wave object's ZombieWave, gives
 * every wave the same gold per zombie and health multiplier, and subscribes to enemy spawn and
 * death events. SpawnNextWave starts the wave at currentWaveIndex and hooks its end to OnEndWave,
 * which starts the next wave. Without a boss, the level completes after the last wave. A level
 * with a boss spawner keeps reshuffling and looping its waves until the boss's death stops the
 * current wave and calls OnCompleted after delayCompletedWhenHasBoss seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class WaveRoot : MonoBehaviour
{
	public GameObject[] waves;

    /// <summary>
    /// Copied into every wave in Awake, so later changes here don't reach the waves.
    /// </summary>
    public float zombieMultiHealth = 1;

    // x: Min, y: Max
    public Vector2 totalGoldRange;

    /// <summary>
    /// Receives every enemy announced by an EnemySpawn event, across all waves of the level.
    /// </summary>
    private List<BaseEnemy> activeZombies;

    /// <summary>
    /// This is a position in zombieWaves, which ShuffleWaves reorders, not in the waves array.
    /// </summary>
    private int currentWaveIndex;

    private ZombieWave currentWave;
    private List<ZombieWave> zombieWaves = new List<ZombieWave>();

    /// <summary>
    /// When true, CacheZombiWaves clears the first wave's warning so the level opens without one.
    /// </summary>
    private bool isIgnoreFirstWaveMessage = true;

    public float delayCompletedWhenHasBoss = 5f;

    public List<BaseEnemy> ActiveZombies
    {
        get
        {
            return activeZombies;
        }
        set
        {
            activeZombies = value;
        }
    }

    public bool HasBoss
    {
        get
        {
            // Searched on every read, so a boss spawner on any active child object counts.
            return transform.GetComponentInChildren<AbstractBossSpawner>() != null;
        }
    }

    public int CurrentWaveIndex
    {
        get
        {
            return currentWaveIndex;
        }
    }

    public Action OnCompleted;

	private void Awake()
	{
        CacheZombiWaves();

        SetGoldRewardPerZombie();

        SetZombieMultiHealth();

		activeZombies = new List<BaseEnemy>();
      
        EventManager.Instance.AddListener<Event_EnemyDead>(On_EnemyDead);
        EventManager.Instance.AddListener<EnemySpawn>(OnEnemySpawn);

        // Boss levels shuffle once at start, so even the first wave comes from the shuffled order.
        if (HasBoss)
        {
            // Always start at first wave 
            currentWaveIndex = 0;
            ShuffleWaves();
        }

	}

    private void CacheZombiWaves()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            // This changes the first wave's component itself, so its warning stays cleared for
            // every later run of that wave.
            if (i == 0 && isIgnoreFirstWaveMessage)
            {
                ZombieWave wave = waves[i].GetComponent<ZombieWave>();

                wave.intervalWarning = 0;
                wave.warningMessage = string.Empty;
            }

            // The list starts in the order of the waves array; only this list is reordered later.
            zombieWaves.Add(waves[i].GetComponent<ZombieWave>());
        }
    }

    private void SetGoldRewardPerZombie()
    {
        int goldPerZombie = CalculatedGoldPerZombie();

        for (int i = 0; i < zombieWaves.Count; i++)
        {
            zombieWaves[i].GoldPerZombie = goldPerZombie;
        }
    }

    private void SetZombieMultiHealth()
    {
        for (int i = 0; i < zombieWaves.Count; i++)
        {
            zombieWaves[i].ZombieMultiHealth = zombieMultiHealth;
        }
    }

    private int CalculatedGoldPerZombie()
    {
        int totalZombie = GetTotalZombieOfAllWaves();
        int totalGold = Mathf.RoundToInt(UnityEngine.Random.Range(totalGoldRange.x, totalGoldRange.y));

        // Rounded to the nearest gold: 120 gold over 50 zombies gives 2.4, so 2 each. A level
        // without zombies has no one to pay.
        int goldPerZombie = totalZombie > 0 ? Mathf.RoundToInt((float)totalGold / totalZombie) : 0;

        // For example, a range of 100 to 140 over 50 zombies may give 120 total gold.
        Debug.LogFormat("TotalZombie: {0} - TotalGold: {1} - GoldPerZombie: {2}", totalZombie, totalGold, goldPerZombie);

        return goldPerZombie;
    }

    public int GetTotalZombieOfAllWaves()
    {
        int totalZombie = 0;
        for (int i = 0; i < zombieWaves.Count; i++)
        {
            for (int j = 0; j < zombieWaves[i].subWaves.Length; j++)
            {
                // Every subwave of every wave counts once, whatever path it uses.
                totalZombie += zombieWaves[i].subWaves[j].zombieNumber.zombieNumber;
            }
        }

        return totalZombie;
    }

	private void On_EnemyDead(Event_EnemyDead eventParam)
	{
        BaseEnemy enemy = eventParam.deadEnemy;

        // Only a boss death ends the level here; ordinary deaths are tracked by each ZombieWave.
        if (enemy is IBoss)
        {
            if (currentWave != null)
            {
                currentWave.StopWave();
                // The wave stops before its zombies are removed, so no new ones are spawned into
                // the cleared wave.
                currentWave.KillZombies();
            }
            // Called by method name after the delay; CancelInvoke in OnDestroy drops it if this
            // object is destroyed first.
            Invoke("DelayLevelCompleted", delayCompletedWhenHasBoss);
        }
	}

    public void ForceStopAndKillAllZombies()
    {
        // Requires SpawnNextWave to have run, since currentWave is set only there.
        currentWave.StopWave();
        currentWave.KillZombies();
    }

    void DelayLevelCompleted()
    {
        if (OnCompleted == null)
            return;

        OnCompleted();
    }

	private void OnEnemySpawn(EnemySpawn eventParam)
	{
        BaseEnemy enemy = eventParam.enemy;

        ActiveZombies.Add(enemy);
	}

	/// <summary>
	/// Each zombie of the current wave plays Reverse for the effect time, and then the whole wave
	/// is removed.
	/// </summary>
	private IEnumerator _OnRevivedPlayer(float intervalReviveEffect)
	{
        if (currentWave == null || currentWave.zombiesList == null)
            yield break;

        foreach (BaseEnemy zombie in currentWave.zombiesList)
        {
            zombie.Reverse(intervalReviveEffect);
        }

        yield return new WaitForSeconds(intervalReviveEffect);

        currentWave.KillZombies();
	}

    public void OnRevivedPlayer(float intervalReviveEffect)
    {
        StartCoroutine(_OnRevivedPlayer(intervalReviveEffect));
    }

    public void SpawnNextWave()
    {
        if (zombieWaves.Count == 0)
        {
            Debug.Log("This is the wave null");
            return;
        }

        // The list already holds ZombieWave components; this fetches the first ZombieWave on the
        // same object.
        ZombieWave zombieWave = zombieWaves[currentWaveIndex].GetComponent<ZombieWave>();

        // Assigned rather than added, so only this root hears the wave's end.
        zombieWave.OnEndWave = OnEndWave;

        zombieWave.ActiveWave();

        currentWave = zombieWave;
    }

    public void StopSpawningWave()
    {
        if (currentWave == null)
            return;

        currentWave.StopWave();

        // Halts the enemies but leaves them in the scene, unlike KillZombies.
        currentWave.StopEnemies();
    }

	private void OnEndWave()
	{
        // For example, a level with 3 waves and no boss reaches index 3 after the third wave and
        // calls OnCompleted; with a boss it resets to 0, reshuffles and carries on.
        currentWaveIndex++;

        if (currentWaveIndex >= zombieWaves.Count)
        {
            if (HasBoss)
            {
                currentWaveIndex = 0;
                ShuffleWaves();
                SpawnNextWave();
            }
            else
            {
                if (OnCompleted == null)
                    return;

                OnCompleted();
            }
        }
        else
        {
            SpawnNextWave();
        }
	}

    /// <summary>
    /// The boss wave is the last entry of the designed waves; every shuffle takes it out, shuffles
    /// the others and puts it back in the middle.
    /// </summary>
    private void ShuffleWaves()
    {
        if (zombieWaves.Count<=0)
        {

            return;
        }

        // Remove the boss wave, the last designed one
        var bossWave = waves[waves.Length - 1].GetComponent<ZombieWave>();
        // Found from the last entry of the waves array, not the shuffled list, so the same wave is
        // removed and reinserted on every shuffle.
        zombieWaves.Remove(bossWave);

        // Shuffle normal waves
        zombieWaves.Shuffle();

        // Insert boss wave to the middle
        int middlePos = Mathf.CeilToInt(zombieWaves.Count / 2f);
        // For example, 4 normal waves give position 2, so the boss wave is third of five; 3 normal
        // waves give ceil(1.5) = 2, so it is third of four.
        zombieWaves.Insert(middlePos, bossWave);
    }

	private void OnDestroy()
	{
        // Cancels a pending DelayLevelCompleted so OnCompleted is not called after this object is
        // gone.
        CancelInvoke();
        EventManager.Instance.RemoveListener<Event_EnemyDead>(On_EnemyDead);
        EventManager.Instance.RemoveListener<EnemySpawn>(OnEnemySpawn);
	}

}
