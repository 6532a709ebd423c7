/// <summary>
/// What hurt an IDamagable; TakeDamage assumes Bullet when none is given.
/// </summary>
public enum DamagedByType
{
    Bullet,
    Flame
}
