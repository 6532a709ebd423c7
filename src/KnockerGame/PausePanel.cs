/*
 * Pause menu with resume and home buttons, wired on enable and unwired on disable. Resume hides
 * the panel and sets time back to normal speed through GameManager.Pause(false). Home restamps the
 * mini-game cooldown, hides the panel, loads the main menu and logs the end-of-mini-game event
 * with an exit_from_pause flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    public class PausePanel : MonoBehaviour
    {
        public Button btnResume;
        public Button btnHome;

        void OnEnable()
        {
            btnResume.onClick.AddListener(OnClickedBtnResume);
            btnHome.onClick.AddListener(OnClickedBtnHome);
        }

        void OnDisable()
        {
            btnResume.onClick.RemoveListener(OnClickedBtnResume);
            btnHome.onClick.RemoveListener(OnClickedBtnHome);
        }

        void OnClickedBtnHome()
        {
            // The cooldown checked by HalloweenPanel restarts from the moment the player leaves.
            PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
            gameObject.SetActive(false);
            SceneLoader.Load("MainMenu", true);
            int playTime = PlayerPrefs.GetInt("minigame_play_time", 1);
            Firebase.Analytics.Parameter[] parameters = new[]
            {
                new Firebase.Analytics.Parameter("current_level",
                    String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel())),
                new Firebase.Analytics.Parameter("minigame_play_time", playTime),
                new Firebase.Analytics.Parameter("minigame_zombies", (long)InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
                new Firebase.Analytics.Parameter("minigame_golds", (long)InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
                new Firebase.Analytics.Parameter("exit_from_pause", "true"),
            };
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_MINIGAME, parameters);
        }

        void OnClickedBtnResume()
        {
            gameObject.SetActive(false);
            // Sets Time.timeScale to 1 whatever value it had before.
            GameManager.Instance.Pause(false);
        }
    }
}
