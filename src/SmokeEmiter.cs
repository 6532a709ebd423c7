using UnityEngine;

public class SmokeEmiter : MonoBehaviour
{
    public GameObject smokePrefab;
    private ParticleSystem particleSmoke;

    public void Emit()
    {
        // Only one smoke cloud per emitter at a time; a new one spawns once the previous particle
        // system has died.
        if (particleSmoke != null && particleSmoke.IsAlive())
        {
            return;
        }

        var smokeEmitter = SpawnerManager.Instance.Instantiate(smokePrefab);
        smokeEmitter.transform.position = gameObject.transform.position;
        particleSmoke = smokeEmitter.GetComponent<ParticleSystem>();
    }
}
