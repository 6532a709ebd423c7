/*
 * Carries an Intent (a scene name plus string extras) across scene loads in a static field. It
 * starts each load through the LoadingController screen when one exists, or directly otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    private static Intent intent;

    /// <summary>
    /// With clearExistIntent false, the intent from the previous load survives and GetExtras still
    /// returns it in the new scene.
    /// </summary>
    public static void Load(string sceneName, bool clearExistIntent = true)
    {
        if (clearExistIntent)
            Clear();
        LoadScene(sceneName);
    }

    public static void Load(Intent intent, bool clearExistIntent = true)
    {
        if (clearExistIntent)
            Clear();
        SceneLoader.intent = intent;
        LoadScene(intent.SceneName);
    }

    public static void Load(string sceneName, string paramKey, string paramValue, bool clearExistIntent = true)
    {
        if (clearExistIntent)
            Clear();
        intent = new Intent(sceneName);
        intent.PutExtra(paramKey, paramValue);
        LoadScene(sceneName);
    }

    private static void LoadScene(string sceneName)
    {
        if (LoadingController.instance != null)
        {
            // Prefers the loading screen when one exists and falls back to SceneManager.LoadScene
            // otherwise.
            LoadingController.instance.Loading(sceneName);
            return;
        }

        SceneManager.LoadScene(sceneName);
    }

    public static Intent GetExtras()
    {
        return intent;
    }

    public static void PutExtras(Intent intent)
    {
        SceneLoader.intent = intent;
    }

    private static void Clear()
    {
        intent = null;
    }
}
