using UnityEngine;

[System.Serializable]
public class BaseQuestInfo
{
    /// <summary>
    /// Quest entry; ruby and isUnlock are not set by the constructor and keep their defaults.
    /// </summary>
    public string title; //eg bear cub killed 50 bears to get [?] color out of [50]

    /// <summary>
    /// Progress is done when current reaches target.
    /// </summary>
    public float target; //target 
    public float current; //current count down

    public int gold;

    public int ruby;

    public bool isUnlock;

    public BaseQuestInfo(string title, int gold, float current, float target)
    {
        this.title = title;
        this.gold = gold;
        this.current = current;
        this.target = target;
    }

}
