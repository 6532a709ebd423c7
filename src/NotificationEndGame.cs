/*
 * Singleton end-of-game notification built on Dialog<T>. ShowUp opens it, restarts its "ShowUp"
 * animation, waits that clip's length plus 2 seconds in real time and closes it. The coroutine
 * runs on Instance, so static callers such as GameManager can yield on it. Back presses are
 * ignored while it is shown.
 */
using UnityEngine;
using System.Collections;

public class NotificationEndGame : Dialog<NotificationEndGame>
{
    private CanvasGroup canvasGroup;
    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        // Components are cached on Instance after base.Awake, and the static coroutines use them
        // from there.
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
        Instance.animator = Instance.GetComponent<Animator>();
    }

    /// <summary>
    /// Opens the dialog
    /// Starts counting number
    /// </summary>
    public static IEnumerator ShowUp()
    {
        Open();
        yield return Instance.StartCoroutine(CountNumber());
    }

    private static IEnumerator CountNumber()
    {
        Instance.canvasGroup.alpha = 1f;

        // Layer -1 with normalized time 0 restarts the state from its start, even if it played
        // before.
        Instance.animator.Play("ShowUp", -1, 0);

        // Real-time waiting lets this finish while GameManager holds timeScale at 0; e.g. a 1.5 s
        // clip waits 3.5 s.
        yield return new WaitForSecondsRealtime(Instance.animator.GetCurrentAnimatorStateInfo(0).length + 2f);

        Hide();
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// Empty so the back button cannot dismiss the notification.
    /// </summary>
    public override void OnBackPressed()
    {
    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();
    }
}
