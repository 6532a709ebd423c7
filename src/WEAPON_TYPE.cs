/// <summary>
/// Gun types. Saved as ints (EQUIPED_WEAPON), so the order must not change.
/// </summary>
public enum WEAPON_TYPE
{
    M4A1,
    AK47,
    MINIGUN,
    CHAINSAW,
    BLADE,
    SHOTGUN,
    ROCKET,
    FLAME
}
