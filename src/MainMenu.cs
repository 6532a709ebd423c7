/*
 * Runs the main menu: its buttons open the stage, shop, equip, bank, quest, settings and cinema
 * screens, and back opens the exit menu. Each time the menu becomes visible, it updates the stage
 * buttons and the top bar, hides the cinema button and requests a cinema ad whose load event shows
 * the button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : SimpleMenu<MainMenu>
{
	public TopBarMenu topBarMenu;
	[SerializeField]
	private GameObject btnEquip;
	[SerializeField]
	private GameObject btnShop;
	[SerializeField]
	private GameObject btnCinema;
	[SerializeField]
	private GameObject btnStage1;
	[SerializeField]
	private GameObject btnStage2;
	[SerializeField]
	private GameObject btnStage3;
	[SerializeField]
	private FirstTimePurchasePanel firstTimePurchasePanel = null;

	private void Start()
	{
		this.topBarMenu.BtnLeftAction = OnSettingButtonClick;
		this.topBarMenu.BtnRubyAction = OnRubyButtonClick;
		this.topBarMenu.BtnGoldAction = OnGoldButtonClick;
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_MAIN_MENU);

		// The equip button is hidden here, and nothing in this class shows it again.
		btnEquip.SetActive(false);
	}

	public override void OnMenuBecameVisible()
	{
		base.OnMenuBecameVisible();

		// Mo khoa cac nut
		if (this.btnStage2 != null)
		{
			// The null checks let a scene leave out the stage 2 and stage 3 buttons.
			this.btnStage2.SetActive(LevelManager.Instance.IsLevelUnlocked(2, 1));
		}
		if (this.btnStage3 != null)
		{
			this.btnStage3.SetActive(LevelManager.Instance.IsLevelUnlocked(3, 1));
		}
		this.topBarMenu.Refresh();

		// Hidden on every visit, so the button appears only after a Cinema ad reports loaded.
		btnCinema.SetActive(false);

		firstTimePurchasePanel.Check();

		// Assignment replaces any earlier OnAdLoaded handler; loads for other placements are
		// ignored.
		Finder.Instance.adsController.OnAdLoaded = new System.Action<AdNetwork, AdPlacement>((network, placement) => {
			if(placement == AdPlacement.Cinema)
			{
				btnCinema.SetActive(true);
			}
			
		});
		Finder.Instance.adsController.Load(AdPlacement.Cinema, AdNetwork.UnityAds);
	}

	public void OnStageButtonClick(int stage)
	{
		PlayerPrefsManager.SetSelectedStage(stage);
		StageMenu.Show(stage);
	}

	public void OnShopButtonClick()
	{
		EquipMenu.ShowShop();
	}

	public void OnCinemaButtonClick()
	{
		Cinema.Show();
	}

	public void OnEquipButtonClick()
	{
		EquipMenu.ShowEquip();
	}

	public void OnRubyButtonClick()
	{
		BankMenu.Show();
	}

	public void OnGoldButtonClick()
	{
		// Gold and ruby both open the same bank menu.
		BankMenu.Show();
	}


	public void OnQuestButtonClick()
	{
		QuestMenu.Show();
	}

	public void OnSettingButtonClick()
	{
		SettingMenu.Show();
	}

	public override void OnBackPressed()
	{
		ExitMenu.Show();
	}

	public Button GetBtnStage1()
	{
		return btnStage1.GetComponent<Button>();
	}
}
