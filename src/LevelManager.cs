using LitJson;

/// <summary>
/// Level progress and records. Progress is the furthest completed level, kept in
/// PlayerPrefsManager's completed stage and level; each stage's records are stored as json under
/// "STAGE_DATA_" plus the stage number.
/// </summary>
public class LevelManager
{
    private const string STAGE_DATA_KEY = "STAGE_DATA_";

    private static LevelManager instance;
    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Level 1 of stage 1, every completed level and the one after the furthest completed level
    /// are open; after the last level of a stage that is level 1 of the next stage.
    /// </summary>
    public bool IsLevelUnlocked(int stage, int level)
    {
        if (stage == 1 && level == 1)
        {
            return true;
        }

        int completedStage = PlayerPrefsManager.GetCompletedStage();
        int completedLevel = PlayerPrefsManager.GetCompletedLevel();

        if (stage < completedStage || (stage == completedStage && level <= completedLevel + 1))
        {
            return true;
        }
        return stage == completedStage + 1 && level == 1 && completedLevel >= GetLevelCount(completedStage);
    }

    /// <summary>
    /// The records of the stage, or null when none of its levels has been played.
    /// </summary>
    public StageData GetStageData(int stage)
    {
        string json = PlayerPrefsManager.GetString(STAGE_DATA_KEY + stage, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        return JsonMapper.ToObject<StageData>(json);
    }

    /// <summary>
    /// The record of the level, or null when it has never been played.
    /// </summary>
    public LevelData GetLevelData(StageData stageData, int level)
    {
        foreach (LevelData levelData in stageData.levels)
        {
            if (levelData.level == level)
            {
                return levelData;
            }
        }
        return null;
    }

    /// <summary>
    /// Saves the result when the level has no record yet or it beats the record: more stars keep
    /// the new star count, a higher score keeps the new score, gold and ruby. Stars gained over
    /// the old record are added to the player's star total.
    /// </summary>
    public void SaveIfNewRecord(int stage, int level, int score, int gold, int ruby, int stars)
    {
        StageData stageData = GetStageData(stage);
        if (stageData == null)
        {
            stageData = new StageData();
            stageData.stage = stage;
        }

        LevelData levelData = GetLevelData(stageData, level);
        bool isNewRecord = false;
        int oldStars = 0;
        if (levelData == null)
        {
            levelData = new LevelData();
            levelData.level = level;
            levelData.score = score;
            levelData.gold = gold;
            levelData.ruby = ruby;
            levelData.stars = stars;
            stageData.levels.Add(levelData);
            isNewRecord = true;
        }
        else
        {
            oldStars = levelData.stars;
            if (stars > levelData.stars)
            {
                levelData.stars = stars;
                isNewRecord = true;
            }
            if (score > levelData.score)
            {
                levelData.score = score;
                levelData.gold = gold;
                levelData.ruby = ruby;
                isNewRecord = true;
            }
        }

        if (!isNewRecord)
        {
            return;
        }

        PlayerPrefsManager.SetString(STAGE_DATA_KEY + stage, JsonMapper.ToJson(stageData));
        if (levelData.stars > oldStars)
        {
            PlayerPrefsManager.AddStars(levelData.stars - oldStars);
        }
    }

    /// <summary>
    /// Marks the selected stage and level as completed, which unlocks the next level. Replaying an
    /// earlier level never moves the progress back.
    /// </summary>
    public void SaveLevelCompleted()
    {
        int stage = PlayerPrefsManager.GetSelectedStage();
        int level = PlayerPrefsManager.GetSelectedLevel();
        int completedStage = PlayerPrefsManager.GetCompletedStage();
        int completedLevel = PlayerPrefsManager.GetCompletedLevel();

        if (stage > completedStage || (stage == completedStage && level > completedLevel))
        {
            PlayerPrefsManager.SetCompletedStage(stage);
            PlayerPrefsManager.SetCompletedLevel(level);
        }
    }

    /// <summary>
    /// Levels in the stage from GameConfig.levelOfStages; a stage outside it has no last level.
    /// </summary>
    private int GetLevelCount(int stage)
    {
        int[] levelOfStages = GameConfig.Instance.levelOfStages;
        if (stage < 1 || stage > levelOfStages.Length)
        {
            return int.MaxValue;
        }
        return levelOfStages[stage - 1];
    }
}
