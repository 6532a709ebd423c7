// The engine's part for the Splash and Loading scenes (scenes are not written): builds the objects they hold
// and sets their inspector fields. Used by the start (Program.cs) and by the tests.
using UnityEngine;

public static class SplashScene
{
    /// <summary>The Splash scene: the persistent managers, the door-closing LoadingController and the splash.</summary>
    public static void Build()
    {
        GameObject audioSourcePrefab = Engine.Prefab("AudioSource", typeof(AudioSource));
        GameObject soundObject = new GameObject("SoundManager", typeof(AudioSource));
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        sound.audioSourcePrefab = audioSourcePrefab;
        sound.musicSource = soundObject.GetComponent<AudioSource>();
        sound.mainAudioSource = new GameObject("MainAudio", typeof(AudioSource)).GetComponent<AudioSource>();
        sound.mainAudioSource.transform.SetParent(soundObject.transform);
        sound.splashMusic = Clip("splash");
        sound.menuMusic = Clip("menu");
        sound.gamePlayMusic = Clip("gameplay");
        sound.soundOpenDoor = Clip("open_door");
        sound.soundCloseDoor = Clip("close_door");
        sound.soundButton = Clip("button");

        GameObject pool = Engine.Prefab("ObjectPool", typeof(ObjectPool));
        new GameObject("SpawnerManager").AddComponent<SpawnerManager>().ObjectPoolMain = pool;
        new GameObject("OneTracker").AddComponent<OneTracker>();
        new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
        BuildLoadingController();
        new GameObject("Splash").AddComponent<SplashController>();
    }

    /// <summary>The LoadingController with its Animator and Canvas, as the Splash and Loading scenes hold it.</summary>
    public static LoadingController BuildLoadingController()
    {
        GameObject loading = new GameObject("LoadingCanvas", typeof(Canvas), typeof(Animator));
        LoadingController controller = loading.AddComponent<LoadingController>();
        controller.anim = loading.GetComponent<Animator>();
        return controller;
    }

    static AudioClipExtend Clip(string name)
    {
        return new AudioClipExtend { clip = new AudioClip { name = name, length = 1f } };
    }
}
