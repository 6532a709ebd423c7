// Stand-in for GoogleMobileAds.Api.MobileAds (AdMob): SDK start-up; there is no service to start, so it does nothing.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
