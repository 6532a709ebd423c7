/*
 * In-game HUD: shows gold, ruby, score and player health, toggles the boss health bar and the hurt
 * and gold effects, and sends pause and back-key presses to the game play manager. Its
 * missile-support button asks through a dialog on the first use and withdraws rubies on later
 * uses. Either path spawns missiles, shows the notices and disables the button for five seconds.
 * Start disables that button until SetActiveButtonUseMissile checks player prefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayMenu : SimpleMenu<GamePlayMenu>
{
    public Button buttonPause;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI goldText;
    public TextMeshProUGUI rubyText;
    public Image goldTargetPosition, rubyTargetPosition;
    public PlayerHealthBar playerHealthBar;
    public AmmunitionBeltBar ammunitionBeltBar;
    public UIHurtEffect hurtEffect;

    [Header("Boss HealthBars")]
    public UIBossHealthBar uiBossHealthbar;

    [Header("Missile support items")]
    public int rubyCostUseMissileSupport = 5;    
    public string titleAskForUseMissileSupport = "CALL SUPPORT!";
    public string messageAskForUseMissileSupport = "Do you want to call Support Missle with {0} ruby?";
    public string messageNotEnoughRuby = "Not enough ruby!";
    public string messageUseMissileSupportSuccess = "Missile Support Incoming...";
    public NotificationPaymentAutoHide notificationPaymentRubyMissileSupport;
    public Button buttonUseMissile;
    public Sprite spriteDisableUseMissile;
    public Sprite spriteEnableUseMissile;
    public Image imageIconButtonUseMissile;

    [Header("UI GOLD")]
    public Animator animatorGoldUI;
    private GamePlayManager gamePlayManager;
    // Use this for initialization
    void Start()
    {
        if (buttonPause != null)
        {
            buttonPause.onClick.AddListener(OnPause);
        }

        // Cached in Start, so OnPause does nothing before Start has run.
        gamePlayManager = Finder.Instance.gamePlayerManager;

        // The boss bar starts hidden; SetActiveBossHealthBar(true) shows it and calls
        // EnableHealthBar.
        SetActiveBossHealthBar(false);

        DisabeMissileSupport();
        buttonUseMissile.onClick.AddListener(OnClickButtonUseMissile);
    }

    /// <summary>
    /// Follows the player-prefs flag both ways, so it can also turn the button off again.
    /// </summary>
    public void SetActiveButtonUseMissile()
    {
        if(buttonUseMissile == null)
        {
            Debug.LogError("Buton use missile missing!");
            return;
        }
        if (!PlayerPrefsManager.IsCanUseMissileSupport())
        {
            DisabeMissileSupport();
        }
        else
        {
            EnableMissileSupport();
        }
    }

    private void EnableMissileSupport()
    {
        buttonUseMissile.interactable = true;
        // The button state changes before this check, so a missing icon image only skips the
        // sprite swap.
        if (imageIconButtonUseMissile == null)
        {
            Debug.LogError("Image button use missile is missing");
            return;
        }
        imageIconButtonUseMissile.sprite = spriteEnableUseMissile;
    }

    private void DisabeMissileSupport()
    {
        buttonUseMissile.interactable = false;
        if (imageIconButtonUseMissile == null)
        {
            Debug.LogError("Image button use missile is missing");
            return;
        }
        imageIconButtonUseMissile.sprite = spriteDisableUseMissile;
    }

    public override void OnBackPressed()
    {
        OnPause();
    }

    void OnPause()
    {
        if (gamePlayManager != null)
        {
            gamePlayManager.ShowPauseMenu(true);
        }
    }

    public void ShowGold(int ammount)
    {
        if (goldText != null)
        {
            goldText.text = ammount.ToString("N0");
        }
    }

    public void ShowRuby(int ammount)
    {
        if (rubyText != null)
        {
            rubyText.text = ammount.ToString("N0");
        }
    }

    public void ShowPlayerHealthProgress(float progress , int health)
    {
        if(playerHealthBar!= null)
        {
            playerHealthBar.ShowProgress(progress, health);
        }
    }

    public void DoHurtEffect()
    {
        hurtEffect.DoEffect();
    }

    public void SetActiveBossHealthBar(bool enable)
    {
        uiBossHealthbar.gameObject.SetActive(enable);
        if (enable)
        {
            uiBossHealthbar.EnableHealthBar();
        }
    }

    public void OnClickButtonUseMissile()
    {
        // Repeats the prefs check, because the five-second Invoke makes the button interactable
        // whatever the flag says.
        if (!PlayerPrefsManager.IsCanUseMissileSupport())
            return;

        // The confirmation dialog's accept handler clears the first-time flag, so a dismissed
        // dialog asks again on the next press.
        if (PlayerPrefsManager.IsFirstTimeUseMissileSupport())
        {
            ShowPopupToAskUseMissileSupport();
        }
        else
        {
            BuyCallMissileSupport();
        }
    }

    void ShowPopupToAskUseMissileSupport()
    {
        // messageAskForUseMissileSupport holds a {0} slot that receives the ruby cost, for example
        // 5.
        string message = string.Format(messageAskForUseMissileSupport, rubyCostUseMissileSupport);
        new DialogBuilder()
            .SetTitle(titleAskForUseMissileSupport)
            .SetMessage(message)
            .SetOnPositiveButtonClick(OnAcceptDiaglogAskUseMissleSupport)
            .Show();
    }

    void OnAcceptDiaglogAskUseMissleSupport()
    {
        try
        {
            DisabeMissileSupport();
            // Invoke finds the method by its name, so renaming EnableMissileSupport breaks the
            // re-enable after five seconds without a compile error.
            Invoke("EnableMissileSupport", 5);
        }
        catch (System.Exception e)
        {
        }

        MissileSupportController.Instance.SpawnMissiles();
        NotificationCallBackupMenu.Show();
        if (notificationPaymentRubyMissileSupport != null)
        {
            notificationPaymentRubyMissileSupport.ShowPayment(rubyCostUseMissileSupport);
        }
        // Clearing the flag sends later presses to BuyCallMissileSupport.
        PlayerPrefsManager.SetFirstTimeUseMissileSupport(false);
    }

    void BuyCallMissileSupport()
    {
        // The result arrives in a callback; a status of 0 is the only case that spawns missiles,
        // and any other status shows the not-enough-ruby notice.
        MoneySystem.Instance.WithdrawRubys(rubyCostUseMissileSupport, (response) =>
        {
            if(response.status == 0)
            {
                try
                {
                    DisabeMissileSupport();
                    Invoke("EnableMissileSupport", 5);
                }
                catch (System.Exception e)
                {
                }

                MissileSupportController.Instance.SpawnMissiles();
                NotificationCallBackupMenu.Show();
                if (notificationPaymentRubyMissileSupport != null)
                {
                    notificationPaymentRubyMissileSupport.ShowPayment(rubyCostUseMissileSupport);
                }
            }
            else
            {
                NotificationMenu.Show(messageNotEnoughRuby, true);
            }
        });
    }

    public void DoGoldUICollection()
    {
        // Layer -1 and normalized time 0 restart the ScaleUp state from its beginning on each
        // collection, even while it is still playing.
        animatorGoldUI.Play("ScaleUp",-1,0);
    }
}
