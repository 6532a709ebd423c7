using System;

/// <summary>
/// Best record of one played level.
/// </summary>
[Serializable]
public class LevelData
{
    public int level;
    public int score;
    public int gold;
    public int ruby;
    public int stars;
}
