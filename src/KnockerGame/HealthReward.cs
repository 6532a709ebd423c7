/*
 * A Reward that adds a single Health amount.
 */
using UnityEngine;

namespace KnockerGame
{
    public class HealthReward : Reward
    {
        public int Health;
    }
}
