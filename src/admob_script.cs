using UnityEngine;
using GoogleMobileAds.Api;

public class admob_script : MonoBehaviour
{

    /// <summary>
    /// Static, so every instance shares one banner, and other scripts can read it without a
    /// reference.
    /// </summary>
    public static BannerView bannerView;      //for banner
    public static float heightPixels;

    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        RequestBanner();

    }


    private void RequestBanner(){
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
        // Set once Start has requested the banner; until then it stays at 0.
        heightPixels=bannerView.GetHeightInPixels();
        Debug.Log("heightPixels" + heightPixels);
    }








    void OnDestroy()
    {
        // Destroy removes the native banner view, which would otherwise stay on screen after this
        // object is gone.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }








}
