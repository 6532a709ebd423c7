/*
 * Base for tutorial steps that save completion per tutType through PlayerPrefsManager under the
 * key "TUT_" plus tutType. ShowTut keeps a learner and an optional callback and points the
 * learner's OnLearningCompleted at HandleOnLearningCompleted. When the learner reports this
 * tutType, the step hides, marks itself complete if isSingleTut, runs the callback and unhooks the
 * learner.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class BaseTut : MonoBehaviour, ITutor
{
    public TUT_TYPE tutType;

    [HideInInspector] public bool isSingleTut = true;

    System.Action onCompletedTut;

    public int CompletedStatus
    {
        get
        {
            // Read from storage on every get, defaulting to 0 when nothing is saved.
            return PlayerPrefsManager.GetInt(prefx + tutType, 0);
        }
        set
        {
            completedStatus = value;
            PlayerPrefsManager.SetInt(prefx + tutType, value);
        }
    }
    private int completedStatus;

    public Action OnCompletedTut
    {
        get
        {
            return onCompletedTut;
        }

        set
        {
            onCompletedTut = value;
        }
    }
    protected ITutLearner tutLearner;

    string prefx = "TUT_";
    private void Awake()
    {
        // Writes the stored value back through the setter, so completedStatus matches storage from
        // the start.
        CompletedStatus = PlayerPrefsManager.GetInt(prefx + tutType, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void ShowTut(ITutLearner tutLearner, Action OnCompletedTut = null)
    {

        // A null learner returns before anything is stored, so any earlier callback and learner
        // stay as they were.
        if (tutLearner == null)
        {
            return;
        }
        // A null callback keeps the previously set OnCompletedTut rather than clearing it.
        if (OnCompletedTut != null)
        {
            this.OnCompletedTut = OnCompletedTut;
        }
        if (tutLearner != null)
        {
            this.tutLearner = tutLearner;
        }

        // Replaces whatever handler the learner had, so only this step hears its completion.
        tutLearner.OnLearningCompleted = HandleOnLearningCompleted;

    }

    protected virtual void HideTut()
    {
        gameObject.SetActive(false);


    }

    protected virtual void HandleOnLearningCompleted(TUT_TYPE tutType)
    {
        // Reports for other tutorial types are ignored and leave the hooks in place.
        if (tutType != this.tutType)
        {
            return;
        }


        HideTut();

        if (isSingleTut)
        {
            CompletedStatus = 1;
        }

        if (OnCompletedTut != null)
        {
            OnCompletedTut();
        }

        // Unhooked after the callback, so a later report from the same learner no longer reaches
        // this step.
        tutLearner.OnLearningCompleted = null;
        tutLearner = null;
    }

}
