// Stand-in for GoogleMobileAds.Api.MobileAds (AdMob): SDK start-up; there is no service to start, so it only records that it was called.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        static MobileAds()
        {
            UnityEngine.Engine.Resetting += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        public static void Initialize(string appId)
        {
            IsInitialized = true;
        }
    }
}
