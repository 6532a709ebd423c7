/*
 * Moves a missile in a straight line to a target with a linear DOTween tween and turns it to face
 * the target at once. The duration is the distance from HA_SpaceHelper times 100, divided by
 * speed; for example, a distance of 7 at speed 350 gives 700 / 350 = 2 seconds. When the tween
 * completes, the target is passed to OnCompleteMoving.
 */
using System;
using UnityEngine;
using DG.Tweening;
using BeltaTec;

public class MissileSupportMover : AbstractGrenadeMover
{
    private Vector2 toPosition;

    #region get, set
    public Vector2 ToPosition
    {
        get
        {
            return toPosition;
        }
        set
        {
            toPosition = value;
        }
    }
    #endregion

    public override void Move()
    {
        MoveToPosition(toPosition);
    }

    public virtual void MoveToPosition(Vector2 to, Action<Vector2> OnFinishMove = null)
    {
        if (OnFinishMove != null)
        {
            // A non-null callback replaces the stored one and stays in place for later moves;
            // passing null keeps the current one.
            OnCompleteMoving = OnFinishMove;
        }

        float duration = GetMoveDuration();
        transform.gameObject.transform.DOMove(to, duration).SetEase(Ease.Linear).OnComplete(() => {

            if (OnCompleteMoving != null)
            {
                OnCompleteMoving(to);
            }
        });
        HA_RotateHelper.Instance.LookAtDestination(this.gameObject, to, 0);
    }

    private float GetMoveDuration()
    {
        float m_Distance = HA_SpaceHelper.Instance.GetDistanceMahattan(transform.gameObject.transform.position, toPosition) * 100; ;
        return m_Distance / speed;
    }

    public override void StopMoving()
    {
        
    }
}
