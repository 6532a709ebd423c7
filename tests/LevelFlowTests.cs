// Issue 6, the level flow: a level loads and starts, kills score and pay coins, pause, revive, game over, victory
// and the HUD, each through the GamePlay scene built by GamePlayScene and driven by frames, touches and clicks.
using System;
using HedgehogTeam.EasyTouch;
using Kino;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays level flows in the built GamePlay scene by stepping engine frames, pressing touches and
/// invoking button clicks, then checks the scene objects, prefs and loaded scene. Play opens stage
/// 1 level 1 and waits until play starts. Shoot holds a touch until a condition holds. Die only
/// waits for the revive offer, and Click frames a button press between two steps. The static
/// accessors read Finder, Menu and Dialog instances on every access, so they follow whatever scene
/// the current test built. GameTest resets that scene, the listeners and the extras before each
/// test.
/// </summary>
public class LevelFlowTests : GameTest
{
    /// <summary>
    /// These are getters, not cached fields, so each read reaches the managers of the scene the
    /// current test opened.
    /// </summary>
    static GamePlayManager Manager { get { return Finder.Instance.gamePlayerManager; } }
    static PlayerController Player { get { return Finder.Instance.playerController; } }
    static GamePlayMenu Hud { get { return Menu<GamePlayMenu>.Instance; } }

    /// <summary>
    /// The zombies count goes to GamePlayScene.Open for stage 1, level 1.
    /// </summary>
    static void Play(int zombies = 2)
    {
        GamePlayScene.Open(1, 1, zombies);
        // Waiting for IsPlaying lets each test begin after the ready notification has come and
        // gone.
        StepUntil(() => Manager.IsPlaying());
    }

    /// <summary>Holds a finger on the screen straight above the player (the zombies' lane) until the condition holds.</summary>
    static void Shoot(Func<bool> until)
    {
        // The finger stays down across every frame StepUntil runs, so the gun keeps firing until
        // the condition holds.
        EasyTouch.TouchDown(new Vector2(640, 144));
        StepUntil(until);
        // The release is followed by one more frame, so the lifted touch is processed before the
        // caller asserts.
        EasyTouch.TouchUp();
        Engine.Step();
    }

    /// <summary>
    /// This counts the live ZombieNormal objects on each read. It is 0 after a revive rewinds the
    /// wave.
    /// </summary>
    static int Zombies { get { return Object.FindObjectsOfType<ZombieNormal>().Length; } }

    /// <summary>
    /// This is the saved record of stage 1 level 1, the level Play opens, read again each time so
    /// asserts see what game over or victory stored.
    /// </summary>
    static LevelData Record { get { return LevelManager.Instance.GetLevelData(LevelManager.Instance.GetStageData(1), 1); } }

    /// <summary>Lets the zombies reach the player until the revive offer shows.</summary>
    static void Die()
    {
        // No touch is given, so only the zombies' attacks can end the run. The 30 s default of
        // StepUntil bounds the wait.
        StepUntil(() => Menu<ReviveMenu>.Instance != null);
    }

    static bool Ended()
    {
        // This holds for either end screen, which lets a test wait for the end whether or not a
        // revive is offered.
        return Menu<GameOverMenu>.Instance != null || Menu<ReviveMenu>.Instance != null;
    }

    static void Click(UnityEngine.UI.Button button)
    {
        // Stepping before and after the invoke puts the click between two whole frames, so effects
        // the handler leaves for the next frame are seen by the caller's asserts.
        Engine.Step();
        button.onClick.Invoke();
        Engine.Step();
    }

