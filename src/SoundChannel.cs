/// <summary>
/// Fixed SoundManager channels. Values skip 3 and 5, which callers use as literal channels.
/// </summary>
public enum SoundChannel
{
    ZombieHit = 0,
    ZombieDead = 1,
    Warning = 2,
    PlayerHurt = 4
}
