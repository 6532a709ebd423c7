/// <summary>
/// Which way something faces; MIDDLE is the default value 0.
/// </summary>
public enum FACE_DIRECTION
{
    MIDDLE,
    LEFT,
    RIGHT
}
