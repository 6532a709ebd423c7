/*
 * One hole that shows its enemies one appearance at a time. Start applies the sorting orders from
 * HoleManager, hooks each enemy's callbacks, copies common settings, cuts bonus gold, hides every
 * enemy and subscribes to GameManager. On game ready it waits intervalDelayTimeStart and schedules
 * ShowEnemy after a random delay. Each finished enemy animation hides that enemy and schedules the
 * next. Game end cancels the pending Invoke and blocks any further scheduling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace KnockerGame
{

    public class HoleScript : MonoBehaviour
    {
        /// <summary>
        /// Fields
        /// </summary>
        public Enemy[] enemies;

        public SpriteMask mask;

        public SortingGroup sortingGroup;

        public int sortingGroupOrder;

        public int minMaskOrder;

        public int maxMaskOrder;

        public bool overridenCommonSettings;

        public BoxCollider2D colliderMask;

        /// <summary>
        /// Filled in the same order as enemies, so an IndexOf result here indexes enemies too.
        /// </summary>
        private List<Enemy> enemyList;

        public float maxIntervalEnemyDelayAppearing = 1f;

        public float minIntervalEnemyDelayAppearing = 1f;

        public float intervalDelayTimeStart = .5f;

        /// <summary>
        /// Cleared on game end so DelayShowEnemyRandomly stops rescheduling.
        /// </summary>
        private bool isEnabled = true;

        private Coroutine executeCoroutine;

        private void Start()
        {
            mask.frontSortingOrder = maxMaskOrder;
            sortingGroup.sortingOrder = sortingGroupOrder;
            mask.backSortingOrder = minMaskOrder;

            enemyList = new List<Enemy>();

            if (enemies == null || enemies.Length == 0)
            {
                enemies = GetComponentsInChildren<Enemy>();
            }
            //use for common settings
            foreach (var enemy in enemies)
            {
                enemy.OnHit = OnHit;
                enemy.OnAnimCompleted = OnEnemyAnimCompleted;
                enemy.colliderMask = colliderMask;
                // Gold is cut to 20 % and truncated; e.g. 12 becomes 2.4 and then 2.
                enemy.bonusGold = (int)(enemy.bonusGold * 0.2f);
                enemyList.Add(enemy);
                // The common values apply only when HoleManager exists and enables them. Each
                // enemy and this hole can opt out separately.
                if (HoleManager.Instance != null && HoleManager.Instance.useCommonSettings)
                {
                    if (enemy.overridenCommonSettings == false)
                    {
                        enemy.maxIntervalUpdown = HoleManager.Instance.maxIntervalUpdown;
                        enemy.minIntervalUpdown = HoleManager.Instance.minIntervalUpdown;
                        enemy.upY = HoleManager.Instance.upY;
                        enemy.downY = HoleManager.Instance.downY;
                        enemy.useHitAnim = HoleManager.Instance.useHitAnim;
                    }

                    if (overridenCommonSettings == false)
                    {
                        maxIntervalEnemyDelayAppearing = HoleManager.Instance.maxIntervalEnemyDelayAppearing;
                        minIntervalEnemyDelayAppearing = HoleManager.Instance.minIntervalEnemyDelayAppearing;
                    }
                }
                enemy.hole = this;
                // Every enemy starts hidden; ShowEnemy activates them one by one.
                enemy.gameObject.SetActive(false);
            }

            //Listen game event
            if (GameManager.Instance != null)
            {
                GameManager.Instance.OnGameReady += OnGameReady;
                GameManager.Instance.OnGameFinished += OnGameFinished;
            }
        }

        private void OnGameFinished(bool obj)
        {
            // Cancels a ShowEnemy call already scheduled by Invoke.
            CancelInvoke();
            isEnabled = false;
        }

        private void OnGameReady()
        {
            executeCoroutine = StartCoroutine(Execute());
        }

        private void OnDisable()
        {
            // Stops the initial-delay coroutine if it has not yet reached its first schedule.
            if (executeCoroutine != null)
                StopCoroutine(executeCoroutine);
        }

        private void DelayShowEnemyRandomly()
        {
            if (!isEnabled)
                return;
            // With the default bounds of 1 and 1 the delay is exactly 1 s.
            Invoke("ShowEnemy", Random.Range(minIntervalEnemyDelayAppearing, maxIntervalEnemyDelayAppearing));
        }

        private void OnEnemyAnimCompleted(Enemy enemy)
        {
            int index = enemyList.IndexOf(enemy);
            // The bounds check skips hiding for an enemy not found in the list (IndexOf -1), but
            // the next appearance is still scheduled.
            if (index >= 0 && index < enemies.Length)
            {
                enemies[index].gameObject.SetActive(false);
            }
            DelayShowEnemyRandomly();
        }

        IEnumerator Execute()
        {
            yield return new WaitForSeconds(intervalDelayTimeStart);
            DelayShowEnemyRandomly();
        }

        private void ShowEnemy()
        {
            // The pick is uniform over all enemies and can repeat the previous one.
            int index = Random.Range(0, enemies.Length);
            enemies[index].gameObject.SetActive(true);
        }

        private void OnHit(Enemy enemy)
        {
        }
    }
}
