/// <summary>
/// Look of the player's barrier by remaining health.
/// </summary>
public enum PlayerBarieType
{
    NORMAL,
    WEAK,
    BROKEN
}
