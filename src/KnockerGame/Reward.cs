using UnityEngine;

namespace KnockerGame
{
    /// <summary>
    /// Base of the rewards a mission can hold (MoneyReward, HealthReward).
    /// </summary>
    public class Reward : MonoBehaviour
    {
    }
}
