// Issue 7, zombies, waves and the boss: waves, walking and attacking, damage and death, the special zombies, the
// boss level, the enemy intro and the story dialogue, each through the GamePlay scene built by GamePlayScene (with
// its own wave root where a job needs one) and driven by frames, hits as the weapons deal them, taps and clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Tests zombie, wave and boss behaviour in level play. Most tests open the GamePlay scene through
/// GamePlayScene.Open, sometimes with a wave root built by the builders here, then step or advance
/// the engine until a condition holds and assert on positions, health, events, menus and animator
/// triggers. Hits come from a small circle cast on the Zombie layer and go to CommonHelper, which
/// is how weapons deal them, and event lists are filled by EventManager listeners registered before
/// the scene opens. The builders run inside Open's waves or setUp callbacks, under
/// Engine.PrefabScope, so the level finds its prefabs when it builds.
/// </summary>
public class ZombieTests : GameTest
{
    static GamePlayManager Manager { get { return Finder.Instance.gamePlayerManager; } }
    static PlayerController Player { get { return Finder.Instance.playerController; } }
    /// <summary>
    /// This is the wave root the level controller is running, so it is only valid after Open has
    /// built the level.
    /// </summary>
    static WaveRoot Root { get { return GameLevelController.Instance.ActiveEnemyWave; } }

    /// <summary>Opens level 1 on the wave root that waves builds (the default one if null) and runs until it plays.</summary>
    static void Play(Func<GameObject> waves, Action setUp = null)
    {
        GamePlayScene.Open(1, 1, setUp: setUp, waves: waves);
        // Waiting for the manager to report playing means the later steps start with spawning
        // already under way.
        StepUntil(() => Manager.IsPlaying());
    }

    /// <summary>Runs until a zombie of that type is in play (spawned and started).</summary>
    static T Spawned<T>(Func<T, bool> where = null) where T : BaseEnemy
    {
        T zombie = null;
        // The assignment inside the predicate keeps the first match. A null filter accepts any
        // zombie of that type.
        StepUntil(() => (zombie = Object.FindObjectsOfType<T>().FirstOrDefault(z => where == null || where(z))) != null);
        // One more step lets the zombie that was found run its start, so it is in play when
        // returned.
        Engine.Step();
        return zombie;
    }

    /// <summary>Runs until that many zombies were spawned and are in play.</summary>
    static void Spawned(List<EnemySpawn> spawns, int count)
    {
        // This waits for the listener list to reach exactly that count, then steps once so those
        // zombies start.
        StepUntil(() => spawns.Count == count);
        Engine.Step();
    }

    /// <summary>The hits a weapon's ray or blast gets on this zombie (CommonHelper takes them as weapons pass them).</summary>
    static RaycastHit2D[] Hits(Component zombie)
    {
        // A radius of 0.1 with a zero direction and zero distance returns the Zombie-layer
        // colliders overlapping the zombie's position. Keeping only hits on the zombie itself or
        // its children drops any other zombie standing on the same spot, while child colliders
        // such as Dracula's still count.
        return Physics2D.CircleCastAll(zombie.transform.position, 0.1f, Vector2.zero, 0, LayerMask.GetMask("Zombie"))
            .Where(h => h.transform.IsChildOf(zombie.transform)).ToArray();
    }

    static void Kill(BaseEnemy zombie)
    {
        // Damage equal to the current health brings the zombie to exactly zero.
        CommonHelper.Instance.DoDamageRaycastHits(Hits(zombie), zombie.health);
    }

    /// <summary>How far down the zombie walks in the seconds after the action.</summary>
    static float Walked(Component zombie, Action action, float seconds)
    {
        float y = zombie.transform.position.y;
        if (action != null) action();
        Engine.Advance(seconds);
        // The result is positive for downward walking and negative when the zombie is pushed up,
        // for example -0.8 after the knock-back in the damage test.
        return y - zombie.transform.position.y;
    }

