/*
 * Runs a mini-game as a state machine. The states run in this order: loading, intro, a "ready"
 * notification, playing, then win or game over. Their enter, exit and during callbacks are wired
 * in InitStates. Transitions come from timed coroutines, from panels firing OnBecameInvisible when
 * hidden, and, while playing, from checking the first Mission's state. OnGameReady makes
 * HoleScript start spawning and OnGameFinished makes it stop. Ending saves the gold earned and
 * sets Time.timeScale to 0. On game over, closing the result dialog returns to the main menu, with
 * an interstitial ad on a fixed rhythm of finishes.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace KnockerGame
{
    /// <summary>
    /// This Game Manager is designed to controll the flow of the game
    /// which has mutiple types of games in one
    /// It could be a game about Clicking on Zombie's head, 
    /// or it could be the one about clicking on zombie for multiple times
    /// </summary>
    public class GameManager : AbstractFSMBehaviour
    {
        private BaseState loadingState;

        private BaseState introState;

        private BaseState notificationReadyState;

        private BaseState playingState;

        private BaseState winState;

        private BaseState gameOverState;

        private BaseState rewardState;

        /// <summary>
        /// Time.time captured on entering the playing state; PlayingTime is measured from it, e.g.
        /// start 12.5 and now 42.5 give 30 seconds.
        /// </summary>
        private float startTime = 0f;
        private float playingTime = 0f;
        /// <summary>
        /// Mirrors the enemy count from ScoreManager's latest Point; it is not counted down here.
        /// </summary>
        private int lives = 0;

        /// <summary>
        /// Raised on entering the playing state; each HoleScript subscribes in its Start to begin
        /// spawning.
        /// </summary>
        public event System.Action OnGameReady;

        /// <summary>
        /// Argument is true on a win and false on game over.
        /// </summary>
        public event System.Action<bool> OnGameFinished;

        /// <summary>
        /// Taken from MissionManager's first mission in Start; while it is null, playing never ends
        /// through mission checks.
        /// </summary>
        public Mission mainMission;

        public GAME_MODE gameMode;

        #region singleton
        private static GameManager _instance;

        public static GameManager Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public float PlayingTime
        {
            get { return playingTime; }
            set { playingTime = value; }
        }

        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }

        private void Awake()
        {
            // HoleScript.Start reads GameManager.Instance to subscribe, and Unity runs the Awake
            // calls of scene objects before any Start, so the slot is filled by then.
            _instance = this;
        }

        #endregion

        public override void Start()
        {
            base.Start();
            // Each guard skips the lookup when the manager or its array is missing or empty,
            // leaving mainMission as it was.
            if (InstanceManager<MissionManager>.Instance != null &&
                InstanceManager<MissionManager>.Instance.missions != null &&
                InstanceManager<MissionManager>.Instance.missions.Length > 0)
            {
                mainMission = InstanceManager<MissionManager>.Instance.missions[0];
            }

            if (InstanceManager<ScoreManager>.Instance != null)
            {
                InstanceManager<ScoreManager>.Instance.OnPointChanged += OnPointChanged;
            }
            // Preloads the finish ad so that ShowFinishMinigameAds can find it ready when it
            // checks IsAdsLoaded.
            Finder.Instance.adsController.Load(AdPlacement.FinishMiniGame, AdNetwork.Admob);
        }

        private void OnPointChanged(Point obj)
        {
            // Lives follows the score's enemyNumber on every point change.
            Lives = obj.enemyNumber;
        }

        #region State Machine
        public override void InitStates()
        {
            // After the base call, this creates the seven states, attaches their callbacks and
            // enters loading. Loading passes to intro after 2 s. Intro passes to the ready
            // notification when the intro panel hides. The ready notification passes to playing
            // after its animation. Playing ends in win or game over according to the mission.
            base.InitStates();
            introState = new BaseState("intro_state");
            loadingState = new BaseState("loading_state");
            playingState = new BaseState("playing_state");
            winState = new BaseState("win_state ");
            gameOverState = new BaseState("game_over_state");
            rewardState = new BaseState("reward_state");
            notificationReadyState = new BaseState("notification_ready_state");

            notificationReadyState.OnEnterState = OnEnterNotificationReadyState;
            notificationReadyState.OnExitState = OnExitNotificationReadyState;
            introState.OnEnterState = OnEnterIntroState;
            introState.OnExitState = OnExitIntroState;
            loadingState.OnEnterState = OnEnterLoadingState;
            loadingState.OnExitState = OnExitLoadingState;
            playingState.OnEnterState = OnEnterPlayingState;
            playingState.OnDuringState = OnDuringPlayingState;
            winState.OnEnterState = OnEnterWinState;
            gameOverState.OnEnterState = OnEnterGameOverState;

            //State will be initiated for only once
            SwitchState(loadingState);
        }

        private void OnExitNotificationReadyState()
        {
            // Stops every coroutine on this component, including ShowReady, whose final step is
            // the SwitchState call that triggers this exit.
            StopAllCoroutines();
        }

        private void OnEnterNotificationReadyState()
        {
            StartCoroutine(ShowReady());
        }

        IEnumerator ShowReady()
        {
            // Scaled-time waits, so this sequence assumes Time.timeScale is 1 at this point.
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(NotificationReadyGame.ShowUp());
            yield return new WaitForSeconds(0.5f);
            // Total lead-in before play is 1 s, plus the notification's own duration, plus 0.5 s.
            SwitchState(playingState);
        }

        private void OnExitIntroState()
        {
        }

        private void OnEnterIntroState()
        {
            var introPanel = InstanceManager<UIController>.Instance.IntroPanel;
            // Switch State when the intro panel is hidden
            introPanel.OnBecameInvisible = () =>
            {
                SwitchState(notificationReadyState);
            };

            InstanceManager<UIController>.Instance.ShowIntroPanel();
        }

        private void OnEnterGameOverState()
        {
            // Subscribers are told before the manager checks below, so spawning stops even if
            // saving is skipped.
            if (OnGameFinished != null)
            {
                OnGameFinished(false);
            }
            // Apply money to account
            if (InstanceManager<UIController>.Instance == null || InstanceManager<ScoreManager>.Instance == null)
            {
                return;
            }
            PlayerPrefsManager.SetBonusCoins(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            // Restamps the cooldown that HalloweenPanel uses, so the wait is counted from the end
            // of the session.
            PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
            // Analytics errors are swallowed so they cannot stop the pause and the end sequence
            // that follow.
            try
            {
                int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);
                Firebase.Analytics.Parameter[] parameters = new[]
                {
                    new Firebase.Analytics.Parameter("current_level",
                        String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),
                            PlayerPrefsManager.GetSelectedLevel())),
                    new Firebase.Analytics.Parameter("minigame_play_time", playTime),
                    new Firebase.Analytics.Parameter("minigame_zombies",
                        (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
                    new Firebase.Analytics.Parameter("minigame_golds",
                        (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
                };
                OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_MINIGAME, parameters);
            }
            catch (Exception)
            {
            }
            // Freezes scaled time. Celebrate still runs because NotificationEndGame waits in real
            // time.
            Pause(true);
            StartCoroutine(Celebrate());
        }

        IEnumerator Celebrate()
        {
            // Waits for the end notification to finish, which is its animation length plus 2 real
            // seconds.
            yield return StartCoroutine(NotificationEndGame.ShowUp());
            InstanceManager<UIController>.Instance.ShowWinLoseDialog();
            var dialog = InstanceManager<UIController>.Instance.WinLoseDialog;
            dialog.SetCoinText(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            // The displayed zombie count is clamped so it never goes below 0.
            dialog.SetZombieCountText(Mathf.Max(InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber, 0));
            // Runs when the result dialog is hidden, choosing between a direct load and the ad
            // path.
            dialog.OnBecameInvisible = () =>
            {
                var intent = new Intent("MainMenu");
                // The counter is static and starts at -1, so the first finish makes it 0 and gets
                // an ad. Example with an interval of 3: the counts 0, 1, 2, 3 give ad, load, load,
                // ad.
                playTimeCount += 1;
                if (playTimeCount % RemoteSettingsConfig.FinishMiniGameAdsInterval != 0)
                {
                    SceneLoader.Load(intent, true);
                }
                else
                {
                    ShowFinishMinigameAds(intent);
                }
            };
        }

        private void OnEnterWinState()
        {
            if (OnGameFinished != null)
            {
                OnGameFinished(true);
            }
            // Apply money to account
            if (InstanceManager<UIController>.Instance == null || InstanceManager<ScoreManager>.Instance == null)
            {
                return;
            }

            InstanceManager<UIController>.Instance.ShowWinLoseDialog();
            var dialog = InstanceManager<UIController>.Instance.WinLoseDialog;
            dialog.SetCoinText(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            dialog.SetZombieCountText(InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber);
            PlayerPrefsManager.SetBonusCoins(InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber);
            Pause(true);
        }

        private void OnDuringPlayingState()
        {
            // Uses scaled Time.time, so time spent paused at timeScale 0 is not counted.
            PlayingTime = Time.time - startTime;
            if (mainMission == null)
            {
                return;
            }
            CheckMainMission();
        }

        private void CheckMainMission()
        {
            // Failure is checked first, so a mission reporting failure ends the game even if it
            // could also count as success.
            if (this.mainMission.GetState() == MISSION_STATE.FAILED)
            {
                SwitchState(gameOverState);
            }
            else if (this.mainMission.GetState() == MISSION_STATE.SUCCESS)
            {
                SwitchState(winState);
            }
            else if (this.mainMission.GetState() == MISSION_STATE.TRYING)
            {
                // Drive the counting clock with the playing time,
                //  which is in seconds.
                InstanceManager<UIController>.Instance.SetClockSeconds(this.PlayingTime);
            }
        }

        private void OnEnterPlayingState()
        {
            // State will switch to the playing state
            if (OnGameReady != null)
            {
                // Starts every subscribed hole's spawn sequence.
                OnGameReady.Invoke();
            }

            startTime = Time.time;
        }

        private void OnExitLoadingState()
        {
        }

        private void OnEnterLoadingState()
        {
            StartCoroutine(LoadingGame());
        }

        IEnumerator LoadingGame()
        {
            // Fixed 2-second scaled-time wait before the intro.
            yield return new WaitForSeconds(2f);
            SwitchState(introState);
        }
        #endregion

        public override void OnDestroy()
        {
            base.OnDestroy();
            //Remove Listeners
            if (OnGameReady != null)
            {
                // Drops the subscriber references held by OnGameReady; coroutines are stopped
                // next.
                OnGameReady = null;
            }

            StopAllCoroutines();
        }

        public void Pause(bool isPause)
        {
            // Time.timeScale is global and survives scene loads. The ad-completed handler here and
            // PausePanel's resume both set it back to 1.
            if (isPause)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }

        /// <summary>
        /// Static, so it persists across scene loads for the life of the process and resets only on
        /// app restart.
        /// </summary>
        private static int playTimeCount = -1;

        public void ShowFinishMinigameAds(Intent intent)
        {
            SceneLoader.PutExtras(intent);
            // Both ad callbacks are reassigned on each call, replacing earlier handlers and
            // capturing this intent.
            Finder.Instance.adsController.OnAdStarted = (network, placement) =>
            {
                LoadingController.instance.Closed();
                var parameters = new[]
                {
                    new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                    new Firebase.Analytics.Parameter("ad_placement", placement.ToString())
                };
                OneTracker.Instance.TriggerEvent(
                    String.Format(FireBaseEvent.EVENT_ADS_START_FINISH_MINIGAME, network, placement), parameters);
            };

            Finder.Instance.adsController.OnAdCompleted = (network, placement, finishEvent) =>
             {
                 Debug.Log("loading ad completed");
                 // Undoes Pause(true) from the end of the game before the menu loads.
                 Time.timeScale = 1f;
                 LoadingController.instance.Closed();
                 LoadingController.instance.LoadingWithoutClose(intent.SceneName);
                 int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);
                 var parameters = new[]
                 {
                     new Firebase.Analytics.Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()),
                     new Firebase.Analytics.Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()),
                     new Firebase.Analytics.Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()),
                     new Firebase.Analytics.Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()),
                     new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                     new Firebase.Analytics.Parameter("ad_placement", placement.ToString()),
                     new Firebase.Analytics.Parameter("current_level",
                         String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),
                             PlayerPrefsManager.GetSelectedLevel())),
                     new Firebase.Analytics.Parameter("minigame_play_time", playTime),
                     new Firebase.Analytics.Parameter("minigame_zombies",
                         (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
                     new Firebase.Analytics.Parameter("minigame_golds",
                         (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
                 };
                 OneTracker.Instance.TriggerEvent(
                     String.Format(FireBaseEvent.EVENT_ADS_DONE_FINISH_MINIGAME, network, placement, true), parameters);
             };

            // If the loaded-check or ShowAd throws, the error is logged and control falls through
            // to a plain scene load.
            try
            {
                if (Finder.Instance.adsController.IsAdsLoaded(AdPlacement.FinishMiniGame, AdNetwork.Admob))
                {
                    Finder.Instance.adsController.ShowAd(AdPlacement.FinishMiniGame, AdNetwork.Admob);
                    int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);
                    Firebase.Analytics.Parameter[] parameters = new[]
                    {
                        new Firebase.Analytics.Parameter("current_level",
                            String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),
                                PlayerPrefsManager.GetSelectedLevel())),
                        new Firebase.Analytics.Parameter("minigame_play_time", playTime),
                        new Firebase.Analytics.Parameter("minigame_zombies",
                            (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
                        new Firebase.Analytics.Parameter("minigame_golds",
                            (long) InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
                    };
                    OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_ADS_SHOW_FINISH_MINIGAME, parameters);
                    // With an ad shown, the scene change is left to the OnAdCompleted handler.
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Reached when no ad is loaded or the ad path threw; goes straight to the main menu.
            SceneLoader.Load(intent, true);
        }
    }
}
