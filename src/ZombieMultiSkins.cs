/*
 * Picks one of zombiePrefabs at random; the upper bound of the int Range is exclusive.
 */
using UnityEngine;

public class ZombieMultiSkins : MonoBehaviour
{
    public GameObject[] zombiePrefabs;

    public GameObject GetRandomZombiePrefab()
    {
        int index = UnityEngine.Random.Range(0, zombiePrefabs.Length);
        return zombiePrefabs[index];
    }
}
