using UnityEngine;

/// <summary>
/// Component singleton that lives on across scene loads. The first instance keeps the Instance
/// slot; a later duplicate (e.g. the same object in a reloaded scene) destroys itself at once.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Immediate, so the duplicate never reaches Start (as SpawnerManager does).
            DestroyImmediate(gameObject);
            return;
        }

        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
