using UnityEngine;

namespace KnockerGame
{
    public abstract class Mission : MonoBehaviour
    {
        public string id;
        public string description;

        /// <summary>
        /// Returns state of the mission at the moment.
        /// </summary>
        public abstract MISSION_STATE GetState();
    }
}
