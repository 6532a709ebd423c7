using UnityEngine;

namespace KnockerGame
{
    /// <summary>
    /// The round lasts timeLimit seconds of playing time. When the time is up the mission reports
    /// FAILED, which GameManager turns into its game-over ending: gold banked, end notification,
    /// result dialog, back to the main menu. It never reports SUCCESS, whose win ending leaves the
    /// player on the result dialog.
    /// </summary>
    public class TimeLimitMission : Mission
    {
        public float timeLimit = 30f;

        public override MISSION_STATE GetState()
        {
            if (GameManager.Instance == null || GameManager.Instance.PlayingTime < timeLimit)
            {
                return MISSION_STATE.TRYING;
            }
            return MISSION_STATE.FAILED;
        }
    }
}
