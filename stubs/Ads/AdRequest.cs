// Stand-in for GoogleMobileAds.Api.AdRequest (AdMob): the test devices and extras of an ad request, built with AdRequest.Builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }
        public Dictionary<string, string> Extras { get; private set; }

        private AdRequest(Builder builder)
        {
            TestDevices = new List<string>(builder.testDevices);
            Extras = new Dictionary<string, string>(builder.extras);
        }

        public class Builder
        {
            internal readonly List<string> testDevices = new List<string>();
            internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
