using UnityEngine;

// upgrader usually upgrade infor as a lot of time updated and run after until intance game object is destroyed
// it would better to always minize heavy mission for upgrader script
// so that after game launche, all of necessary infor to take up weapon would be created at start
// after creating infor, we just assign it to another object to update while play game
public abstract class BaseWeaponUpgrader<T> : BaseUpgrader<T> where T : BaseWeaponInfor {
	[Header ("Fire Rate")]
	public float baseFirerate;
	public float fireRatePercentDecrease;

	[Header ("Max Ammor")]
	public float maxAmorPercentPlus;
	public int baseAmmoInClip;

	[Header ("Crit Chance")]
	public float critChancePercentPlus;
	public float baseCritChance;

	public WEAPON_TYPE type;

	private float currentDam;
	private float currentCritChance;

	private OpCoin currentCost;
	private float currentFirerate;
	private float currentMaxAmor;

	protected BaseWeaponInfor lastInfor;

	public int baseMaxClip = 10;

	protected override void Start () {
		base.Start ();
		// These fields are only set here and not read by the level formula.
		currentCost = baseCost;
		currentDam = baseDamage;
		currentFirerate = baseFirerate;
		currentCritChance = baseCritChance;
	}

	protected override T GetUpgradeInfor (T t, int level) {
		t.type = type;
		t.isUnlock = isUnlock;
		t.maxLevel = maxLevel;

		if (level < 0) {
			Debug.LogError ("level must be greater or equal zero!");
			return null;
		}

		if (level == 0) { // the first time
			t.title = title;
			t.level = level;
			t.cost.gold = (int) (baseCost.gold * (level + 1) * multiplierCostForGold);
			t.cost.ruby = (int) (baseCost.ruby * (level + 1) * multiplierCostForRuby);
			t.costToUnlock = costToUnlock;
			t.damage = baseDamage;
			t.fireRate = baseFirerate;
			t.critChance = baseCritChance;
			t.ammoInClip = baseAmmoInClip;
			t.maxClip = baseMaxClip;

			if (displaySpritesList.Length > 0) {
				t.displaySprites = displaySpritesList [0];
			}

			lastInfor = t;

			return t;
		}

		t.title = title;
		t.level = level;
		t.cost.gold = (int) (baseCost.gold * (level + 1) * multiplierCostForGold);
		t.cost.ruby = (int) (baseCost.ruby * (level + 1) * multiplierCostForRuby);
		t.costToUnlock = costToUnlock; // not affect by upgrading
		// maxClip does not scale with level.
		t.maxClip = baseMaxClip;

		// due to all property of weapon is inter relevant so everytime we upgrade, we have
		// to use the last one not to create a new infor
		if (lastInfor != null && lastInfor.level == level - 1) {
			t.damage = lastInfor.damage * (1 + damPercentPlus);
			t.fireRate = lastInfor.fireRate * (1 - fireRatePercentDecrease);
			// Truncated to int every level, so small percents can leave ammo unchanged: 10 at 0.05
			// gives 10.5, stored as 10.
			t.ammoInClip = (int) (lastInfor.ammoInClip * (1 + maxAmorPercentPlus));
			t.critChance = lastInfor.critChance * (1 + critChancePercentPlus);
			if (displaySpritesList.Length > 0) {
				if (level >= displaySpritesList.Length) { // out of array range
					t.displaySprites = displaySpritesList [displaySpritesList.Length - 1];
				} else {
					int id = -1;
					for (int i = 0; i < displaySpritesList.Length; i++) {
						if (displaySpritesList [i].level == level) {
							id = i;
							break;
						}
					}

					if (id == -1) { // not found
						t.displaySprites = displaySpritesList [0];
					} else {
						t.displaySprites = displaySpritesList [id];
					}
				}
			}

			lastInfor = t;

			return t;
		} else {
			// the last infor is unknown, so rebuild it from the base values
			t.damage = baseDamage;
			t.fireRate = baseFirerate;
			// Ammo is truncated inside the loop, matching the step path, so both paths give equal
			// counts.
			t.ammoInClip = baseAmmoInClip;
			t.critChance = baseCritChance;

			for (int i = 1; i <= level; i++) {
				t.damage *= (1 + damPercentPlus);
				t.fireRate *= (1 - fireRatePercentDecrease);
				t.ammoInClip = (int) (t.ammoInClip * (1 + maxAmorPercentPlus));
				t.critChance *= (1 + critChancePercentPlus);
				lastInfor = t;
			}

			if (displaySpritesList.Length > 0) {
				if (level >= displaySpritesList.Length) { // out of array range
					t.displaySprites = displaySpritesList [displaySpritesList.Length - 1];
				} else {
					int id = -1;
					for (int i = 0; i < displaySpritesList.Length; i++) {
						if (displaySpritesList [i].level == level) {
							id = i;
							break;
						}
					}

					if (id == -1) { // not found
						t.displaySprites = displaySpritesList [0];
					} else {
						t.displaySprites = displaySpritesList [id];
					}
				}
			}

			lastInfor = t;

			return t;
		}
	}

	protected virtual void Update () { }
}
