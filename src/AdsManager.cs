using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Singleton class, that manages ADS on Start screen. Will be create one instance global manager.
/// </summary>
public class AdsManager : MonoBehaviour
{
    #region Variables
    // Singleton instance.
    /// <summary>
    /// The  instance.
    /// </summary>
    public static AdsManager Instance { get; set; }
    // Use all ads or not
    public bool showAds = true;
    // Using AdBuddiz
    public bool useAdBuddiz = true;
    public string AdbuddizID;
    // Using AdMob platform
    public bool useAdMob = true;
    public string BannerAndroidID;
    public string InterstitialAndroidID;
    [HideInInspector]
    public string BannerIosID;
    [HideInInspector]
    public string InterstitialIosID;
    bool adsEnabled;
    /// <summary>
    /// Gets a value indicating whether this <see cref="AdsManager"/> ads enabled.
    /// </summary>
    /// <value><c>true</c> if ads enabled; otherwise, <c>false</c>.</value>
    public bool AdsEnabled
    {
        get { return adsEnabled; }
    }
    // Private values
    BannerView bannerView;
    InterstitialAd interstitial;
    bool adBuddizEnabled;
    bool AdMobEnabled;
    // Ads type
    /// <summary>
    /// The show interstitial on levels View start.
    /// </summary>
    public bool showInterstitialOnLwasL = true;
    /// <summary>
    /// The exit ads. If true, will be quit on any InterstitialAd close.
    /// </summary>
    [HideInInspector]
    public bool exitAds;
    /// <summary>
    /// The first screen ads.
    /// </summary>
    [HideInInspector]
    public bool firstScreenAds;
    /// <summary>
    /// The show interstitial on timer.
    /// </summary>
    [HideInInspector]
    public bool showInterstitialOnTimer;

    [HideInInspector]
    /// <summary>
    /// The interstitial requested.
    /// </summary>
    public bool interstitialRequested;
    // Is interstitial shown in pause
    bool interstitialShownInPause;
    /// <summary>
    /// The interstitial timer.
    /// </summary>
    [HideInInspector]
    public float interstitialTime;
    // Private values
    float timer;
    #endregion

    #region Enable/Disable ads

    /// <summary>
    /// Enable showing ads
    /// </summary>
    [HideInInspector]
    public void EnableAds()
    {
        EnableAdbuddiz();
        EnableAdMob();
        adsEnabled = true;
    }

    /// <summary>
    /// Disable showing ads
    /// </summary>
    public void DisableAds()
    {
        DisableAdbuddiz();
        DisableAdMob();
        adsEnabled = false;
    }

    // Enable AdBuddiz ads
    void EnableAdbuddiz()
    {
        if (useAdBuddiz)
        {
            adBuddizEnabled = true;
        }
    }

    // Disable AdBuddiz ads
    void DisableAdbuddiz()
    {
        adBuddizEnabled = false;
    }

    // Enable AdMob ads
    void EnableAdMob()
    {
        if (useAdMob)
        {
            RequestBanner();
            AdMobEnabled = true;
        }
    }

    // Disable AdMob
    void DisableAdMob()
    {
        if (bannerView != null)
            bannerView.Destroy();
        AdMobEnabled = false;
    }
    #endregion


