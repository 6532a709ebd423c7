/// <summary>
/// Two levels a warning can be raised at: Normal or Dangerous.
/// </summary>
public enum WarningType
{
    Normal,
    Dangerous
}
