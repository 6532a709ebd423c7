/// <summary>
/// Where an ad is shown; each placement carries the kind of ad it uses (read by GetAdType).
/// </summary>
public enum AdPlacement
{
    [AdType(AdType.RewardedVideo)] Default,
    [AdType(AdType.RewardedVideo)] Cinema,
    [AdType(AdType.RewardedVideo)] Revive,
    [AdType(AdType.RewardedVideo)] X2Victory,
    [AdType(AdType.RewardedVideo)] X2GameOver,
    [AdType(AdType.Interstitial)] FinishLevel,
    [AdType(AdType.Interstitial)] FinishMiniGame
}
