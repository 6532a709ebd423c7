/*
 * Shows the level grid of one stage. Show opens the menu, records the stage number, sets its title
 * from a fixed table of three names, fills the level buttons and sends an open event. Init numbers
 * the preset level buttons from 1, locks them according to LevelManager, shows stars only for
 * levels with saved data, and rebinds each click. A click on an unlocked level saves the stage and
 * level to player prefs and opens EquipMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class StageMenu : Menu<StageMenu> {
	public TextMeshProUGUI title;
	public TopBarMenu topBarMenu;

	public GameObject levelButtonPrefab;

	public Transform map;

	public Sprite defaultUnlockedImage;
	public Sprite defaultLockedImage;
	public Sprite defaultLockedPressedImage;

	public Sprite starOn;
	public Sprite starOff;

	/// <summary>
	/// One-based: stageTitle and demoStageSprites are read at stage - 1, so titles exist for stages
	/// 1 to 3.
	/// </summary>
	private int stage = 1;

	public Image demoStageImage;
	public Sprite[] demoStageSprites;

	private readonly string[] stageTitle = { "MEGA MALL", "WALL STREET", "AIRPORT" };

	public static void Show(int stage) {
		// The menu is opened before Instance is used, and stage is stored before Init because Init
		// reads it.
		Menu<StageMenu>.Open();
		Instance.stage = stage;
		Instance.title.SetText(Instance.stageTitle[stage - 1]);
		Instance.Init();
		OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_OPEN_STAGE, stage));
	}

	public static void Hide() {
		Menu<StageMenu>.Close();
	}

	private DynamicGrid dynamicGrid;

	public LevelButton[] levelButtons;

	private void Init() {
		topBarMenu.BtnLeftAction = Menu<StageMenu>.Close;
		topBarMenu.BtnRubyAction = OnRubyButtonClick;
		topBarMenu.BtnGoldAction = OnGoldButtonClick;

		StageData stageData = LevelManager.Instance.GetStageData(stage);
		for (int i = 0; i < levelButtons.Length; ++i) {
			levelButtons[i].SetTitle((i + 1).ToString());
			levelButtons[i].SetDefaultImages(defaultUnlockedImage, defaultLockedImage, defaultLockedPressedImage, starOn, starOff);
			bool isUnlock = LevelManager.Instance.IsLevelUnlocked(stage, i + 1);
			levelButtons[i].SetLocked(!isUnlock);
			// Each button is reset to zero hidden stars first, because the same buttons are reused
			// for every stage and only levels with LevelData show stars again.
			levelButtons[i].SetStars(0);
			levelButtons[i].ShowStar(false);

			if (stageData != null) {
				LevelData levelData = LevelManager.Instance.GetLevelData(stageData, i + 1);
				if (levelData != null) {
					levelButtons[i].ShowStar(true);
					levelButtons[i].SetStars(levelData.stars);
				}
			}

			// A fresh local per pass gives each click lambda its own number; capturing i would
			// give every button the loop's final value.
			int level = i + 1;
			// The listener of an earlier Show is removed first, so a reopened menu runs one click once.
			levelButtons[i].GetComponent<Button>().onClick.RemoveAllListeners();
			levelButtons[i].GetComponent<Button>().onClick.AddListener(() => {
				OnLevelButtonClick(level);
			});
		}

		// Length >= stage keeps index stage - 1 in range, so stage 2 needs at least two sprites. A
		// null sprite leaves the previous image in place.
		if (demoStageImage != null && demoStageSprites.Length >= stage) {
			if (demoStageSprites[stage - 1] != null) {
				demoStageImage.sprite = demoStageSprites[stage - 1];
			}
		}
	}

	void OnLevelButtonClick(int level) {
		// The lock is checked again at click time, so locked buttons do nothing.
		var isUnlock = LevelManager.Instance.IsLevelUnlocked(stage, level);
		if (!isUnlock) {
			return;
		}

		PlayerPrefsManager.SetSelectedStage(stage);
		PlayerPrefsManager.SetSelectedLevel(level);
		EquipMenu.ShowEquip(stage, level);
	}

	void OnRubyButtonClick() {
		BankMenu.Show();
	}

	void OnGoldButtonClick() {
		BankMenu.Show();
	}

}
