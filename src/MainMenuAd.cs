/*
 * Creates a bottom smart banner through the Google Mobile Ads API when the object starts, then
 * sends a default request and shows it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class MainMenuAd : MonoBehaviour {
    public MainMenuAd()
    { }

    public void Start()
    {
        AddBanner();
    }

    public void AddBanner()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";

        BannerView bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }
}
