/*
 * Self-typed singleton base for menus. The concrete menu T stores itself in static Instance on
 * Awake and clears it on destroy. Open creates the menu through MenuManager.CreateInstance when it
 * is absent, or else reactivates the existing object, and then passes it to MenuManager.OpenMenu.
 * Back goes through Close, and becoming visible broadcasts a menu-opened trigger through
 * GlobalEventsTrigger.
 */
using System;
using UnityEngine;

public abstract class Menu<T> : Menu where T : Menu<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        // The constraint T : Menu<T> means each concrete subclass names itself as T, so this cast
        // holds. A subclass declared with a different T would throw here.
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
            MenuManager.Instance.CreateInstance<T>();
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }
        MenuManager.Instance.OpenMenu(Instance);
    }

    protected static void Close()
    {
        if (Instance == null)
            return;
        MenuManager.Instance.CloseMenu(Instance);
    }

    public override void OnBackPressed()
    {
        Close();
    }

    public override void OnMenuBecameVisible()
    {
        GlobalEventsTrigger.TriggerOnMenuOpened(this);
    }
}

/// <summary>
/// Base class for every Canvas object.
/// </summary>
public abstract class Menu : MonoBehaviour
{
    [Tooltip("Destroy the Game Object when menu is closed (reduces memory usage)")]
    public bool DestroyWhenClosed = true;

    [Tooltip("Disable menus that are under this one in the stack")]
    public bool DisableMenusUnderneath = true;

    public abstract void OnMenuBecameVisible();
    public abstract void OnBackPressed();

}
