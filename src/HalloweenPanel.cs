/*
 * Controls the button that launches the "MiniGame" scene. The button is usable while stored free
 * turns remain or once a cooldown since the last recorded play has passed. A coroutine started in
 * OnEnable polls CanPlay every 0.3 real-time seconds and sets the button's interactable state, the
 * label (a fixed phrase or an mm:ss countdown) and the child Animator to match. The click handler
 * bumps a persisted play counter, stamps the last-play time, spends a free turn if one is left,
 * loads the scene and logs an analytics event. The free turns and the last-play stamp are kept in
 * PlayerPrefs, and GameManager and PausePanel also write the stamp when a session ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using KnockerGame;
using UnityEngine.UI;
using Common;
using TMPro;

public class HalloweenPanel : MonoBehaviour
{
    public TextMeshProUGUI timeText;
    public GameObject textFrame;
    public Button btnQuest;
    Animator animator;
    /// <summary>
    /// The initializer only supplies a default from remote settings; a value serialized on the
    /// component in the scene replaces it.
    /// </summary>
    public int halloweenModeFreeTurns = RemoteSettingsConfig.MiniGameFreeTurn;
    public float halloweenModeDelayTime = RemoteSettingsConfig.MiniGameDelayTime; //in seconds
    private string formatTimeStr = "{0}s";

    public int FreeTurn
    {
        // Until the key has been written, the getter returns halloweenModeFreeTurns, so a new
        // player starts with that many turns. Once the key is stored, even as 0, the stored value
        // wins.
        get { return PlayerPrefs.GetInt("HALLOWEEN_FREE_TURNS", halloweenModeFreeTurns); }
        set
        {
            PlayerPrefs.SetInt("HALLOWEEN_FREE_TURNS", value);
        }
    }

    public float TimeSinceLastPlaying
    {
        get
        {
            // Elapsed seconds since the last stamp, with both values on the same TimeUtilities
            // clock; e.g. now 1000 and stamp 940 give 60.
            return TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastHalloweenPlay();
        }
    }

    public bool CanPlay
    {
        get
        {
            // A free turn bypasses the cooldown entirely. Example with no free turns and a 300 s
            // delay: 120 s elapsed gives false, 300 s elapsed gives true.
            if (FreeTurn > 0)
            {
                return true;
            }
            else if (this.TimeSinceLastPlaying >= halloweenModeDelayTime)
            {
                return true;
            }
            return false;
        }
    }

    void Start()
    {
        this.btnQuest.onClick.AddListener(HandleOnClickedBtnQuest);
        // This may find no Animator, so Execute null-checks it before each use.
        this.animator = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        // Each activation starts a new polling loop; deactivating the GameObject stops it.
        StartCoroutine(Execute());
    }

    IEnumerator Execute()
    {
        // The loop never breaks on its own; it only ends when Unity stops the coroutine.
        while (true)
        {
            if (this.CanPlay)
            {
                if(!this.btnQuest.IsInteractable())
                {
                    this.btnQuest.interactable = true;
                }
                this.timeText.text = "Trick Or Treat";
                if (animator != null)
                {
                    animator.enabled = true;
                }
            }
            else
            {
                if (this.btnQuest.IsInteractable())
                {
                   this.btnQuest.interactable = false;
                }
                // The clamp keeps the countdown from going negative. Example: delay 300 and
                // elapsed 215.4 leave 84.6 s, which TimeSpan splits into 1 minute and 24 seconds,
                // shown as "01m:24s".
                float time = Mathf.Max(0, halloweenModeDelayTime - this.TimeSinceLastPlaying);
                var remaining = TimeSpan.FromSeconds(time);
                string timeStr = string.Format("{0:D2}m:{1:D2}s", remaining.Minutes, remaining.Seconds);
                this.timeText.text = timeStr;
                if (animator != null)
                {
                    animator.enabled = false;
                }
            }

            // Real-time waiting keeps the label updating even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.3f);
        }
    }

    void HandleOnClickedBtnQuest()
    {
        int playTime = PlayerPrefs.GetInt("minigame_play_time", 0);
        // The postfix-compound `playTime += 1` passes the new value and also leaves it in the
        // local, so the analytics below report it too; e.g. stored 4 writes 5 and logs 5.
        PlayerPrefs.SetInt("minigame_play_time", playTime += 1);
        // The cooldown clock starts when the mini-game is launched, and is restamped when the
        // session ends in GameManager or PausePanel.
        PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
        // A turn is spent only if one is left; otherwise this play was allowed by the cooldown.
        if (FreeTurn > 0)
        {
            FreeTurn--;
        }
        SceneLoader.Load("MiniGame", true);
        Firebase.Analytics.Parameter[] parameters = new[]
        {
            new Firebase.Analytics.Parameter("current_level",
                String.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(),
                    PlayerPrefsManager.GetSelectedLevel())),
            new Firebase.Analytics.Parameter("minigame_play_time", playTime),
        };
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_START_MINIGAME, parameters);
    }
}
