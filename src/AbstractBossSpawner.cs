/*
 * Waits delaySpawning seconds after Start, using a coroutine, and then calls the subclass's
 * SpawnBoss to create the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractBossSpawner : MonoBehaviour
{
    public float delaySpawning;

    protected virtual void Start()
    {
        StartCoroutine(DelaySpawnBoss());
    }

    IEnumerator DelaySpawnBoss()
    {
        yield return new WaitForSeconds(delaySpawning);
        SpawnBoss();
    }

    protected abstract void SpawnBoss();
}
