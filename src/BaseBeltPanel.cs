/*
 * Abstract contract for belt panels that can be shown, hidden and given progress.
 */
using UnityEngine;

public abstract class BaseBeltPanel : MonoBehaviour
{
    public abstract void Active();
    public abstract void DeActive();
    public abstract void ShowProgress(float progress);
}
