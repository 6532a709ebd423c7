/// <summary>
/// Anything that bullets, blasts and flames can hurt.
/// </summary>
public interface IDamagable
{
    void TakeDamage(float amount);
    void TakeDamage(float amount, DamagedByType damagedByType = DamagedByType.Bullet);
}