    /// <summary>The active clone of the effect prefab of that name, else null.</summary>
    static GameObject Active(string name)
    {
        // Instantiated prefabs carry Unity's "(Clone)" suffix. FindObjectsOfType returns only
        // active objects, so an effect that has been hidden is not found.
        Transform effect = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name + "(Clone)");
        return effect == null ? null : effect.gameObject;
    }

    /// <summary>A tap on the screen (the mouse button down for one frame).</summary>
    static void Tap()
    {
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        // The button is held for one frame, and the step after the release lets that release be
        // seen.
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
    }

    /// <summary>Every event of that type from now on.</summary>
    static List<T> Events<T>() where T : IEventParameterBase
    {
        List<T> events = new List<T>();
        // The listener stays registered for the rest of the test, and the list keeps the events in
        // the order they were raised.
        EventManager.Instance.AddListener<T>(events.Add);
        return events;
    }

    // ---- builder: wave roots and zombie prefabs (built while the level builds, i.e. inside Open's waves) ----

    /// <summary>One wave on the path x = 0, a sub-wave of one zombie for each prefab.</summary>
    static GameObject Waves(params GameObject[] zombies)
    {
        // Each prefab becomes its own sub-wave of one zombie, in a single wave with a health
        // multiplier of 1.
        return Waves(1, new[] { 0f }, zombies.Select(z => (z, 1)).ToArray());
    }

    /// <summary>A wave root prefab whose zombies share 65 gold and have health times health: paths from (x, 4) down to
    /// (x, -2), one for each x; a wave for each array of sub-waves (prefab, count). Later waves warn for 1 s with
    /// "Wave N", the last with "Final Wave".</summary>
    static GameObject Waves(float health, float[] paths, params (GameObject zombie, int count)[][] waves)
    {
        using (Engine.PrefabScope())
        {
            WaveRoot root = new GameObject("Waves").AddComponent<WaveRoot>();
            // A range of 65 to 65 fixes the total gold. With six zombies the first test expects 11
            // gold on each.
            root.totalGoldRange = new Vector2(65, 65);
            // The multiplier scales each zombie's health, so at 2 a 100-health zombie spawns with
            // 200.
            root.zombieMultiHealth = health;
            // Each path starts at (x, 4) and has the single waypoint (x, -2), so zombies walk six
            // units straight down.
            DOTweenPath[] defaultPaths = paths.Select(x =>
            {
                DOTweenPath path = GamePlayScene.Add<DOTweenPath>(root, "Path " + x);
                path.transform.position = new Vector3(x, 4);
                path.wps = new List<Vector3> { new Vector3(x, -2) };
                return path;
            }).ToArray();
            // Waves keep the order of the arrays. The last wave warns with "Final Wave" and every
            // other wave with its own number.
            root.waves = waves.Select((subWaves, i) =>
            {
                ZombieWave wave = GamePlayScene.Add<ZombieWave>(root, "Wave " + (i + 1));
                wave.defaultPaths = defaultPaths;
                wave.warningMessage = i == waves.Length - 1 ? "Final Wave" : "Wave " + (i + 1);
                wave.intervalWarning = 1;
                wave.intervalDelayNextWave = 0.5f;
                // Zombies on the same path within a sub-wave are spawned 0.5 s apart.
                wave.subWaves = subWaves.Select(s => new SubWave { intervalDelayZombieEveryPath = 0.5f,
                    zombieNumber = new ZombieCreatingNumber { zombiePrefab = s.zombie, zombieNumber = s.count } }).ToArray();
                return wave.gameObject;
            }).ToArray();
            return root.gameObject;
        }
    }

    /// <summary>Waves on the path x = 0 (a sub-wave of each prefab and count per wave) with the boss spawner of the
    /// GamePlay builder's boss level (the last wave is the boss wave); opened with boss set.</summary>
    static GameObject BossWaves(params (GameObject zombie, int count)[][] waves)
    {
        // The zombie waves come from this builder, and the boss spawner is taken from the GamePlay
        // builder's "Boss" root and reparented under them.
        GameObject root = Waves(1, new[] { 0f }, waves);
        using (Engine.PrefabScope())
            GamePlayScene.Waves("Boss", 0, true).GetComponentInChildren<AbstractBossSpawner>().transform.SetParent(root.transform);
        return root;
    }

    /// <summary>A zombie prefab: 100 health, walks 1 unit a second, hits for 10 every second.</summary>
    static T Zombie<T>(string name) where T : BaseEnemy
    {
        // Only damage and speed are set here; the 100 health comes from the prefab that
        // ZombiePrefab builds.
        T zombie = GamePlayScene.ZombiePrefab<T>(name);
        zombie.damage = 10;
        zombie.speed = 1;
        using (Engine.PrefabScope())
        {
            // The health bar starts hidden, and the damage test checks that it stays hidden after
            // a hit.
            zombie.spriteHealthBar.gameObject.SetActive(false);
            // The effect names are what Active looks up, as "Ice(Clone)" and so on.
            zombie.freezeIcePrefabs = new[] { Effect("Ice", typeof(FreezeIce)) };
            zombie.zombieExpPrefabs = new[] { Effect("Explosion") };
            zombie.zombieExpByFlamePrefabs = new[] { Effect("Burnt") };
            zombie.bloodExpPrefabs = new[] { Effect("Blood") };
        }
        return zombie;
    }

    /// <summary>Heals the zombies within 3 units by 50 over about a second, every second.</summary>
    static ZombieHealer Healer()
    {
        ZombieHealer healer = Zombie<ZombieHealer>("Healer");
        using (Engine.PrefabScope())
        {
            // The heal area carries EffectHealArea, and its radius of 3 sets how far the heal
            // reaches. The "Circle" sprite under it is the renderer the healer test expects to be
            // enabled only while IsHealing is set.
            healer.healCollider = GamePlayScene.Add<CircleCollider2D>(healer, "HealArea", typeof(EffectHealArea));
            healer.healCollider.radius = 3;
            GamePlayScene.Add<SpriteRenderer>(healer.healCollider, "Circle");
            healer.layerHeal = LayerMask.GetMask("Zombie");
            healer.effectHeal = Effect("Heal", typeof(ParticleSystem));
            // The chained assignment sets both the rate and the duration to 1 s.
            healer.healRate = healer.healDuration = 1;
        }
        return healer;
    }

    /// <summary>A shield of 100; stunned for 1 s when it breaks, then twice as fast.</summary>
    static ZombieGuard Guard()
    {
        ZombieGuard guard = Zombie<ZombieGuard>("Guard");
        using (Engine.PrefabScope())
        {
            // With a shield of 100, the guard test breaks it with two hits of 60 while the guard's
            // health stays at 100.
            guard.shieldHeath = 100;
            guard.fastMovingRate = 2;
            guard.sheildTouchEffect = Effect("ShieldTouch");
            guard.effectBrokenShieldPrefab = Effect("ShieldBroken");
            guard.sheildTouchEffectPosition = GamePlayScene.Add<Transform>(guard, "Shield");
        }
        return guard;
    }

    /// <summary>Summons two minions (three times as fast) half a second apart, every 2 s.</summary>
    static ZombieTank Tank()
    {
        ZombieTank tank = Zombie<ZombieTank>("Tank");
        // The minion prefab is a normal zombie from the same builder. Its speed is raised to 3
        // after it is built.
        tank.summonZombiePrefab = Zombie<ZombieNormal>("Minion").gameObject;
        tank.summonZombiePrefab.GetComponent<ZombieNormal>().speed = 3;
        tank.summonRate = 2;
        tank.summonCountsPerRate = 2;
        return tank;
    }

    /// <summary>Awakens with 500 health and a bigger collider (its body's colliders are the two children).</summary>
    static ZombieDracula Dracula()
    {
        ZombieDracula dracula = Zombie<ZombieDracula>("Dracula");
        using (Engine.PrefabScope())
        {
            // Removing the root BoxCollider2D leaves the two child colliders as the body. Both are
            // on the Zombie layer, so Hits finds whichever one is active.
            Object.DestroyImmediate(dracula.GetComponent<BoxCollider2D>());
            dracula.healthAwake = 500;
            dracula.effectExplosionAwake = Effect("Awakening");
            dracula.deathExpAwake = Effect("AwakenExplosion");
            dracula.freezeIceAwake = Effect("BigIce", typeof(FreezeIce));
            dracula.colliderNormal = GamePlayScene.Add<BoxCollider2D>(dracula, "Normal");
            dracula.colliderAwaken = GamePlayScene.Add<BoxCollider2D>(dracula, "Awaken");
            dracula.colliderAwaken.size = new Vector2(2, 2);
            dracula.colliderNormal.gameObject.layer = dracula.colliderAwaken.gameObject.layer = LayerMask.NameToLayer("Zombie");
        }
        return dracula;
    }

    /// <summary>The story dialogue: DialogueSystem with its left and right panels (hidden), and DialogueManager
    /// with one dialogue of the JSON lines, two speakers' icons, a letter every 0.05 s.</summary>
    static DialogueSystem Dialogue(string json)
    {
        // The Canvas on the root holds the UI. The text named right is placed under the left panel
        // and the text named left under the right panel, and the dialogue test reads them that
        // way.
        DialogueSystem system = new GameObject("Dialogue", typeof(Canvas)).AddComponent<DialogueSystem>();
        GameObject panel = system.dialoguePanelParent = GamePlayScene.Add<Transform>(system, "Panel").gameObject;
        system.panelLeft = GamePlayScene.Add<Transform>(panel, "Left").gameObject;
        system.iconCharacterLeft = GamePlayScene.Add<Image>(system.panelLeft, "Icon");
        system.textNameLeft = GamePlayScene.Add<TextMeshProUGUI>(system.panelLeft, "Name");
        system.textMessageRight = GamePlayScene.Add<TextMeshProUGUI>(system.panelLeft, "Message");
        system.panelRight = GamePlayScene.Add<Transform>(panel, "Right").gameObject;
        system.iconCharacterRight = GamePlayScene.Add<Image>(system.panelRight, "Icon");
        system.textNameRight = GamePlayScene.Add<TextMeshProUGUI>(system.panelRight, "Name");
        system.textMessageLeft = GamePlayScene.Add<TextMeshProUGUI>(system.panelRight, "Message");
        // The panel starts hidden so the test can wait for the dialogue to show it.
        panel.SetActive(false);
        // There are two plain sprites because each line's avatarId selects one of them: the
        // Sergeant's avatarId of 1 shows icons[1]. At 0.05 s a letter, 0.1 s types about two
        // letters.
        system.gameObject.AddComponent<DialogueManager>().dialogueComponents = new[] { new DialogueComponent {
            icons = new[] { new Sprite(), new Sprite() }, textFile = new TextAsset(json), delayShowMessage = 0.05f } };
        return system;
    }

    static GameObject Effect(string name, params Type[] components)
    {
        // Each effect is a prefab with the given components and a "Sprite" child, so it has
        // something to render once spawned.
        GameObject effect = Engine.Prefab(name, components);
        using (Engine.PrefabScope()) GamePlayScene.Add<SpriteRenderer>(effect, "Sprite");
        return effect;
    }

    // ---- waves, walking, damage and death ----

    [Fact]
    public void AWaveWarnsThenItsSubWavesSpawnAlongTheShuffledPathsTheNextStartsWhenAllAreDeadAndTheLastCompletesTheLevel()
    {
        // The listener is added before the scene opens so that no spawn is missed.
        List<EnemySpawn> spawns = Events<EnemySpawn>();
        Play(() =>
        {
            GameObject walker = Zombie<ZombieNormal>("Walker").gameObject;
            // The first wave's two sub-waves of two give four walkers, two on each of the paths at
            // -2 and 2, each with 200 health. Two single-zombie waves follow.
            return Waves(2, new[] { -2f, 2f }, new[] { (walker, 2), (walker, 2) }, new[] { (walker, 1) }, new[] { (walker, 1) });
        });
        Spawned(spawns, 4);
        // No warning is shown before the first wave.
        Assert.Null(Dialog<WarningMenu>.Instance);
        Assert.All(spawns, s => Assert.Equal(11, s.enemy.gold));
        Assert.All(spawns, s => Assert.Equal(200, s.enemy.health));
        Assert.Equal(new[] { -2f, -2f, 2f, 2f }, spawns.Select(s => s.enemy.transform.position.x).OrderBy(x => x));

        foreach (EnemySpawn spawn in spawns.Take(3)) Kill(spawn.enemy);
        // Three seconds after three of the four deaths, nothing new has spawned: the next wave
        // waits until the whole wave is dead.
        Engine.Advance(3);
        Assert.Equal(4, spawns.Count);
        Kill(spawns[3].enemy);
        StepUntil(() => Dialog<WarningMenu>.Instance != null);
        WarningMenu warning = Dialog<WarningMenu>.Instance;
        // A normal wave uses the normal text and the green line.
        Assert.Equal("Wave 2", warning.txtMessageNormal.text);
        Assert.False(warning.txtMessageDangerous.gameObject.activeSelf);
        Assert.Same(warning.lineGreen, warning.imageLine.sprite);
        Spawned(spawns, 5);
        Kill(spawns[4].enemy);
        // The final wave switches to the dangerous text, the red line and the red arrow.
        StepUntil(() => Dialog<WarningMenu>.Instance != null && Dialog<WarningMenu>.Instance.txtMessageDangerous.gameObject.activeSelf);
        warning = Dialog<WarningMenu>.Instance;
        Assert.Equal("Final Wave", warning.txtMessageDangerous.text);
        Assert.False(warning.txtMessageNormal.gameObject.activeSelf);
        Assert.Same(warning.lineRed, warning.imageLine.sprite);
        Assert.Same(warning.arrowRed, warning.imageArrow[0].sprite);
        Spawned(spawns, 6);
        // Victory appears only once the last zombie of the last wave has died.
        Assert.Null(Menu<VictoryMenu>.Instance);
        Kill(spawns[5].enemy);
        StepUntil(() => Menu<VictoryMenu>.Instance != null);
        AssertNoExceptions();
    }

    /// <summary>
    /// With three paths and 2 s per zombie on a path, seven zombies (three rounds) give 9.5 s, or 9
    /// s when the delay is ignored. Six zombies give 6 s and none give 0.
    /// </summary>
    [Theory]
    [InlineData(7, false, 9.5f)]
    [InlineData(7, true, 9f)]
    [InlineData(6, false, 6f)]
    [InlineData(0, false, 0f)]
    public void TheNextSubWaveWaitsForEveryRoundOfTheLastOnItsPathsWithTheGapsBetweenAndThenItsDelay(int zombies, bool ignoreDelay, float seconds)
    {
        // The array of three empty entries stands for the sub-wave's three paths.
        SubWave subWave = new SubWave { durationAZombieEveryPath = 2, IsIgnoreDelayToNextSubWave = ignoreDelay,
            zombieNumber = new ZombieCreatingNumber { zombieNumber = zombies }, InitPaths = new DOTweenPath[3] };
        Assert.Equal(seconds, subWave.intervalSubWave);
    }

    [Fact]
    public void ZombiesWalkTheirPathAtTheirSpeedQueueBehindOneThatStoppedAndHurtThePlayerEveryAttackRate()
    {
        Play(null, () =>
        {
            // The setUp edits the default zombie prefab before the level instantiates it.
            GamePlayScene.Zombie.damage = 10;
            using (Engine.PrefabScope())
            {
                AlignZombies align = GamePlayScene.Zombie.gameObject.AddComponent<AlignZombies>();
                align.distanceLineCast = align.distanceToAlignOthers = 1.5f;
            }
            // A 4 s gap between zombies on the path lets the first one reach the end before the
            // second one arrives.
            Root.waves[0].GetComponent<ZombieWave>().subWaves[0].intervalDelayZombieEveryPath = 4;
        });
        ZombieNormal first = Spawned<ZombieNormal>();
        Vector3 from = first.transform.position;
        Engine.Advance(0.5f);
        // In 0.5 s the default zombie moves 1.5 units down, which is 3 units a second.
        Assert.Equal(from.y - 1.5f, first.transform.position.y, 2);

        StepUntil(() => Player.Health < 100);
        // The first zombie bites only at its last waypoint, (0, -2).
        Assert.Equal(new Vector3(0, -2), first.transform.position);
        Assert.Equal(90, Player.Health);
        Engine.Advance(2.5f);
        // It hits for 10 each time: one hit at the end leaves 90, and the next 2.5 s bring the
        // health to 70.
        Assert.Equal(70, Player.Health);

        ZombieNormal second = Spawned<ZombieNormal>(z => z != first);
        StepUntil(() => second.GetComponent<WaypointsEnemyMover>().isMovingCompleted);
        // The second zombie stops within AlignZombies' 1.5 units behind the first, between -1 and
        // -0.5, and attacks from there.
        Assert.InRange(second.transform.position.y, -1f, -0.5f);
        Assert.Contains("Attack", second.GetComponent<Animator>().TriggerHistory);
        AssertNoExceptions();
    }

    [Fact]
    public void HitsDamageSlowKnockBackFreezeAndHealAZombieAndAtNoHealthItDiesOnceAndLeavesThePlay()
    {
        Play(() => Waves(Zombie<ZombieNormal>("Walker").gameObject));
        ZombieNormal zombie = Spawned<ZombieNormal>();
        RaycastHit2D[] hits = Hits(zombie);
        CommonHelper helper = CommonHelper.Instance;

        // A hit of 30 takes 100 down to 70, tints the sprite red and puts a blood effect at the
        // zombie. The tint is gone 0.5 s later.
        helper.DoDamageRaycastHits(hits, 30);
        Assert.Equal(70, zombie.health);
        Assert.False(zombie.spriteHealthBar.gameObject.activeSelf);
        Assert.Equal(Color.red, zombie.GetComponent<SpriteRenderer>().color);
        Assert.Equal(zombie.transform.position, Active("Blood").transform.position);
        Engine.Advance(0.5f);
        Assert.Equal(Color.white, zombie.GetComponent<SpriteRenderer>().color);

        // At speed 1, a slow to 0.2 gives 0.05 units in 0.25 s. Once the slow has passed, the
        // zombie is back to 0.25 units in 0.25 s.
        Assert.Equal(0.05f, Walked(zombie, () => helper.SlowDownEnemys(hits, 0.2f), 0.25f), 2);
        Engine.Advance(0.5f);
        Assert.Equal(0.25f, Walked(zombie, null, 0.25f), 2);
        // A knock-back of 1 pushes the zombie up, so Walked comes out negative, about -0.8 over
        // 0.2 s.
        Assert.Equal(-0.8f, Walked(zombie, () => helper.DoKnockBackRaycastHits(hits, 1), 0.2f), 1);

        helper.FreezeEnemys(hits, 2);
        GameObject ice = Active("Ice");
        Assert.Equal(zombie.transform.position, ice.transform.position);
        Assert.False(zombie.GetComponent<Animator>().enabled);
        // A frozen zombie ignores knock-back, and its animator stays off until it thaws.
        Assert.Equal(0, Walked(zombie, () => helper.DoKnockBackRaycastHits(hits, 1), 1));
        // Freezing it again for 5 s while it is frozen does not extend the freeze: the zombie
        // thaws about 1 s later and has walked 0.1 units by 1.1 s.
        Assert.Equal(0.1f, Walked(zombie, () => helper.FreezeEnemys(hits, 5), 1.1f), 1);
        Assert.False(ice.activeSelf);
        Assert.True(zombie.GetComponent<Animator>().enabled);
        Assert.Equal(0.25f, Walked(zombie, null, 0.25f), 2);

        helper.HealEnemys(hits, 50);
        // Healing 50 from 70 stops at the full 100.
        Assert.Equal(100, zombie.health);
        List<Event_EnemyDead> deaths = Events<Event_EnemyDead>();
        // Flame damage makes the death leave a burnt effect instead of the usual one. There is
        // exactly one death event, and the kill brings the score to 100.
        helper.DoDamageRaycastHits(hits, 100, DamagedByType.Flame);
        Assert.Same(zombie, deaths.Single().deadEnemy);
        Assert.False(zombie.gameObject.activeSelf);
        Assert.Equal(zombie.transform.position, Active("Burnt").transform.position);
        StepUntil(() => Finder.Instance.scoreController.CurrentScore == 100);
        AssertNoExceptions();
    }

    [Fact]
    public void AZombieFrozenWhileBitingWhenThePlayerFallsStaysStoppedThroughTheReviveRewind()
    {
        // The rubies let the test pay for the revive with the diamond button.
        PlayerPrefsManager.AddRubys(10);
        List<EnemySpawn> spawns = Events<EnemySpawn>();
        Play(() =>
        {
            ZombieNormal killer = Zombie<ZombieNormal>("Killer");
            killer.damage = 100;
            return Waves(1, new[] { 0f }, new[] { (Zombie<ZombieNormal>("Biter").gameObject, 1), (killer.gameObject, 1) });
        });
        Spawned(spawns, 2);
        BaseEnemy biter = spawns[0].enemy, killer = spawns[1].enemy;
        StepUntil(() => Player.Health < 100);
        StepUntil(() => killer.transform.position.y < -1.9f);
        // The biter is frozen for 0.5 s just before the killer's 100-damage hit brings up the
        // revive menu.
        CommonHelper.Instance.FreezeEnemys(Hits(biter), 0.5f);
        StepUntil(() => Menu<ReviveMenu>.Instance != null);
        List<string> triggers = biter.GetComponent<Animator>().TriggerHistory;
        int triggered = triggers.Count;

        Menu<ReviveMenu>.Instance.btnDiamond.onClick.Invoke();
        StepUntil(() => Manager.IsPlaying());
        // No animator triggers fire on the biter through the revive, so it stays stopped.
        Assert.Equal(triggered, triggers.Count);
        AssertNoExceptions();
    }

    // ---- special zombies ----

    [Fact]
    public void TheHealerHealsTheZombiesAroundItInPulsesUpToTheirHealth()
    {
        Play(() => Waves(Zombie<ZombieNormal>("Walker").gameObject, Healer().gameObject));
        ZombieNormal walker = Spawned<ZombieNormal>();
        ZombieHealer healer = Spawned<ZombieHealer>();
        // A hit of 60 leaves the walker at 40, in range of the healer behind it.
        CommonHelper.Instance.DoDamageRaycastHits(Hits(walker), 60);
        Animator animator = healer.GetComponent<Animator>();
        SpriteRenderer circle = healer.healCollider.GetComponentInChildren<SpriteRenderer>();

        StepUntil(() => animator.GetBool("IsHealing"));
        Assert.True(circle.enabled);
        StepUntil(() => !animator.GetBool("IsHealing"));
        Assert.False(circle.enabled);
        // One pulse adds about 50, bringing 40 up to 90 or 91. The circle shows only while
        // IsHealing is set.
        Assert.InRange(walker.health, 90, 91);
        Assert.NotNull(Active("Heal"));
        StepUntil(() => animator.GetBool("IsHealing"));
        StepUntil(() => !animator.GetBool("IsHealing"));
        // The second pulse stops at the walker's 100 health.
        Assert.Equal(100, walker.health);
        AssertNoExceptions();
    }

    [Fact]
    public void TheGuardsShieldTakesTheDamageFirstAndWhenItBreaksTheGuardIsStunnedThenMovesFaster()
    {
        Play(() => Waves(Guard().gameObject));
        ZombieGuard guard = Spawned<ZombieGuard>();
        RaycastHit2D hit = Hits(guard)[0];

        // The first 60 goes to the shield and shows the touch effect. The second breaks the
        // shield, and the guard's health stays at 100.
        CommonHelper.Instance.DoDamageRaycastHit(hit, 60);
        Assert.Equal(100, guard.health);
        Assert.NotNull(Active("ShieldTouch"));
        CommonHelper.Instance.DoDamageRaycastHit(hit, 60);
        Assert.Equal(100, guard.health);
        Assert.Contains("IsLostShield", guard.GetComponent<Animator>().TriggerHistory);
        Assert.NotNull(Active("ShieldBroken"));
        // The stun holds the guard for 0.9 s. After it, the guard walks 1 unit in 0.5 s, twice its
        // speed of 1.
        Assert.Equal(0, Walked(guard, null, 0.9f));
        Engine.Advance(0.2f);
        Assert.Equal(1, Walked(guard, null, 0.5f), 2);
        // Without the shield, damage goes straight to health.
        CommonHelper.Instance.DoDamageRaycastHit(hit, 30);
        Assert.Equal(70, guard.health);
        AssertNoExceptions();
    }

    [Fact]
    public void TheTankSummonsPooledMinionsThatWalkOnFromItsPlace()
    {
        Play(() => Waves(Tank().gameObject));
        ZombieTank tank = Spawned<ZombieTank>();
        ZombieNormal minion = null;
        StepUntil(() => (minion = Object.FindObjectOfType<ZombieNormal>()) != null);
        // A minion starts at the tank's position and follows a path that ends at (0, -2), walking
        // ahead at its speed of 3.
        Assert.Equal(tank.transform.position, minion.transform.position);
        Assert.Equal(new Vector3(0, -2), minion.GetComponent<WaypointsEnemyMover>().waypoints.Last());
        StepUntil(() => minion.transform.position.y < tank.transform.position.y - 1);
        // Each summon brings two minions.
        Assert.Equal(2, Object.FindObjectsOfType<ZombieNormal>().Length);

        // The minion is frozen before it is killed, so the checks below can see the freeze cleared
        // when it comes back.
        CommonHelper.Instance.FreezeEnemys(Hits(minion), 5);
        Kill(minion);
        Assert.False(minion.gameObject.activeSelf);
        // The same object comes back as a pooled minion with full health, its animator on, and the
        // tank's position.
        StepUntil(() => minion.gameObject.activeSelf);
        Assert.Equal(100, minion.health);
        Assert.True(minion.GetComponent<Animator>().enabled);
        Assert.Equal(tank.transform.position, minion.transform.position);
        AssertNoExceptions();
    }

    [Fact]
    public void DraculaAwakensWithNewHealthAndItsOtherColliderOnItsFirstAttack()
    {
        Play(() => Waves(Dracula().gameObject));
        ZombieDracula dracula = Spawned<ZombieDracula>();
        CommonHelper.Instance.DoDamageRaycastHits(Hits(dracula), 60);
        // Before awakening, Dracula takes normal damage, and only its normal collider is on.
        Assert.Equal(40, dracula.health);
        Assert.True(dracula.colliderNormal.gameObject.activeSelf);
        Assert.False(dracula.colliderAwaken.gameObject.activeSelf);

        StepUntil(() => Player.Health < 100);
        // Its first bite sets its health to 500, swaps to the larger collider and plays the
        // awakening effect.
        Assert.Equal(500, dracula.health);
        Assert.False(dracula.colliderNormal.gameObject.activeSelf);
        Assert.True(dracula.colliderAwaken.gameObject.activeSelf);
        Assert.NotNull(Active("Awakening"));
        // 500 damage on the awakened collider kills Dracula with the awakened explosion.
        CommonHelper.Instance.DoDamageRaycastHit(Hits(dracula)[0], 500);
        Assert.False(dracula.gameObject.activeSelf);
        Assert.NotNull(Active("AwakenExplosion"));
        AssertNoExceptions();
    }

    [Fact]
    public void IronManTakesHalfDamageFromBulletsAndMoreFromFlamesAndHitsAfterItsWindUp()
    {
        Play(() => Waves(Zombie<ZombieIronMan>("IronMan").gameObject));
        ZombieIronMan ironMan = Spawned<ZombieIronMan>();
        // A single hit of 40 takes 20, as does 40 passed as a hit list. Flame damage of 20 takes
        // 30.
        CommonHelper.Instance.DoDamageRaycastHit(Hits(ironMan)[0], 40);
        Assert.Equal(80, ironMan.health);
        CommonHelper.Instance.DoDamageRaycastHits(Hits(ironMan), 40);
        Assert.Equal(60, ironMan.health);
        CommonHelper.Instance.DoDamageRaycastHits(Hits(ironMan), 20, DamagedByType.Flame);
        Assert.Equal(30, ironMan.health);

        StepUntil(() => ironMan.GetComponent<WaypointsEnemyMover>().isMovingCompleted);
        // After reaching its last waypoint, IronMan has not hit within 0.9 s. The hit of 10 comes
        // shortly after.
        Engine.Advance(0.9f);
        Assert.Equal(100, Player.Health);
        StepUntil(() => Player.Health == 90, 0.2f);
        AssertNoExceptions();
    }

    [Fact]
    public void AMultiSkinZombieSpawnsOneOfItsSkinsAndTheFlyingSkinAttacks()
    {
        Play(() =>
        {
            GameObject skins = Engine.Prefab("MultiSkins", typeof(ZombieMultiSkins));
            // The multi-skin prefab holds two flying skins, and the spawned zombie is a clone of
            // one of them.
            skins.GetComponent<ZombieMultiSkins>().zombiePrefabs = new[] { Zombie<ZombieFly>("Bat").gameObject, Zombie<ZombieFly>("Crow").gameObject };
            return Waves(skins);
        });
        ZombieFly fly = Spawned<ZombieFly>();
        Assert.Contains(fly.name, new[] { "Bat(Clone)", "Crow(Clone)" });
        StepUntil(() => Player.Health < 100);
        // Only one flying zombie exists, so the multi-skin spawns its chosen skin and nothing
        // else.
        Assert.Single(Object.FindObjectsOfType<ZombieFly>());
        Assert.Contains("IsAttacking", fly.GetComponent<Animator>().TriggerHistory);
        AssertNoExceptions();
    }

    // ---- the boss level ----

    [Fact]
    public void TheBossComesAfterItsDelayWandersAndAttacksWhileTheWavesLoopAndItsDeathCompletesTheLevelOnce()
    {
        List<EnemySpawn> spawns = Events<EnemySpawn>();
        List<Event_EnemyDead> deaths = Events<Event_EnemyDead>();
        // The setUp delays the boss spawner by 10 s, and the test times the boss from the opening.
        GamePlayScene.Open(1, 1, 2, true, () => Object.FindObjectOfType<Boss01BloodDevilSpawner>().delaySpawning = 10);
        float opened = Time.time;
        StepUntil(() => Manager.IsPlaying());
        // The touch is held down until it is released after the boss's attacks.
        EasyTouch.TouchDown(new Vector2(640, 144));
        Boss01BloodDevil boss = Spawned<Boss01BloodDevil>();
        Assert.InRange(Time.time - opened, 9.9f, 10.1f);
        GamePlayMenu hud = Menu<GamePlayMenu>.Instance;
        Assert.True(hud.uiBossHealthbar.gameObject.activeSelf);

        // The boss first arrives at (3, 3), then wanders right past x 3.9 and back left below 2.1.
        StepUntil(() => boss.transform.position == new Vector3(3, 3));
        StepUntil(() => boss.transform.position.x > 3.9f);
        StepUntil(() => boss.transform.position.x < 2.1f);
        List<string> attacks = boss.GetComponent<Animator>().TriggerHistory;
        StepUntil(() => attacks.Contains("AttackNormal") && attacks.Contains("AttackLaser"), 60);
        // The player's health must fall to 75 or less, and more than two spawns by then show the
        // waves carrying on alongside the boss.
        StepUntil(() => Player.Health <= 100 - 10 - 3 * 5, 3);
        Assert.True(spawns.Count > 2);

        EasyTouch.TouchUp();
        Engine.Step();
        float health = boss.health;
        CommonHelper.Instance.DoDamageRaycastHit(Hits(boss)[0], 250);
        // The bar's fill is the boss's health over 1000, so 250 damage lowers it by 0.25.
        Assert.Equal((health - 250) / 1000, hud.uiBossHealthbar.healthBarImage.fillAmount);
        int completions = 0;
        Action completed = Root.OnCompleted;
        // OnCompleted is wrapped to count the completions while keeping the original handler.
        Root.OnCompleted = () => { completions++; completed(); };
        CommonHelper.Instance.DoDamageRaycastHit(Hits(boss)[0], boss.health);
        // The boss's death hides its health bar and clears the normal zombies, and the level
        // completes exactly once with one death event for the boss.
        Assert.False(hud.uiBossHealthbar.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<ZombieNormal>());
        StepUntil(() => Menu<VictoryMenu>.Instance != null);
        Assert.Equal(1, completions);
        Assert.Single(deaths, d => d.deadEnemy == boss);
        AssertNoExceptions();
    }

    [Fact]
    public void ABossLevelWithoutZombiesEndsWhenTheBossDies()
    {
        // The third argument of 0 opens the boss level without zombies, and a delay of 0 brings
        // the boss straight away.
        GamePlayScene.Open(1, 1, 0, true, () => Object.FindObjectOfType<Boss01BloodDevilSpawner>().delaySpawning = 0);
        Boss01BloodDevil boss = Spawned<Boss01BloodDevil>();
        StepUntil(() => Manager.IsPlaying());
        CommonHelper.Instance.DoDamageRaycastHit(Hits(boss)[0], boss.health);
        StepUntil(() => Menu<VictoryMenu>.Instance != null);
        AssertNoExceptions();
    }

    [Fact]
    public void TheBossDyingWhileAWaveWarnsEndsTheLevelWithoutThatWavesZombies()
    {
        List<EnemySpawn> spawns = Events<EnemySpawn>();
        // The last of these waves is the boss wave, so only A's wave comes first.
        GamePlayScene.Open(boss: true, setUp: () => Object.FindObjectOfType<Boss01BloodDevilSpawner>().delaySpawning = 0,
            waves: () => BossWaves(new[] { (Zombie<ZombieNormal>("A").gameObject, 1) }, new[] { (Zombie<ZombieNormal>("B").gameObject, 1) }));
        Boss01BloodDevil boss = Spawned<Boss01BloodDevil>();
        Spawned(spawns, 1);
        Kill(spawns[0].enemy);
        StepUntil(() => Dialog<WarningMenu>.Instance != null);
        // The boss is killed while the warning for B's wave is showing.
        CommonHelper.Instance.DoDamageRaycastHit(Hits(boss)[0], boss.health);
        StepUntil(() => Menu<VictoryMenu>.Instance != null);
        // B never spawns: the boss's death ends the level before that wave's zombies come.
        Assert.Single(spawns);
        AssertNoExceptions();
    }

    // ---- enemy intro and story dialogue ----

    [Fact]
    public void OnItsLevelsFirstVisitTheIntroShowsTheNewZombiesNameDescriptionAndStatsAndPlayResumesOnClose()
    {
        // The third level is where the intro shows the walker as the new zombie.
        GamePlayScene.Open(1, 3);
        EnemyIntroManager intro = Object.FindObjectOfType<EnemyIntroManager>();
        StepUntil(() => intro.panel.activeSelf);
        EnemyIntroBehaviour card = intro.enemyIntroBehaviour;
        Assert.Equal("Walker", card.txtName.text);
        Assert.Equal("It walks.", card.txtDescription.text);
        Assert.Equal("Walk", card.animator.CurrentState);
        // The damage bar is full, health fills 100 out of 25000, and speed fills 3 out of 200.
        Assert.Equal(new[] { 1, 100f / 25000, 3f / 200 }, new[] { card.damRate, card.healthRate, card.speedRate }
            .Select(bar => bar.GetComponent<Image>().fillAmount));
        Assert.Equal(new[] { true, false }, card.skullRow.Select(skull => skull.activeSelf));

        intro.closeBtn.onClick.Invoke();
        StepUntil(() => Manager.IsPlaying());
        Assert.False(intro.gameObject.activeSelf);
        // Closing the intro hides it, sets the time scale back to 1 and resumes play.
        Assert.Equal(1, Time.timeScale);
        AssertNoExceptions();
    }

    /// <summary>
    /// The Sergeant's line uses avatar 1 on the left (position 0), and the Private's line uses
    /// avatar 0 on the right. The escaped quotes check that quotes inside a message survive.
    /// </summary>
    const string Lines = "[{\"name\": \"Sergeant\", \"message\": \"Hold the line!\", \"avatarId\": 1, \"avatarPosition\": 0}," +
        " {\"name\": \"Private\", \"message\": \"Yes, \\\"sir\\\".\", \"avatarId\": 0, \"avatarPosition\": 1}]";

    [Fact]
    public void TheStoryDialogueTypesEachLineWithItsSpeakerATapCompletesItTheNextMovesOnAndTheLastGoesOnToTheIntro()
    {
        DialogueSystem dialogue = null;
        GamePlayScene.Open(1, 3, setUp: () =>
        {
            dialogue = Dialogue(Lines);
            // The flag is set on the manager before the level starts, so the dialogue runs before
            // the intro.
            Object.FindObjectOfType<GamePlayManager>().hasDialogIntro = true;
        });
        StepUntil(() => dialogue.dialoguePanelParent.activeSelf);
        // The time scale is 0 while the dialogue shows. The first speaker is on the left panel
        // with icons[1].
        Assert.Equal(0, Time.timeScale);
        Assert.True(dialogue.panelLeft.activeSelf);
        Assert.False(dialogue.panelRight.activeSelf);
        Assert.Equal("Sergeant", dialogue.textNameLeft.text);
        Assert.Same(DialogueManager.Instance.dialogueComponents[0].icons[1], dialogue.iconCharacterLeft.overrideSprite);
        Engine.Advance(0.1f);
        // After 0.1 s only part of the line has been typed.
        Assert.StartsWith("Ho", dialogue.textMessageRight.text);
        Assert.NotEqual("Hold the line!", dialogue.textMessageRight.text);

        Tap();
        Tap();
        // After two taps the first line is shown in full and stays on the left panel. A third tap
        // moves on to the Private's line on the right.
        StepUntil(() => dialogue.textMessageRight.text == "Hold the line!", 0.1f);
        Assert.True(dialogue.panelLeft.activeSelf);
        Tap();
        Assert.True(dialogue.panelRight.activeSelf);
        Assert.Equal("Private", dialogue.textNameRight.text);
        StepUntil(() => dialogue.textMessageLeft.text == "Yes, \"sir\".");
        Engine.Advance(0.1f);
        EnemyIntroManager intro = Object.FindObjectOfType<EnemyIntroManager>();
        // The intro stays hidden until a tap ends the last line. Then the dialogue closes and the
        // intro opens.
        Assert.False(intro.panel.activeSelf);
        Tap();
        Assert.False(dialogue.dialoguePanelParent.activeSelf);
        Assert.True(intro.panel.activeSelf);
        AssertNoExceptions();
    }
}
