// The engine's part for the GamePlay scene (scenes are not written): builds the objects it holds, one method a
// part, and sets their inspector fields. Open() reaches the scene as the game does: the Splash scene's persistent
// managers, the gun built as the Equip menu builds it, then SceneLoader with the stage and level, through Loading.
using System;
using System.Collections.Generic;
using DG.Tweening;
using Kino;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GamePlayScene
{
    /// <summary>
    /// Scene name that the sceneLoaded handler compares against and that the Intent carries, so it
    /// has to equal the scene's real name for Build to run.
    /// </summary>
    public const string Name = "GamePlay";

    /// <summary>The zombie prefab of every wave: 100 health, walks its path down to the player and hits it for 60.</summary>
    public static ZombieNormal Zombie;

    /// <summary>The boss prefab of a boss level, else null.</summary>
    public static Boss01BloodDevil Boss;

    /// <summary>Builds the persistent managers and the gun, loads the GamePlay scene for the stage and level as
    /// EquipMenu does, and runs its first frame (Start). setUp runs once the scene is built, before any Start.
    /// guns and grenades are the equipped ones (the M4A1 and none by default). waves, when given, builds the wave
    /// root of every level instead of the default one.</summary>
    public static void Open(int stage = 1, int level = 1, int zombies = 2, bool boss = false, Action setUp = null,
        WEAPON_TYPE[] guns = null, ITEM_TYPE[] grenades = null, Func<GameObject> waves = null)
    {
        // The persistent managers, then the equipped guns, are built before the load starts, so
        // they already exist when the scene switch happens.
        Managers();
        Guns(guns, grenades);
        // Subscribed before SceneLoader.Load so the handler sees every scene that finishes loading
        // from here on. Unity raises sceneLoaded after the new scene's Awake and OnEnable but
        // before any Start, which is why setUp can change fields that Start will read.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
            // Every scene other than GamePlay stops here, including Loading once its controller is
            // added.
            if (scene.name != Name) return;
            // Build runs first so that setUp finds every object in place, for example the wave
            // roots or the boss spawner whose delay it may shorten.
            Build(zombies, boss, waves);
            if (setUp != null) setUp();
        };
        // The same numbers go into PlayerPrefsManager and into the intent extras. For example,
        // stage 2 and level 3 store 2 and 3 and also send "2" and "3" as strings.
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        Intent intent = new Intent(Name);
        intent.PutExtra("stage", stage.ToString());
        intent.PutExtra("level", level.ToString());
        // Only starts the load. The switch to GamePlay happens over later frames, which is why the
        // wait below is needed.
        SceneLoader.Load(intent, true);
        // Steps the engine until GamePlay is the active scene; 10f is the limit RunUntil is given.
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == Name, 10f);
        // Without this step the caller would get a scene whose components were built but whose
        // Start had not run yet.
        Engine.Step();
    }

    /// <summary>Everything the GamePlay scene holds.</summary>
    public static void Build(int zombies = 2, bool boss = false, Func<GameObject> waves = null)
    {
        MainCamera();
        // The GamePlay scene gets its own loading controller too, so Build also works when it is
        // called directly, without Open.
        SplashScene.BuildLoadingController();
        Level(zombies, boss, waves);
        Player();
        GamePlay();
        Hud();
        Ads();
        ScreenTouch();
        OutlineWalls();
        Indicator();
        MissileSupport();
        EnemyIntro();
        Menus();
        new GameObject("Finder").AddComponent<Finder>();
    }

    /// <summary>The Splash scene (its managers persist) with the clips a level plays.</summary>
    public static SoundManager Managers()
    {
        // SplashScene.Build has to create the SoundManager before Instance is read on the next
        // line.
        SplashScene.Build();
        SoundManager sound = SoundManager.Instance;
        // Each list holds a single clip built by Clip. The name only labels the clip.
        sound.soundZombieHits = new[] { Clip("zombie_hit") };
        sound.soundZombieDeads = new[] { Clip("zombie_dead") };
        sound.soundWarnings = new[] { Clip("warning") };
        sound.soundPlayerHurts = new[] { Clip("player_hurt") };
        sound.soundGameOver = Clip("game_over");
        sound.soundVictory = Clip("victory");
        sound.soundStarEffect = Clip("star");
        sound.soundMissileSupportStart = Clip("missile_start");
        return sound;
    }

    /// <summary>The equipped guns (an M4A1 by default) and grenades built by PlayerEquipmentsManager into the
    /// persistent PlayerEquipmentContainer, as EquipMenu.OnStartGame does before the level loads.</summary>
    public static GameObject[] Guns(WEAPON_TYPE[] types = null, ITEM_TYPE[] grenades = null)
    {
        new GameObject("PlayerEquipmentContainer").AddComponent<PlayerEquipmentContainer>();
        // The M4A1 is built here rather than in Arsenal. Its upgrader sets only the title, a 0.1
        // fire rate, a 30-round clip and one equip sprite, and it gets no base damage.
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
            // GetMask ORs the bits of both layers. With Zombie on layer 8 and OutlineWall on layer
            // 9, for example, the mask would be 256 + 512 = 768.
            weapon.layerMaskCollider = LayerMask.GetMask("Zombie", "OutlineWall");
            // This field takes a layer index from NameToLayer, not a bit mask like
            // layerMaskCollider above.
            weapon.bulletPrefab.GetComponent<StraightBullet>().outLineWallLayer = LayerMask.NameToLayer("OutlineWall");
            weapon.soundShoot = Clip("shoot").clip;
            // The single fire position is a child Transform of the gun named "FirePosition".
            weapon.firePositions = new[] { Add<Transform>(gun, "FirePosition") };
        }
        PlayerEquipmentsManager manager = new GameObject("PlayerEquipmentsManager").AddComponent<PlayerEquipmentsManager>();
        manager.m4a1Prefab = gun;
        // Arsenal fills every other gun and grenade prefab slot of the manager before any weapon
        // is built.
        Arsenal(manager);
        // One frame runs so the newly added components start before BuildWeapons and BuildItems
        // are called.
        Engine.Step();

        // A null types gives a one-item list holding M4A1, so a plain Open() yields a single gun.
        GameObject[] guns = manager.BuildWeapons(new List<WEAPON_TYPE>(types ?? new[] { WEAPON_TYPE.M4A1 }));
        // The built guns are kept inactive; the container only holds them for the level.
        foreach (GameObject g in guns) g.SetActive(false);
        PlayerEquipmentContainer.Instance.activeGuns = guns;
        // A null grenades gives an empty list, so no items are equipped by default.
        PlayerEquipmentContainer.Instance.activeItems = manager.BuildItems(new List<ITEM_TYPE>(grenades ?? new ITEM_TYPE[0]));
        return guns;
    }

    /// <summary>The other guns and the grenades, each with its upgrader (guns: 10 damage, 0.1 s, 5 rounds a clip,
    /// 2 clips; grenades: 50 damage, radius 1.5, 2 s effects, 1 s recharge). The AK47 always hits critically (x3),
    /// the Minigun's bullets go through 2 zombies, the Shotgun reaches 3 units, the SawBlade splits in 3, the
    /// Rocket blasts a radius of 3.</summary>
    static void Arsenal(PlayerEquipmentsManager manager)
    {
        // The AK47 fires a BulletCritical prefab with a critical multiplier of 3. The next line
        // raises the chance to 100, which is why every hit is critical.
        Weapon_AK47 ak47 = Gun<Weapon_AK47, AK47Upgrader>(WEAPON_TYPE.AK47, Bullet<BulletCritical>());
        ak47.criticalMulti = 3;
        // Gun does not return its upgrader, so the AK47Upgrader it just created is looked up by
        // type.
        UnityEngine.Object.FindObjectOfType<AK47Upgrader>().baseCritChance = 100;
        ak47.bulletPrefab.GetComponent<BulletCritical>().criticalEffectPrefab = Engine.Prefab("Critical");
        manager.ak47Prefab = ak47.gameObject;
        // The Minigun is the only gun given 3 fire positions, so it has children "FirePosition 0"
        // to "FirePosition 2".
        manager.miniGunPrefab = Gun<Weapon_Minigun, MiniGunUpgrader>(WEAPON_TYPE.MINIGUN, Bullet<StraightBullet>(), 3).gameObject;
        manager.miniGunPrefab.GetComponent<BaseWeapon>().shootThroughMax = 2;
        Weapon_ShootGun shotgun = Gun<Weapon_ShootGun, ShotGunUpgrader>(WEAPON_TYPE.SHOTGUN, Bullet<BulletShootGun>());
        // The shotgun needs two extra children: a "Calculate" transform and a "Range" box.
        shotgun.tranformForCalculate = Add<Transform>(shotgun, "Calculate");
        shotgun.boundRangeCollider = Add<BoxCollider2D>(shotgun, "Range").transform;
        // The range box is 6 wide and 0.2 tall and sits on the OutlineWall layer, alongside
        // limitRange 3.
        shotgun.boundRangeCollider.GetComponent<BoxCollider2D>().size = new Vector2(6, 0.2f);
        shotgun.boundRangeCollider.gameObject.layer = LayerMask.NameToLayer("OutlineWall");
        shotgun.limitRange = 3;
        manager.shotGunPrefab = shotgun.gameObject;
        Weapon_SawBlade saw = Gun<Weapon_SawBlade, BladeGunUpgrader>(WEAPON_TYPE.BLADE, Bullet<BulletSawBlade>());
        // Child blades use a second, separate BulletSawBlade prefab. The upgrader found on the
        // next line sets 3 of them per split.
        saw.bulletPrefab.GetComponent<BulletSawBlade>().childBladePrefab = Bullet<BulletSawBlade>();
        UnityEngine.Object.FindObjectOfType<BladeGunUpgrader>().baseChildBladeCreated = 3;
        manager.bladePrefab = saw.gameObject;
        // The rocket bullet is built and configured first because Gun only takes the finished
        // bullet object.
        BulletBazooka rocket = Bullet<BulletBazooka>().GetComponent<BulletBazooka>();
        rocket.colliderExp = rocket.gameObject.AddComponent<CircleCollider2D>();
        // The explosion circle has radius 3, and its check on the next line looks only at the
        // Zombie layer.
        rocket.colliderExp.radius = 3;
        rocket.layerExplosionCheck = LayerMask.GetMask("Zombie");
        rocket.expPrefab = Engine.Prefab("Explosion");
        rocket.particleSmokeTrail = Engine.Prefab("SmokeTrail", typeof(ParticleSystem));
        rocket.soundEplosion = Clip("explosion");
        manager.rocketLaucherPrefab = Gun<Weapon_Rocket, RocketLaucherUpgrader>(WEAPON_TYPE.ROCKET, rocket.gameObject).gameObject;
        // Passing true for hitBox gives the chainsaw bullet the 1.5 by 3 box that reaches ahead of
        // the gun.
        manager.chainSawPrefab = Gun<Weapon_ChainSaw, ChainsawUpgrader>(WEAPON_TYPE.CHAINSAW, Bullet<BulletChainSaw>(true)).gameObject;
        // The ParticleSystem is added through Bullet's components parameter and is then linked as
        // the flame's particle.
        GameObject flame = Bullet<BulletFlameThrower>(true, typeof(ParticleSystem));
        flame.GetComponent<BulletFlameThrower>().flameParticle = flame.GetComponent<ParticleSystem>();
        manager.flameGunPrefab = Gun<Weapon_FlameThrower, FlameGunUpgrader>(WEAPON_TYPE.FLAME, flame).gameObject;

        manager.normalGrenadePrefab = Grenade<GrenadeNormal, NormalGrenadeUpgrader>(ITEM_TYPE.NORMAL_GRENADE);
        manager.iceGrenadePrefab = Grenade<GrenadeFreeze, IceGrenadeUpgrader>(ITEM_TYPE.ICE_GRENADE);
        manager.fireGrenadePrefab = Grenade<GrenadeMolotov, FireGrenadeUpgrader>(ITEM_TYPE.FIRE_GRENADE);
        // Only the fire grenade gets a base fire rate (0.5). It is found by type because Grenade
        // returns only the prefab.
        UnityEngine.Object.FindObjectOfType<FireGrenadeUpgrader>().baseFireRate = 0.5f;
        // The Molotov's range effect is a "Fire" prefab carrying RangeAffectMolotov.
        manager.fireGrenadePrefab.GetComponent<GrenadeMolotov>().rangeAffectPrefab = Engine.Prefab("Fire", typeof(RangeAffectMolotov));
    }

    /// <summary>A gun prefab firing the bullet prefab from its fire positions, and the upgrader of its type.</summary>
    static TWeapon Gun<TWeapon, TUpgrader>(WEAPON_TYPE type, GameObject bullet, int firePositions = 1)
        where TWeapon : BaseWeapon where TUpgrader : BaseWeaponUpgrader<BaseWeaponInfor>
    {
        // The name comes from the enum's ToString, so WEAPON_TYPE.MINIGUN gives "MINIGUNUpgrader"
        // and title "MINIGUN".
        TUpgrader upgrader = new GameObject(type + "Upgrader").AddComponent<TUpgrader>();
        upgrader.title = type.ToString();
        upgrader.type = type;
        upgrader.baseDamage = 10;
        upgrader.baseFirerate = 0.1f;
        upgrader.baseAmmoInClip = 5;
        upgrader.baseMaxClip = 2;
        upgrader.displaySpritesList = new[] { new DisplaySprites { equipSprite = new Sprite() } };
        // The gun prefab is named after the type and carries an Animator, with TWeapon added on
        // top.
        TWeapon weapon = Engine.Prefab(type.ToString(), typeof(Animator)).AddComponent<TWeapon>();
        weapon.bulletPrefab = bullet;
        weapon.speedBullet = 20;
        weapon.layerMaskCollider = LayerMask.GetMask("Zombie", "OutlineWall");
        // The clip name includes the type, for example "shoot SHOTGUN".
        weapon.soundShoot = Clip("shoot " + type).clip;
        // The array is sized first and then filled with one child per slot, named "FirePosition
        // 0", "FirePosition 1" and so on.
        weapon.firePositions = new Transform[firePositions];
        for (int i = 0; i < firePositions; i++) weapon.firePositions[i] = Add<Transform>(weapon, "FirePosition " + i);
        return weapon;
    }

    /// <summary>A bullet prefab that touches ignore; a hit box (chainsaw, flame) reaches 3 units ahead of its gun.</summary>
    static GameObject Bullet<T>(bool hitBox = false, params Type[] components) where T : BaseBullet
    {
        // The prefab is named after the bullet type, for example "BulletSawBlade", and holds any
        // extra components passed in.
        GameObject bullet = Engine.Prefab(typeof(T).Name, components);
        bullet.layer = LayerMask.NameToLayer("Ignore Raycast");
        // Without hitBox the box keeps the default size that BoxCollider2D is given.
        BoxCollider2D box = bullet.AddComponent<BoxCollider2D>();
        bullet.AddComponent<T>().outLineWallLayer = LayerMask.NameToLayer("OutlineWall");
        if (hitBox)
        {
            // The box is 3 tall and shifted 1.5 up, so in local space it runs from y 0 to y 3,
            // starting at the gun and reaching 3 units ahead.
            box.size = new Vector2(1.5f, 3);
            box.offset = new Vector2(0, 1.5f);
        }
        return bullet;
    }

    /// <summary>A grenade prefab thrown along a curve, and the upgrader of its type.</summary>
    static GameObject Grenade<TGrenade, TUpgrader>(ITEM_TYPE type) where TGrenade : BaseGrenade where TUpgrader : BaseItemUpgrader<BaseItemInfor>
    {
        // Named like the gun upgraders, for example "ICE_GRENADEUpgrader".
        TUpgrader upgrader = new GameObject(type + "Upgrader").AddComponent<TUpgrader>();
        upgrader.title = type.ToString();
        upgrader.type = type;
        upgrader.baseDamage = 50;
        upgrader.baseRadius = 1.5f;
        upgrader.baseDelay = 1;
        // Grenades fill inGameSprite, whereas guns fill equipSprite.
        upgrader.displaySpritesList = new[] { new DisplaySprites { inGameSprite = new Sprite() } };
        // Every grenade prefab carries NormalGrenadeMover, whatever its grenade type.
        TGrenade grenade = Engine.Prefab(type.ToString(), typeof(Animator), typeof(NormalGrenadeMover)).AddComponent<TGrenade>();
        grenade.speed = 20;
        grenade.expPrefab = Engine.Prefab("Explosion");
        grenade.layerMaskCollider = LayerMask.GetMask("Zombie");
        grenade.soundEplosion = Clip("explosion");
        return grenade.gameObject;
    }

    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera), typeof(AnalogGlitch), typeof(BWEffect));
        // The MainCamera tag is what Camera.main looks for.
        go.tag = "MainCamera";
        // At z = -10 the camera sits in front of the sprites at z = 0, looking along +z.
        go.transform.position = new Vector3(0, 0, -10);
        return go.GetComponent<Camera>();
    }

    /// <summary>GameLevelController with stage 1's design: levels 1 to 3, each a background and a wave root named
    /// "Level N" with one wave of zombies on one path from the top down to the player (levels 2 and 3 use the
    /// stage's background). With boss, the wave root also holds a boss spawner that waits (1000 s unless a test
    /// sets its delay) to bring the Boss in from the top, with its start, attack spot and idle path to the right.</summary>
    public static GameLevelController Level(int zombies = 2, bool boss = false, Func<GameObject> waves = null)
    {
        // The static is set before Waves and EnemyIntro read Zombie.gameObject, so they have to
        // run after this.
        Zombie = ZombiePrefab<ZombieNormal>("Zombie");
        Zombie.damage = 60;
        Zombie.speed = 3;
        Zombie.ruby = 1;
        // A boss prefab is built only when boss is true. Waves reads Boss only in that case.
        Boss = boss ? BossPrefab() : null;
        LevelDesign[] levels = new LevelDesign[3];
        for (int i = 0; i < levels.Length; i++)
        {
            // The waves factory is called once per level, so each of the three levels gets its own
            // root object. The defaults are named "Level 1" to "Level 3".
            levels[i] = new LevelDesign { index = i + 1, enemyWave = waves != null ? waves() : Waves("Level " + (i + 1), zombies, boss) };
        }
        levels[0].background = Engine.Prefab("Background 1", typeof(SpriteRenderer));
        GameObject go = new GameObject("GameLevelController");
        // The component is added while the object is inactive, so its Awake and OnEnable wait
        // until SetActive(true) below, when stageDesigns is already set.
        go.SetActive(false);
        GameLevelController controller = go.AddComponent<GameLevelController>();
        controller.stageDesigns = new[] { new StageDesign { index = 1, levelDesigns = levels,
            defaultBackground = Engine.Prefab("Background", typeof(SpriteRenderer)) } };
        go.SetActive(true);
        return controller;
    }

    internal static GameObject Waves(string name, int zombies, bool boss)
    {
        using (Engine.PrefabScope())
        {
            WaveRoot root = new GameObject(name).AddComponent<WaveRoot>();
            // Minimum and maximum are both 10 gold per zombie, so 2 zombies give (20, 20).
            root.totalGoldRange = new Vector2(10 * zombies, 10 * zombies);
            DOTweenPath path = Add<DOTweenPath>(root, "Path");
            // The path starts at (0, 4) and has the single waypoint (0, -2).
            path.transform.position = new Vector3(0, 4);
            path.wps = new List<Vector3> { new Vector3(0, -2) };
            ZombieWave wave = Add<ZombieWave>(root, "Wave 1");
            wave.defaultPaths = new[] { path };
            wave.intervalDelayNextWave = 0.5f;
            // One sub-wave spawns the requested number of Zombie copies, with 0.5 s for its
            // duration and 0.5 s between zombies on each path.
            wave.subWaves = new[] { new SubWave { durationAZombieEveryPath = 0.5f, intervalDelayZombieEveryPath = 0.5f,
                zombieNumber = new ZombieCreatingNumber { zombiePrefab = Zombie.gameObject, zombieNumber = zombies } } };
            root.waves = new[] { wave.gameObject };
            if (boss)
            {
                Boss01BloodDevilSpawner spawner = Add<Boss01BloodDevilSpawner>(root, "Boss");
                // The delay is 1000; a test that wants the boss shortens it, for example in setUp.
                spawner.delaySpawning = 1000;
                spawner.bossPrefab = Boss.gameObject;
                spawner.spawnPosition = Add<Transform>(spawner, "Spawn");
                // The spawner's points all lie at x = 3: spawn at y 7, start at y 3 and the attack
                // spot at y -2.
                spawner.spawnPosition.position = new Vector3(3, 7);
                spawner.startPosition = Add<Transform>(spawner, "Start");
                spawner.startPosition.position = new Vector3(3, 3);
                spawner.normalAttackDestination = Add<Transform>(spawner, "Attack");
                spawner.normalAttackDestination.position = new Vector3(3, -2);
                DOTweenPath idle = Add<DOTweenPath>(spawner, "Idle");
                // The idle path runs between (4, 3) and (2, 3), either side of the start point.
                idle.wps = new List<Vector3> { new Vector3(4, 3), new Vector3(2, 3) };
                spawner.freeMovePaths = new[] { idle };
            }
            return root.gameObject;
        }
    }

    /// <summary>A zombie prefab of type T: 100 health, hits every second, with its health bar and its ice.</summary>
    internal static T ZombiePrefab<T>(string name) where T : BaseEnemy
    {
        using (Engine.PrefabScope())
        {
            GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(WaypointsEnemyMover));
            // The Zombie layer is the one every weapon, grenade and missile mask in this class
            // includes, so hits depend on it.
            go.layer = LayerMask.NameToLayer("Zombie");
            T zombie = go.AddComponent<T>();
            zombie.maxHealth = 100;
            zombie.attackRate = 1;
            zombie.score = 100;
            zombie.spriteHealthBar = Add<SpriteHealthBar>(zombie, "HealthBar");
            zombie.spriteHealthBar.spriteProgress = Add<SpriteRenderer>(zombie.spriteHealthBar, "Progress");
            // One freeze-ice prefab, made of a SpriteRenderer and a FreezeIce.
            zombie.freezeIcePrefabs = new[] { new GameObject("Ice", typeof(SpriteRenderer), typeof(FreezeIce)) };
            return zombie;
        }
    }

    /// <summary>The boss: 1000 health; it comes down to its start, wanders, then hits the player for 5 three times
    /// or burns it with a laser for 10 in all.</summary>
    static Boss01BloodDevil BossPrefab()
    {
        using (Engine.PrefabScope())
        {
            GameObject go = new GameObject("BloodDevil", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(WaypointsEnemyMover));
            go.layer = LayerMask.NameToLayer("Zombie");
            // The boss's collider is 2 by 2; zombies keep the default box size.
            go.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            Boss01BloodDevil boss = go.AddComponent<Boss01BloodDevil>();
            boss.maxHealth = 1000;
            boss.speed = 4;
            boss.attackRate = 1;
            boss.score = 1000;
            boss.gold = 50;
            boss.spriteHealthBar = Add<SpriteHealthBar>(boss, "HealthBar");
            return boss;
        }
    }

    /// <summary>The player at the bottom: "Pivot" holds "GunPosition"; three armour pieces and a smoke emitter.</summary>
    public static PlayerController Player()
    {
        PlayerController player = new GameObject("Player", typeof(Animator)).AddComponent<PlayerController>();
        // The player stands at y -4, below the path's lowest waypoint at y -2.
        player.transform.position = new Vector3(0, -4);
        player.tag = "Player";
        // Nesting gives Player/Pivot/GunPosition. GamePlay later finds "GunPosition" by name.
        Add<Transform>(Add<Transform>(player, "Pivot"), "GunPosition");
        player.playerBaries = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            player.playerBaries[i] = Add<PlayerBarie>(player, "Barie " + i, typeof(SpriteRenderer)).gameObject;
            // Of the three armour pieces only the first is active (i == 0).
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
        // GameObject.Find returns null if Player() has not run, and reading .transform then
        // throws.
        manager.gunPosition = GameObject.Find("GunPosition").transform;
        manager.coinPrefab = Engine.Prefab("Coin", typeof(Coin));
        // The coin prefab gets a "Sprite" child holding a SpriteRenderer.
        using (Engine.PrefabScope()) Add<SpriteRenderer>(manager.coinPrefab, "Sprite");
        manager.bonusReviveHealth = 50;
        // Revive also sets an ammo clip percent of 0.5, which the summary leaves out.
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
        // Combo is built inactive and its fields are set before SetActive(true), so
        // ScoreComboEffect's Awake and OnEnable see comboGroup and textCombo already assigned.
        GameObject combo = new GameObject("Combo", typeof(Animator), typeof(CanvasGroup));
        combo.SetActive(false);
        combo.transform.SetParent(hud.transform);
        ScoreComboEffect effect = combo.AddComponent<ScoreComboEffect>();
        effect.comboGroup = combo.GetComponent<CanvasGroup>();
        effect.textCombo = Txt(combo.transform, "Text");
        combo.SetActive(true);
        // ComboController sits on the HUD itself and points at the effect just built.
        hud.AddComponent<ComboController>().scoreComboEffect = effect;

        InGameWeaponList weapons = Add<InGameWeaponList>(hud, "Weapons");
        weapons.weaponSlots = new InGameWeaponSlot[3];
        for (int i = 0; i < 3; i++)
        {
            // The chained assignment stores each slot in the array and in the local variable at
            // once.
            InGameWeaponSlot slot = weapons.weaponSlots[i] = Add<InGameWeaponSlot>(weapons, "Slot " + i, typeof(Button));
            slot.lightSprite = Add<Transform>(slot, "Light").gameObject;
            slot.weaponIcon = Img(slot, "Icon");
        }

        InGameItemList grenades = Add<InGameItemList>(hud, "Grenades");
        grenades.itemSlots = new InGameItemSlot[3];
        for (int i = 0; i < 3; i++)
        {
            InGameItemSlot slot = grenades.itemSlots[i] = Add<InGameItemSlot>(grenades, "Grenade " + i, typeof(Image), typeof(Button));
            // The slots are stacked at x = 1200, with y at 100, 220 and 340 for i = 0, 1, 2.
            slot.transform.position = new Vector3(1200, 100 + 120 * i);
            // Clicks are wired by code because no scene file sets up the listener.
            slot.GetComponent<Button>().onClick.AddListener(slot.OnItemSlotClick);
            slot.lightSprite = Img(slot, "Light");
            slot.itemIcon = Img(slot, "Icon");
            slot.activeIndicator = Add<Transform>(slot, "Active").gameObject;
        }
        // Without an EventSystem the UI Buttons above would receive no pointer events.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>AdsController over the three ad networks; its test network is switched off.</summary>
    public static AdsController Ads()
    {
        // The four network components share one object and are linked by GetComponent.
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
        // The box is centred on the origin and spans x from -9 to 9 and y from -5 to 5.
        new GameObject("ScreenTouch", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(18, 10);
    }

    /// <summary>The walls just outside the screen (left, top, right) where bullets that miss are recycled.</summary>
    public static void OutlineWalls()
    {
        Vector2[] centres = { new Vector2(-10, 0), new Vector2(0, 6), new Vector2(10, 0) };
        foreach (Vector2 centre in centres)
        {
            BoxCollider2D wall = new GameObject("OutlineWall", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            wall.gameObject.layer = LayerMask.NameToLayer("OutlineWall");
            wall.transform.position = centre;
            // centre.x == 0 picks out the top wall: 22 by 2 at (0, 6), spanning y 5 to 7. The side
            // walls are 2 by 14, so the left one spans x -11 to -9, just past the touch area's
            // edge at -9.
            wall.size = centre.x == 0 ? new Vector2(22, 2) : new Vector2(2, 14);
        }
    }

    /// <summary>The circle where a dragged grenade would land, one child a grenade type.</summary>
    public static GrenadeIndicator Indicator()
    {
        GameObject go = new GameObject("GrenadeIndicator");
        // The same inactive-then-activate order is used as for GameLevelController, so indicators
        // is set before GrenadeIndicator wakes.
        go.SetActive(false);
        GrenadeIndicator indicator = go.AddComponent<GrenadeIndicator>();
        indicator.indicators = new GameObject[3];
        for (int i = 0; i < 3; i++) indicator.indicators[i] = Add<SpriteRenderer>(go, "Indicator " + i).gameObject;
        go.SetActive(true);
        return indicator;
    }

    /// <summary>MissileSupportController: three rounds of missiles (50 damage, radius 1.5) from above the screen
    /// onto two targets on the zombies' lane, at (0, 3) and (0, 1).</summary>
    public static MissileSupportController MissileSupport()
    {
        MissileSupportController controller = new GameObject("MissileSupport").AddComponent<MissileSupportController>();
        controller.spawnPosition = new[] { Add<Transform>(controller, "Spawn") };
        // The spawn point (0, 8) lies above the top wall, which ends at y 7.
        controller.spawnPosition[0].position = new Vector3(0, 8);
        controller.toPositions = new List<Transform> { Add<Transform>(controller, "Target 1"), Add<Transform>(controller, "Target 2") };
        controller.toPositions[0].position = new Vector3(0, 3);
        controller.toPositions[1].position = new Vector3(0, 1);
        using (Engine.PrefabScope())
        {
            GrenadeMissileSupport missile = new GameObject("Missile", typeof(MissileSupportMover)).AddComponent<GrenadeMissileSupport>();
            // The missile prefab is a MissileSupportMover plus GrenadeMissileSupport. Its
            // explosion prefab is a bare GameObject.
            missile.speed = 1000;
            missile.damage = 50;
            missile.radius = 1.5f;
            missile.layerMaskCollider = LayerMask.GetMask("Zombie");
            missile.expPrefab = new GameObject("Explosion");
            missile.soundExplosion = Clip("missile_explosion");
            controller.missilePrefab = missile.gameObject;
        }
        return controller;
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
        // The single intro is for stage 1, level 3 and points at the static Zombie, which Level
        // has to have built already.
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
            // Each Prefab<T> object is named after its type, for example "GamePlayMenu".
            GamePlayMenu play = Prefab<GamePlayMenu>();
            play.buttonPause = Btn(play, "Pause");
            play.goldText = Txt(play, "Gold");
            play.rubyText = Txt(play, "Ruby");
            play.goldTargetPosition = Add<Image>(play, "GoldIcon", typeof(Animator));
            // The gold icon's screen position is where gold flies to, and its Animator drives the
            // gold UI.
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
            play.notificationPaymentRubyMissileSupport = Add<NotificationPaymentAutoHide>(play, "Payment");
            play.notificationPaymentRubyMissileSupport.paymentText = Txt(play.notificationPaymentRubyMissileSupport, "Text");
            // The payment notice starts hidden.
            play.notificationPaymentRubyMissileSupport.gameObject.SetActive(false);
            play.ammunitionBeltBar = Belt(play);

            ReviveMenu revive = Prefab<ReviveMenu>();
            revive.btnDiamond = Btn(revive, "Diamond");
            Txt(revive.btnDiamond, "Price");
            revive.btnFree = Btn(revive, "Free");
            revive.txtClock = Txt(revive, "Clock");

            GameOverMenu gameOver = Prefab<GameOverMenu>();
            gameOver.btnRetry = Btn(gameOver, "Retry");
            gameOver.btnMenu = Btn(gameOver, "Menu");
            gameOver.btnX2Coin = Btn(gameOver, "X2");
            // Retry and menu both lead to "MainMenu".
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
                // Every star starts with its "On" child off.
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
            // BaseWeapon hides the notice and reads NotificationMenu.Instance afterwards: it is kept when closed.
            notification.DestroyWhenClosed = false;

            WarningMenu warning = Prefab<WarningMenu>(typeof(CanvasGroup));
            warning.txtMessageNormal = Txt(warning, "Normal");
            warning.txtMessageDangerous = Txt(warning, "Dangerous");
            warning.imageLine = Img(warning, "Line");
            warning.imageArrow = new[] { Img(warning, "Arrow") };
            warning.lineGreen = new Sprite();
            warning.arrowGreen = new Sprite();
            warning.lineRed = new Sprite();
            warning.arrowRed = new Sprite();

            NotificationReadyGame ready = Prefab<NotificationReadyGame>(typeof(CanvasGroup), typeof(Animator));
            ready.imageTextNotification = Img(ready, "Number");
            // There are three number sprites and four sounds: "1", "2", "3" and "go".
            ready.imageTextNumbers = new[] { new Sprite(), new Sprite(), new Sprite() };
            ready.readySounds = new[] { Clip("1"), Clip("2"), Clip("3"), Clip("go") };

            NotificationCallBackupMenu callBackup = Prefab<NotificationCallBackupMenu>();

            NotificationVictory banner = Prefab<NotificationVictory>(typeof(CanvasGroup), typeof(Animator));
            Add<ParticleSystem>(banner, "Stars", typeof(Renderer));

            // That makes 4 menus and 7 dialogs. GamePlayMenu both opens first and appears in
            // menuPrefabs.
            menus.startMenu = play;
            menus.menuPrefabs = new Menu[] { play, revive, gameOver, victory };
            menus.dialogPrefabs = new Dialog[] { pause, dialog, notification, warning, ready, banner, callBackup };
        }
        return menus;
    }

    /// <summary>The ammo gauges, hidden until their gun is chosen: a fill with the clips left, a count for the
    /// rocket and the saw blade.</summary>
    static AmmunitionBeltBar Belt(Component parent)
    {
        AmmunitionBeltBar belt = Add<AmmunitionBeltBar>(parent, "AmmoBelt");
        belt.m4A1AmmoClipBar = Gauge(belt, "M4A1");
        belt.ak47AmmoClipBar = Gauge(belt, "AK47");
        belt.miniGunClipBar = Gauge(belt, "Minigun");
        belt.shotgunClipBar = Gauge(belt, "Shotgun");
        belt.chainSawClipBar = Gauge(belt, "ChainSaw");
        belt.flameGunClipBar = Gauge(belt, "Flame");
        AmmoTextProgress rocket = Add<AmmoTextProgress>(belt, "Rocket");
        rocket.ammoText = Txt(rocket, "Count");
        belt.rocketClipBar = rocket;
        AmmoTextProgress saw = Add<AmmoTextProgress>(belt, "SawBlade");
        saw.ammoText = Txt(saw, "Count");
        belt.bladeGunClipBar = saw;
        // The true argument includes inactive children. Every child AmmoUIProgress is hidden here,
        // after all eight gauges are created.
        foreach (AmmoUIProgress gauge in belt.GetComponentsInChildren<AmmoUIProgress>(true)) gauge.gameObject.SetActive(false);
        return belt;
    }

    static AmmoPercentProgress Gauge(Component belt, string name)
    {
        AmmoPercentProgress gauge = Add<AmmoPercentProgress>(belt, name);
        gauge.ammoClipImage = Img(gauge, "Fill");
        // Each percent gauge has a "Fill" image and a "Clips" text.
        gauge.txtAmmo = Txt(gauge, "Clips");
        return gauge;
    }

    static T Prefab<T>(params Type[] components) where T : Component
    {
        return new GameObject(typeof(T).Name, components).AddComponent<T>();
    }

    static TextMeshProUGUI Counter(Component parent, string name)
    {
        TextMeshProUGUI text = Txt(parent, name);
        // The counter animates the same text it is attached to, along a linear curve from 0 to 1.
        NumberCounterEffect counter = text.gameObject.AddComponent<NumberCounterEffect>();
        counter.textCounter = text;
        counter.counterCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return text;
    }

    static Button Btn(Component parent, string name) { return Add<Button>(parent, name); }

    static TextMeshProUGUI Txt(Component parent, string name) { return Add<TextMeshProUGUI>(parent, name); }

    static Image Img(Component parent, string name) { return Add<Image>(parent, name); }

    internal static T Add<T>(GameObject parent, string name, params Type[] components) where T : Component
    {
        // Forwards to the Component overload through the parent's transform.
        return Add<T>(parent.transform, name, components);
    }

    /// <summary>A child object holding T and the other components given.</summary>
    internal static T Add<T>(Component parent, string name, params Type[] components) where T : Component
    {
        GameObject go = new GameObject(name, components);
        // Passing false to SetParent keeps the child's local position, so positions set later stay
        // relative to the parent.
        go.transform.SetParent(parent.transform, false);
        // Every GameObject already has a Transform and a second one cannot be added, so that case
        // returns go.transform. Otherwise a T already among the listed components is reused, and
        // only then is a new one added.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static AudioClipExtend Clip(string name)
    {
        // Every clip is 0.5 long and is wrapped in an AudioClipExtend. Callers that need the raw
        // AudioClip read .clip.
        return new AudioClipExtend { clip = new AudioClip { name = name, length = 0.5f } };
    }
}
