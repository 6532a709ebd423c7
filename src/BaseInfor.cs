/// <summary>
/// Stats of one level of an upgradable weapon or item, built by its upgrader.
/// </summary>
public class BaseInfor
{
    public string title;
    public int level;
    public int maxLevel;
    public bool isUnlock;
    public float damage;
    public OpCoin cost = new OpCoin();
    public OpCoin costToUnlock = new OpCoin();
    public DisplaySprites displaySprites;
}
