// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network is reached. An ad
// loads when it has an ad unit id, a banner is on screen from its load until Destroy, and an
// interstitial is used up by Show, which opens and closes it at once.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public enum Gender { Male }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRequest
    {
        public readonly List<string> TestDevices = new List<string>(), Keywords = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        public Gender Gender;
        public DateTime Birthday;
        public bool ChildDirected;

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
            public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { request.ChildDirected = tag; return this; }
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            /// <summary>
            /// This stub returns the builder's one request, so calls after Build still change it;
            /// the plug-in's Build makes a new request.
            /// </summary>
            public AdRequest Build() { return request; }
        }
    }

    // What the banner and the interstitial share: the ad unit, loading and the events.
    public abstract class Ad
    {
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        private readonly string ad_unit_id;
        protected bool loaded;

        protected Ad(string adUnitId) { ad_unit_id = adUnitId; }

        /// <summary>
        /// Here the events fire before LoadAd returns and any non-empty id loads, whereas the
        /// plug-in loads asynchronously and raises them later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(ad_unit_id))
            {
                AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id was given." });
                return;
            }
            loaded = true;
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Open()
        {
            AdOpened?.Invoke(this, EventArgs.Empty);
            AdClosing?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public static readonly List<BannerView> OnScreen = new List<BannerView>();
        public readonly AdPosition Position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
            Position = position;
            AdLoaded += (sender, args) => OnScreen.Add(this);
        }

        public void Destroy() { OnScreen.Remove(this); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Open();
        }
    }
}
