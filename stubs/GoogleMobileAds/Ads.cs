// Stand-in for the banner-ad plug-in (GoogleMobileAds.Api): no ad service is reached. It prints that a
// banner was requested and shown, and reaches no network.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        SmartBanner
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        string adUnitId;
        AdSize size;
        AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("Ad stand-in: " + size + " banner at the " + position + " requested for " + adUnitId);
        }

        public void Show()
        {
            Console.WriteLine("Ad stand-in: " + size + " banner shown at the " + position);
        }
    }
}
