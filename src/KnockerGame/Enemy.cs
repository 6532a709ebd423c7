using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace KnockerGame
{
    /// <summary>
    /// A zombie in a hole. Each time it is enabled it rises from downY to upY, stays up for a random
    /// time between minIntervalUpdown and maxIntervalUpdown, sinks back and raises OnAnimCompleted.
    /// Tapping it once scores bonusGold and one zombie and raises OnHit. Moves in scaled time, so it
    /// freezes while the game is paused.
    /// </summary>
    public class Enemy : MonoBehaviour
    {
        public Action<Enemy> OnHit;

        public Action<Enemy> OnAnimCompleted;

        /// <summary>
        /// Visible part of the hole (set by HoleScript): only taps inside it count.
        /// </summary>
        [HideInInspector]
        public BoxCollider2D colliderMask;

        public int bonusGold = 5;

        public bool overridenCommonSettings;

        public float minIntervalUpdown = 1.5f;

        public float maxIntervalUpdown = 2.0f;

        public float upY = 0.2f;

        public float downY = -1.6f;

        /// <summary>
        /// Seconds to rise from downY to upY, and to sink back.
        /// </summary>
        public float moveDuration = 0.2f;

        /// <summary>
        /// When hit, plays the animator's "Hit" state and sinks after it instead of at once.
        /// </summary>
        public bool useHitAnim;

        [HideInInspector]
        public HoleScript hole;

        private enum State
        {
            Rising,
            Up,
            Hit,
            Sinking,
            Done
        }

        private State state = State.Done;

        private float timer;

        private bool isHit;

        private Animator animator;

        private Collider2D[] colliders;

        void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            colliders = GetComponentsInChildren<Collider2D>();
        }

        void OnEnable()
        {
            isHit = false;
            state = State.Rising;
            SetLocalY(downY);
        }

        void Update()
        {
            if (!isHit && state != State.Done && IsTapped())
            {
                Hit();
            }

            switch (state)
            {
                case State.Rising:
                    if (MoveTo(upY))
                    {
                        state = State.Up;
                        timer = UnityEngine.Random.Range(minIntervalUpdown, maxIntervalUpdown);
                    }
                    break;
                case State.Up:
                case State.Hit:
                    timer -= Time.deltaTime;
                    if (timer <= 0f)
                    {
                        state = State.Sinking;
                    }
                    break;
                case State.Sinking:
                    if (MoveTo(downY))
                    {
                        state = State.Done;
                        if (OnAnimCompleted != null)
                        {
                            OnAnimCompleted(this);
                        }
                    }
                    break;
            }
        }

        private bool IsTapped()
        {
            // While the time scale is 0 (paused, or the round is over) the zombie cannot be hit.
            if (Time.timeScale <= 0f)
            {
                return false;
            }
            Gesture gesture = EasyTouch.current;
            if (gesture.type != EasyTouch.EvtType.On_TouchStart || gesture.pickedObject == null)
            {
                return false;
            }
            Vector2 point = Camera.main.ScreenToWorldPoint(gesture.position);
            if (colliderMask == null)
            {
                return gesture.pickedObject.transform.IsChildOf(transform);
            }
            // The part of the zombie still below the hole's edge is hidden and cannot be hit.
            if (!colliderMask.OverlapPoint(point))
            {
                return false;
            }
            if (gesture.pickedObject.transform.IsChildOf(transform))
            {
                return true;
            }
            // The hole's own collider may be picked instead of the zombie in front of it.
            if (gesture.pickedObject == colliderMask.gameObject)
            {
                foreach (Collider2D col in colliders)
                {
                    if (col.enabled && col.OverlapPoint(point))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Hit()
        {
            isHit = true;

            if (InstanceManager<ScoreManager>.Instance != null)
            {
                InstanceManager<ScoreManager>.Instance.AddPoint(bonusGold, 1);
            }

            if (InstanceManager<HUDManager>.Instance != null)
            {
                Vector3 pos = transform.position;
                InstanceManager<HUDManager>.Instance.ShowHudGoldText("+" + bonusGold, pos);
                InstanceManager<HUDManager>.Instance.ShowHudLivesText("+1", pos);
            }

            if (OnHit != null)
            {
                OnHit(this);
            }

            if (useHitAnim && animator != null)
            {
                animator.Play("Hit", -1, 0);
                state = State.Hit;
                timer = animator.GetCurrentAnimatorStateInfo(0).length;
            }
            else
            {
                state = State.Sinking;
            }
        }

        /// <summary>
        /// Moves the local y toward target at the rise speed; true once it is there.
        /// </summary>
        private bool MoveTo(float targetY)
        {
            float speed = Mathf.Abs(upY - downY) / moveDuration;
            float y = Mathf.MoveTowards(transform.localPosition.y, targetY, speed * Time.deltaTime);
            SetLocalY(y);
            return y == targetY;
        }

        private void SetLocalY(float y)
        {
            Vector3 pos = transform.localPosition;
            pos.y = y;
            transform.localPosition = pos;
        }
    }
}
