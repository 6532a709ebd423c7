// Stand-in for DOTween's public enums and callback type: only the values that the game names.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        // The default of an Ease field; a tween set to it uses the default ease (OutQuad).
        Unset,
        Linear,
        OutQuad
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    // Held only: paths are followed in full 3D whatever the mode.
    public enum PathMode
    {
        Full3D
    }
}
