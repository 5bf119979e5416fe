// Plain stand-in for the mobile ad SDK (GoogleMobileAds.Api): serves no ad and contacts nothing. Each call
// prints a line; a load completes a simulated second later, and a shown ad closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder
    {
        public Builder AddTestDevice(string deviceId) => this;
        public AdRequest Build() => new AdRequest();
    }
}

public class AdSize
{
    public static readonly AdSize Banner = new AdSize();
}

public enum AdPosition { TopRight }

public class BannerView
{
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) =>
        Console.WriteLine($"[ads] banner {adUnitId} at {position}");

    public void LoadAd(AdRequest request) => Console.WriteLine("[ads] banner load");

    public void Destroy() => Console.WriteLine("[ads] banner destroyed");
}

public class InterstitialAd
{
    bool loaded, destroyed;
    public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;

    public InterstitialAd(string adUnitId) => Console.WriteLine("[ads] interstitial " + adUnitId);

    public void LoadAd(AdRequest request)
    {
        Console.WriteLine("[ads] interstitial load");
        Engine.Later(1, () =>
        {
            if (destroyed) return;
            loaded = true;
            Console.WriteLine("[ads] interstitial loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });
    }

    public bool IsLoaded() => loaded;

    public void Show()
    {
        Console.WriteLine("[ads] interstitial shown and closed");
        loaded = false;
        OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public void Destroy()
    {
        Console.WriteLine("[ads] interstitial destroyed");
        destroyed = true;
    }
}
