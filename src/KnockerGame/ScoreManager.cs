using System;

namespace KnockerGame
{
    /// <summary>
    /// Keeps the round's score; every change raises OnPointChanged with the new total.
    /// </summary>
    public class ScoreManager : InstanceManager<ScoreManager>
    {
        public event Action<Point> OnPointChanged;

        private Point currentPoint = new Point();

        public Point CurrentPoint
        {
            get { return currentPoint; }
        }

        public void AddPoint(int goldNumber, int enemyNumber)
        {
            // A new Point each time, so a total already handed to a listener never changes.
            currentPoint = new Point(currentPoint.goldNumber + goldNumber, currentPoint.enemyNumber + enemyNumber);
            if (OnPointChanged != null)
            {
                OnPointChanged(currentPoint);
            }
        }
    }
}