    [Fact]
    public void ALevelLoadsFromTheIntentAndStartsItsWaveAfterTheReadyCountdown()
    {
        GamePlayScene.Open(1, 2);

        // The active wave is a clone of the level's prefab, so its name shows which level was
        // loaded.
        Assert.Equal("Level 2(Clone)", GameLevelController.Instance.ActiveEnemyWave.name);
        Assert.NotNull(GameObject.Find("Background(Clone)"));
        StepUntil(() => Dialog<NotificationReadyGame>.Instance != null);
        Assert.False(Manager.IsPlaying());
        StepUntil(() => Manager.IsPlaying());
        Assert.True(Dialog<NotificationReadyGame>.Instance == null);
        StepUntil(() => Zombies > 0, 2);
        // The key is built as stage-level plus "_COUNT". Starting level 2 raises it from 0 to 1.
        Assert.Equal(1, PlayerPrefsManager.GetInt("1-2_COUNT", 0));
        // The gun hangs under the manager's gunPosition transform.
        Assert.Same(Manager.gunPosition, Player.activeGun.transform.parent);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OnlyTheFirstVisitStopsForTheEnemyIntroAndClosingItStartsTheLevel(bool visited)
    {
        // A count of 1 marks level 3 as already visited, which is the case where the intro panel
        // must not show.
        if (visited) PlayerPrefsManager.SetInt("1-3_COUNT", 1);
        GamePlayScene.Open(1, 3);
        EnemyIntroManager intro = Object.FindObjectOfType<EnemyIntroManager>();
        // This waits for whichever comes first, the intro panel or the start of play, so both
        // cases reach the next assert.
        StepUntil(() => intro.panel.activeSelf || Manager.IsPlaying());
        Assert.Equal(!visited, intro.panel.activeSelf);
        if (!visited)
        {
            // The intro holds time at 0 until its close button is clicked. Time is 1 again in both
            // cases once play has started.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("Walker", intro.enemyIntroBehaviour.txtName.text);
            Click(intro.closeBtn);
            StepUntil(() => Manager.IsPlaying());
        }
        Assert.Equal(1, Time.timeScale);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData("GamePlay", "3", 3)]
    [InlineData("MainMenu", "3", 2)]
    [InlineData("GamePlay", "x", 2)]
    public void WithoutUsableExtrasTheSelectedLevelLoads(string scene, string level, int loaded)
    {
        // The extras are put before Level builds the level, so the build sees them. Only GamePlay
        // extras with a numeric level override the selected level 2.
        Engine.Reset(GamePlayScene.Name);
        PlayerPrefsManager.SetSelectedStage(1);
        PlayerPrefsManager.SetSelectedLevel(2);
        PlayerPrefsManager.SetCompletedLevel(1);
        Intent intent = new Intent(scene);
        intent.PutExtra("stage", "1");
        intent.PutExtra("level", level);
        SceneLoader.PutExtras(intent);

        GamePlayScene.Level();

        Assert.Equal("Level " + loaded + "(Clone)", GameLevelController.Instance.ActiveEnemyWave.name);
        AssertNoExceptions();
    }

    [Fact]
    public void KillsScoreWithTheComboAndTheirCoinsPayOnlyWhenTheyReachTheGoldIcon()
    {
        Play(5);
        Shoot(() => Finder.Instance.scoreController.CurrentScore > 0);
        // The first kill has already scored, but its coin is still flying, so the gold text has
        // not yet reached 10.
        Assert.NotEqual("10", Hud.goldText.text);
        Assert.Single(Object.FindObjectsOfType<Coin>());
        StepUntil(() => Hud.goldText.text == "10");
        Assert.Equal("1", Hud.rubyText.text);
        // The gold icon plays ScaleUp once the coin lands.
        Assert.Equal("ScaleUp", Hud.animatorGoldUI.CurrentState);

        ComboController combo = ComboController.Instance;
        Shoot(() => combo.GetCurrentCombo() == 4);
        Assert.Equal("", combo.scoreComboEffect.textCombo.text);
        Shoot(() => combo.GetCurrentCombo() == 5);
        // Each kill scores 100 plus 10 for every earlier kill in the combo: 100+110+120+130+140 =
        // 600 for five kills.
        Assert.Equal(100 + 110 + 120 + 130 + 140, Finder.Instance.scoreController.CurrentScore);
        Assert.Equal("x5", combo.scoreComboEffect.textCombo.text);
        // Once comboInterval has passed without a kill, the combo drops to 0 and its text group
        // fades to alpha 0.
        Engine.Advance(combo.comboInterval + 1);
        Assert.Equal(0, combo.GetCurrentCombo());
        Assert.Equal(0, combo.scoreComboEffect.comboGroup.alpha);
        AssertNoExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndTouchResumeRestoresThemTheSwitchesSaveAndQuitAsksThenGoesToTheMainMenu()
    {
        Play();
        StepUntil(() => Zombies > 0);
        Click(Hud.buttonPause);
        PauseMenu pause = Dialog<PauseMenu>.Instance;
        Vector3 zombie = Object.FindObjectOfType<ZombieNormal>().transform.position;
        Engine.Advance(1);
        // While the game is paused, the zombie does not move over a full second of frames.
        Assert.Equal(zombie, Object.FindObjectOfType<ZombieNormal>().transform.position);
        Assert.Equal(0, Time.timeScale);
        Assert.False(EasyTouch.instance.enable);

        pause.musicSwitch.isOn = true;
        pause.soundSwitch.isOn = true;
        // Switching both switches on stores 0 for the music and sound volumes.
        Assert.Equal(0, PlayerPrefsManager.GetMusicVolume());
        Assert.Equal(0, PlayerPrefsManager.GetSoundVolume());
        Click(pause.buttonResume);
        Assert.Equal(1, Time.timeScale);
        Assert.True(EasyTouch.instance.enable);

        // Escape is held for one frame only, which opens the pause dialog again.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Click(Dialog<PauseMenu>.Instance.buttonQuit);
        // Quit first asks through a DialogMenu, and the pause dialog stays open until OK is
        // clicked.
        Assert.NotNull(Dialog<PauseMenu>.Instance);
        Click(Dialog<DialogMenu>.Instance.btnOK);
        Assert.Null(Dialog<PauseMenu>.Instance);
        StepUntil(() => SceneManager.GetActiveScene().name == "Loading");
        Assert.Equal("MainMenu", LoadingController.targetScene);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ReviveByRubiesOrARewardedAdRewindsTheZombiesAndRestoresHealthAndAmmo(bool byAd)
    {
        // Fifteen rubies cover the diamond revive, which leaves 5 after it (15 − 10).
        PlayerPrefsManager.AddRubys(15);
        Play();
        Shoot(() => Finder.Instance.scoreController.CurrentScore > 0);
        BaseWeapon gun = Player.activeGun;
        // The shot spends ammo, so the refill after the revive can be seen.
        Assert.True(gun.currentAmmoInClip < gun.ammoInClip);
        Die();
        ReviveMenu revive = Menu<ReviveMenu>.Instance;
        Assert.Equal(0, Time.timeScale);
        string clock = revive.txtClock.text;
        Engine.Advance(1.1f);
        // The revive clock text changes after 1.1 s even though timeScale is 0.
        Assert.NotEqual(clock, revive.txtClock.text);

        // The "revive" placement is made ready with a Finished result, so the free button's ad
        // completes and rubies stay at 15.
        if (byAd) Advertisement.SetReady("revive", ShowResult.Finished);
        Click(byAd ? revive.btnFree : revive.btnDiamond);
        AnalogGlitch glitch = Camera.main.GetComponent<AnalogGlitch>();
        // The AnalogGlitch on the main camera is on during the revive transition and off again
        // once play resumes.
        StepUntil(() => glitch.enabled);
        StepUntil(() => Manager.IsPlaying());
        Assert.False(glitch.enabled);
        Assert.Equal(byAd ? 15 : 5, PlayerPrefsManager.GetRubys());
        Assert.Null(Menu<ReviveMenu>.Instance);
        Assert.Equal(0, Zombies);
        Assert.Equal(50, Player.Health);
        Assert.Equal(gun.ammoInClip, gun.currentAmmoInClip);

        // The second death shows no revive offer, so each run is revived once at most.
        StepUntil(Ended);
        Assert.Null(Menu<ReviveMenu>.Instance);
        AssertNoExceptions();
    }

    [Fact]
    public void TooFewRubiesKeepTheReviveOfferOpen()
    {
        // Five rubies are fewer than the 10 that the diamond revive takes above.
        PlayerPrefsManager.AddRubys(5);
        Play();
        Die();
        Click(Menu<ReviveMenu>.Instance.btnDiamond);

        Assert.Equal("You don't have enough gems!\nGo and buy some gems now?", Dialog<DialogMenu>.Instance.txtMessage.text);
        Click(Dialog<DialogMenu>.Instance.btnClose);
        // After the prompt is closed and 10 s go by, the offer is still open, with no game over
        // and no rubies spent.
        Engine.Advance(10);
        Assert.True(Menu<ReviveMenu>.Instance.gameObject.activeInHierarchy);
        Assert.Null(Menu<GameOverMenu>.Instance);
        Assert.Equal(5, PlayerPrefsManager.GetRubys());
        AssertNoExceptions();
    }

    [Fact]
    public void DeathInABossLevelSkipsTheReviveOffer()
    {
        // The fourth argument makes this a boss level. No shooting happens, so the zombies end the
        // run.
        GamePlayScene.Open(1, 1, 2, true);
        StepUntil(Ended);
        Assert.Null(Menu<ReviveMenu>.Instance);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(0, "Equip")]
    [InlineData(1, "Stage")]
    public void GameOverStopsTheWavesCreditsTheRunSavesTheRecordAndGoesBackToTheMenu(int button, string openMenu)
    {
        Play(3);
        Shoot(() => Finder.Instance.scoreController.CurrentScore > 0);
        Die();
        StepUntil(() => Menu<GameOverMenu>.Instance != null);

        // One kill with three zombies pays 10 gold and 1 ruby, and its 100 points are saved as the
        // level's score. The level is not marked completed.
        Assert.Equal(10, PlayerPrefsManager.GetGolds());
        Assert.Equal(1, PlayerPrefsManager.GetRubys());
        Assert.Equal(100, Record.score);
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());
        Assert.Equal(0, Time.timeScale);
        Assert.False(EasyTouch.instance.enable);

        GameOverMenu menu = Menu<GameOverMenu>.Instance;
        Click(button == 0 ? menu.btnRetry : menu.btnMenu);
        StepUntil(() => SceneManager.GetActiveScene().name == "Loading");
        Assert.Equal("MainMenu", LoadingController.targetScene);
        // Retry reopens MainMenu at "Equip", and the menu button reopens it at "Stage".
        Assert.Equal(openMenu, SceneLoader.GetExtras().GetString("open_menu"));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VictorySavesTheRecordUnlocksTheNextLevelCreditsGoldAndNextOrRetryGoesToEquip(bool next)
    {
        Play(3);
        Shoot(() => Menu<VictoryMenu>.Instance != null);
        // Three seconds let the star animations finish, so the lit stars can be counted.
        Engine.Advance(3);

        VictoryMenu menu = Menu<VictoryMenu>.Instance;
        Assert.Equal(2, Array.FindAll(menu.stars, s => s.GetComponent<StarAnimController>().starOn.activeSelf).Length);
        Assert.Equal(2, Record.stars);
        Assert.True(LevelManager.Instance.IsLevelUnlocked(1, 2));
        // Three coins of 10 plus 200 for each of the two stars give 30 + 400 = 430 gold. Three
        // kills give 3 rubies.
        Assert.Equal(30 + 2 * 200, PlayerPrefsManager.GetGolds());
        Assert.Equal(3, PlayerPrefsManager.GetRubys());

        Click(next ? menu.btnMenu : menu.btnRetry);
        StepUntil(() => SceneManager.GetActiveScene().name == "Loading");
        Assert.Equal("Equip", SceneLoader.GetExtras().GetString("open_menu"));
        // Both buttons open Equip. Only the menu button, which is the next-level path, adds the
        // next_level extra.
        Assert.Equal(next, SceneLoader.GetExtras().HasExtra("next_level"));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(true, 5, 1)]
    [InlineData(false, 1, 3)]
    public void AStarForWinningOneForNeverHurtAndOneForComboKillsOfSeventyPercent(bool hurt, int comboFrom, int stars)
    {
        Play(3);
        // Hurt with a combo start of 5, which three zombies never reach, earns only the win star.
        // Unhurt with combos from the first kill earns all three stars.
        ComboController.Instance.startComboKills = comboFrom;
        if (hurt) Player.Hurt(10);
        Shoot(() => Menu<VictoryMenu>.Instance != null);

        Assert.Equal(stars, Record.stars);
        AssertNoExceptions();
    }

    [Fact]
    public void TheHudShowsHealthTheBossBarAndAToughZombiesHealthBar()
    {
        // The setUp callback gives the one zombie 4000 max health, so it survives the first shots
        // and shows its health bar.
        GamePlayScene.Open(1, 1, 1, setUp: () => GamePlayScene.Zombie.maxHealth = 4000);
        ZombieNormal zombie = null;
        StepUntil(() => (zombie = Object.FindObjectOfType<ZombieNormal>()) != null);
        Shoot(() => zombie.health < 4000);
        Assert.True(zombie.spriteHealthBar.gameObject.activeSelf);
        // The bar's material _Fill is health / 4000, compared to three decimals.
        Assert.Equal(zombie.health / 4000, zombie.spriteHealthBar.spriteProgress.material.GetFloat("_Fill"), 3);

        StepUntil(() => Player.Health < 100);
        // The health left after the first hit is 40 of 100, which shows as fill 0.4 and the text
        // "40".
        Assert.Equal(0.4f, Hud.playerHealthBar.healthBarImage.fillAmount, 3);
        Assert.Equal("40", Hud.playerHealthBar.healthText.text);

        Assert.False(Hud.uiBossHealthbar.gameObject.activeSelf);
        Hud.SetActiveBossHealthBar(true);
        GlobalEventsTrigger.TriggerEventBossHealthChange(1000, 250);
        // The boss bar stays hidden until it is enabled. The event arguments (1000, 250) give a
        // fill of 250 / 1000 = 0.25.
        Assert.Equal(0.25f, Hud.uiBossHealthbar.healthBarImage.fillAmount);
        AssertNoExceptions();
    }
}
