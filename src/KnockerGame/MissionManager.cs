/*
 * Singleton holding the mini-game missions. When none are assigned in the inspector, it falls back
 * to the Mission components among its children. GameManager takes the first one as the main
 * mission.
 */
using UnityEngine;

namespace KnockerGame
{
    public class MissionManager : InstanceManager<MissionManager>
    {
        public Mission[] missions;
        // Use this for initialization
        void Start()
        {
            if (missions == null || missions.Length == 0)
            {
                missions = GetComponentsInChildren<Mission>();
            }
        }

    }
}
