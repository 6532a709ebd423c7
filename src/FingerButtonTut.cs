/*
 * A guided-click tutorial step that is its own learner. When enabled, after 0.1 seconds of real
 * time, it listens to button, hooks itself through ShowTut and moves fakeButton onto button. It
 * also moves holeBG there unless ignoreButtonPos is set. Then it shows holeBG, finger, dialog,
 * txtMsg and fakeButton in turn. Clicks on fakeButton are passed on to button, and a click on
 * button reports tutType so BaseTut hides the step and records completion. Real-time waits keep
 * the sequence going while Time.timeScale is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FingerButtonTut : BaseTut, ITutLearner
{
    public GameObject holeBG;
    public GameObject finger;
    public GameObject dialog;
    public Button fakeButton;
    public TextMeshProUGUI txtMsg;

    public bool ignoreButtonPos;

    public Button button;


    /// <summary>
    /// With these values, holeBG appears 0.2 seconds after enabling, finger at 0.3, dialog at 0.4,
    /// and txtMsg and fakeButton at 0.5.
    /// </summary>
    float intervalDelayBG = 0.1f;
    float intervalDelayFinger = 0.1f;
    float intervalDelayDialog = 0.1f;

    private Action<TUT_TYPE> _OnLearningCompleted;


    /// <summary>
    /// Virtual so subclasses can change where completion reports go.
    /// </summary>
    public virtual Action<TUT_TYPE> OnLearningCompleted
    {
        get
        {
            return _OnLearningCompleted;
        }

        set
        {
            _OnLearningCompleted = value;
        }
    }

    protected void OnEnable()
    {
        StartCoroutine(Execute());
    }



    IEnumerator Execute()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        if (button == null)
        {
            yield break;
        }


        button.onClick.AddListener(HandleOnClickedButton);
        tutLearner = this;
        ShowTut(tutLearner);

        fakeButton.onClick.AddListener(ForwardOnClickedEvent);

        yield return new WaitForSecondsRealtime(intervalDelayBG);
        if (holeBG.activeInHierarchy == false)
        {
            this.holeBG.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(intervalDelayFinger);
        if (finger.activeInHierarchy == false)
        {
            this.finger.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(intervalDelayDialog);


        if (dialog.activeInHierarchy == false)
        {
            dialog.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(intervalDelayDialog);

        // txtMsg is optional; a null reference skips this step.
        if (txtMsg != null && !txtMsg.gameObject.activeInHierarchy)
        {
            txtMsg.gameObject.SetActive(true);
        }



        var fakeBtnObj = fakeButton.gameObject;

        // fakeButton is shown last, so forwarded clicks are only possible once the whole prompt is
        // visible.
        if (!fakeBtnObj.activeSelf)
        {
            fakeBtnObj.SetActive(true);
        }
    }

    public override void ShowTut(ITutLearner tutLearner, Action OnCompletedTut = null)
    {
        base.ShowTut(tutLearner, OnCompletedTut);

        fakeButton.transform.position = button.transform.position;
        if (ignoreButtonPos)
        {
            return;
        }
        holeBG.transform.position = button.transform.position;
    }

    void ForwardOnClickedEvent()
    {
        if (button == null)
        {
            return;
        }

        button.Select();
        button.OnSelect(null);
        button.onClick.Invoke();
    }

    void HandleOnClickedButton()
    {
        if (OnLearningCompleted == null)
        {
            return;
        }

        OnLearningCompleted(tutType);
    }
    /// <summary>
    /// Unlike ButtonTut, this leaves OnLearningCompleted as it is. Disabling also stops the reveal
    /// coroutine, and enabling again restarts it with fresh listeners.
    /// </summary>
    protected void OnDisable()
    {
        if (button == null)
        {
            return;
        }
        button.onClick.RemoveListener(HandleOnClickedButton);
        fakeButton.onClick.RemoveListener(ForwardOnClickedEvent);
    }
}
