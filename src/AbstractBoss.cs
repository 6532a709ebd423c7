/// <summary>
/// Boss base type: a BaseEnemy that also implements IBoss, adding no members of its own.
/// </summary>
public abstract class AbstractBoss : BaseEnemy, IBoss
{
}
