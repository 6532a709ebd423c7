/// <summary>
/// Marker of every event payload dispatched through EventManager.
/// </summary>
public interface IEventParameterBase
{
}
