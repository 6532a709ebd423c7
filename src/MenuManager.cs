using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates menus and dialogs from their prefabs and keeps them in two stacks (dialogs above
/// menus). Opens the scene's first menu in Start and sends the back key to the top one.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    [Tooltip("Menu opened when the scene starts")]
    public Menu startMenu;

    public Menu[] menuPrefabs;
    public Dialog[] dialogPrefabs;

    private List<Menu> menuStack = new List<Menu>();
    private List<Dialog> dialogStack = new List<Dialog>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (startMenu != null)
        {
            OpenMenu(Instantiate(startMenu, transform));
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;

        // Dialogs sit above menus, so the top dialog takes the back key first.
        dialogStack.RemoveAll(d => d == null);
        menuStack.RemoveAll(m => m == null);
        if (dialogStack.Count > 0)
        {
            dialogStack[dialogStack.Count - 1].OnBackPressed();
        }
        else if (menuStack.Count > 0)
        {
            menuStack[menuStack.Count - 1].OnBackPressed();
        }
    }

    #region Menus

    /// <summary>
    /// Instantiates the menu prefab whose component is T; its Awake sets Menu&lt;T&gt;.Instance.
    /// </summary>
    public T CreateInstance<T>() where T : Menu
    {
        foreach (Menu prefab in menuPrefabs)
        {
            if (prefab is T)
            {
                return Instantiate((T)prefab, transform);
            }
        }
        throw new System.InvalidOperationException("MenuManager has no menu prefab of type " + typeof(T).Name);
    }

    /// <summary>
    /// Puts the menu on top of the stack (moving it there if it is already open), hides the menus
    /// it covers and tells it it became visible.
    /// </summary>
    public void OpenMenu(Menu instance)
    {
        menuStack.RemoveAll(m => m == null || m == instance);
        menuStack.Add(instance);

        instance.gameObject.SetActive(true);
        instance.transform.SetAsLastSibling();
        RefreshMenusVisibility();

        instance.OnMenuBecameVisible();
    }

    /// <summary>
    /// Removes the menu from the stack and destroys or hides it. When it was on top, the menus it
    /// covered are shown again and the new top one is told it became visible.
    /// </summary>
    public void CloseMenu(Menu menu)
    {
        menuStack.RemoveAll(m => m == null);
        bool wasTop = menuStack.Count > 0 && menuStack[menuStack.Count - 1] == menu;
        menuStack.Remove(menu);

        if (menu.DestroyWhenClosed)
        {
            Destroy(menu.gameObject);
        }
        else
        {
            menu.gameObject.SetActive(false);
        }

        RefreshMenusVisibility();

        if (wasTop && menuStack.Count > 0)
        {
            menuStack[menuStack.Count - 1].OnMenuBecameVisible();
        }
    }

    /// <summary>
    /// From the top down, menus are shown until one that disables the menus underneath; the rest
    /// are hidden.
    /// </summary>
    private void RefreshMenusVisibility()
    {
        bool covered = false;
        for (int i = menuStack.Count - 1; i >= 0; i--)
        {
            Menu menu = menuStack[i];
            if (menu.gameObject.activeSelf == covered)
            {
                menu.gameObject.SetActive(!covered);
            }
            if (menu.DisableMenusUnderneath)
            {
                covered = true;
            }
        }
    }

    #endregion

    #region Dialogs

    /// <summary>
    /// Instantiates the dialog prefab whose component is T; its Awake sets Dialog&lt;T&gt;.Instance.
    /// </summary>
    public T CreateDialog<T>() where T : Dialog
    {
        foreach (Dialog prefab in dialogPrefabs)
        {
            if (prefab is T)
            {
                return Instantiate((T)prefab, transform);
            }
        }
        throw new System.InvalidOperationException("MenuManager has no dialog prefab of type " + typeof(T).Name);
    }

    public void OpenDialog(Dialog instance)
    {
        dialogStack.RemoveAll(d => d == null || d == instance);
        dialogStack.Add(instance);

        instance.gameObject.SetActive(true);
        instance.transform.SetAsLastSibling();

        instance.OnDialogBecameVisible();
    }

    public void CloseDialog(Dialog dialog)
    {
        dialogStack.RemoveAll(d => d == null);
        bool wasTop = dialogStack.Count > 0 && dialogStack[dialogStack.Count - 1] == dialog;
        dialogStack.Remove(dialog);

        if (dialog.DestroyWhenClosed)
        {
            Destroy(dialog.gameObject);
        }
        else
        {
            dialog.gameObject.SetActive(false);
        }

        if (wasTop && dialogStack.Count > 0)
        {
            dialogStack[dialogStack.Count - 1].OnDialogBecameVisible();
        }
    }

    #endregion
}
