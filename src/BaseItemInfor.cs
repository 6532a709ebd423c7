/// <summary>
/// Stats of one level of a grenade or pickup item.
/// </summary>
public class BaseItemInfor : BaseInfor
{
    public ITEM_TYPE type;
    public float health;
    public float delay;
    public float duration;
    public float radius;
    public float fireRate;
}
