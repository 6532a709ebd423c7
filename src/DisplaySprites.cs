using System;
using UnityEngine;

/// <summary>
/// Sprites shown for a weapon or item from a given level on (set per level in the upgrader).
/// </summary>
[Serializable]
public class DisplaySprites
{
    public int level;
    public Sprite equipSprite;
    public Sprite equipSpriteLocked;
    public Sprite shopSprite;
    public Sprite inGameSprite;
    public Sprite inGameSpriteInactive;
}
