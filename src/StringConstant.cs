/// <summary>
/// User-facing message texts and stage titles kept as constants. The {0} and {1} markers are
/// placeholders to fill with string.Format, such as the gold amount in the cinema reward or the
/// gold and ruby amounts in the starting reward. The three stage titles match the three entries of
/// GameConfig.levelOfStages.
/// </summary>
public class StringConstant {
    public const string MES_GO_BANK = "You don't have enough gems!\nGo and buy some gems now?";
    public const string MES_EXIT_TO_MENU = "You'll lost all gems and score on game!\nStill want to give up?";

    public const string MES_CINEMA_REWARDED = "You earn {0} golds!";
    public const string MES_CINEMA_OUT_OF_SERVICE = "We have run out of tickets.\nPlease come back later!";
    public const string MES_CINEMA_NOT_COMPLETED = "You have to finish watching the movie\nto be rewarded!";

    public const string MES_BANK_IAP_SUCCESS = "Thank you very much for your purchase!";
    public const string MES_BANK_IAP_FAIL = "Oops! Something went wrong!\nPlease try again later!";

    public const string MES_REVIVE_REWARDED = "You have successfully revived!";

    public const string MES_REWARD_BEGIN = "You are rewarded with {0} golds and {1} rubys";

    public const string STAGE_TITLE_1 = "MEGA MALL";
    public const string STAGE_TITLE_2 = "WALL STREET";
    public const string STAGE_TITLE_3 = "AIRPORT";
}
