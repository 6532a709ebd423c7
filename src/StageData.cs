using System;
using System.Collections.Generic;

/// <summary>
/// Records of the played levels of one stage.
/// </summary>
[Serializable]
public class StageData
{
    public int stage;
    public List<LevelData> levels = new List<LevelData>();
}
