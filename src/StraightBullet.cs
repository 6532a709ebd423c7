using UnityEngine;

/// <summary>
/// Rifle bullet (M4A1, Minigun): flies straight along its direction and hits like BulletCritical,
/// which already does all of it.
/// </summary>
public class StraightBullet : BulletCritical
{
}
