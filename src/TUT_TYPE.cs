/// <summary>
/// Tutorial steps; each is saved by name as TUT_&lt;name&gt;.
/// </summary>
public enum TUT_TYPE
{
    AK47_BUTTON,
    UNLOCK_BUTTON,
    BUY_BUTTON,
    EQUIP_BUTTON,
    LEVEL_BUTTON,
    UPGRADE_BUTTON,
    START_BUTTON,
    STAGE_BUTTON,
    USE_GRENADE,
    USE_WEAPON,
    RESCUE_BUTTON
}
