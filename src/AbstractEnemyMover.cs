/*
 * Base component for enemy movement. Subclasses provide the actual motion through Move, pause and
 * resume, reverse, knockback and SetSlowDownPercent, and this class adds timed slowdowns and event
 * dispatch on top. A slowdown applies a temporary percent in a coroutine and then restores
 * originMoverPercentSpeed, which SetMovingPercent sets as the lasting baseline. Subclasses raise
 * the four events through the FireEvt methods. Enabling the object resets the flags and the
 * baseline, and disabling or destroying it removes every subscriber, so a reused enemy starts with
 * no old handlers.
 */
using BeltaTec;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractEnemyMover : MonoBehaviour
{
	/// <summary>
	/// Handle of the running slowdown coroutine, kept so that a new SlowDown can stop the old one
	/// before its restore step runs.
	/// </summary>
	public IEnumerator CoroutineSlowDown;
	public bool isMovingCompleted;

	protected bool IsPause;
	/// <summary>
	/// Set by StopMoving(true); while it is set, FireEvtMovingKilled raises nothing.
	/// </summary>
	protected bool IsTemporaryStop;
	[HideInInspector] public int closePlayerLevel;
    protected BaseEnemy enemy;

    public abstract void Move(Action OnCompletePath = null);

    public event Action OnMovingCompleted;
    public event Action<int> OnWaypointChanged;
    public event Action OnMovingKilled;
    public event Action OnUpdate;

    protected float originMoverPercentSpeed = 1;

	/// <summary>
	/// Only records flags here. Passing forceStop marks the stop as temporary, which stops a later
	/// kill from raising OnMovingKilled.
	/// </summary>
	public virtual void StopMoving(bool forceStop = false)
	{
		IsTemporaryStop = forceStop;
        isMovingCompleted = true;
	}

	protected virtual void Awake()
	{
		enemy = gameObject.GetComponent<BaseEnemy>();
	}

	/// <summary>
	/// Does nothing while paused. Example: SlowDown(0.5f, 1f) followed by SlowDown(0.3f, 0.5f) 0.2s
	/// later cancels the first coroutine, so speed goes 0.5 then 0.3 and returns to the baseline
	/// 0.5s after the second call.
	/// </summary>
	public void SlowDown(float percent, float duration = 0.5f)
	{
		if (IsPause) return;

		if (CoroutineSlowDown != null)
        {
			StopCoroutine(CoroutineSlowDown);
		}

		CoroutineSlowDown = IE_SlowDown(percent, duration);
		StartCoroutine(CoroutineSlowDown);
	}

	protected IEnumerator IE_SlowDown(float percent, float duration)
	{
		SetSlowDownPercent(percent);
		yield return new WaitForSeconds(duration);
		// The baseline is read when the wait ends, so a SetMovingPercent call made during the wait
		// is the value that gets restored.
		SetSlowDownPercent(originMoverPercentSpeed);
	}

	protected abstract void SetSlowDownPercent(float percent);

	/// <summary>
	/// Applies the percent at once and makes it the baseline that slowdowns return to.
	/// </summary>
	public virtual void SetMovingPercent(float percent)
	{
		SetSlowDownPercent(percent);
		originMoverPercentSpeed = percent;
	}

	public abstract void PauseMoving();

	public abstract void ResumeMoving();

	public abstract void Reverse(float duration);

	public abstract void KnockBack(Vector3 direction, float force);

    #region Active, Deactive effect

    /// <summary>
    /// Resets on every enable, so a re-enabled enemy starts unpaused, not stopped, with a speed
    /// baseline of 1.
    /// </summary>
    private void OnEnable()
    {
        isMovingCompleted = false;
        IsTemporaryStop = false;
        IsPause = false;
        originMoverPercentSpeed = 1;
    }

    protected virtual void FireEvtMovingCompleted()
    {
        
        if (OnMovingCompleted != null)
        {
            OnMovingCompleted();
        }
    }

    protected virtual void FireEvtWaypointChanged(int i)
    {
        
        if(OnWaypointChanged != null)
        {
            
            OnWaypointChanged(i);
        }
    }

    protected virtual void FireEvtUpdate()
    {
        
        if(OnUpdate != null)
        {
            
            OnUpdate();
        }
    }

    protected virtual void FireEvtMovingKilled()
    {
        
        if (IsTemporaryStop)
        {
            return;
        }

        if (OnMovingKilled != null)
        {
            OnMovingKilled();
        }
    }

    private void OnDisable()
    {
        ReleaseEvents();
    }

    /// <summary>
    /// Walks each event's invocation list and removes the handlers one at a time. The list is a
    /// separate array, so handlers can be removed during the loop.
    /// </summary>
    public void ReleaseEvents()
    {
        if(OnMovingCompleted != null)
        {
            foreach (Action action in OnMovingCompleted.GetInvocationList())
            {
                OnMovingCompleted -= action;
            }
        }

        if (OnWaypointChanged != null)
        {
            foreach (Action<int> action in OnWaypointChanged.GetInvocationList())
            {
                OnWaypointChanged -= action;
            }
        }

        if (OnUpdate != null)
        {
            foreach (Action action in OnUpdate.GetInvocationList())
            {
                OnUpdate -= action;
            }
        }

        if (OnMovingKilled != null)
        {
            foreach (Action action in OnMovingKilled.GetInvocationList())
            {
                OnMovingKilled -= action;
            }
        }
    }
    #endregion

    private void OnDestroy()
    {
        ReleaseEvents();
    }
}
