/*
 * Base for grenade movers: subclasses move toward a target at speed and pass the landing point to
 * OnCompleteMoving.
 */
using System;
using UnityEngine;
using DG.Tweening;
using BeltaTec;

public abstract class AbstractGrenadeMover : MonoBehaviour
{
    [HideInInspector] public float speed;
    public Action<Vector2> OnCompleteMoving;

    public abstract void Move();

    public abstract void StopMoving();
}
