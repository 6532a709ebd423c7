using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on a pooled effect and configures every particle system in it. Lifetime, duration and
/// radius should be set while the particles are stopped (SetActiveParticle(false)).
/// </summary>
public class ParticleExtension : MonoBehaviour
{
    private ParticleSystem[] particles;

    void Awake()
    {
        particles = GetComponentsInChildren<ParticleSystem>(true);
    }

    /// <summary>
    /// true plays the particles; false stops them and clears the ones already emitted.
    /// </summary>
    public void SetActiveParticle(bool isActive)
    {
        foreach (ParticleSystem particle in particles)
        {
            if (isActive)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
                particle.Clear();
            }
        }
    }

    public void SetParticleStartLifeTime(float lifeTime)
    {
        foreach (ParticleSystem particle in particles)
        {
            ParticleSystem.MainModule main = particle.main;
            main.startLifetime = lifeTime;
        }
    }

    public void SetParticleDuration(float duration)
    {
        foreach (ParticleSystem particle in particles)
        {
            ParticleSystem.MainModule main = particle.main;
            main.duration = duration;
        }
    }

    public void SetParticleShapeRadius(float radius)
    {
        foreach (ParticleSystem particle in particles)
        {
            ParticleSystem.ShapeModule shape = particle.shape;
            shape.radius = radius;
        }
    }

    /// <summary>
    /// Recycles the effect through SpawnerManager once the longest particle duration has passed.
    /// Recycling deactivates the object, which also stops this wait.
    /// </summary>
    public void StartAutoHide()
    {
        float duration = 0f;
        foreach (ParticleSystem particle in particles)
        {
            duration = Mathf.Max(duration, particle.main.duration);
        }
        StartCoroutine(AutoHide(duration));
    }

    private IEnumerator AutoHide(float duration)
    {
        yield return new WaitForSeconds(duration);
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
