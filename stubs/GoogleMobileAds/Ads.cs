// Stand-in for the Google Mobile Ads plugin's API (library not available here): a plain ad service where every load succeeds at once and a shown ad plays through.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        // Nothing to set up here: the service is ready at once.
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    // What the two ad kinds share: LoadAd loads at once and raises OnAdLoaded (handlers added
    // after the call miss it); Show plays the ad through and raises OnAdClosed; a shown ad is used
    // up, the next needs a new LoadAd.
    public abstract class AdBase
    {
        private protected string adUnitId;
        private protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log(GetType().Name + " shown: " + adUnitId);
            Played();
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        private protected void Load()
        {
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        // What happens between opening and closing: nothing, unless the ad rewards.
        private protected virtual void Played()
        {
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        private static RewardBasedVideoAd instance;

        static RewardBasedVideoAd()
        {
            Host.Resetting += () => instance = null;
        }

        private RewardBasedVideoAd()
        {
        }

        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        // The video is watched to the end: OnAdRewarded (one unit of the ad unit's reward).
        private protected override void Played()
        {
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Type = adUnitId, Amount = 1 });
            }
        }
    }

    public class InterstitialAd : AdBase
    {
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        // A destroyed ad no longer loads.
        public void LoadAd(AdRequest request)
        {
            if (!destroyed)
            {
                Load();
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
