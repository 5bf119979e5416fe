/*
 * Manages the banner and interstitial ads and puts the interstitial between the menu and scene 1.
 * The object survives scene loads, and Menu.Start calls NewSceneOpened, which creates the banner
 * in scene 1 and requests an interstitial while no banner exists. OnAdLoaded sets flags and
 * enables the menu's play button. Update acts once SetOpen has also been called, and OnAdClosed
 * uses reload to choose between loading scene 1 and requesting a fresh ad.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
public class Reklama : MonoBehaviour
{
    private const string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string bannerId = "YOUR_BANNER_AD_UNIT_ID";

    private InterstitialAd ad;
    private BannerView bannerV;
    private bool open=false;
    private bool loaded = false;
    private bool load = false;
    private bool reload = true;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void NewSceneOpened()
    {
        // With a banner already up no new request is made; if an ad already loaded, the menu's
        // button is enabled right away because OnAdLoaded will not fire again.
        if (bannerV == null) 
        { 
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    try
                    {
                        bannerV = new BannerView(bannerId, AdSize.Banner, AdPosition.TopRight);
                        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
                        bannerV.LoadAd(request);
                    }
                    catch { }
                }
            LoadInterstitial();
        }
        else if (load) FindObjectOfType<menu.Menu>().AdLoaded();
            
    }
    private void LoadInterstitial()
    {
        ad = new InterstitialAd(interstitialId);
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        ad.LoadAd(request);
        ad.OnAdLoaded += OnAdLoaded;
        ad.OnAdClosed += OnAdClosed;
    }
    void Update()
    {
        // open comes from SetOpen and load from OnAdLoaded, so nothing happens until play was
        // pressed and the request finished, whether or not an ad is actually ready.
        if (open&&load)
        {
            if (loaded)
            {
                ad.Show();
                open = false; loaded = false; load = false;
            }
            else
            {
                open = false; load=false;
                SceneManager.LoadScene(1);
            }
        }
    }
    private void OnAdLoaded(object sender, EventArgs args)
    {
            if (ad.IsLoaded())
            {
                loaded = true;
            }
            load = true;
           FindObjectOfType<menu.Menu>().AdLoaded();
    }
    private void OnAdClosed(object sender, EventArgs args)
    {
        // With reload true, banner and ad are torn down and the game scene loads; with false, only
        // the ad is replaced so it can be shown again.
        if (reload) {
           
            if (bannerV != null)
            {
                bannerV.Destroy();
                bannerV = null;
            }
            if (ad != null)
            {
                ad.Destroy();
            }
            SceneManager.LoadScene(1);
        }
        else
        {
            if (ad != null)
            {
                ad.Destroy();
            }
            LoadInterstitial();
        }
    }

    public void SetOpen(bool m_open,bool m_reload)
    {
        open = m_open;
        reload = m_reload;
    }
}
