/*
 * Stops a waypoint-following enemy on the last stretch of its route when it finds a stopped enemy
 * of the same layer and tag just below it, so arrivals stack up instead of overlapping. The
 * mover's waypoint-change event arms the check, and its update event runs the check each time it
 * fires. GetEndPointWps separately pulls a route's final point back from a bound-layer wall that
 * lies between that point and the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlignZombies : MonoBehaviour
{
    public float distanceLineCast;
    public float distanceToAlignOthers;
    public float closePlayerLevel;
    public LayerMask boundLayer;

    private bool isLast;
    private float baseAlignAmount = 0.5f;
    private Transform playerTrans;
    private WaypointsEnemyMover enemyMover;

    /// <summary>
    /// Arms the alignment check: on any change when the route has two points or fewer, otherwise
    /// when the mover reports index 1. Nothing here resets it.
    /// </summary>
    private void EnemyMover_OnWaypointChanged(int index)
    {
        if (enemyMover.waypoints.Count <= 2)
        {
            isLast = true;
            return;
        }

        if (index == 1)
        {
            isLast = true;
        }
    }

    private void EnemyMover_OnMovingCompleted()
    {
    }

    private void EnemyMover_OnUpdate()
    {
        if (!isLast || enemyMover.isMovingCompleted)
        {
            return;
        }

        // Casts straight down from the enemy over distanceLineCast with no layer mask, so the
        // layer and self checks below do the filtering.
        var rays = Physics2D.LinecastAll(transform.position, transform.position - Vector3.up * distanceLineCast);

        foreach (var ray in rays)
        {
            var other = ray.collider.gameObject;
            if (other.layer != gameObject.layer || other == gameObject)
            {
                continue;
            }

            var distance = Vector3.Distance(other.transform.position, transform.position);
            var playerDistance = Vector3.Distance(Finder.Instance.playerController.transform.position, transform.position);

            // If close other and move complete and same tag -> stop this 
            if (distance < distanceToAlignOthers &&
                other.GetComponent<AbstractEnemyMover>().isMovingCompleted &&
                gameObject.tag.Equals(other.tag))
            {
                enemyMover.StopMoving(false);
            }
        }
    }

    private void OnEnable()
    {
        // The player is looked up by tag on every enable, and GetEndPointWps needs it even when no
        // mover is found below.
        playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        enemyMover = GetComponent<WaypointsEnemyMover>();

        if (enemyMover == null)
        {
            return;
        }

        enemyMover.OnMovingCompleted += EnemyMover_OnMovingCompleted;
        enemyMover.OnWaypointChanged += EnemyMover_OnWaypointChanged;
        enemyMover.OnUpdate += EnemyMover_OnUpdate;
    }



    private void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Expects at least one waypoint. Example: last point (0,0), player (10,0), wall hit at (6,0),
    /// closePlayerLevel 2. The point moves 0.5 × 2 = 1 unit back toward the last point, giving
    /// (5,0), which replaces the last waypoint with z set to 0.
    /// </summary>
    public Vector3[] GetEndPointWps(Vector3[] wps)
    {
        var list = new List<Vector3>(wps);

        //// Get close last point to player
        Vector2 p2 = new Vector2(wps[wps.Length - 1].x, wps[wps.Length - 1].y);
        Vector2 player = new Vector2(playerTrans.position.x, playerTrans.position.y);

        var hit = Physics2D.Linecast(p2, player, (int)boundLayer);

        if (hit.collider != null)
        {
            var point = hit.point;
            point += ((p2 - player).normalized) * baseAlignAmount * closePlayerLevel;

            list.RemoveAt(list.Count - 1);
            list.Add(new Vector3(point.x, point.y, 0));
        }

        return list.ToArray();
    }
}
