/// <summary>
/// Ad providers; the priority one is parsed by name from remote settings.
/// </summary>
public enum AdNetwork
{
    Vungle,
    Admob,
    UnityAds,
    Test
}
