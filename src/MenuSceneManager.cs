/*
 * Runs the menu scene's startup and its tutorial chain. Start listens for menu-opened events and
 * shows a cover screen while it restores saved music and sound volumes, starts menu music and
 * moves banked bonus coins into the wallet. It then removes the cover and, on the first visit
 * only, waits for the daily bonus to finish before running the stage-button tutorial. Each opened
 * menu is checked after a 0.1s delay. The stage menu gets a level-button tutorial. The non-shop
 * equip menu gets the upgrade-then-start tutorial on its first visit, and later a four-step AK47
 * tutorial linked by completion callbacks.
 */
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BeltaTec;
using TMPro;
using System.Collections.Generic;
using System;

public class MenuSceneManager : MonoBehaviour
{
    [SerializeField] public GameObject protectScreen;
    private static Action ts;

    private IEnumerator Start()
    {
        EventManager.Instance.AddListener<Event_MenuOpened>(OnMenuOpened);
        if (!protectScreen.activeSelf)
        {
            protectScreen.SetActive(true);
        }
        yield return new WaitForSeconds(0.1f); // waitting for tut sub method started completed

        float musikVolume = PlayerPrefsManager.GetMusicVolume();      //get saved data of music volume
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(musikVolume); // set new music volume after loading

        SingletonBehaviour<SoundManager>.Instance.PlayMenuMusic();

        float soundVolume = PlayerPrefsManager.GetSoundVolume();      //get saved data of sound volume
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(soundVolume); // set new sound volume after loading

        // The coins are credited and the stored amount is set to zero, so they are paid only once.
        // The top bar is then refreshed to show the new gold total.
        int bonusCoins = PlayerPrefsManager.GetBonusCoins();
        MoneySystem.Instance.AddGolds(bonusCoins);
        bonusCoins = 0;
        PlayerPrefsManager.SetBonusCoins(bonusCoins);
        FindObjectOfType<TopBarMenu>().Refresh();



        yield return new WaitForSeconds(2f);

        if (protectScreen.activeSelf)
        {
            protectScreen.SetActive(false);
        }

        // VISIT_GAME counts launches. Only while it is 0 is the daily-bonus listener added, and
        // the counter is raised so later launches skip this step.
        int visitCount = PlayerPrefs.GetInt("VISIT_GAME", 0);

        if (visitCount > 0)
        {
            yield break;
        }

        EventManager.Instance.AddListener<EventDailyBonusDone>(OnDailyBonusDone);
        PlayerPrefs.SetInt("VISIT_GAME", visitCount + 1);
    }

    /// <summary>
    /// First step of the AK47 chain. After the delay it scrolls the weapon list to item 1 and waits
    /// 0.2s before the AK47 button tutorial. Each step's callback starts the next one: unlock, then
    /// buy in UpgradeDialog, then equip.
    /// </summary>
    private IEnumerator ExecuteAK47Tut(TutorialManager tutManager, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        GameObject ak47Object = Menu<EquipMenu>.Instance.weaponListPanel.ak47Object;

        if (ak47Object != null)
        {

            Button btnAk47 = ak47Object.GetComponent<Button>();
            Menu<EquipMenu>.Instance.weaponListPanel.GetList().CenterOnItem(1);
            yield return new WaitForSeconds(0.2f);

            tutManager.TutButton(TUT_TYPE.AK47_BUTTON, btnAk47, () =>
            {
                ExecuteAK47UnlockTut(tutManager);
            });
        }
    }

    private void ExecuteAK47UnlockTut(TutorialManager tutManager)
    {
        Button b = Menu<EquipMenu>.Instance.weaponDetailPanel.GetUgradeBtn();
        tutManager.TutButton(TUT_TYPE.UNLOCK_BUTTON, b, () =>
        {
            ExecuteAK47BuyBtnTut(tutManager);
        });
    }

    private void ExecuteAK47BuyBtnTut(TutorialManager tutManager)
    {
        UpgradeDialog d = Dialog<UpgradeDialog>.Instance;
        tutManager.TutButton(TUT_TYPE.BUY_BUTTON, d.btnOK, () =>
        {
            ExecuteAK47EquipTut(tutManager);
        });
    }

    private void ExecuteAK47EquipTut(TutorialManager tutManager)
    {
        Button b = Menu<EquipMenu>.Instance.weaponDetailPanel.GetEquipBtn();
        tutManager.TutButton(TUT_TYPE.EQUIP_BUTTON, b, () =>
        {
            // Marks the chain as done, so the equip menu check below no longer starts it.
            PlayerPrefs.SetInt("AK47_FIRST_TIME_UPGRADE", 1);
        });
    }

    private void OnMenuOpened(Event_MenuOpened eventParam)
    {
        StartCoroutine(_OnMenuOpened(eventParam));
    }

