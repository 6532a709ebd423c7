/*
 * Spawns a smoke particle object at the emitter's position, and skips the request while the smoke
 * it spawned before is still playing.
 */
using UnityEngine;

public class SmokeEmiter : MonoBehaviour
{
    public GameObject smokePrefab;
    private ParticleSystem particleSmoke;

    public void Emit()
    {
        if (particleSmoke != null && particleSmoke.IsAlive())
        {
            return;
        }

        var smokeObject = SpawnerManager.Instance.Instantiate(smokePrefab);
        smokeObject.transform.position = gameObject.transform.position;
        particleSmoke = smokeObject.GetComponent<ParticleSystem>();
    }
}
