using System;

/// <summary>
/// An amount of both currencies: a price, a reward or a bonus. Public fields so JsonUtility can
/// fill it.
/// </summary>
[Serializable]
public class OpCoin
{
    public int gold;
    public int ruby;

    public OpCoin()
    {
    }

    public OpCoin(int gold, int ruby)
    {
        this.gold = gold;
        this.ruby = ruby;
    }
}
