/*
 * Tank zombie that summons children along its own route. After activation it repeats forever: wait
 * summonRate seconds, then, unless frozen, spawn summonCountsPerRate children
 * intervalSummonPerChild apart. Each child is placed on the tank and given the part of the route
 * not yet reached. With the defaults one cycle takes 5 s plus 5 × 0.5 s, or 7.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieTank : BaseEnemy
{
    [Header("ZombieTank")]
    [Header("Summon Configs")]
    public GameObject summonZombiePrefab;
    public float summonRate = 5;
    public int summonCountsPerRate = 5;
    public float intervalSummonPerChild = 0.5f;

    private int nextWaypointIndex;
    private List<Vector3> currentWaypoint;

    #region Implements MonoBehaviors

    protected override void AddEvents()
    {
        base.AddEvents();

        enemyMover.OnMovingCompleted += () => { SwitchState(attackingState); };
        enemyMover.OnMovingKilled += () => { SwitchState(attackingState); };
        enemyMover.OnWaypointChanged += OnWaypointChanged;
    }

    #region Implements States

    protected override void Move()
    {
        // Keeps the mover's waypoint list so later summons can copy from it; Move must run before
        // the first waypoint change or summon.
        currentWaypoint = enemyMover.GetComponent<WaypointsEnemyMover>().waypoints;
        base.Move();
    }
    public override void ActiveEnemy()
    {
        base.ActiveEnemy();
        StartCoroutine(StartSummonChild());
    }

    private IEnumerator StartSummonChild()
    {

        while (true)
        {
            yield return new WaitForSeconds(summonRate);

            if (currentState != freezeState)
            {
                yield return (StartCoroutine(SummonChildZombie()));
            }
        }
    }

    private IEnumerator SummonChildZombie()
    {
        for (int i = 0; i < summonCountsPerRate; i++)
        {
            SpawnChildTank();
            yield return new WaitForSeconds(intervalSummonPerChild);
        }
    }

    #endregion Implements States

    private void OnWaypointChanged(int waypointIndex)
    {
        nextWaypointIndex = waypointIndex;
        // Clamps past-the-end indices to the last waypoint, so with a non-empty route a child
        // always gets at least one point.
        if (nextWaypointIndex >= currentWaypoint.Count)
        {
            nextWaypointIndex = currentWaypoint.Count - 1;
        }
    }



    private void SpawnChildTank()
    {
        GameObject summonZombie = SpawnerManager.Instance.Instantiate(summonZombiePrefab);
        summonZombie.transform.position = gameObject.transform.position;
        summonZombie.GetComponent<WaypointsEnemyMover>().waypoints = GetCurrentWaypoints();
        summonZombie.GetComponent<BaseEnemy>().ActiveEnemy();
        GlobalEventsTrigger.OnZombieSpawnTrigger(summonZombie.GetComponent<BaseEnemy>());
    }

    private List<Vector3> GetCurrentWaypoints()
    {
        List<Vector3> list = new List<Vector3>();

        // Copies from the next waypoint on: with five points and index 3 a child gets points 3 and
        // 4. Before any waypoint change the index is 0 and the whole route is copied.
        for (int i = nextWaypointIndex; i < currentWaypoint.Count; i++)
        {
            list.Add(currentWaypoint[i]);
        }

        return list;
    }
    #endregion

    protected override void OnEnterAttackingState()
    {
        base.OnEnterAttackingState();
        animator.SetTrigger("Attack");
    }

}
