/*
 * Holds one pellet's spawn rotation and its normalized travel direction, built fresh for each
 * shot.
 */
using System;
using UnityEngine;

[Serializable]
public class DataBulletSpread
{
    public Vector3 eulerAngles;
    public Vector2 direction;
    public DataBulletSpread(Vector3 angle, Vector2 direction)
    {
        eulerAngles = angle;
        this.direction = direction;
    }
}
