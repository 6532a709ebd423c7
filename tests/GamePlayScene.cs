// The engine's part for the GamePlay scene (scenes are not written): builds the objects it holds, one method a
// part, and sets their inspector fields. Open() reaches the scene as the game does: the Splash scene's persistent
// managers, the gun built as the Equip menu builds it, then SceneLoader with the stage and level, through Loading.
using System;
using System.Collections.Generic;
using DG.Tweening;
using Kino;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GamePlayScene
{
    public const string Name = "GamePlay";

    /// <summary>The zombie prefab of every wave: 100 health, walks its path down to the player and hits it for 60.</summary>
    public static ZombieNormal Zombie;

    /// <summary>Builds the persistent managers and the gun, loads the GamePlay scene for the stage and level as
    /// EquipMenu does, and runs its first frame (Start). setUp runs once the scene is built, before any Start.</summary>
    public static void Open(int stage = 1, int level = 1, int zombies = 2, bool boss = false, Action setUp = null)
    {
        Managers();
        Guns();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
            if (scene.name != Name) return;
            Build(zombies, boss);
            if (setUp != null) setUp();
        };
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        Intent intent = new Intent(Name);
        intent.PutExtra("stage", stage.ToString());
        intent.PutExtra("level", level.ToString());
        SceneLoader.Load(intent, true);
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == Name, 10f);
        Engine.Step();
    }

    /// <summary>Everything the GamePlay scene holds.</summary>
    public static void Build(int zombies = 2, bool boss = false)
    {
        MainCamera();
        SplashScene.BuildLoadingController();
        Level(zombies, boss);
        Player();
        GamePlay();
        Hud();
        Ads();
        ScreenTouch();
        EnemyIntro();
        Menus();
        new GameObject("Finder").AddComponent<Finder>();
    }

    /// <summary>The Splash scene (its managers persist) with the clips a level plays.</summary>
    public static SoundManager Managers()
    {
        SplashScene.Build();
        SoundManager sound = SoundManager.Instance;
        sound.soundZombieHits = new[] { Clip("zombie_hit") };
        sound.soundZombieDeads = new[] { Clip("zombie_dead") };
        sound.soundWarnings = new[] { Clip("warning") };
        sound.soundPlayerHurts = new[] { Clip("player_hurt") };
        sound.soundGameOver = Clip("game_over");
        sound.soundVictory = Clip("victory");
        sound.soundStarEffect = Clip("star");
        return sound;
    }

    /// <summary>An M4A1 built by PlayerEquipmentsManager into the persistent PlayerEquipmentContainer, as
    /// EquipMenu.OnStartGame does before the level loads.</summary>
    public static GameObject[] Guns()
    {
        new GameObject("PlayerEquipmentContainer").AddComponent<PlayerEquipmentContainer>();
        M4A1Upgrader upgrader = new GameObject("M4A1Upgrader").AddComponent<M4A1Upgrader>();
        upgrader.title = "M4A1";
        upgrader.baseFirerate = 0.1f;
        upgrader.baseAmmoInClip = 30;
        upgrader.displaySpritesList = new[] { new DisplaySprites { equipSprite = new Sprite() } };
        GameObject gun = Engine.Prefab("M4A1", typeof(Animator));
        using (Engine.PrefabScope())
        {
            Weapon_M4A1 weapon = gun.AddComponent<Weapon_M4A1>();
            weapon.bulletPrefab = new GameObject("Bullet", typeof(BoxCollider2D), typeof(StraightBullet));
            weapon.bulletPrefab.layer = LayerMask.NameToLayer("Ignore Raycast");
            weapon.speedBullet = 20;
            weapon.layerMaskCollider = LayerMask.GetMask("Zombie");
            weapon.soundShoot = Clip("shoot").clip;
            weapon.firePositions = new[] { Add<Transform>(gun, "FirePosition") };
        }
        PlayerEquipmentsManager manager = new GameObject("PlayerEquipmentsManager").AddComponent<PlayerEquipmentsManager>();
        manager.m4a1Prefab = gun;
        Engine.Step();

        GameObject[] guns = manager.BuildWeapons(new List<WEAPON_TYPE> { WEAPON_TYPE.M4A1 });
        foreach (GameObject g in guns) g.SetActive(false);
        PlayerEquipmentContainer.Instance.activeGuns = guns;
        PlayerEquipmentContainer.Instance.activeItems = manager.BuildItems(new List<ITEM_TYPE>());
        return guns;
    }

    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera), typeof(AnalogGlitch), typeof(BWEffect));
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.GetComponent<Camera>();
    }

    /// <summary>GameLevelController with stage 1's design: levels 1 to 3, each a background and a wave root named
    /// "Level N" with one wave of zombies on one path from the top down to the player (levels 2 and 3 use the
    /// stage's background). With boss, the wave root also holds a boss spawner that waits.</summary>
    public static GameLevelController Level(int zombies = 2, bool boss = false)
    {
        Zombie = ZombiePrefab();
        LevelDesign[] levels = new LevelDesign[3];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = new LevelDesign { index = i + 1, enemyWave = Waves("Level " + (i + 1), zombies, boss) };
        }
        levels[0].background = Engine.Prefab("Background 1", typeof(SpriteRenderer));
        GameObject go = new GameObject("GameLevelController");
        go.SetActive(false);
        GameLevelController controller = go.AddComponent<GameLevelController>();
        controller.stageDesigns = new[] { new StageDesign { index = 1, levelDesigns = levels,
            defaultBackground = Engine.Prefab("Background", typeof(SpriteRenderer)) } };
        go.SetActive(true);
        return controller;
    }

    static GameObject Waves(string name, int zombies, bool boss)
    {
        using (Engine.PrefabScope())
        {
            WaveRoot root = new GameObject(name).AddComponent<WaveRoot>();
            root.totalGoldRange = new Vector2(10 * zombies, 10 * zombies);
            DOTweenPath path = Add<DOTweenPath>(root, "Path");
            path.transform.position = new Vector3(0, 4);
            path.wps = new List<Vector3> { new Vector3(0, -2) };
            ZombieWave wave = Add<ZombieWave>(root, "Wave 1");
            wave.defaultPaths = new[] { path };
            wave.intervalDelayNextWave = 0.5f;
            wave.subWaves = new[] { new SubWave { durationAZombieEveryPath = 0.5f, intervalDelayZombieEveryPath = 0.5f,
                zombieNumber = new ZombieCreatingNumber { zombiePrefab = Zombie.gameObject, zombieNumber = zombies } } };
            root.waves = new[] { wave.gameObject };
            if (boss)
            {
                Boss01BloodDevilSpawner spawner = Add<Boss01BloodDevilSpawner>(root, "Boss");
                spawner.delaySpawning = 1000;
                spawner.freeMovePaths = new DOTweenPath[0];
            }
            return root.gameObject;
        }
    }

    static ZombieNormal ZombiePrefab()
    {
        using (Engine.PrefabScope())
        {
            GameObject go = new GameObject("Zombie", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(WaypointsEnemyMover));
            go.layer = LayerMask.NameToLayer("Zombie");
            ZombieNormal zombie = go.AddComponent<ZombieNormal>();
            zombie.maxHealth = 100;
            zombie.damage = 60;
            zombie.speed = 3;
            zombie.attackRate = 1;
            zombie.score = 100;
            zombie.ruby = 1;
            zombie.spriteHealthBar = Add<SpriteHealthBar>(zombie, "HealthBar");
            zombie.spriteHealthBar.spriteProgress = Add<SpriteRenderer>(zombie.spriteHealthBar, "Progress");
            return zombie;
        }
    }

    /// <summary>The player at the bottom: "Pivot" holds "GunPosition"; three armour pieces and a smoke emitter.</summary>
    public static PlayerController Player()
    {
        PlayerController player = new GameObject("Player", typeof(Animator)).AddComponent<PlayerController>();
        player.transform.position = new Vector3(0, -4);
        Add<Transform>(Add<Transform>(player, "Pivot"), "GunPosition");
        player.playerBaries = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            player.playerBaries[i] = Add<PlayerBarie>(player, "Barie " + i, typeof(SpriteRenderer)).gameObject;
            player.playerBaries[i].SetActive(i == 0);
        }
        SmokeEmiter smoke = Add<SmokeEmiter>(player, "Smoke");
        smoke.smokePrefab = Engine.Prefab("SmokeParticle", typeof(ParticleSystem));
        player.smokeEmiters = new[] { smoke.transform };
        return player;
    }

    /// <summary>GamePlayManager: the coin, the revive settings (10 rubies, 5 s clock, +50 health), the enemy intro.</summary>
    public static GamePlayManager GamePlay()
    {
        GamePlayManager manager = new GameObject("GamePlayManager").AddComponent<GamePlayManager>();
        manager.gunPosition = GameObject.Find("GunPosition").transform;
        manager.coinPrefab = Engine.Prefab("Coin", typeof(Coin));
        using (Engine.PrefabScope()) Add<SpriteRenderer>(manager.coinPrefab, "Sprite");
        manager.bonusReviveHealth = 50;
        manager.reviveAmmoClipPercent = 0.5f;
        manager.intervalRevivingClock = 5;
        manager.reviveRubys = 10;
        manager.hasEnemyIntro = true;
        return manager;
    }

    /// <summary>The HUD outside the menus: ScoreController, ComboController with its effect, the weapon slots.</summary>
    public static void Hud()
    {
        GameObject hud = new GameObject("HUD", typeof(Canvas));
        ScoreController score = hud.AddComponent<ScoreController>();
        score.textScore = Txt(hud.transform, "Score");
        score.scoreCounterCurve = AnimationCurve.Linear(0, 0, 1, 1);
        GameObject combo = new GameObject("Combo", typeof(Animator), typeof(CanvasGroup));
        combo.SetActive(false);
        combo.transform.SetParent(hud.transform);
        ScoreComboEffect effect = combo.AddComponent<ScoreComboEffect>();
        effect.comboGroup = combo.GetComponent<CanvasGroup>();
        effect.textCombo = Txt(combo.transform, "Text");
        combo.SetActive(true);
        hud.AddComponent<ComboController>().scoreComboEffect = effect;

        InGameWeaponList weapons = Add<InGameWeaponList>(hud, "Weapons");
        weapons.weaponSlots = new InGameWeaponSlot[3];
        for (int i = 0; i < 3; i++)
        {
            InGameWeaponSlot slot = weapons.weaponSlots[i] = Add<InGameWeaponSlot>(weapons, "Slot " + i, typeof(Button));
            slot.lightSprite = Add<Transform>(slot, "Light").gameObject;
            slot.weaponIcon = Img(slot, "Icon");
        }
    }

    /// <summary>AdsController over the three ad networks; its test network is switched off.</summary>
    public static AdsController Ads()
    {
        GameObject go = new GameObject("Ads", typeof(UnityAds), typeof(VungleAds), typeof(AdmobAds), typeof(TestAds));
        AdsController ads = go.AddComponent<AdsController>();
        ads.unityAds = go.GetComponent<UnityAds>();
        ads.vungleAds = go.GetComponent<VungleAds>();
        ads.admobAds = go.GetComponent<AdmobAds>();
        ads.testAds = go.GetComponent<TestAds>();
        ads.testAds.enabled = false;
        return ads;
    }

    /// <summary>The collider over the whole screen that firing touches land on.</summary>
    public static void ScreenTouch()
    {
        new GameObject("ScreenTouch", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(18, 10);
    }

    /// <summary>The enemy intro panel (hidden), with an intro of the zombie for level 3 of stage 1.</summary>
    public static EnemyIntroManager EnemyIntro()
    {
        EnemyIntroManager manager = new GameObject("EnemyIntro", typeof(Canvas)).AddComponent<EnemyIntroManager>();
        manager.closeBtn = Btn(manager, "Close");
        manager.panel = Add<Transform>(manager, "Panel").gameObject;
        EnemyIntroBehaviour intro = manager.enemyIntroBehaviour = Add<EnemyIntroBehaviour>(manager.panel, "Intro", typeof(Animator));
        intro.animator = intro.GetComponent<Animator>();
        intro.txtName = Txt(intro, "Name");
        intro.txtDescription = Txt(intro, "Description");
        intro.skullRow = new[] { Add<Transform>(intro, "Skull 1").gameObject, Add<Transform>(intro, "Skull 2").gameObject };
        intro.damRate = Img(intro, "Damage").gameObject;
        intro.healthRate = Img(intro, "Health").gameObject;
        intro.speedRate = Img(intro, "Speed").gameObject;
        manager.panel.SetActive(false);
        manager.enemyIntros = new[] { new EnemyIntro { stageIndex = 1, levelIndex = 3, zombieName = "Walker", level = 1,
            animClip = new AnimationClip { name = "Walk" }, textAsset = new TextAsset("It walks."), zombiePrefab = Zombie.gameObject } };
        return manager;
    }

    /// <summary>MenuManager with the GamePlay menus and dialogs as prefabs; GamePlayMenu is the first menu.</summary>
    public static MenuManager Menus()
    {
        MenuManager menus = new GameObject("MenuManager", typeof(Canvas)).AddComponent<MenuManager>();
        using (Engine.PrefabScope())
        {
            GamePlayMenu play = Prefab<GamePlayMenu>();
            play.buttonPause = Btn(play, "Pause");
            play.goldText = Txt(play, "Gold");
            play.rubyText = Txt(play, "Ruby");
            play.goldTargetPosition = Add<Image>(play, "GoldIcon", typeof(Animator));
            play.goldTargetPosition.transform.position = new Vector3(100, 680);
            play.animatorGoldUI = play.goldTargetPosition.GetComponent<Animator>();
            play.playerHealthBar = Add<PlayerHealthBar>(play, "HealthBar");
            play.playerHealthBar.healthBarImage = Img(play.playerHealthBar, "Fill");
            play.playerHealthBar.healthText = Txt(play.playerHealthBar, "Text");
            play.hurtEffect = Add<UIHurtEffect>(play, "Hurt");
            play.hurtEffect.hurtImage = Img(play.hurtEffect, "Image");
            play.uiBossHealthbar = Add<UIBossHealthBar>(play, "BossHealthBar", typeof(CanvasGroup));
            play.uiBossHealthbar.healthBarImage = Img(play.uiBossHealthbar, "Fill");
            play.buttonUseMissile = Btn(play, "Missile");
            play.imageIconButtonUseMissile = Img(play.buttonUseMissile, "Icon");

            ReviveMenu revive = Prefab<ReviveMenu>();
            revive.btnDiamond = Btn(revive, "Diamond");
            Txt(revive.btnDiamond, "Price");
            revive.btnFree = Btn(revive, "Free");
            revive.txtClock = Txt(revive, "Clock");

            GameOverMenu gameOver = Prefab<GameOverMenu>();
            gameOver.btnRetry = Btn(gameOver, "Retry");
            gameOver.btnMenu = Btn(gameOver, "Menu");
            gameOver.btnX2Coin = Btn(gameOver, "X2");
            gameOver.targetRetrySceneName = gameOver.targetMenuSceneName = "MainMenu";
            gameOver.txtScore = Counter(gameOver, "Score");
            gameOver.txtCoin = Counter(gameOver, "Coin");

            VictoryMenu victory = Prefab<VictoryMenu>();
            victory.btnRetry = Btn(victory, "Retry");
            victory.btnMenu = Btn(victory, "Next");
            victory.btnX2Coin = Btn(victory, "X2");
            victory.targetRetrySceneName = victory.targetMenuSceneName = "MainMenu";
            victory.txtScore = Counter(victory, "Score");
            victory.txtCoin = Counter(victory, "Coin");
            victory.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                StarAnimController star = Add<StarAnimController>(victory, "Star " + i);
                star.starOn = Add<Transform>(star, "On").gameObject;
                star.starOn.SetActive(false);
                victory.stars[i] = star.gameObject;
            }

            PauseMenu pause = Prefab<PauseMenu>();
            pause.buttonResume = Btn(pause, "Resume");
            pause.buttonQuit = Btn(pause, "Quit");
            pause.musicSwitch = Add<Switch>(pause, "Music");
            pause.soundSwitch = Add<Switch>(pause, "Sound");

            DialogMenu dialog = Prefab<DialogMenu>();
            dialog.txtTitle = Txt(dialog, "Title");
            dialog.txtMessage = Txt(dialog, "Message");
            dialog.btnOK = Btn(dialog, "OK");
            dialog.btnClose = Btn(dialog, "Close");

            NotificationMenu notification = Prefab<NotificationMenu>();
            notification.txtMessage = Txt(notification, "Message");

            WarningMenu warning = Prefab<WarningMenu>(typeof(CanvasGroup));
            warning.txtMessageNormal = Txt(warning, "Normal");
            warning.txtMessageDangerous = Txt(warning, "Dangerous");
            warning.imageLine = Img(warning, "Line");
            warning.imageArrow = new[] { Img(warning, "Arrow") };

            NotificationReadyGame ready = Prefab<NotificationReadyGame>(typeof(CanvasGroup), typeof(Animator));
            ready.imageTextNotification = Img(ready, "Number");
            ready.imageTextNumbers = new[] { new Sprite(), new Sprite(), new Sprite() };
            ready.readySounds = new[] { Clip("1"), Clip("2"), Clip("3"), Clip("go") };

            NotificationVictory banner = Prefab<NotificationVictory>(typeof(CanvasGroup), typeof(Animator));
            Add<ParticleSystem>(banner, "Stars", typeof(Renderer));

            menus.startMenu = play;
            menus.menuPrefabs = new Menu[] { play, revive, gameOver, victory };
            menus.dialogPrefabs = new Dialog[] { pause, dialog, notification, warning, ready, banner };
        }
        return menus;
    }

    static T Prefab<T>(params Type[] components) where T : Component
    {
        return new GameObject(typeof(T).Name, components).AddComponent<T>();
    }

    static TextMeshProUGUI Counter(Component parent, string name)
    {
        TextMeshProUGUI text = Txt(parent, name);
        NumberCounterEffect counter = text.gameObject.AddComponent<NumberCounterEffect>();
        counter.textCounter = text;
        counter.counterCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return text;
    }

    static Button Btn(Component parent, string name) { return Add<Button>(parent, name); }

    static TextMeshProUGUI Txt(Component parent, string name) { return Add<TextMeshProUGUI>(parent, name); }

    static Image Img(Component parent, string name) { return Add<Image>(parent, name); }

    static T Add<T>(GameObject parent, string name, params Type[] components) where T : Component
    {
        return Add<T>(parent.transform, name, components);
    }

    /// <summary>A child object holding T and the other components given.</summary>
    static T Add<T>(Component parent, string name, params Type[] components) where T : Component
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static AudioClipExtend Clip(string name)
    {
        return new AudioClipExtend { clip = new AudioClip { name = name, length = 0.5f } };
    }
}
