/// <summary>
/// Marks an enemy as a boss.
/// </summary>
public interface IBoss
{
}
