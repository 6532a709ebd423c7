/*
 * Drives a scene-transition screen whose animator has close, closed, loading and open states.
 * Loading or LoadingWithoutClose stores the scene name in the static targetScene, and OnClosed
 * then switches to the scene named Loading. In that scene, Start plays the loading animation and
 * loads targetScene asynchronously with activation held back. Update lets it activate
 * delayActivation seconds after progress reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {
    public static string targetScene;
    public Animator anim;
    public static LoadingController instance;
    AsyncOperation async;
    public float closingAnimDuration = 1.2f;
    public float openingAnimDuration = 1.2f;
    public float delayActivation = 2;
    public void Awake() {
        instance = this;
    }
    void Start() {
        if("Loading".Equals(SceneManager.GetActiveScene().name)) {
            RunLoadUI();
            if(!string.Empty.Equals(targetScene)) {
                StartCoroutine("StartLoad");
            }
        }
        else if(!"Splash".Equals(SceneManager.GetActiveScene().name)) {
            anim.Play("open");
            try {
                SoundManager.Instance.PlaySoundLoadingOpenDoor();
            }
            catch (System.Exception) {

            }
        }
    }
    IEnumerator StartLoad() {
        async = SceneManager.LoadSceneAsync(targetScene);
        async.allowSceneActivation = false;
        yield return async;
    }
    void Update() {
        if (async != null)
        {
            // While activation is disallowed, Unity stops progress at 0.9, so this value means
            // loading is done and waiting.
            if (async.progress >= 0.9f)
            {
                Invoke("DelayActivation", delayActivation);
            }
        }
    }
    void DelayActivation()
    {
        async.allowSceneActivation = true;
    }
    #region function
    public void RunLoadUI() {
        anim.Play("loading");
    }
    public void Loading(string sceneName) {
        targetScene = sceneName;
        PlayCloseAnimation();
    }
    public void LoadingWithoutClose (string sceneName) {
        targetScene = sceneName;
        // Resets a paused time scale so the scene change and later timed calls are not held up by
        // a scale of zero.
        Time.timeScale = 1;
        gameObject.SetActive(true);
        OnClosed();
    }
    public void Closed() {
        gameObject.GetComponent<Canvas>().sortingLayerName = "Camera";
        gameObject.SetActive(true);
        anim.Play("closed");
    }
    void PlayCloseAnimation() {
        // Invoke runs on scaled time, so a time scale of zero would keep OnClosed from ever
        // firing.
        Time.timeScale = 1;
        gameObject.GetComponent<Canvas>().sortingLayerName = "Camera";
        gameObject.SetActive(true);
        anim.Play("close");
        // OnClosed runs once the close animation has had closingAnimDuration seconds to play.
        Invoke("OnClosed", closingAnimDuration);
    }
    #endregion
    #region callback function
    public void Open() {
        anim.Play("open");
    }
    public void OnOpened() {
        gameObject.SetActive(false);
    }
    public void OnClosed() {
        // Clears the ad controller's callbacks before the scene changes.
        if (Finder.Instance != null && Finder.Instance.adsController != null)
        {
            Finder.Instance.adsController.OnAdFailedToLoad = null;
            Finder.Instance.adsController.OnAdCompleted = null;
            Finder.Instance.adsController.OnAdStarted = null;
        }
        try {
            SoundManager.Instance.PlaySoundLoadingCloseDoor();
        }
        catch (System.Exception) {

        }
        SceneManager.LoadScene("Loading");
    }
    #endregion
}
