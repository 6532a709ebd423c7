/*
 * A tutorial step that is its own learner. When enabled, after 0.2 seconds of scaled time, it
 * listens to button, hooks itself through ShowTut and moves fakeButton onto button. A click on
 * fakeButton is passed on as a click on button, and a click on button reports tutType, which
 * BaseTut uses to hide the step and record completion. OnDisable removes both listeners and clears
 * the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonTut : BaseTut, ITutLearner
{
    public Button button;
    public Button fakeButton;
    Action<TUT_TYPE> _OnLearningCompleted;
    public Action<TUT_TYPE> OnLearningCompleted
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
        StartCoroutine(Execute(0.2f));
    }

    IEnumerator Execute(float delayTime)
    {
        // Scaled time: with Time.timeScale at 0 this wait does not finish and nothing is hooked.
        yield return new WaitForSeconds(delayTime);
        if (button == null)
        {
            yield break;
        }

        button.onClick.AddListener(HandleOnClickedButton);
        tutLearner = this;
        // Points this object's OnLearningCompleted at the base handler.
        ShowTut(tutLearner);

        fakeButton.onClick.AddListener(ForwardOnClickedEvent);
    }

    public override void ShowTut(ITutLearner tutLearner, Action OnCompletedTut = null)
    {
        base.ShowTut(tutLearner, OnCompletedTut);

        fakeButton.transform.position = button.transform.position;
    }

    void ForwardOnClickedEvent( )
    {
        if (button == null)
        {
            return;
        }

        // Gives button its selected look before onClick.Invoke runs its listeners,
        // HandleOnClickedButton among them.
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
    protected void OnDisable()
    {
        if (button == null)
        {
            return;
        }
        button.onClick.RemoveListener(HandleOnClickedButton);
        fakeButton.onClick.RemoveListener(ForwardOnClickedEvent);
        // BaseTut's HideTut disables this object while tutLearner is still set, so this clears the
        // handler before the base class drops the learner.
        if (tutLearner == null || tutLearner.OnLearningCompleted == null)
        {
            return;
        }

        tutLearner.OnLearningCompleted = null;
    }

}
