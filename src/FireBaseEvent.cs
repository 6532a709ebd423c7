/// <summary>
/// Analytics event names; names containing {0}, {1} or {2} are format templates and must be filled
/// with string.Format before they are logged.
/// </summary>
public class FireBaseEvent
{
    public static string EVENT_START_SCENE = "START_SCENE";

    /// <summary>
    /// Filled with the stage and the level of the game being started.
    /// </summary>
    public static string EVENT_START_GAME = "START_LEVEL_{0}_{1}";

    public static string EVENT_END_STAGE_WIN = "SHOW_VICTORY";

    public static string EVENT_END_STAGE_LOSE = "SHOW_GAMEOVER";
   
    /// <summary>
    /// {0}:Stage {1}: Level {2}: has gain booster (1 or 0)
    /// </summary>
    public static string EVENT_WIN_X2 = "X2_VICTORY_{0}_{1}_{2}";
    /// <summary>
    /// {0}:Stage {1}: Level {2}: has gain booster (1 or 0)
    /// </summary>
    public static string EVENT_LOSE_X2 = "X2_GAMEOVER_{0}_{1}_{2}";

    public static string EVENT_WIN_CLICK_X2 = "CLICK_X2_VICTORY";
    public static string EVENT_LOSE_CLICK_X2 = "CLICK_X2_GAMEOVER";
    //-------------Revive:>
    public static string EVENT_END_STAGE_REVIVE = "SHOW_REVIVE";
    /// <summary>
    /// {0};amounts of watch (start from: 0 and total of watch = limitAdsWatchToFreeRevive)
    /// </summary>
    public static string EVENT_REVIVE_BY_GEMS = "REVIVE_BY_GEMS_{0}";
    /// <summary>
    // {0}:Stage {1}: Level {2}: reviveAmounts (start from: 0 and total of watch = limitAdsWatchToFreeRevive)
    /// </summary>
    public static string EVENT_REVIVE_BY_ADS = "REVIVE_BY_ADS_{0}_{1}_{2}";
    /// <summary>
    // {0}:Stage {1}: Level {2}: reviveAmounts (start from: 0 and total of watch = limitAdsWatchToFreeRevive)
    /// </summary>
    public static string EVENT_REVIVE_BY_ADS_FTL = "REVIVE_BY_ADS_FTL_{0}_{1}";

    //------Event watch ads: 
    /// <summary>
    /// {0}:Stage {1}: Level {2}: reviveAmounts (start from: 0 and total of watch = limitAdsWatchToFreeRevive)
    /// </summary>
    public static string EVENT_REVIVE_BY_ADS_STARTED = "REVIVE_BY_ADS_START_{0}_{1}";

    public static string EVENT_REVIVE_CLICK_GEMS = "REVIVE_CLICK_GEMS";
    public static string EVENT_REVIVE_CLICK_ADS = "REVIVE_CLICK_ADS";

    //Event result: if player found money and show revive screen.
    public static string EVENT_PLAYER_REVIVED = "PLAYER_REVIVED";



    public static string EVENT_PAUSE = "PAUSE";

    /// <summary>
    /// Same template as EVENT_UNLOCK_ITEM, so weapon and item unlocks are told apart only by the
    /// name substituted for {0}.
    /// </summary>
    public static string EVENT_UNLOCK_WEAPON = "UNLOCK_{0}";

    /// <summary>
    /// Same template as EVENT_UPGRADE_ITEM, so the substituted name alone separates weapons from
    /// items.
    /// </summary>
    public static string EVENT_UPGRADE_WEAPON = "UPGRADE_{0}";

    public static string EVENT_UNLOCK_ITEM = "UNLOCK_{0}";

    public static string EVENT_UPGRADE_ITEM = "UPGRADE_{0}";

    public static string EVENT_SHOW_SPLASH = "SHOW_SPLASH";

    public static string EVENT_SHOW_MAINMENU = "SHOW_MAINMENU";

    public static string EVENT_OPEN_MAIN_MENU = "MAIN_MENU_OPEN";

    /// <summary>
    /// {0} is the stage that was opened.
    /// </summary>
    public static string EVENT_OPEN_STAGE = "STAGE_{0}_OPEN";

    public static string EVENT_OPEN_SETTINGS = "SETTING_OPEN";

    public static string EVENT_OPEN_SHOP = "SHOP_OPEN";

