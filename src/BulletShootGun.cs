using UnityEngine;

/// <summary>
/// Shotgun pellet: flies straight like BulletCritical. Its short reach comes from the shotgun's
/// range collider, which the pellet meets as an outline wall.
/// </summary>
public class BulletShootGun : BulletCritical
{
}
