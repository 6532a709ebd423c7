// Stand-in for a DOTween namespace that the game only imports: one type so the `using` compiles.
namespace DG.Tweening.Core.Enums
{
    internal static class NamespaceMarker
    {
    }
}
