/*
 * Plays the splash sound and logs a tracking event. After delayToMainMenu real-time seconds it
 * opens the tutorial on a first launch or the main menu otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashController : MonoBehaviour
{
    public float delayToMainMenu = 6;

    IEnumerator Start()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundSplash();
        // A tracking failure is swallowed so it cannot stop the scene change.
        try
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_SHOW_SPLASH);
        }
        catch (System.Exception)
        {   
            
        }
       
        yield return new WaitForSecondsRealtime(delayToMainMenu);
        // A first launch means the intro was not passed and no level or stage is completed.
        bool isFirstOpen = !PlayerPrefsManager.IsPassIntro() && PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0;
        LoadingController.instance.Loading(isFirstOpen ? "Tutorial" : "MainMenu");
    }
}
