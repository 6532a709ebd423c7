using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the enemy from where it stands through the waypoints in order, at the enemy's speed times
/// the slow-down percent, in scaled time. Reaching waypoint i raises OnWaypointChanged(i); the last
/// one completes the move.
/// </summary>
public class WaypointsEnemyMover : AbstractEnemyMover
{
    public List<Vector3> waypoints = new List<Vector3>();

    private const float knockBackDuration = 0.1f;

    private float slowDownPercent = 1f;
    private bool isMoving;
    /// <summary>
    /// Index of the waypoint walked to next; waypoints.Count once the path is done.
    /// </summary>
    private int targetIndex;
    private Action onCompletePath;
    /// <summary>
    /// Changes on every Move and StopMoving, so the Update loop notices when an event handler
    /// stopped or restarted the move.
    /// </summary>
    private int moveVersion;
    private float reverseTimeLeft;
    private Vector3 knockBackVelocity;
    private float knockBackTimeLeft;

    /// <summary>
    /// Starts a new walk from the first waypoint. The speed factor starts at the base factor, so a
    /// pooled enemy killed while slowed walks at full speed again.
    /// </summary>
    public override void Move(Action OnCompletePath = null)
    {
        moveVersion++;
        onCompletePath = OnCompletePath;
        targetIndex = 0;
        isMoving = true;
        isMovingCompleted = false;
        slowDownPercent = originMoverPercentSpeed;
        reverseTimeLeft = 0;
        knockBackTimeLeft = 0;
    }

    /// <summary>
    /// Stopping a walk in progress raises OnMovingKilled unless forceStop is set. The callback of
    /// the stopped Move is dropped.
    /// </summary>
    public override void StopMoving(bool forceStop = false)
    {
        bool wasMoving = isMoving;

        base.StopMoving(forceStop);

        moveVersion++;
        isMoving = false;
        onCompletePath = null;
        reverseTimeLeft = 0;
        knockBackTimeLeft = 0;

        if (wasMoving)
        {
            FireEvtMovingKilled();
        }
    }

    protected override void SetSlowDownPercent(float percent)
    {
        slowDownPercent = percent;
    }

    public override void PauseMoving()
    {
        IsPause = true;
    }

    public override void ResumeMoving()
    {
        IsPause = false;
    }

    /// <summary>
    /// Walks back along the path for duration seconds, then goes on forward if the walk was still
    /// in progress. An enemy at the end of its path walks back and stays there.
    /// </summary>
    public override void Reverse(float duration)
    {
        reverseTimeLeft = duration;
    }

    /// <summary>
    /// Slides the enemy force units along direction over a short moment; the walk then goes on from
    /// there.
    /// </summary>
    public override void KnockBack(Vector3 direction, float force)
    {
        direction.z = 0;
        knockBackVelocity = direction.normalized * force / knockBackDuration;
        knockBackTimeLeft = knockBackDuration;
    }

    protected override void FireEvtMovingCompleted()
    {
        isMoving = false;
        isMovingCompleted = true;

        // The callback is taken first, so a callback that starts a new Move keeps its own.
        Action callback = onCompletePath;
        onCompletePath = null;

        base.FireEvtMovingCompleted();

        if (callback != null)
        {
            callback();
        }
    }

    private void Update()
    {
        if (IsPause)
        {
            return;
        }

        UpdateKnockBack();

        if (reverseTimeLeft > 0)
        {
            UpdateReverse();
            return;
        }

        if (isMoving)
        {
            UpdateMoving();
        }
    }

    private void UpdateMoving()
    {
        int version = moveVersion;
        int count = GetWaypointsCount();
        float step = GetSpeed() * Time.deltaTime;

        while (targetIndex < count)
        {
            Vector3 target = waypoints[targetIndex];
            float distance = Vector3.Distance(transform.position, target);

            if (distance > step)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                break;
            }

            transform.position = target;
            step -= distance;

            int reachedIndex = targetIndex;
            targetIndex++;
            FireEvtWaypointChanged(reachedIndex);

            if (version != moveVersion)
            {
                return;
            }

            count = GetWaypointsCount();
        }

        FireEvtUpdate();

        if (version != moveVersion || !isMoving)
        {
            return;
        }

        if (targetIndex >= GetWaypointsCount())
        {
            FireEvtMovingCompleted();
        }
    }

    private void UpdateReverse()
    {
        float time = Mathf.Min(Time.deltaTime, reverseTimeLeft);
        reverseTimeLeft -= Time.deltaTime;

        targetIndex = Mathf.Min(targetIndex, GetWaypointsCount());
        float step = GetSpeed() * time;

        // Walks toward the waypoint passed last; at the first waypoint there is nothing behind.
        while (targetIndex > 0)
        {
            Vector3 target = waypoints[targetIndex - 1];
            float distance = Vector3.Distance(transform.position, target);

            if (distance > step)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                break;
            }

            transform.position = target;
            step -= distance;
            targetIndex--;
        }
    }

    private void UpdateKnockBack()
    {
        if (knockBackTimeLeft <= 0)
        {
            return;
        }

        float time = Mathf.Min(Time.deltaTime, knockBackTimeLeft);
        knockBackTimeLeft -= Time.deltaTime;
        transform.position += knockBackVelocity * time;
    }

    private float GetSpeed()
    {
        if (enemy == null)
        {
            enemy = GetComponent<BaseEnemy>();
        }

        return enemy.speed * slowDownPercent;
    }

    private int GetWaypointsCount()
    {
        return waypoints == null ? 0 : waypoints.Count;
    }
}
