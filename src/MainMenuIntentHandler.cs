using UnityEngine;
using UnityEngine.SceneManagement;

using Firebase.Analytics;

public class MainMenuIntentHandler : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// An exception from analytics is swallowed so that intent handling below still runs.
		try {
			OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_SHOW_MAINMENU);
		} catch (System.Exception) {
		}

		var intent = SceneLoader.GetExtras();
		if (intent != null)
		{
			// Extras are applied only when they were meant for the scene that is now active.
			if (SceneManager.GetActiveScene().name.Equals(intent.SceneName))
			{
				var openMenu = intent.GetString("open_menu");
				var nextLevel = intent.GetString("next_level");

				// The level is advanced before a menu opens, so the Stage and Equip menus read the
				// new selection.
				if ("true".Equals(nextLevel))
				{
					SetNextLevel();
				}

				switch (openMenu)
				{
					case "Stage":
						var stage = PlayerPrefsManager.GetSelectedStage();
						StageMenu.Show(stage);
						break;
					case "Equip":
						EquipMenu.ShowEquip(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel());
						break;
				}
			}
		}
	}

	private void SetNextLevel()
	{
		var stageNumber = PlayerPrefsManager.GetSelectedStage();
		var levelNumber = PlayerPrefsManager.GetSelectedLevel();

		// levelOfStages is indexed by stage minus one. With 10 levels per stage, finishing level
		// 10 of stage 1 moves to stage 2, level 1; after the last level of the last stage the
		// selection stays.
		if (levelNumber >= GameConfig.Instance.levelOfStages[stageNumber - 1])
		{
			if (stageNumber < GameConfig.Instance.levelOfStages.Length)
			{
				PlayerPrefsManager.SetSelectedStage(stageNumber + 1);
				PlayerPrefsManager.SetSelectedLevel(1);
			}
		}
		else
		{
			PlayerPrefsManager.SetSelectedLevel(levelNumber + 1);
		}
	}
}
