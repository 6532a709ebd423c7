using UnityEngine;

/// <summary>
/// The visible heal circle of a healer zombie: its sprites are shown while a heal pulse runs.
/// </summary>
public class EffectHealArea : MonoBehaviour
{
    public void Enable()
    {
        SetVisible(true);
    }

    public void Disable()
    {
        SetVisible(false);
    }

    private void SetVisible(bool isVisible)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRenderer.enabled = isVisible;
        }
    }
}
