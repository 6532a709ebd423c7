/// <summary>
/// Serializable wrapper so a WaveRoot array can be edited as a field.
/// </summary>
[System.Serializable]
public class StageWaves {
	public WaveRoot[] allWaves;
}
