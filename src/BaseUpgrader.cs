using UnityEngine.Assertions;
using UnityEngine;

// upgrader usually upgrade infor as a lot of time updated and run after until intance game object is destroyed
// it would better to always minize heavy mission for upgrader script
// so that after game launche, all of necessary infor to take up weapon would be created at start
// after creating infor, we just assign it to another object to update while play game
public abstract class BaseUpgrader<T> : MonoBehaviour where T : BaseInfor {
	public string title;
	public bool isUnlock; // unlock property
	/// <summary>
	/// Keys must differ between upgraders or they overwrite each other's saved state.
	/// </summary>
	protected string levelKey; // upper and lower but same fundamental
	protected string unlockKey;

	[Header("Display Sprites")]
	public DisplaySprites[] displaySpritesList;

	// because we would like to upgrade this weapon
	[HideInInspector]
	public int currentLevel;

	protected abstract void InitKeys();
	protected abstract T GetUpgradeInfor (T t, int level);
	public abstract T GetCurrentInfor();
	public abstract T GetInfor (int level);

	[Header("Cost")]
	public OpCoin baseCost = new OpCoin();
	public float multiplierCostForGold = 1f;
	public float multiplierCostForRuby = 1f;

	[Header("Unlock")]
	public OpCoin costToUnlock = new OpCoin();

	[Header ("Damage")]
	public float damPercentPlus = 0.01f;
	public float baseDamage = 100f;

	[Header("Level")]
	public int maxLevel = 6;

	// override this method to inherit start method
	protected virtual void Start() {
		InitKeys ();
		Load ();
	}

	//========================== save and load ===========================
	public virtual void Save() {
		PlayerPrefsManager.SetInt (levelKey, currentLevel);
	}

	public virtual void Load() {		
		currentLevel = PlayerPrefsManager.GetInt (levelKey, 0);
		// Stored as 1 for unlocked; any other value or a missing key reads as locked.
		isUnlock = PlayerPrefsManager.GetInt (unlockKey, 0) == 1 ? true : false;
	}

	public virtual void SaveUnlockState() {
		PlayerPrefsManager.SetInt (unlockKey, isUnlock ? 1 : 0);
	}

	//========================== upgrade ===========================
	public virtual void Upgrade() {
		if (!isUnlock) {
			Debug.LogWarning ("this weapon is locking");
			return;
		}
		
		currentLevel++;

		if (currentLevel <= maxLevel) {
			Save ();
		} else {
			currentLevel = maxLevel;
			Debug.LogWarning("can't upgrade more");
		}
	}

	/// <summary>
	/// True while below maxLevel; unlock state is not checked here.
	/// </summary>
	public virtual bool CanUpgrade() {
		return currentLevel < maxLevel;
	}

	//========================== unlock ===========================
	public virtual void Unlock() {
		isUnlock = true;
		SaveUnlockState ();
	}
}
