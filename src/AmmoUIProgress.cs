/*
 * Base for ammo displays; both overloads do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class AmmoUIProgress : MonoBehaviour
{
    public virtual void ShowProgress(float progress)
    {

    }

    public virtual void ShowProgress(float progress, int clip)
    {

    }
}
