/*
 * Public static Show and Hide for menus opened without arguments, forwarding to the protected Open
 * and Close.
 */
using UnityEngine;

public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
{
    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }
}
