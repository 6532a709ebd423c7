/// <summary>
/// The two sides an avatar can take: left or right.
/// </summary>
public enum AvatarPosition
{
    LEFT,
    RIGHT
}
