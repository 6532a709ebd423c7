/*
 * Self-typed singleton base for dialogs. Each concrete dialog T stores itself in the static
 * Instance on Awake and clears it on destroy. Open asks MenuManager to create the dialog when
 * there is no instance, or else reactivates the existing object, and then hands it to MenuManager
 * to show. Close and the back button both go through MenuManager, and Close does nothing when no
 * instance exists.
 */
using System;
using UnityEngine;

public abstract class Dialog<T> : Dialog where T : Dialog<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }

    protected static void Open()
    {
        if (Instance == null)
        {
            // OpenDialog below uses Instance, so T's Awake must have set it during this creation.
            MenuManager.Instance.CreateDialog<T>();
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }
        MenuManager.Instance.OpenDialog(Instance);
    }

    protected static void Close()
    {
        if (Instance == null)
            return;
        MenuManager.Instance.CloseDialog(Instance);
    }

    public override void OnBackPressed()
    {
        Close();
    }

    public override void OnDialogBecameVisible()
    {
        GlobalEventsTrigger.TriggerDialogOpened(this);
    }
}

/// <summary>
/// Base class for every Dialog type.
/// </summary>
public abstract class Dialog : MonoBehaviour
{
    [Tooltip("Destroy the Game Object when dialog is closed (reduces memory usage)")]
    public bool DestroyWhenClosed = true;

    public abstract void OnDialogBecameVisible();
    public abstract void OnBackPressed();
}
