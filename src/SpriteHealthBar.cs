/*
 * Clamps the value to 0..1 and writes it to the sprite material's _Fill shader property.
 */
using UnityEngine;

public class SpriteHealthBar : MonoBehaviour
{
    public SpriteRenderer spriteProgress;

    public void Fill(float value)
    {
        value = Mathf.Clamp(value, 0, 1);
        spriteProgress.material.SetFloat("_Fill", value);
    }
}