    #region Built-in methods
    void Awake()
    {
        // The first instance survives scene loads. A later instance removes only this component,
        // not its GameObject.
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // Ads start right away here. In the editor they are switched off again and Update
            // stops running.
            if (showAds)
            {
                EnableAds();
            }
            if (Application.isEditor)
            {
                DisableAds();
                enabled = false;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        // The AdBuddiz setup runs even when useAdBuddiz is false. Only the enabled flag depends on
        // it.
        AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
        AdBuddizBinding.SetAndroidPublisherKey(AdbuddizID);
        AdBuddizBinding.CacheAds();

        if (useAdBuddiz)
        {
            EnableAdbuddiz();
        }
        if (showAds && useAdMob && !AdMobEnabled)
        {
            // Awake may already have enabled AdMob; enabling it again would request a second banner.
            // With showAds off no banner is requested.
            EnableAdMob();
        }

    }

    void Update()
    {
        if (adsEnabled)
        {
            if (useAdMob)
            {
                // A single interstitial request stays outstanding. The flag is cleared after a
                // successful show.
                if (!interstitialRequested)
                {
                    RequestInterstitial();
                    interstitialRequested = true;
                }
            }
            if (showInterstitialOnTimer)
            {
                // The timer advances only on frames where it does not fire, so each interval is at
                // least interstitialTime.
                if (timer > interstitialTime)
                {
                    timer = 0;
                    ShowInterstitial();
                }
                else
                    timer += Time.deltaTime;
            }
            // Shows one interstitial per pause. The latch resets once pause ends.
            if (MApplication.instance.pause)
            {
                if (!interstitialShownInPause)
                {
                    interstitialShownInPause = true;
                    ShowInterstitial();
                }
            }
            if (!MApplication.instance.pause)
                interstitialShownInPause = false;
        }
    }

    // Show interstitial when new view is loaded
    void OnLevelWasLoaded()
    {
        if (showInterstitialOnLwasL && adsEnabled)
        {
            // Shows an interstitial only when the Settings or Levels scene loads.
            if (Application.loadedLevelName == "Settings" || Application.loadedLevelName == "Levels")
            {
                ShowInterstitial();
            }
        }
    }
    #endregion

    #region Show ads
    /// <summary>
    /// Show interstitial ad
    /// </summary>
    public void ShowInterestial()
    {
        // Prefers a loaded AdMob interstitial and falls back to AdBuddiz.
        if (adsEnabled)
        {
            // interstitial is created only in Update, and only when adsEnabled and useAdMob are
            // set. Before that it is null.
            if (useAdMob && interstitial.IsLoaded())
            {
                interstitial.Show();
                interstitialRequested = false;
            }
            else if (useAdBuddiz)
                AdBuddizBinding.ShowAd();
        }
    }
    #endregion

    #region AdMob methods
    // Request banner 
    void RequestBanner()
    {
        // Create banner bannerView instance
        string adUnitId = BannerAndroidID;

        // Each call creates a new banner that stays at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Setup banner callbacks
        bannerView.AdLoaded += HandleAdLoaded;
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Load a banner ad
        bannerView.LoadAd(createAdRequest());
    }

    // Request Interstitial
    void RequestInterstitial()
    {
        // Create interstitial ad instance
        string adUnitId = InterstitialAndroidID;

        interstitial = new InterstitialAd(adUnitId);

        // Setup interstitial callbacks
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad
        interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting
    AdRequest createAdRequest()
    {
        // Every request, for both banner and interstitial, carries the same targeting and
        // test-device settings.
        return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    // Show interstitial ad
    void ShowInterstitial()
    {
        // The null check covers calls before Update has made the first request.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitialRequested = false;
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }
    #endregion

    #region AdMob callbacks 

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // With exitAds set, closing any interstitial quits the app.
        if (exitAds)
            Application.Quit();
        print("HandleInterstitialClosed event received");

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region AdBuddiz callbacks
    // Register the AdBuddiz Delegate
    void OnEnable()
    {
        // These subscriptions are removed in OnDisable. Keep the two lists matching.
        AdBuddizManager.didFailToShowAd += DidFailToShowAd;
        AdBuddizManager.didCacheAd += DidCacheAd;
        AdBuddizManager.didShowAd += DidShowAd;
        AdBuddizManager.didClick += DidClick;
        AdBuddizManager.didHideAd += DidHideAd;
    }

    // Unregister the AdBuddiz Delegate
    void OnDisable()
    {
        AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
        AdBuddizManager.didCacheAd -= DidCacheAd;
        AdBuddizManager.didShowAd -= DidShowAd;
        AdBuddizManager.didClick -= DidClick;
        AdBuddizManager.didHideAd -= DidHideAd;
    }

    // Called when an ad failed to show
    void DidFailToShowAd(string adBuddizError)
    {
        AdBuddizBinding.LogNative("DidFailToShowAd: " + adBuddizError);
        Debug.Log("Unity: DidFailToShowAd: " + adBuddizError);
    }

    // Called when an ad has been successfully downloaded and cached
    void DidCacheAd()
    {
        AdBuddizBinding.LogNative("DidCacheAd");
        Debug.Log("Unity: DidCacheAd");
    }

    // Called when an ad is shown
    void DidShowAd()
    {
        AdBuddizBinding.LogNative("DidShowAd");
        Debug.Log("Unity: DidShowAd");
    }

    // Called when an ad has been clicked by the user
    void DidClick()
    {
        AdBuddizBinding.LogNative("DidClick");
        Debug.Log("Unity: DidClick");
    }

    // Called when an ad is hidden
    void DidHideAd()
    {
        // With exitAds set, hiding any AdBuddiz ad quits the app.
        if (exitAds)
            Application.Quit();
        AdBuddizBinding.LogNative("DidHideAd");
        Debug.Log("Unity: DidHideAd");
    }
    #endregion

}
