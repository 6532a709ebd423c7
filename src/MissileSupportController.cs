/*
 * Fires waves of support missiles from random spawn points at the targets in toPositions and can
 * report when the barrage ends. Instance finds the scene's component on first use. The coroutine
 * plays a start sound, waits one second, then fires missileRainNumbers waves, one missile per
 * target each. For example, with 3 waves and 4 targets it fires 12 missiles 0.1 seconds apart,
 * with an extra 0.1 seconds between waves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileSupportController : MonoBehaviour {

    private static MissileSupportController instance;

    public static MissileSupportController Instance {
        get {
            if (instance == null)
            {
                instance = FindObjectOfType<MissileSupportController>();
            }
            return instance;
        }
    }

    public GameObject missilePrefab;
    public int missileRainNumbers = 3; 
    public Transform[] spawnPosition;
    public List<Transform> toPositions;

    private System.Action OnAllMissileSupportExplosioned;

    public void SpawnMissiles()
    {
        StartCoroutine(StartSpawnMissiles());
    }

    public void SpawnMissiles(System.Action callBackWhenMissileComplete)
    {
        StartCoroutine(StartSpawnMissiles());
        // Stored after StartCoroutine returns. The coroutine yields for a second before it reads
        // the callback, so the callback is set in time.
        this.OnAllMissileSupportExplosioned = callBackWhenMissileComplete;
    }

    IEnumerator StartSpawnMissiles()
    {
        SoundManager.Instance.PlaySoundMissileSupportStart();
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < missileRainNumbers; i++)
        {
            // Reorders the target list before each wave.
            HA_Extensions.Shuffle(toPositions);

            foreach (Transform pos in toPositions)
            {
                SpawnSupportMissile(spawnPosition[Random.Range(0, spawnPosition.Length)].position, pos.position);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        if (OnAllMissileSupportExplosioned != null)
        {
            OnAllMissileSupportExplosioned();
            // Cleared after the call, so a later SpawnMissiles without a callback does not run it
            // again.
            OnAllMissileSupportExplosioned = null;
        }
    }

    void SpawnSupportMissile(Vector2 position, Vector2 toPosition)
    {
        GameObject missile = GameObject.Instantiate(missilePrefab);
        missile.transform.position = position;
        missile.GetComponent<MissileSupportMover>().ToPosition = toPosition;
        missile.GetComponent<BaseGrenade>().Active();
    }
}
