/*
 * Serializable settings for one sub-wave of zombies: which prefab, how many, the paths they
 * follow, and the timing used to work out how long the sub-wave lasts.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Core.Enums;

[System.Serializable]
public class ZombieCreatingNumber
{
    public GameObject zombiePrefab;
    public int zombieNumber;
    
}
[System.Serializable]
public class SubWave
{
    public float durationAZombieEveryPath;
    public float intervalDelayZombieEveryPath  = 1.5f;
    public ZombieCreatingNumber zombieNumber;
    public float delayToNextSubwave = 0.5f;
    public DOTweenPath[] initPaths;
    public bool IsIgnoreDelayToNextSubWave;
    public float delayNextSubwayWhenIgnore;

    public bool IsSpawningFinished { get; set; }

    public float intervalSubWave
    {
        get
        {
            // Example: 7 zombies over 3 paths gives 2.33, so 3 rounds. With duration 2, gap 1.5
            // and delay 0.5, the total is 2*3 + 1.5*2 + 0.5 = 9.5 seconds.
            float zombiePerPath = (float)zombieNumber.zombieNumber / InitPaths.Length;
            int numLoop = (int)Mathf.Ceil(zombiePerPath);
            if (numLoop <= 0)
                return 0;
            float delayNext = IsIgnoreDelayToNextSubWave ? 0 : delayToNextSubwave;
            return durationAZombieEveryPath * numLoop + intervalDelayZombieEveryPath * (numLoop - 1) + delayNext;
        }
    }

    public DOTweenPath[] InitPaths
    {
        get
        {
            return initPaths;
        } set
        {
            // Write-once: a new value is taken only while no paths are set.
            if (initPaths == null || initPaths.Length == 0)
                initPaths = value;
        }
    }
   
   


    public SubWave()
    {
    }
}
