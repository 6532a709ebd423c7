// The start: builds the Splash scene's objects, builds the Loading scene's LoadingController when "Loading"
// loads, and runs frames on the simulated clock until the game has loaded the scene it chose. It prints each
// scene that loads and each analytics event and screen logged. `--completed` records a completed level first;
// `--log` shows the game's own log lines.
using System;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Debug.Echo = Array.IndexOf(args, "--log") >= 0;
        Engine.Reset("Splash");
        if (Array.IndexOf(args, "--completed") >= 0)
        {
            PlayerPrefsManager.SetCompletedStage(1);
            PlayerPrefsManager.SetCompletedLevel(1);
        }

        string chosen = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
            else chosen = scene.name;
        };
        SplashScene.Build();

        int events = 0, screens = 0;
        for (int frame = 0; chosen == null && frame < 60 * 60; frame++)
        {
            Engine.Step();
            for (; screens < FirebaseAnalytics.Screens.Count; screens++)
            {
                Console.WriteLine("analytics screen: " + FirebaseAnalytics.Screens[screens].ScreenName);
            }
            for (; events < FirebaseAnalytics.Events.Count; events++)
            {
                Console.WriteLine("analytics event: " + FirebaseAnalytics.Events[events].Name);
            }
        }
        foreach (Exception e in Engine.Exceptions) Console.WriteLine("error: " + e.Message);
        if (chosen == null || Engine.Exceptions.Count > 0)
        {
            Console.WriteLine("the game did not reach its first scene");
            return 1;
        }
        Console.WriteLine("started at " + chosen + " after " + Time.realtimeSinceStartup.ToString("0.0") + " s");
        return 0;
    }
}
