// The engine's part for the MiniGame scene (scenes are not written): builds the objects it holds and sets
// their inspector fields, on top of the persistent managers the splash makes; and the main menu's
// Halloween panel that leads to it.
using KnockerGame;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MiniGameScene
{
    public const float TimeLimit = 10f;
    public const string FinishAdUnit = "ca-app-pub-0000000000000000/0000000007";

    /// <summary>
    /// Starts the app (the splash's persistent managers) and loads the MiniGame scene, built when it
    /// loads; the Loading scene gets its LoadingController. The scene's Starts run on the next frame.
    /// </summary>
    public static void Open()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MiniGame") Build();
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
        };
        SplashScene.Build();
        SceneManager.LoadScene("MiniGame");
        Engine.Step();
    }

    static void Build()
    {
        Camera camera = Node<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        SplashScene.BuildLoadingController();

        GameObject adsObject = Inactive("Ads", null);
        AdsController ads = adsObject.AddComponent<AdsController>();
        ads.unityAds = adsObject.AddComponent<UnityAds>();
        ads.vungleAds = adsObject.AddComponent<VungleAds>();
        ads.admobAds = adsObject.AddComponent<AdmobAds>();
        ads.testAds = adsObject.AddComponent<TestAds>();
        ads.testAds.enabled = false; // the fake network is off in a release scene
        adsObject.SetActive(true);
        Node<Finder>("Finder", null);

        MenuManager menus = Node<MenuManager>("MenuManager", null);
        menus.dialogPrefabs = new Dialog[] { ReadyPrefab(), Prefab<NotificationEndGame>("NotificationEndGame") };

        GameObject canvas = Inactive("Canvas", null);
        UIController ui = canvas.AddComponent<UIController>();
        ui.btnPause = Node<Button>("BtnPause", canvas.transform);
        ui.clockText = Node<TextMeshProUGUI>("Clock", canvas.transform);
        ui.introPanel = Node<IntroPanel>("IntroPanel", canvas.transform, false);
        ui.introPanel.btnOk = Node<Button>("BtnOk", ui.introPanel.transform);
        ui.winLoseDialog = Node<WinLoseDialog>("WinLoseDialog", canvas.transform, false);
        ui.winLoseDialog.coinText = Node<TextMeshProUGUI>("Coins", ui.winLoseDialog.transform);
        ui.winLoseDialog.zombieCountText = Node<TextMeshProUGUI>("Zombies", ui.winLoseDialog.transform);
        ui.winLoseDialog.btnOk = Node<Button>("BtnOk", ui.winLoseDialog.transform);
        ui.pausePanel = Node<PausePanel>("PausePanel", canvas.transform, false);
        ui.pausePanel.btnResume = Node<Button>("BtnResume", ui.pausePanel.transform);
        ui.pausePanel.btnHome = Node<Button>("BtnHome", ui.pausePanel.transform);
        canvas.SetActive(true);

        HUDManager hud = Node<HUDManager>("HUDManager", null);
        hud.hudGoldPrefab = HudTextPrefab("HudGold");
        hud.hudLivesPrefab = HudTextPrefab("HudLives");
        hud.hudDuration = 0.8f;
        hud.fadeDuration = 0.3f;
        hud.fonSize = 6;

        Node<ScoreManager>("ScoreManager", null);
        GameObject missionObject = Inactive("MissionManager", null);
        TimeLimitMission mission = Node<TimeLimitMission>("TimeLimitMission", missionObject.transform);
        mission.timeLimit = TimeLimit;
        missionObject.AddComponent<MissionManager>().missions = new Mission[] { mission };
        missionObject.SetActive(true);

        GameObject holesObject = Inactive("HoleManager", null);
        HoleManager holes = holesObject.AddComponent<HoleManager>();
        holes.smallIntervalHoleStartTime = new Vector2(0.5f, 1f);
        holes.bigIntervalHoleStartTime = new Vector2(1f, 2f);
        holes.holes = new[] { Hole(holesObject.transform, -4), Hole(holesObject.transform, 0), Hole(holesObject.transform, 4) };
        holesObject.SetActive(true);

        Node<GameManager>("GameManager", null);
    }

    /// <summary>A hole: its sorting parts, the box of its visible part and two zombies below its edge.</summary>
    static HoleScript Hole(Transform parent, float x)
    {
        HoleScript hole = Node<HoleScript>("Hole", parent);
        hole.transform.position = new Vector3(x, -1, 0);
        hole.mask = hole.gameObject.AddComponent<SpriteMask>();
        hole.sortingGroup = hole.gameObject.AddComponent<SortingGroup>();
        hole.colliderMask = hole.gameObject.AddComponent<BoxCollider2D>();
        hole.colliderMask.offset = new Vector2(0, 0.75f);
        hole.colliderMask.size = new Vector2(1.6f, 1.5f);
        hole.enemies = new[] { Zombie(hole.transform), Zombie(hole.transform) };
        return hole;
    }

    static Enemy Zombie(Transform hole)
    {
        Enemy zombie = Node<Enemy>("Zombie", hole);
        zombie.bonusGold = 25;
        zombie.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        zombie.transform.localPosition = new Vector3(0, zombie.downY, 0);
        return zombie;
    }

    static NotificationReadyGame ReadyPrefab()
    {
        NotificationReadyGame ready = Prefab<NotificationReadyGame>("NotificationReadyGame");
        using (Engine.PrefabScope())
        {
            ready.imageTextNotification = Node<Image>("Number", ready.transform);
        }
        ready.imageTextNumbers = new[] { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" } };
        ready.readySounds = new[] { Sound("one"), Sound("two"), Sound("three"), Sound("go") };
        return ready;
    }

    static T Prefab<T>(string name) where T : Component
    {
        return Engine.Prefab(name, typeof(CanvasGroup), typeof(Animator), typeof(T)).GetComponent<T>();
    }

    /// <summary>A floating text: a world-space text whose path goes one unit up.</summary>
    static GameObject HudTextPrefab(string name)
    {
        using (Engine.PrefabScope())
        {
            GameObject text = new GameObject(name, typeof(TextMeshPro));
            PathEx path = Node<PathEx>("Path", text.transform);
            path.pathTrans = new[] { Node<Transform>("From", path.transform), Node<Transform>("To", path.transform) };
            path.pathTrans[1].localPosition = Vector3.up;
            text.AddComponent<HUDText>().pathExs = new[] { path };
            return text;
        }
    }

    static AudioClipExtend Sound(string name)
    {
        return new AudioClipExtend { clip = new AudioClip { name = name, length = 0.5f } };
    }

    /// <summary>
    /// The main menu's Halloween panel with its button and texts, and the RemoteSettingsConfig the
    /// splash made, whose defaults the panel reads when it is created.
    /// </summary>
    public static HalloweenPanel BuildHalloweenPanel()
    {
        Node<RemoteSettingsConfig>("RemoteSettingsConfig", null);
        Engine.Step();
        GameObject panelObject = Inactive("HalloweenPanel", null);
        HalloweenPanel panel = panelObject.AddComponent<HalloweenPanel>();
        panel.textFrame = Inactive("TextFrame", panelObject.transform);
        panel.timeText = Node<TextMeshProUGUI>("TimeText", panel.textFrame.transform);
        panel.textFrame.SetActive(true);
        panel.btnQuest = Node<Button>("BtnTrickOrTreat", panelObject.transform);
        panelObject.SetActive(true);
        Engine.Step();
        return panel;
    }

    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A new object with one component, built inactive when it should start hidden.</summary>
    static T Node<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject go = Inactive(name, parent);
        T component = typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
        go.SetActive(active);
        return component;
    }
}
