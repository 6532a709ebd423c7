namespace KnockerGame
{
    /// <summary>
    /// Kinds of knocking game: one tap per zombie head, or several taps per zombie.
    /// </summary>
    public enum GAME_MODE
    {
        SINGLE_HIT,
        MULTIPLE_HITS
    }
}
