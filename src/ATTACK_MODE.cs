/// <summary>
/// Two attack modes, the gun or a grenade; GUN is the default.
/// </summary>
public enum ATTACK_MODE
{
    GUN,
    GRENADE
}
