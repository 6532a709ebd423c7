/*
 * A wave of enemies run as a small state machine. ActiveWave empties the enemy list and enters the
 * warning state, which shows an optional warning and then moves to spawning. Spawning starts each
 * subwave in turn; once all of them report IsSpawningFinished it moves to checking, which polls
 * until no tracked enemy remains, then goes inactive and calls OnEndWave. Each spawned enemy gets
 * the wave's gold, its health multiplier and a waypoint route from one of its subwave's paths, and
 * is added to zombiesList until an Event_EnemyDead removes it. The exit handlers of the warning,
 * spawning and checking states all call StopAllCoroutines.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using DarkTonic.MasterAudio;

/// <summary>
/// contain sub waves of monsters
/// </summary>
public class ZombieWave : AbstractFSMBehaviour
{
    [Header("Default attributes")]
    public string warningMessage;
    /// <summary>
    /// Seconds the warning stays on screen before spawning starts.
    /// </summary>
    public float intervalWarning;

    [Reorderable()]
    public DOTweenPath[] defaultPaths;

    /// <summary>
    /// Seconds to wait after the last tracked enemy is gone before the wave ends.
    /// </summary>
    public float intervalDelayNextWave;

    [Header("Subwaves")]
    [Reorderable()]
    public SubWave[] subWaves;

    public Action OnBeginWave;
    public Action OnBeginSubWave;
    public Action OnEndWave;

    BaseState inactiveState;
    BaseState spawningState;
    BaseState checkingState;
    BaseState warningState;
    /// <summary>
    /// Set by WaveRoot for all waves and given to each enemy this wave spawns.
    /// </summary>
    int goldPerZombie;
    public int GoldPerZombie
    {
        get
        {
            return goldPerZombie;
        }
        set
        {
            goldPerZombie = value;
        }
    }

    float zombieMultiHealth = 1;

    public float ZombieMultiHealth
    {
        get
        {
            return zombieMultiHealth;
        }
        set
        {
            zombieMultiHealth = value;
        }
    }

    /// <summary>
    /// Enemies spawned by this wave that are still alive: filled in CreateZombie and emptied by
    /// deaths, KillZombies and ActiveWave.
    /// </summary>
    [HideInInspector]
    public List <BaseEnemy> zombiesList = new List<BaseEnemy>();

    /// <summary>
    /// Splits a subwave's count across paths, with earlier indices taking the remainder: 10 over 3
    /// paths gives 4, 3 and 3. pathNumber must be above zero or the division throws.
    /// </summary>
    public int GetZombiesCountAtPath(SubWave subwave, int pathNumber, int pathIndex)
    {

        int _allZombie = subwave.zombieNumber.zombieNumber;
        int _eachOne = _allZombie / pathNumber;

        int _moreToCurPath = _allZombie % pathNumber;

        // first paths get one more zombie
        if (pathIndex >= _moreToCurPath)
            return _eachOne;

        return _eachOne + 1;
    }

    private void Awake()
    {
        
        // Subscribed from Awake until OnDestroy, so deaths are heard even while the wave is
        // inactive.
        EventManager.Instance.AddListener<Event_EnemyDead>(On_EnemyDead);
    }

	private void On_EnemyDead(Event_EnemyDead eventParam)
	{
        BaseEnemy deadZombie = eventParam.deadEnemy;

        // A dead enemy that isn't in this wave's list is ignored, because Remove then changes
        // nothing.
        zombiesList.Remove(deadZombie);
	}

	public override void Start()
    {
        base.Start();

        InitSubwavePaths();
    }

    public override void InitStates()
    {
        base.InitStates();

        // include zombie spawning and creating fsm
        spawningState = new BaseState("spawning_state");

        // include checking alive zombies in scene fsm
        checkingState = new BaseState("checking_state");

        // idle fsm, nothing here
        inactiveState = new BaseState("inactive_state");

        // warning fsm to notify next wave is coming
        warningState = new BaseState("warning_state");

        spawningState.OnEnterState = OnEnterSpawningState;
        spawningState.OnExitState = OnExitSpawningState;

        checkingState.OnEnterState = OnEnterCheckingState;
        checkingState.OnExitState = OnExitCheckingState;

        warningState.OnEnterState = OnEnterWarningState;
        warningState.OnExitState = OnExitWarningState;

        RegisterState(spawningState);
        RegisterState(checkingState);
        RegisterState(inactiveState);
        RegisterState(warningState);

        // A new wave stays inactive until ActiveWave is called.
        SwitchState(inactiveState);

    }

    void OnExitWarningState()
    {
        // Stops ShowWarningMsg so a stopped wave never goes on to spawning.
        StopAllCoroutines();
    }

    void OnEnterWarningState()
    {
        StartCoroutine(ShowWarningMsg());
    }

    IEnumerator ShowWarningMsg()
    {
        // With no message, the wave goes straight to spawning without a sound or a wait.
        if (string.IsNullOrEmpty(warningMessage))
        {
            SwitchState(spawningState);
            yield break;
        }

        // Only the exact text "final wave", in any letter case, gets the dangerous warning style.
        if ( warningMessage.ToLower().Equals("final wave"))
            WarningMenu.Show(warningMessage, WarningType.Dangerous);
        else
            WarningMenu.Show(warningMessage, WarningType.Normal);

        SoundManager.Instance.PlaySoundWarning();

        // Uses scaled time, so pausing Time.timeScale also pauses the warning.
        yield return new WaitForSeconds(intervalWarning);

        WarningMenu.Hide();

        SwitchState(spawningState);
    }

    void OnExitCheckingState()
    {
        StopAllCoroutines();
    }

    IEnumerator CheckingActiveZombies()
    {
        while (true)
        {
            // Polled every 0.1 seconds rather than on each death, so the end is noticed up to a
            // tenth of a second late, before intervalDelayNextWave is added.
            if (zombiesList.Count == 0)
            {
                yield return new WaitForSeconds(intervalDelayNextWave);

                // Switching to inactive before OnEndWave leaves this wave idle when WaveRoot's
                // handler starts the next one.
                SwitchState(inactiveState);
                if (OnEndWave != null)
                    OnEndWave();
                yield break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnEnterCheckingState()
    {
        StartCoroutine(CheckingActiveZombies());
    }

    void OnExitSpawningState()
    {
        StopAllCoroutines();
    }

    void OnEnterSpawningState()
    {
        StartCoroutine(_CreateZombies());
    }

    void InitSubwavePaths()
    {
        foreach (var subwave in subWaves)
        {
            subwave.InitPaths = defaultPaths;
        }

    }

    /// <summary>
    /// Emptied so enemies from an earlier run of this wave object, which boss levels reuse, are not
    /// counted.
    /// </summary>
    public void ActiveWave()
    {
        if (zombiesList == null)
            zombiesList = new List<BaseEnemy>();

        else
            zombiesList.Clear();

        // Starts the cycle of warning, spawning, checking and inactive.
        SwitchState(warningState);
    }

    public void StopWave()
    {
        SwitchState(inactiveState);

    }

    public void StopEnemies()
    {


        // Halts each tracked enemy but keeps it in the list.
        foreach (BaseEnemy enemy in zombiesList)
        {
            enemy.Stop();
        }
    }

    public void KillZombies()
    {
        foreach (BaseEnemy enemy in zombiesList)
        {
            enemy.Remove();
        }

        // Emptied so the checking loop sees the wave as cleared.
        zombiesList.Clear();

    }

    #region CREATING ZOMBIES

    /// <summary>
    /// Starts subwaves one after another without waiting for each to finish. After starting one it
    /// waits intervalSubWave, or delayNextSubwayWhenIgnore when IsIgnoreDelayToNextSubWave is set,
    /// and no wait follows the last. With three subwaves this is: start 0, wait, start 1, wait,
    /// start 2, then poll.
    /// </summary>
    IEnumerator _CreateZombies()
    {
        int count = 0;

        while (true)

        {
            SubWave subWave = subWaves[count];

            StartCoroutine(CreateZombies(subWave));

            if (count == subWaves.Length - 1)
                break;

            if (!subWave.IsIgnoreDelayToNextSubWave)
                yield return new WaitForSeconds(subWave.intervalSubWave);

            else
                yield return new WaitForSeconds(subWave.delayNextSubwayWhenIgnore);

            count++;

            if (count == subWaves.Length)
                break;
        }

        // check if subwaves is completed
        while (true)
        {
            bool isSubwavesCompleted = true;

            // Checked every frame; spawning ends only when every subwave has finished.
            foreach (SubWave subWave in subWaves)
            {
                if (!subWave.IsSpawningFinished)
                {
                    isSubwavesCompleted = false;
                    break;
                }
            }

            if (!isSubwavesCompleted)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            else
                break;
        }

        // Leaving spawning stops all coroutines on this behaviour before checking begins.
        SwitchState(checkingState);
    }

    IEnumerator CreateZombies(SubWave subWave)
    {
        // Cleared first so the poll in _CreateZombies waits for this subwave.
        subWave.IsSpawningFinished = false;

        if (OnBeginSubWave != null)
            OnBeginSubWave();

        var initTrans = subWave.initPaths;

        initTrans.Shuffle();

        ZombieCreatingNumber zombieNumber = subWave.zombieNumber;

        // A subwave without paths has nowhere to spawn its zombies.
        if (initTrans.Length == 0)
        {
            subWave.IsSpawningFinished = true;
            yield break;
        }

        GameObject prefab = zombieNumber.zombiePrefab;
        int number = zombieNumber.zombieNumber;

        // Enemies go round-robin over the paths. After each full round the loop waits
        // durationAZombieEveryPath plus intervalDelayZombieEveryPath, with the extra delay dropped
        // if the round ends on the last enemy. For example, 7 enemies on 3 paths use paths 0, 1,
        // 2, 0, 1, 2, 0, with waits after the third and the sixth.
        int pathIndex = 0;
        for (int i = 0; i < number; i++)
        {

            StartCoroutine(CreateZombie(subWave, prefab, pathIndex));

            pathIndex++;

            if (pathIndex == initTrans.Length)
            {
                pathIndex = 0;

                float delayTime = subWave.intervalDelayZombieEveryPath;
				if (i == (number - 1))
				{
					delayTime = 0;
				}
                yield return new WaitForSeconds(subWave.durationAZombieEveryPath + delayTime);
            }
        }

        // wait last zombie run out screen
        yield return new WaitForSeconds(subWave.durationAZombieEveryPath + subWave.intervalDelayZombieEveryPath);

        // The final wait of durationAZombieEveryPath plus the path interval covers the random
        // delay, of up to durationAZombieEveryPath, in each CreateZombie still pending.
        subWave.IsSpawningFinished = true;

    }

    IEnumerator CreateZombie(SubWave subWave, GameObject prefab, int pathIndex)
    {
        DOTweenPath[] initPaths = subWave.initPaths;

        float intervalSpawning = subWave.durationAZombieEveryPath;

        // A random start within durationAZombieEveryPath keeps the enemies of one round from
        // appearing together.
        float range = UnityEngine.Random.Range(0, intervalSpawning);

        yield return new WaitForSeconds(range);

		// A multi-skin prefab is swapped for one of its variants before it is instanced.
		if (prefab.GetComponent<ZombieMultiSkins>())
		{
			prefab = prefab.GetComponent<ZombieMultiSkins>().GetRandomZombiePrefab();
		}
        GameObject zombieObj = Instantiate(prefab,
                                         initPaths[pathIndex].transform.position,
                                         prefab.transform.rotation);
        // A prefab stored inactive is switched on after instancing.
        if (zombieObj.activeInHierarchy == false)
            zombieObj.SetActive(true);

        BaseEnemy zombie = zombieObj.GetComponent<BaseEnemy>();

        // Gold and health are set before the global spawn trigger announces the enemy.
        zombie.gold = GoldPerZombie;

        zombie.MultilpleHealth(zombieMultiHealth);

        GlobalEventsTrigger.OnZombieSpawnTrigger(zombie);

        WaypointsEnemyMover tweenPathEnemyMover = zombie.GetComponent<WaypointsEnemyMover>();

        AlignZombies zombieAligner = zombieObj.GetComponent<AlignZombies>();

        PathDestinations pathDestinations = initPaths[pathIndex].GetComponent<PathDestinations>(); 

        // The route is built from the path's waypoints, extended by PathDestinations and then
        // aligned by AlignZombies when those components are present.
        Vector3[] wps = initPaths[pathIndex].wps.ToArray();

        if (pathDestinations!=null)
        {
            wps = pathDestinations.GetExWaypoints(wps);
        }

        if (zombieAligner != null)
        {
            Vector3[] _wps = zombieAligner.GetEndPointWps(wps);

            tweenPathEnemyMover.waypoints = new List<Vector3>(_wps);
        }

        else
            tweenPathEnemyMover.waypoints = new List<Vector3>(wps);

        // Placed first so the mover starts from the spawn point.
        tweenPathEnemyMover.waypoints.Insert(0, initPaths[pathIndex].transform.position);

        zombie.ActiveEnemy();

        // Listed only after activation; the checking state counts the enemy from here on.
        zombiesList.Add(zombie);
    }

    #endregion

    /// <summary>
    /// Drops the wave callbacks, unsubscribes from death events and stops any state coroutine still
    /// running.
    /// </summary>
    public override void OnDestroy()
    {

        base.OnDestroy();

        if (OnBeginWave != null)
            OnBeginWave = null;

        if (OnEndWave != null)
            OnEndWave = null;

        if (OnBeginSubWave != null)
            OnBeginSubWave = null;

        EventManager.Instance.RemoveListener<Event_EnemyDead>(On_EnemyDead);

        StopAllCoroutines();
    }

    #region UTILITIES METHODS

    /// <summary>
    /// An editor helper. It collects the DOTweenPath of every child of each object named Paths
    /// under the grandparent and stores them as defaultPaths; when none are found it keeps the old
    /// value and logs a warning.
    /// </summary>
    [EditorButton()]
    public void AutoRefAllPaths()
    {
        List<DOTweenPath> paths = new List<DOTweenPath>();

        foreach (Transform child in gameObject.transform.parent.parent)
        {
            if (child.name == "Paths")
            {
                foreach (Transform pathTrans in child.transform)
                {
                    paths.Add(pathTrans.GetComponent<DOTweenPath>());
                }
            }
        }

        if (paths.Count > 0)
        {
            defaultPaths = paths.ToArray();
            return;
        }

        Debug.LogWarning("Not have any paths");

    }

    #endregion

}
