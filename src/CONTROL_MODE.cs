/// <summary>
/// Two control modes; MODE1 is the default value 0.
/// </summary>
public enum CONTROL_MODE
{
    MODE1,
    MODE2
}
