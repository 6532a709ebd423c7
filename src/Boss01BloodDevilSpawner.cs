/*
 * Spawns the first boss after the base delay. The boss prefab is instantiated at spawnPosition and
 * given its start position, its normal-attack destination and idle move paths taken from the
 * DOTween path components.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss01BloodDevilSpawner : AbstractBossSpawner
{
    [Header("Boss references")] public GameObject bossPrefab;
    public Transform startPosition;
    public Transform spawnPosition;
    public Transform normalAttackDestination;
    public DOTweenPath[] freeMovePaths;
    private Boss01BloodDevil bossBloodDevil;

    private List<Vector3>[] idleMovePaths;

    protected override void Start()
    {
        base.Start();
        // Caching after base.Start is still early enough. The spawn coroutine waits at least one
        // frame even with a zero delay, so SpawnBoss runs after the paths are cached.
        CacheIdleMovePaths();
    }

    void CacheIdleMovePaths()
    {
        idleMovePaths = new List<Vector3>[freeMovePaths.Length];
        for (int i = 0; i < idleMovePaths.Length; i++)
        {
            idleMovePaths[i] = freeMovePaths[i].wps;
        }
    }

    protected override void SpawnBoss()
    {
        // The boss is created with Object.Instantiate rather than through SpawnerManager. The
        // transforms are passed to it as world positions.
        var mBossObject = Instantiate(bossPrefab);
        mBossObject.transform.position = spawnPosition.position;
        bossBloodDevil = mBossObject.GetComponent<Boss01BloodDevil>();
        bossBloodDevil.SetBossIdleMovePaths(idleMovePaths);
        bossBloodDevil.PositionStart = startPosition.position;
        bossBloodDevil.DestinationNormalAttack = normalAttackDestination.position;
    }
}
