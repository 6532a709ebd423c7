/*
 * A Reward that carries gold and ruby amounts as two integer fields.
 */
using UnityEngine;

namespace KnockerGame
{
    public class MoneyReward : Reward
    {
        public int Golds;
        public int Rubys;
    }
}
