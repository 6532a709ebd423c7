/*
 * A lazily created plain singleton, not a scene component, holding tuning caps for weapons, items
 * and zombies, starting gold and ruby rewards, and the level count of each stage.
 */
using UnityEngine;

public class GameConfig {
    private static GameConfig _instance;
    public static GameConfig Instance {
        get {
            if (_instance == null) {
                _instance = new GameConfig();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Three stages with 16 levels each.
    /// </summary>
    public int[] levelOfStages = new[] { 16, 16, 16 };

    public int maxWeaponDamage = 5000;
    public float minWeaponFireRate = 0.01f;
    public int maxWeaponBackpackAmmo = 300;
    public float maxWeaponCritHitChange = 1.0f;
    
    public int maxItemDamage = 7000;
    public int minItemCoolDownDelay = 10;
    public float maxItemDuration = 15.0f;

    public int rewardGoldsBegin = 1000;
    public int rewardRubysBegin = 5;
    
    public float maxZombieDam = 10.0f;
    public float maxZombieHealth = 25000.0f;
    public float maxZombieSpeed = 200.0f;
    
}
