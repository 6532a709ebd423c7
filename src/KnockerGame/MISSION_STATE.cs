/*
 * Outcome of a knocking-game mission: failed, succeeded, or still trying.
 */
namespace KnockerGame
{
    public enum MISSION_STATE
    {
        FAILED,
        SUCCESS,
        TRYING
    }
}
