/*
 * Scene singleton that owns the holes and the settings shared by them. Awake gives each hole
 * non-overlapping sorting orders and shuffles the array. It then gives the first half of the
 * shuffled holes a start delay from one range and the rest a delay from another, so which holes
 * start late changes every run. HoleScript reads the common enemy and delay values from Instance
 * in its own Start.
 */
using UnityEngine;

namespace KnockerGame
{
    public class HoleManager : MonoBehaviour
    {
        #region singleton
        private static HoleManager instance;

        public static HoleManager Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        #endregion

        public HoleScript[] holes;

        [Header("Use Common Settings")]
        public bool useCommonSettings = false;

        public bool useHitAnim = false;

        /// <summary>
        /// x is the lower and y the upper bound of a float Random.Range for the start delay.
        /// </summary>
        public Vector2 smallIntervalHoleStartTime;

        public Vector2 bigIntervalHoleStartTime;

        [Header("Common Settings for enemies")]
        public float minIntervalUpdown = 1.5f;

        public float maxIntervalUpdown = 2.0f;

        public float upY = 0.2f;

        public float downY = -1.6f;

        [Header("Common Settings for Hole Configs")]
        public float maxIntervalEnemyDelayAppearing = 1f;
        public float minIntervalEnemyDelayAppearing = 1f;

        private void Awake()
        {
            if (holes == null || holes.Length == 0)
            {
                holes = GetComponentsInChildren<HoleScript>();
            }
            //Setup order
            for (int i = 0; i < holes.Length; i++)
            {
                // Each hole gets a band of ten orders. For i = 0: mask back 10, group 11, mask
                // front 12; for i = 1: 20, 21, 22. Each group therefore sits between its own
                // mask's back and front orders.
                holes[i].sortingGroupOrder = 10 * (i + 1) + 1;
                holes[i].maxMaskOrder = 10 * (i + 1) + 2;
                holes[i].minMaskOrder = 10 * (i + 1);
            }

            // Sorting orders are set before the shuffle, so they follow child order while the
            // start delays are randomized.
            HA_Extensions.Shuffle(holes);

            //Setup first delay time
            for (int i = 0; i < holes.Length; i++)
            {
                float time = Random.Range(this.smallIntervalHoleStartTime.x, this.smallIntervalHoleStartTime.y);
                // Integer division decides the split; with 5 holes, indices 2, 3 and 4 draw from
                // the big range.
                if (i >= holes.Length / 2)
                {
                    time = Random.Range(this.bigIntervalHoleStartTime.x, this.bigIntervalHoleStartTime.y);
                }
                holes[i].intervalDelayTimeStart = time;
            }
            // Set last; HoleScript reads it in Start, which runs after every Awake.
            Instance = this;
        }
    }
}
