// Stand-in for the DarkTonic.MasterAudio and PathologicalGames namespaces, which the game only imports: one type each so the `using` compiles.
namespace DarkTonic.MasterAudio
{
    internal static class NamespaceMarker
    {
    }
}

namespace PathologicalGames
{
    internal static class NamespaceMarker
    {
    }
}
