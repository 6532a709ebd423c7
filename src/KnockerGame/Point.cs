using System;

namespace KnockerGame
{
    /// <summary>
    /// Score of a mini game round: gold collected and zombies hit.
    /// </summary>
    [Serializable]
    public class Point
    {
        public int goldNumber;
        public int enemyNumber;

        public Point()
        {
        }

        public Point(int goldNumber, int enemyNumber)
        {
            this.goldNumber = goldNumber;
            this.enemyNumber = enemyNumber;
        }
    }
}