    public static string EVENT_OPEN_CINEMA = "CINEMA_OPEN";
    //[{0}:stage] : [{1}: current flim: 0 or 1]
    public static string EVENT_CINEMA_START_MOVIE = "CINEMA_START_{0}_{1}";
    //[{0}:stage] : [{1}: current flim: 0 or 1]
    public static string EVENT_CINEMA_COMPLETE_MOVIE = "CINEMA_COMPLETE_{0}_{1}";
    //[{0}:stage] : [{1}: current flim: 0 or 1]
    public static string EVENT_CINEMA_QUIT_MOVIE = "CINEMA_QUIT_{0}_{1}";
    //[{0}:stage] : [{1}: current flim: 0 or 1]
    public static string EVENT_CINEMA_FAIL_TO_LOAD = "CINEMA_FTL_{0}_{1}";

    public static string EVENT_OPEN_BANK = "BANK_OPEN";

    public static string EVENT_OPEN_DAILY_BONUS = "DAILY_BONUS_OPEN";

    /// <summary>
    /// {0} identifies the purchase that was clicked; the SUCCESS and FAIL templates that follow
    /// take the same value, so one purchase can be matched across all three.
    /// </summary>
    public static string EVENT_BANK_IAP_CLICK = "BANK_IAP_CLICK_{0}";

    public static string EVENT_BANK_IAP_SUCCESS = "BANK_IAP_SUCCESS_{0}";

    public static string EVENT_BANK_IAP_FAIL = "BANK_IAP_FAIL_{0}";

    public static string EVENT_FTP_BUTTON_CLICK = "FTP_IAP_BUTTON_CLICK";
    /// <summary>
    /// {0} identifies the purchase, matching the SUCCESS and FAIL templates that follow.
    /// </summary>
    public static string EVENT_FTP_IAP_CLICK = "FTP_IAP_CLICK_{0}";
    public static string EVENT_FTP_IAP_SUCCESS = "FTP_IAP_SUCCESS_{0}";
    public static string EVENT_FTP_IAP_FAIL = "FTP_IAP_FAIL_{0}";

    public static string EVENT_OPEN_QUEST = "QUEST_OPEN";

    public static string EVENT_OPEN_EQUIP_FROM_STAGE = "EQUIP_OPEN_FROM_STAGE";
    public static string EVENT_OPEN_EQUIP_FROM_MENU = "EQUIP_OPEN_FROM_MENU";

    //---Ads event:

    /// <summary>
    ///{0}: Stage {1} : level {2}: limit ad watch per level 
    /// </summary>
    public static string EVENT_ADS_DONE_FINISH_LEVEL = "ADS_DONE_EXIT_LEVEL_{0}_{1}_{2}";
    /// <summary>
    //{0}: Stage {1} : level 
    /// </summary>
    public static string EVENT_ADS_START_FINISH_LEVEL = "ADS_START_EXIT_LEVEL_{0}_{1}";

    /// <summary>
    /// Unlike the START and DONE events around it, this name takes no format arguments.
    /// </summary>
    public static string EVENT_ADS_SHOW_FINISH_LEVEL = "ADS_SHOW_EXIT_LEVEL";

    /// <summary>
    ///{0}: Stage {1} : level {2}: limit ad watch per level 
    /// </summary>
    public static string EVENT_ADS_FTL_FINISH_LEVEL = "ADS_FTL_EXIT_LEVEL_{0}_{1}_{2}";

    public static string EVENT_EXIT = "EXIT_POPUP";

    public static string EVENT_EXIT_RATE_CLICK = "EXIT_RATE_CLICK";
    public static string EVENT_RETRY = "GAME_RETRY";
    public static string EVENT_NEXT_LEVEL = "GAME_NEXT_LEVEL";
    public static string EVENT_MENU = "GAME_MENU";

    public static string EVENT_START_MINIGAME = "START_MINIGAME";
    public static string EVENT_END_MINIGAME = "END_MINIGAME";
    //{0}: Minigame {1} : Level 
    public static string EVENT_ADS_DONE_FINISH_MINIGAME = "MINIGAME_DONE_SHOW_FINISH_{0}_{1}_{2}";
    /// <summary>
    ///{0}: Stage {1} : level
    /// </summary>
    public static string EVENT_ADS_START_FINISH_MINIGAME = "MINIGAME_ADS_START_FINISH_{0}_{1}";
    public static string EVENT_ADS_SHOW_FINISH_MINIGAME = "MINIGAME_ADS_SHOW_FINISH";


    //===========================: custom event
    public static string EVENT_INTRO_START = "INTRO_START";
    public static string EVENT_INTRO_END = "INTRO_END";

    /// <summary>
    /// Parameter names for the multi-parameter TriggerEvent overload, not event names.
    /// </summary>
    public static string STRING_NAME = "name";
    public static string INT_LEVEL = "level";
    public static string INT_STAGE = "stage";


}
