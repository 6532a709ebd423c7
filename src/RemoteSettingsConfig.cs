/*
 * Exposes tunables for ads, rewards, mini-game turns and first-purchase bonuses as static
 * properties. Start seeds them with defaults, and they are refreshed from Unity Remote Settings
 * whenever its Updated event fires. Readers get type defaults (0 or null) until Start has run.
 */
using UnityEngine;

public class RemoteSettingsConfig : SingletonBehaviour<RemoteSettingsConfig> {

    public static int FinishLevelAdsInterval { get; private set; }

    public static int FinishMiniGameAdsInterval { get; private set; }

    public static int CinemaReward { get; private set; }
    
    public static int MiniGameFreeTurn { get; private set; }

    public static int MiniGameDelayTime { get; private set; }
    
    public static string PriorityAdNetwork { get; private set; }
    
    public static string HackCoins { get; private set; }
    
    public static string HackLevel { get; private set; }

    public static int FirstTimePurchaseGolds { get; private set; }
    
    public static int FirstTimePurchaseRuby { get; private set; }
    
    void Start () {
        FinishLevelAdsInterval = 2;
        FinishMiniGameAdsInterval = 2;
        CinemaReward = 300;
        MiniGameFreeTurn = 3;
        MiniGameDelayTime = 300;
        PriorityAdNetwork = "UnityAds";
        HackCoins = string.Empty;
        HackLevel = string.Empty;
        FirstTimePurchaseGolds = 30000;
        FirstTimePurchaseRuby = 300;
        // Subscribed after the defaults are set, so an update always overwrites a complete set of
        // values.
        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    void RemoteSettingsUpdated()
    {
        // Each fallback repeats the Start default, so a missing key restores that default rather
        // than keeping the prior value.
        FinishLevelAdsInterval = RemoteSettings.GetInt("finish_level_ads_interval", 2);
        FinishMiniGameAdsInterval = RemoteSettings.GetInt("finish_mini_game_ads_interval", 2);
        CinemaReward = RemoteSettings.GetInt("cinema_reward", 300);
        MiniGameFreeTurn = RemoteSettings.GetInt("mini_game_free_turn", 3);
        MiniGameDelayTime = RemoteSettings.GetInt("mini_game_delay_time", 300);
        PriorityAdNetwork = RemoteSettings.GetString("priority_ad_network", "UnityAds");
        HackCoins = RemoteSettings.GetString("hack_coins", string.Empty);
        HackLevel = RemoteSettings.GetString("hack_level", string.Empty);
        // The fallback JSON is built from the current values, so with gold 30000 and ruby 300 it
        // is {"gold":30000,"ruby":300} and a missing key changes nothing.
        string firstTimePurchaseConfig = RemoteSettings.GetString("first_time_purchase", "{\"gold\":" + FirstTimePurchaseGolds + ",\"ruby\":" + FirstTimePurchaseRuby + "}");
        try
        {
            OpCoin firstTimePurchase = JsonUtility.FromJson<OpCoin>(firstTimePurchaseConfig);
            if (firstTimePurchase != null)
            {
                FirstTimePurchaseGolds = firstTimePurchase.gold;
                FirstTimePurchaseRuby = firstTimePurchase.ruby;
            }
        }
        catch (System.Exception ex)
        {
            // If the JSON fails to parse, the exception is only written to the console and both
            // purchase values stay as they were.
            System.Console.WriteLine(ex);
        }
    }
}
