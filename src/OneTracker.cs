/*
 * Wraps Firebase Analytics behind a singleton that persists across scenes, covering screen
 * tracking, user properties and event logging. Instance finds an existing tracker or creates a
 * GameObject carrying one. Awake keeps the first instance across scene loads and destroys later
 * copies. The surviving instance reports a loaded scene as the current screen only when its name
 * differs from the last one reported. Each Firebase call is wrapped so that an exception is logged
 * instead of thrown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;




public class OneTracker : MonoBehaviour
{
    private static OneTracker instance;

    private string sceneName = string.Empty;

    public static OneTracker Instance
    {

        get
        {
            if (instance == null)
            {
                // FindObjectOfType returns only an active object that already exists in the scene.
                instance = FindObjectOfType<OneTracker>();
                //If object not exsit then add new.
                if (instance == null)
                {
                    GameObject container = new GameObject("FireBaseManager");
                    // AddComponent runs Awake at once, which registers this object as the instance
                    // and keeps it across loads.
                    instance = container.AddComponent<OneTracker>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        InitSingleTon();
        // A duplicate destroyed by InitSingleTon must not listen for scene loads.
        if (instance != this)
        {
            return;
        }

        // The subscription is a lambda, so it stays attached for as long as the object lives.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // sceneName starts empty, so the first scene load is always reported. Reloading the
            // same scene is not reported again.
            if (!sceneName.Equals(Application.loadedLevelName))
            {
                sceneName = Application.loadedLevelName;
                TrackingSceen(sceneName);
            }
        };
    }

    private void InitSingleTon()
    {
        // Compares instance IDs, so only a second tracker is removed, never the registered one.
        if (instance != null && instance.GetInstanceID() != GetInstanceID())
        {
            // DestroyImmediate removes the copy at once, before the rest of its Awake finishes.
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void TrackingSceen(string name)
    {
        try
        {
            // The second argument is the screen class name sent to Firebase.
            FirebaseAnalytics.SetCurrentScreen(name, "com.unity3d.player.UnityPlayer");
            Debug.Log("TrackingSceen " + name);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }
    }

    public void SetUserProperty(string name, string property)
    {
        try
        {
            FirebaseAnalytics.SetUserProperty(name, property);
            Debug.Log(string.Format("SetUserProperty '{0}' = {1}", name, property));
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }

    }

    public void TriggerEvent(string name)
    {
        try
        {
            FirebaseAnalytics.LogEvent(name);

            Debug.Log("TriggerEvent " + name);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }

    }

    public void TriggerEvent(string name, string parameterName, float amount)
    {
        try
        {
            // Unlike the name-only and string overloads, the float and int overloads log nothing
            // to the console when they succeed.
            FirebaseAnalytics.LogEvent(name, parameterName, amount);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }

    }

    public void TriggerEvent(string name, string parameterName, int amount)
    {
        try
        {
            FirebaseAnalytics.LogEvent(name, parameterName, amount);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }

    }

    public void TriggerEvent(string name, string parameterName, string text)
    {
        try
        {
            FirebaseAnalytics.LogEvent(name, parameterName, text);
            Debug.Log("TriggerEvent " + name);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }

    }

    public void TriggerEvent(string name, Parameter[] parameters)
    {
        try
        {
            // Use this overload to send several parameters with one event.
            FirebaseAnalytics.LogEvent(name, parameters);
            Debug.Log("TriggerEvent " + name);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Firebase error: " + ex.Message);
        }
    }
}
