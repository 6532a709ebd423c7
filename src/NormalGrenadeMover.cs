/*
 * Throws a grenade along a curve. HA_MoveHelper builds the waypoints from the current position to
 * the target, HA_SpaceHelper turns speed and path into a duration, and DOTween follows the points
 * at constant pace in 3D. When the tween ends, the target is passed to OnCompleteMoving.
 * StopMoving kills the transform's tweens without completing them, so the callback does not fire.
 */
using BeltaTec;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NormalGrenadeMover : AbstractGrenadeMover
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
        MoveToPositionWithCurve(toPosition, speed);
    }

    public virtual void MoveToPositionWithCurve(Vector2 to, float speed, Action<Vector2> OnFinishMove = null)
    {
        if (OnFinishMove != null)
        {
            // A non-null callback replaces the stored one and stays in place for later throws.
            OnCompleteMoving = OnFinishMove;
        }

        List<Vector3> path = HA_MoveHelper.Instance.GetCurvePath(transform.gameObject.transform.position, to, false);
        float duration = HA_SpaceHelper.Instance.GetMoveDuration(speed, path);
        Tween tween = transform.gameObject.transform.DOPath(path.ToArray(), duration, pathType: PathType.Linear, pathMode: PathMode.Full3D).SetEase(Ease.Linear).OnComplete(() => {
            if (OnCompleteMoving != null)
            {
                OnCompleteMoving(to);
            }
        });
    }    

    public override void StopMoving()
    {
        transform.gameObject.transform.DOKill();
    }
}
