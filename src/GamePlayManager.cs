/*
 * Runs one level of play as a state machine. Start wires the player-death, enemy-death and
 * grenade-charge events, and InitStates binds the state callbacks and enters loading. Loading
 * parks the guns, then either goes to the ready countdown or, on a first visit, to a dialog or
 * enemy-intro screen, and from there to playing. Playing spawns waves: finishing them leads to the
 * win state, and a player death leads to reviving or game over. Gold and ruby earned in the level
 * build up in tempCurrentGolds/tempCurrentRubys and reach MoneySystem only in the win and
 * game-over handlers. Time.timeScale and EasyTouch input are switched together whenever play halts
 * or resumes.
 */
using DG.Tweening;
using Kino;
using System;
using System.Collections;
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class GamePlayManager : AbstractFSMBehaviour
{
    /// <summary>
    /// State objects for the machine; InitStates creates them and binds their enter, exit and
    /// during callbacks.
    /// </summary>
    private BaseState loadingState;
    private BaseState playingState;
    private BaseState pausingState;
    private BaseState gameOverState;
    private BaseState winLevelState;
    private BaseState onRevivingState;
    private BaseState onDialogState;
    private BaseState onEnemyInforState;

    public Transform gunPosition;

    public Action OnLoadedGame;

    private PlayerController playerController;
    public GameObject coinPrefab;
    public WaveRoot waveRoot;

    /// <summary>
    /// When true, DelayToPlayState waits for the ready notification before switching to playing.
    /// </summary>
    [ReadOnly]
    public bool IsShowReady = true;
    /// <summary>
    /// Scaled seconds that Celebrate waits after the win state is entered, before the victory sound
    /// and notification.
    /// </summary>
    private float intervalDelayCelebrating = 2f;
    public float intervalDelayX2 = 0f;


    [Header("Revive")]
    public float bonusReviveHealth;
    public float reviveAmmoClipPercent;
    /// <summary>
    /// Length of the rewind effect. The wave root is given 99% of it so its effect ends just before
    /// this class stops waiting; with 1 it gets 0.99.
    /// </summary>
    public float intervalReviveEffect = 1f;
    public int intervalRevivingClock = 120;
    public int reviveRubys;
    /// <summary>
    /// Allows one revive per level: it is set on the first entry to reviving, and a later entry
    /// goes straight to game over.
    /// </summary>
    private bool isRevived;

    /// <summary>
    /// Lets the grenade tutorial start at most once in this manager's lifetime.
    /// </summary>
    private bool isFirstFullGrenade = true;

    /// <summary>
    /// Currency earned in this level. Enemy coins and AddGoldAndRuby add to it, and it is only
    /// credited to MoneySystem on win or game over.
    /// </summary>
    private int tempCurrentGolds;
    private int tempCurrentRubys;
    /// <summary>
    /// Starts at 0 and is raised only in the win handler, so the game-over save stores whatever
    /// value it holds at that point.
    /// </summary>
    private int numberOfStars;

    [Header("Dialog & Enemy Infor")]
    public bool hasDialogIntro = false;
    public bool hasEnemyIntro = false;
    /// <summary>
    /// Passed to DialogueManager.ShowDialogue; nothing in this class changes it from 0.
    /// </summary>
    private int dialogId = 0;

    [Header("Rescue Tut")]
    public Vector2 rescueTutLevel = new Vector2(1,3);
    /// <summary>
    /// Seconds after entering playing before the rescue tutorial can be triggered.
    /// </summary>
    public float delayRescueTutAppear = 20f;
    private float startPlayingTime = 0f;

    public override void Start()
    {
        playerController = Finder.Instance.playerController;
        // Assignment, not +=, so this replaces any handler already set on the player.
        playerController.OnPlayerDied = HandleOnPlayerDied;

        EventManager.Instance.AddListener<Event_EnemyDead>(On_EnemyDead);
        
        EventManager.Instance.AddListener<OnGrenadeFullCharged>(HandleOnGrenadeFullCharged);

        base.Start();
        if (Menu<GamePlayMenu>.Instance != null)
        {
            Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds);
            Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys);
        }
        waveRoot = GameLevelController.Instance.ActiveEnemyWave;

        // The glitch and black-and-white effects stay off until a revive turns them on for the
        // rewind.
        Camera.main.GetComponent<AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;

        // Preloads each ad placement on several networks so a ready ad can be found later;
        // ShowFinishLevelAds checks only the Admob finish-level ad.
        Finder.Instance.adsController.Load(AdPlacement.FinishLevel, AdNetwork.Admob);
        Finder.Instance.adsController.Load(AdPlacement.Revive, AdNetwork.Vungle);
        Finder.Instance.adsController.Load(AdPlacement.Revive, AdNetwork.Admob);
        Finder.Instance.adsController.Load(AdPlacement.Revive, AdNetwork.UnityAds);
        Finder.Instance.adsController.Load(AdPlacement.X2GameOver, AdNetwork.Vungle);
        Finder.Instance.adsController.Load(AdPlacement.X2GameOver, AdNetwork.Admob);
        Finder.Instance.adsController.Load(AdPlacement.X2Victory, AdNetwork.Vungle);
        Finder.Instance.adsController.Load(AdPlacement.X2Victory, AdNetwork.Admob);
    }

    /// <summary>
    /// Starts the grenade tutorial the first time grenades are fully charged, if it is not learned
    /// yet. Other tutorials are killed first so only this one shows.
    /// </summary>
    private void HandleOnGrenadeFullCharged(OnGrenadeFullCharged eventParam)
    {
        var tutManager = FindObjectOfType<TutorialManager>();
        if (tutManager != null && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_GRENADE) && isFirstFullGrenade)
        {
            tutManager.KillAllTuts();
            tutManager.TutByType(TUT_TYPE.USE_GRENADE);
            isFirstFullGrenade = false;
        }
    }

    /// <summary>
    /// Builds every state, binds its callbacks, registers five of them and enters loading, which
    /// starts InitGamePlay.
    /// </summary>
    public override void InitStates()
    {
        base.InitStates();

        loadingState = new BaseState("loading_state");
        playingState = new BaseState("playing_state");
        pausingState = new BaseState("pausing_state");
        gameOverState = new BaseState("game_over_state");
        winLevelState = new BaseState("win_level_state");
        onRevivingState = new BaseState("on_reviving_state");
        onDialogState = new BaseState("on_dialog_state");
        onEnemyInforState = new BaseState("on_enemy_infor_state");

        loadingState.OnEnterState = HandleOnEnterLoadingState;
        loadingState.OnExitState = HandleOnExitLoadingState;

        playingState.OnEnterState = HandleOnEnterPlayingState;
        playingState.OnExitState = HandleOnExitPlayingState;
        playingState.OnDuringState = HandleOnDuringPlayingState;

        winLevelState.OnEnterState = HandleOnEnterWinLevelState;
        gameOverState.OnEnterState = HandleOnEnterGameOverState;

        pausingState.OnEnterState = HandleOnEnterPausingState;
        pausingState.OnExitState = HandleOnExitPausingState;

        onRevivingState.OnEnterState = HandleOnEnterRevivingState;

        onDialogState.OnEnterState = HandleOnEnterDialogState;
        onDialogState.OnExitState = HandleOnExitDialogState;

        onEnemyInforState.OnEnterState = HandleOnEnterEnemyInforState;
        onEnemyInforState.OnExitState = HandleOnExitEnemyInforState;

        RegisterState(loadingState);
        RegisterState(playingState);
        RegisterState(pausingState);
        RegisterState(gameOverState);
        RegisterState(winLevelState);

        SwitchState(loadingState);
    }

    /// <summary>
    /// Undoes the freeze applied when the enemy intro opened.
    /// </summary>
    private void HandleOnExitEnemyInforState()
    {
        Time.timeScale = 1;
        SetEnabledEasyTouch(true);
    }

    /// <summary>
    /// Freezes time and input while the enemy intro for the selected stage and level is shown. Its
    /// close button resumes through DelayToPlayState, and without an intro manager play resumes at
    /// once.
    /// </summary>
    private void HandleOnEnterEnemyInforState()
    {
        EnemyIntroManager enemyIntro = FindObjectOfType<EnemyIntroManager>();
        if (enemyIntro == null)
        {
            StartCoroutine(DelayToPlayState());
            return;
        }
        enemyIntro.OnCompletedCloseBtn = () =>
        {
            StartCoroutine(DelayToPlayState());
        };

        Time.timeScale = 0;
        SetEnabledEasyTouch(false);

        enemyIntro.Show(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel());
    }

    /// <summary>
    /// Undoes the freeze applied when the dialog opened.
    /// </summary>
    private void HandleOnExitDialogState()
    {
        Time.timeScale = 1;
        SetEnabledEasyTouch(true);
    }

    /// <summary>
    /// Freezes time and input and shows the dialogue. When it finishes, play goes to the enemy
    /// intro if hasEnemyIntro is set and an intro manager exists, and otherwise to the ready
    /// countdown. Unlike InitGamePlay, this path does not check HasEnemyIntro for the stage.
    /// </summary>
    private void HandleOnEnterDialogState()
    {
        Time.timeScale = 0;
        SetEnabledEasyTouch(false);

        DialogueManager.Instance.ShowDialogue(this.dialogId, () => {
            EnemyIntroManager enemyIntro = FindObjectOfType<EnemyIntroManager>();
            if (enemyIntro == null)
            {
                StartCoroutine(DelayToPlayState());
                return;
            }
            if (hasEnemyIntro)
            {
                SwitchState(onEnemyInforState);
            }
            else
            {
                StartCoroutine(DelayToPlayState());
            }
        });
    }

    private void HandleOnEnterRevivingState()
    {
        // First death: pause, stop spawning, recycle every spawned object (a failure there is
        // ignored) and show the revive menu. isRevived is set so the next death ends the game.
        if (!isRevived)
        {
            Pause(true);
            if (waveRoot != null)
            {
                waveRoot.StopSpawningWave();
            }
            try
            {
                SpawnerManager.Instance.RecycleAll();
            }catch(Exception) { }

            ReviveMenu.Show();
            isRevived = true;
        }
        else
        {
            SwitchState(gameOverState);
        }
    }

    public void StopAllWaves()
    {
        if (waveRoot != null)
        {
            waveRoot.ForceStopAndKillAllZombies();
        }

    }

    /// <summary>
    /// Ends a revive. On failure it goes to game over. On success: a 0.2 s real-time wait, because
    /// Pause left timeScale at 0. Then the rewind effect, then intervalReviveEffect plus 1 scaled
    /// seconds, which is 2.2 s in all with the default of 1. Then the player is revived and items
    /// are reset, and play resumes in the playing state.
    /// </summary>
    private IEnumerator _RevivePlayer(bool isSuccess)
    {

        if (!isSuccess)
        {
            SwitchState(gameOverState);
            yield break;
        }

        yield return new WaitForSecondsRealtime(0.2f);
        Time.timeScale = 1;           

        Camera.main.GetComponent<AnalogGlitch>().enabled = true;
        Camera.main.GetComponent<BWEffect>().enabled = true;

        WarningMenu.Show("Rewinding", WarningType.Normal);

        waveRoot.OnRevivedPlayer(intervalReviveEffect*0.99f);
        yield return new WaitForSeconds(intervalReviveEffect);

        // An extra fixed second after the rewind effect before the player comes back.
        yield return new WaitForSeconds(1);

        playerController.Revive(bonusReviveHealth, reviveAmmoClipPercent);
        InGameItemList itemList = FindObjectOfType<InGameItemList>();
        if(itemList != null)
        {
            itemList.Reset();
        }

        Camera.main.GetComponent<AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;

        WarningMenu.Hide();
        Pause(false);

        try
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_PLAYER_REVIVED);
        }
        catch (Exception) { }
        // Re-entering playing calls PlayLevel again, which rebinds OnCompleted and spawns the next
        // wave.
        SwitchState(playingState);
    }

    /// <summary>
    /// Public entry to the revive coroutine; passing false sends the game to game over.
    /// </summary>
    public void RevivePlayer(bool isSuccess = true)
    {
        StartCoroutine(_RevivePlayer(isSuccess));
    }

    private void HandleOnExitPausingState()
    {
    }

    private void HandleOnEnterPausingState()
    {
    }

    /// <summary>
    /// Stops spawning, credits the level's currency, freezes time, saves the record, shows the
    /// game-over menu and disables input.
    /// </summary>
    private void HandleOnEnterGameOverState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        MoneySystem.Instance.AddGolds(tempCurrentGolds);
        MoneySystem.Instance.AddRubys(tempCurrentRubys);
        Time.timeScale = 0;

        LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(),
            PlayerPrefsManager.GetSelectedLevel(),
            Finder.Instance.scoreController.CurrentScore,
            tempCurrentGolds,
            tempCurrentRubys,
            numberOfStars
            );

        GameOverMenu.Show(Finder.Instance.scoreController.CurrentScore, tempCurrentGolds);

        SetEnabledEasyTouch(false);

        SoundManager.Instance.PlaySoundGameOver();
    }

    /// <summary>
    /// Stars: an intro level gets a flat 3 and is not saved. Otherwise the count gains 1 for
    /// clearing, 1 if the player was never hurt, and 1 if the total combo is at least 70% of all
    /// zombies; with 50 zombies that means a combo of 35 or more.
    /// </summary>
    private void HandleOnEnterWinLevelState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        if (FindObjectOfType<IntroController>())
        {
            numberOfStars = 3;
        }
        else
        {
            numberOfStars++;
            if (!playerController.IsHurt)
            {
                numberOfStars++;
            }
            if (ComboController.Instance.GetTotalCombo() >= waveRoot.GetTotalZombieOfAllWaves() * 0.7f)
            {
                numberOfStars++;
            }

            // Each star adds 5000 score and 200 gold to the saved record; 3 stars add 15000 and
            // 600.
            LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(),
                PlayerPrefsManager.GetSelectedLevel(),
                Finder.Instance.scoreController.CurrentScore + numberOfStars * 5000,
                tempCurrentGolds + numberOfStars * 200,
                tempCurrentRubys,
                numberOfStars
                );
            LevelManager.Instance.SaveLevelCompleted();
        }

        // The credited gold also includes the 200-per-star bonus.
        MoneySystem.Instance.AddGolds(tempCurrentGolds + numberOfStars * 200);
        MoneySystem.Instance.AddRubys(tempCurrentRubys);

        StartCoroutine(Celebrate());
    }

    /// <summary>
    /// Uses scaled waits, so it needs timeScale above 0. Time is frozen only after the
    /// notification, just before the victory menu opens.
    /// </summary>
    private IEnumerator Celebrate()
    {
        yield return new WaitForSeconds(intervalDelayCelebrating);

        SoundManager.Instance.PlaySoundVictory();
        yield return StartCoroutine(NotificationVictory.ShowUp());

        Time.timeScale = 0;
        VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore, tempCurrentGolds, tempCurrentRubys, numberOfStars);

        SetEnabledEasyTouch(false);
    }

    /// <summary>
    /// Loading's exit callback: it stops the coroutines this behaviour started, including
    /// InitGamePlay and its nested ready countdown, then raises OnLoadedGame.
    /// </summary>
    private void HandleOnExitLoadingState()
    {
        StopAllCoroutines();
        if (OnLoadedGame != null)
        {
            OnLoadedGame();
        }
    }

    private void HandleOnEnterLoadingState()
    {
        Debug.Log("Enter loading state");
        StartCoroutine(InitGamePlay());

        SoundManager.Instance.PlayInGameMusic();
    }

    /// <summary>
    /// For stage 2, level 5 this returns "2-5", and the visit counter key becomes "2-5_COUNT".
    /// </summary>
    private string GetLevelId()
    {
        return PlayerPrefsManager.GetSelectedStage() + "-" + PlayerPrefsManager.GetSelectedLevel();
    }

    /// <summary>
    /// Restores input and timeScale first, because the dialog and intro screens froze them and the
    /// scaled waits here would never finish at timeScale 0.
    /// </summary>
    private IEnumerator DelayToPlayState()
    {
        SetEnabledEasyTouch(true);
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);

        if (IsShowReady)
        {
            yield return StartCoroutine(NotificationReadyGame.ShowUp());
        }
        yield return new WaitForSeconds(0.5f);

        SwitchState(playingState);
    }

    /// <summary>
    /// Parks the guns, waits 1.3 s, then picks a route. A level already visited goes straight to
    /// the ready countdown. On a first visit, a dialog is chosen over an enemy intro, and an enemy
    /// intro over the countdown.
    /// </summary>
    private IEnumerator InitGamePlay()
    {
        SpawnActiveGuns();

        yield return new WaitForSeconds(1.3f);

        int visitCount = PlayerPrefsManager.GetInt(GetLevelId() + "_COUNT", 0);

        //Visit again *************************************************
        if (visitCount > 0)
        {
            yield return StartCoroutine(DelayToPlayState());
        }
        else
        { 
            DialogueSystem dialogSystem = FindObjectOfType<DialogueSystem>();
            EnemyIntroManager enemyIntro = FindObjectOfType<EnemyIntroManager>();

            //First visit *************************************************
            if (hasDialogIntro && dialogSystem != null)
            {
                SwitchState(onDialogState);
            }
            else if (hasEnemyIntro && enemyIntro != null && enemyIntro.HasEnemyIntro(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel()))
            {
                SwitchState(onEnemyInforState);
            }
            else
            {
                yield return StartCoroutine(DelayToPlayState());
            }
        }

    }

    /// <summary>
    /// The intro level always unlocks the missile button. Otherwise it unlocks once stage &gt;= 1
    /// and level &gt;= 3; the two are compared separately, so stage 2, level 1 does not unlock it.
    /// </summary>
    private void SetActiveButtonUseMissile()
    {
        if (FindObjectOfType<IntroController>()) // Is Intro level
        {
            PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
        }
        else
        {
            if (!PlayerPrefsManager.IsCanUseMissileSupport()
                && PlayerPrefsManager.GetSelectedStage() >= 1
                && PlayerPrefsManager.GetSelectedLevel() >= 3)
            {
                PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            }
            Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
        }
    }

    private void HandleOnExitPlayingState()
    {

    }

    /// <summary>
    /// After delayRescueTutAppear seconds of play, the rescue tutorial is requested each time this
    /// callback runs, while it is unlearned and the stage and level match rescueTutLevel.
    /// </summary>
    private void HandleOnDuringPlayingState()
    {
        if(Time.time - startPlayingTime > delayRescueTutAppear)
        {
            TutorialManager tutManager = FindObjectOfType<TutorialManager>();
            if (tutManager != null && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.RESCUE_BUTTON)
                && rescueTutLevel.x == PlayerPrefsManager.GetSelectedStage() && rescueTutLevel.y == PlayerPrefsManager.GetSelectedLevel())
            {
                tutManager.TutByType(TUT_TYPE.RESCUE_BUTTON);
            }
        }
    }

    private void HandleOnEnterPlayingState()
    {
        SetActiveButtonUseMissile();
        // The visit counter only goes from 0 to 1, which marks the level as seen so later loads
        // skip the intro screens.
        int visitCount = PlayerPrefsManager.GetInt(GetLevelId() + "_COUNT", 0);
        if (visitCount == 0)
        {

            PlayerPrefsManager.SetInt(GetLevelId() + "_COUNT", visitCount + 1);
        }

        StartCoroutine(DelayShowWeaponTut());
        PlayLevel();
        startPlayingTime = Time.time;
    }

    /// <summary>
    /// Waits half a second, then shows the weapon tutorial once. The PlayerPrefs flag keeps it from
    /// showing again in later sessions.
    /// </summary>
    private IEnumerator DelayShowWeaponTut()
    {
        yield return new WaitForSeconds(0.5f);
        TutorialManager tutManager = FindObjectOfType<TutorialManager>();
        int isPlayShowTut = PlayerPrefs.GetInt("LEARN_WEAPON_TUT", 0);
        if (isPlayShowTut == 0
            && tutManager != null
            && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_WEAPON))
        {
            tutManager.KillAllTuts();
            tutManager.TutByType(TUT_TYPE.USE_WEAPON);
            PlayerPrefs.SetInt("LEARN_WEAPON_TUT", 1);
        }
    }

    /// <summary>
    /// OnCompleted is assigned before the first wave spawns, so the end of the waves switches to
    /// the win state.
    /// </summary>
    private void PlayLevel()
    {
        if (waveRoot != null)
        {
            waveRoot.OnCompleted = () =>
            {
                SwitchState(winLevelState);
            };
            waveRoot.SpawnNextWave();
        }
    }

    public void MakeGameVictory()
    {
        SwitchState(winLevelState);
    }

    /// <summary>
    /// Moves each active gun under gunPosition and zeroes its local position; nothing happens with
    /// no guns.
    /// </summary>
    private void SpawnActiveGuns()
    {
        var guns = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns;
        if (guns == null || guns.Length == 0)
            return;        

        foreach(var gun in guns)
        {
            gun.transform.parent = gunPosition;
            gun.transform.localPosition = Vector3.zero;
        }
        
    }

    /// <summary>
    /// The dead enemy's gold and ruby are added when its coin reaches the gold icon, not at the
    /// moment of death.
    /// </summary>
    private void On_EnemyDead(Event_EnemyDead eventParam)
    {
        BaseEnemy enemy = eventParam.deadEnemy;
        StartCoroutine(SpawnCoin(enemy.transform.position, () =>
        {
            tempCurrentGolds += eventParam.deadEnemy.gold;
            tempCurrentRubys += eventParam.deadEnemy.ruby;
            if (Menu<GamePlayMenu>.Instance != null)
            {
                Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds);
                Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys);
                Menu<GamePlayMenu>.Instance.DoGoldUICollection();
            }

        }));
    }

    /// <summary>
    /// Adds currency at once, with no coin flight, and refreshes the HUD if it exists.
    /// </summary>
    public void AddGoldAndRuby(int gold, int ruby)
    {
        tempCurrentGolds += gold;
        tempCurrentRubys += ruby;
        if (Menu<GamePlayMenu>.Instance != null)
        {
            Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds);
            Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys);
            Menu<GamePlayMenu>.Instance.DoGoldUICollection();
        }
    }

    /// <summary>
    /// Levels with a boss give no revive chance.
    /// </summary>
    private void HandleOnPlayerDied()
    {
        if (waveRoot.HasBoss)
        {
            SwitchState(gameOverState);
        }
        else
        {
            SwitchState(onRevivingState);
        }
    }

    /// <summary>
    /// Opens the pause menu only when pausing; unpausing goes through Pause alone.
    /// </summary>
    public void ShowPauseMenu(bool isPause)
    {
        if (isPause)
            PauseMenu.Show();

        Pause(isPause);
    }

    /// <summary>
    /// Pausing stops the player and gun, input, time and music, then turns off any score-combo
    /// effect. The early return skips only that last step. Unpausing sets timeScale to 1, which
    /// also ends a SpeedUp.
    /// </summary>
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            playerController.StopPlayerAndGun();
            SetEnabledEasyTouch(false);
            Time.timeScale = 0;
            SoundManager.Instance.PauseMusic();

            var scoreComboEffect = FindObjectOfType<ScoreComboEffect>();
            if (scoreComboEffect == null)
                return;

            scoreComboEffect.DisableEffect();
        }
        else
        {
            Time.timeScale = 1;
            SetEnabledEasyTouch(true);
            SoundManager.Instance.ResumeMusic();
        }
    }

    public bool IsPlaying()
    {
        return currentState == playingState;
    }

    /// <summary>
    /// Spawns a coin at the enemy's position and waits out its fade in scaled time. It then moves
    /// the coin to the world point under the HUD gold icon, at 20 units per second with linear
    /// easing, on the "Camera" sorting layer. On arrival it returns the coin to the spawner and
    /// runs the callback.
    /// </summary>
    private IEnumerator SpawnCoin(Vector3 pos, TweenCallback callback)
    {
        var coin = SpawnerManager.Instance.Instantiate(coinPrefab);
        coin.transform.position = pos;
        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";

        yield return new WaitForSeconds(coin.GetComponent<Coin>().intervalFading);

        Vector3 result;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(Menu<GamePlayMenu>.Instance.goldTargetPosition.rectTransform,
                                                                    Menu<GamePlayMenu>.Instance.goldTargetPosition.transform.position,
                                                                    Camera.main, out result);
        Vector3[] paths = new Vector3[2];
        paths[0] = coin.transform.position;
        paths[1] = result;
        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Camera";
        coin.transform.DOPath(paths, 20f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            SpawnerManager.Instance.Destroy(coin);
            callback();
        });
    }

    #region InGameSetting

    private void SetEnabledEasyTouch(bool isEnabled)
    {
        // Turns all EasyTouch gesture input on or off.
        EasyTouch.instance.enable = isEnabled;
    }

    public void SpeedUp(bool isSpeedUp)
    {
        // Runs the game at triple speed or normal speed; Pause(false) also sets it back to 1.
        Time.timeScale = isSpeedUp ? 3 : 1;
    }

    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
        CleanUp();
    }

    /// <summary>
    /// Resets timeScale so a frozen level does not carry into the next scene, and removes every
    /// listener from EventManager, not only this class's.
    /// </summary>
    private void CleanUp()
    {
        Time.timeScale = 1;
        EventManager.Instance.RemoveAll();
    }

    /// <summary>
    /// Stores the intent's extras and replaces the ad callbacks. If the Admob finish-level ad is
    /// loaded, it shows it and returns, and the ad's completion handler loads the scene. If the ad
    /// is not loaded or the check throws, the scene loads at once.
    /// </summary>
    public void ShowFinishLevelAds(Intent intent)
    {
        SceneLoader.PutExtras(intent);
        Finder.Instance.adsController.OnAdStarted = (network, placement) =>
        {
            LoadingController.instance.Closed();

            Firebase.Analytics.Parameter[] p = {
                    new Firebase.Analytics.Parameter(
                        "ad_network",network.ToString()),
                    new Firebase.Analytics.Parameter(
                        "ad_placement", placement.ToString()),
                            new Firebase.Analytics.Parameter(
                        "current_level", "level_" + PlayerPrefsManager.GetSelectedStage() + "_" + PlayerPrefsManager.GetSelectedLevel())
                };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_ADS_START_FINISH_LEVEL, network, placement), p);
        };
        Finder.Instance.adsController.OnAdCompleted = (network, placement, finishEvent) =>
        {
            Debug.Log("loading ad completed");
            // The win and game-over states froze time, so it is restored before the next scene
            // loads.
            Time.timeScale = 1;
            LoadingController.instance.Closed();
            LoadingController.instance.LoadingWithoutClose(intent.SceneName);

            Firebase.Analytics.Parameter[] p = {
                    new Firebase.Analytics.Parameter(
                        "ad_completed_view", finishEvent.IsCompletedView.ToString()),
                    new Firebase.Analytics.Parameter(
                        "ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()),
                    new Firebase.Analytics.Parameter(
                        "ad_time_watched", finishEvent.TimeWatched.ToString()),
                    new Firebase.Analytics.Parameter(
                        "ad_clicked", finishEvent.WasCallToActionClicked.ToString()),
                        new Firebase.Analytics.Parameter(
                        "ad_network",network.ToString()),
                    new Firebase.Analytics.Parameter(
                        "ad_placement", placement.ToString()),
                            new Firebase.Analytics.Parameter(
                        "current_level", "level_" + PlayerPrefsManager.GetSelectedStage() + "_" + PlayerPrefsManager.GetSelectedLevel())
                };
            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_ADS_DONE_FINISH_LEVEL, network,placement,true), p);
        };

        try
        {
            if (Finder.Instance.adsController.IsAdsLoaded(AdPlacement.FinishLevel, AdNetwork.Admob))
            {
                Finder.Instance.adsController.ShowAd(AdPlacement.FinishLevel, AdNetwork.Admob);

                Firebase.Analytics.Parameter[] p = {
                    new Firebase.Analytics.Parameter(
                        "current_level", "level_" + PlayerPrefsManager.GetSelectedStage() + "_" + PlayerPrefsManager.GetSelectedLevel())
                };
                OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_ADS_SHOW_FINISH_LEVEL, p);
                return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        SceneLoader.Load(intent, true);
    }

}
