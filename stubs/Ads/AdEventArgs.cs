// Stand-in for GoogleMobileAds.Api.Reward and AdFailedToLoadEventArgs (AdMob): the arguments of the rewarded and failed-to-load events.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
