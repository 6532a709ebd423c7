/*
 * Builds the playable level at scene start. It picks a stage and level from test values,
 * scene-load extras or the saved selection, then spawns that level's background, optional obstacle
 * and enemy wave from the serialized stageDesigns. The spawned wave's WaveRoot is exposed through
 * ActiveEnemyWave.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LevelDesign
{
    /// <summary>
    /// Matched against the requested level number; the array position is not used.
    /// </summary>
    public int index;
    public GameObject enemyWave;

    public GameObject background;

    public GameObject obstacle;
}

[System.Serializable]
public class StageDesign
{
    public int index;
    public GameObject defaultBackground;
    public LevelDesign[] levelDesigns;
}

public class GameLevelController : MonoBehaviour {
    public static GameLevelController Instance;
    public StageDesign[] stageDesigns;
    private WaveRoot activeEnemyWave;
    public bool isTesting;
    public Vector2 testLevel;
    void Awake()
    {
        // Set before loading, so code running during level spawn can reach this instance.
        Instance = this;
        if (isTesting)
        {
            // testLevel.x is the stage and testLevel.y the level; both are also saved as the
            // current selection.
            PlayerPrefsManager.SetSelectedStage((int)testLevel.x);
            PlayerPrefsManager.SetSelectedLevel((int)testLevel.y);
            LoadLevelMap((int)testLevel.x, (int)testLevel.y);
            return;
        }
        int stage = -1, level = -1;
        Intent intent = SceneLoader.GetExtras();
        if (intent != null)
        {
            // Extras only count when they were addressed to this scene.
            if (SceneManager.GetActiveScene().name.Equals(intent.SceneName))
            {
                // A value that fails to parse leaves -1, which falls through to the saved
                // selection below.
                try
                {
                    if (intent.HasExtra("stage")) stage = int.Parse(intent.GetString("stage"));
                    if (intent.HasExtra("level")) level = int.Parse(intent.GetString("level"));
                }
                catch(System.Exception)
                {

                }
            }
        }

        // If either number is missing or below 1, both come from the saved selection, so a stage
        // is never paired with a level from another source.
        if (stage < 1 || level < 1)
        {
            stage = PlayerPrefsManager.GetSelectedStage();
            level = PlayerPrefsManager.GetSelectedLevel();
        }
        LoadLevelMap(stage, level);
    }

    public void LoadLevelMap(int stage, int level)
    {
        if (this.stageDesigns == null || this.stageDesigns.Length <= 0)
        {
            throw new System.Exception("Stage design empty");
        }
        StageDesign stageDesign = null;
        for (int i = 0, size = this.stageDesigns.Length; i < size; i++)
        {
            // Stages are found by their index field, so stageDesigns may be in any order.
            if (this.stageDesigns[i].index == stage)
            {
                stageDesign = this.stageDesigns[i];
                break;
            }
        }
        if (stageDesign == null || stageDesign.levelDesigns == null || stageDesign.levelDesigns.Length <= 0)
        {
            throw new System.Exception("Stage " + stage + " empty");
        }
        LevelDesign levelDesign = null;
        for (int i = 0, size = stageDesign.levelDesigns.Length; i < size; i++)
        {
            if (stageDesign.levelDesigns[i].index == level)
            {
                levelDesign = stageDesign.levelDesigns[i];
                break;
            }
        }
        if (levelDesign == null)
        {
            throw new System.Exception("Stage " + stage + " Level " + level + " empty");
        }

        if (levelDesign.background == null)
        {
            // This writes the fallback into the level's design, so later loads find it already
            // set.
            levelDesign.background = stageDesign.defaultBackground;
        }

        if (levelDesign.background == null)
        {
            throw new System.Exception("Stage " + stage + " Level " + level + " has no background");
        }
        Instantiate(levelDesign.background);

        if (levelDesign.obstacle != null)
        {
            
            Instantiate(levelDesign.obstacle);
        }

        // The background and obstacle are already spawned when this check throws.
        if (levelDesign.enemyWave == null)
        {
            throw new System.Exception("Stage " + stage + " Level " + level + " has no enemy waves");
        }

        // The wave prefab must carry a WaveRoot; otherwise activeEnemyWave is null.
        activeEnemyWave = Instantiate(levelDesign.enemyWave).GetComponent<WaveRoot>();
    }

    public WaveRoot ActiveEnemyWave { get { return this.activeEnemyWave; } }
}