    private IEnumerator _OnMenuOpened(Event_MenuOpened eventParam)
    {
        yield return new WaitForSeconds(0.1f);
        Menu menu = eventParam.menu;

        if (menu is StageMenu)
        {

            TutorialManager tutManager = FindObjectOfType<TutorialManager>();

            // A missing manager, or a tutorial already learned or absent, ends the coroutine with
            // no tutorial.
            if (tutManager == null || tutManager.IsTutLearnedOrNotExist(TUT_TYPE.LEVEL_BUTTON))
            {
                yield break;
            }

            Button btnLevel1 = ((StageMenu)menu).levelButtons[0].GetButton();
            tutManager.TutButton(TUT_TYPE.LEVEL_BUTTON, btnLevel1);
        }
        else if (menu is EquipMenu)
        {
            bool isShop = ((EquipMenu)menu).isShop;

            if (!isShop)
            {
                TutorialManager tutManager = FindObjectOfType<TutorialManager>();
                int visitEquipCnt = PlayerPrefs.GetInt("VISIT_EQUIP_COUNT", 0);

                // A count of 0 means the first non-shop equip visit. The count is raised only
                // inside the upgrade callback, so leaving before finishing it keeps this tutorial
                // pending.
                if (visitEquipCnt == 0)
                {

                    if (tutManager == null || tutManager.IsTutLearnedOrNotExist(TUT_TYPE.UPGRADE_BUTTON))
                    {
                        yield break;
                    }

                    Button btnUpgrade = ((EquipMenu)menu).weaponDetailPanel.GetUgradeBtn();
                    tutManager.TutButton(TUT_TYPE.UPGRADE_BUTTON, btnUpgrade, () =>
                    {
                        PlayerPrefs.SetInt("VISIT_EQUIP_COUNT", visitEquipCnt + 1);

                        Button btnStart = Menu<EquipMenu>.Instance.buttonStartGame;
                        tutManager.TutButton(TUT_TYPE.START_BUTTON, btnStart);

                    });
                }
                else if (visitEquipCnt > 0)
                {
                    AK47Upgrader ak47Upgrader = FindObjectOfType<AK47Upgrader>();
                    BaseWeaponInfor infor = ak47Upgrader.GetCurrentInfor();
                    int ak47FirstTimeUpgrade = PlayerPrefs.GetInt("AK47_FIRST_TIME_UPGRADE", 0);
                    // All three must hold: the weapon is still locked, gold is strictly more than
                    // the unlock cost, and the chain is not yet finished. With a cost of 500,
                    // having 500 gold does not qualify, but 501 does.
                    if (!ak47Upgrader.isUnlock && infor.costToUnlock.gold < MoneySystem.Instance.GetCurrentGolds() && ak47FirstTimeUpgrade == 0)
                    {
                        if (tutManager == null || tutManager.IsTutLearnedOrNotExist(TUT_TYPE.AK47_BUTTON))
                        {
                            yield break;
                        }
                        StartCoroutine(ExecuteAK47Tut(tutManager, 0.5f));
                    }
                }
            }
        }
    }

    private void RewardMoney()
    {
        Debug.Log("rewarded money");
    }

    private void OnDailyBonusDone(EventDailyBonusDone eventparam)
    {
        TutStageButton();
    }

    private void OnClickedPopupClose()
    {
        Pause(false);
        RewardMoney();
    }

    private void OnClickedPopupOK()
    {
        Pause(false);
        RewardMoney();
    }

    /// <summary>
    /// Returns early when there is no main menu instance, no tutorial manager, or the stage
    /// tutorial is learned or absent.
    /// </summary>
    private void TutStageButton()
    {
        MainMenu mainMenu = Menu<MainMenu>.Instance;

        if (mainMenu == null)
        {
            return;
        }

        Button buttonStage1 = mainMenu.GetBtnStage1();
        TutorialManager tutManager = FindObjectOfType<TutorialManager>();


        if (tutManager == null || tutManager.IsTutLearnedOrNotExist(TUT_TYPE.STAGE_BUTTON))
        {
            return;
        }

        tutManager.TutButton(TUT_TYPE.STAGE_BUTTON, buttonStage1);
    }

    private IEnumerator TutButton(float delay, TUT_TYPE tutType)
    {
        yield return new WaitForSeconds(delay);
        TutorialManager tutManager = FindObjectOfType<TutorialManager>();

        if (tutManager == null)
        {
            yield break;
        }

        tutManager.TutByType(tutType, null);
    }

    /// <summary>
    /// Sets Time.timeScale to 0 or 1; while it is 0, scaled-time WaitForSeconds coroutines stop
    /// advancing.
    /// </summary>
    public void Pause(bool isPause = true)
    {
        if (isPause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void OnDestroy()
    {
        // RemoveAll clears the EventManager's listeners as a whole, not just the ones added here.
        EventManager.Instance.RemoveAll();
    }
}
