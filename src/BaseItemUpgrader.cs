/*
 * Builds an item's per-level stats (health, damage, delay, duration, radius, cost, display sprite)
 * from inspector base values and per-level percentages. Each result is cached in lastInfor, and a
 * request for exactly the next level scales that cached infor once. Any other level is rebuilt
 * from the base values. Subclasses create the concrete infor and call GetUpgradeInfor from
 * GetInfor.
 */
using UnityEngine;

public abstract class BaseItemUpgrader<T> : BaseUpgrader<T> where T : BaseItemInfor {
	public ITEM_TYPE type;

	/// <summary>
	/// Same object that was returned to the caller, so editing a returned infor shifts the starting
	/// point for a following next-level request.
	/// </summary>
	protected BaseItemInfor lastInfor;

	[Header ("health")]
	public float baseHealth = 100f;
	public float healthIncreasingPercent = 0.02f;

	[Header ("delay")]
	public float baseDelay = 2f;
	public float delayDecreasingPercent = 0.05f;

	[Header ("duration")]
	public float baseDuration = 2f;
	public float durationIncreasingPercent = 0.05f;

	[Header ("radius")]
	public float baseRadius = 5f;
	public float radiusIncreasingPercent = 0.02f;

	/// <summary>
	/// Stats compound per level: baseHealth 100 at 2% gives 102 then 104.04, and baseDelay 2 at 5%
	/// gives 1.9 then 1.805.
	/// </summary>
	protected override T GetUpgradeInfor (T t, int level) {
		t.type = type;
		t.isUnlock = isUnlock;
		t.maxLevel = maxLevel;

		// A negative level still gets type, unlock state and max level written to t, but the
		// caller receives null.
		if (level < 0) {
			Debug.LogError ("level must be greater or equal zero!");
			return null;
		}

		if (level == 0) { // the first time
			t.title = title;
			t.level = level;
			// Cost is linear in level and truncated to int: gold 100 with multiplier 1.5 at level
			// 2 gives 100*3*1.5 = 450.
			t.cost.gold = (int) (baseCost.gold * (level + 1) * multiplierCostForGold);
			t.cost.ruby = (int) (baseCost.ruby * (level + 1) * multiplierCostForRuby);
			t.costToUnlock = costToUnlock;
			t.health = baseHealth;
			t.damage = baseDamage;
			t.delay = baseDelay;
			t.duration = baseDuration;
			t.radius = baseRadius;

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

		// due to all property of weapon is inter relevant so everytime we upgrade, we have
		// to use the last one not to create a new infor
		if (lastInfor != null && lastInfor.level == level - 1) {
			// Asking for the same level twice, or skipping a level, falls through to the rebuild
			// branch instead.
			t.health = lastInfor.health * (1 + healthIncreasingPercent);
			t.damage = lastInfor.damage * (1 + damPercentPlus);
			t.delay = lastInfor.delay * (1 - delayDecreasingPercent);
			t.duration = lastInfor.duration * (1 + durationIncreasingPercent);
			t.radius = lastInfor.radius * (1 + radiusIncreasingPercent);

			if (displaySpritesList.Length > 0) {
				// Levels at or beyond the array length use the last entry (three entries and level
				// 5 use index 2). Otherwise the entry whose own level matches is used, else the
				// first entry.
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
			t.health = baseHealth;
			t.damage = baseDamage;
			t.delay = baseDelay;
			t.duration = baseDuration;
			t.radius = baseRadius;

			for (int i = 1; i <= level; i++) {
				t.health *= (1 + healthIncreasingPercent);
				t.damage *= (1 + damPercentPlus);
				t.delay *= (1 - delayDecreasingPercent);
				t.duration *= (1 + durationIncreasingPercent);
				t.radius *= (1 + radiusIncreasingPercent);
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
}
