using UnityEngine;

/// <summary>
/// Coin dropped where a zombie dies. GamePlayManager.SpawnCoin lets it show for intervalFading
/// seconds, flies it to the HUD gold icon and only then adds the gold and ruby to the run.
/// </summary>
public class Coin : MonoBehaviour
{
    public float intervalFading = 0.5f;
}
