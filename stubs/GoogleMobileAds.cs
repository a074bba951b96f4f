// Stand-in for the Google Mobile Ads (AdMob) plug-in: no network and no ad server. A load completes on
// the next frame, as an answer from the network would, and an ad that is shown is printed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize (string appId) => Debug.Log ("AdMob initialized for " + appId);
	}

	public enum Gender { Male }

	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice (string deviceId) => this;
			public Builder AddKeyword (string keyword) => this;
			public Builder SetGender (Gender gender) => this;
			public Builder SetBirthday (DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment (bool tag) => this;
			public Builder AddExtra (string key, string value) => this;
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs { }

	public class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		readonly string kind;
		bool loaded, destroyed;

		internal Ad (string kind) => this.kind = kind;

		public bool IsLoaded () => loaded;
		public void Destroy () => destroyed = true;

		public void LoadAd (AdRequest request) => Engine.nextFrame.Add (() => {
			if (destroyed) return;
			loaded = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		});

		// A shown ad is spent until loaded again.
		public void Show ()
		{
			Debug.Log ("AdMob shows " + kind);
			loaded = false;
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			Shown ();
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}

		protected virtual void Shown () { }
	}

	public class BannerView : Ad
	{
		// A banner shows as soon as it has loaded.
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base ("banner") =>
			OnAdLoaded += (sender, args) => Debug.Log ("AdMob shows a banner");
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base ("interstitial") { }
	}

	public class RewardBasedVideoAd : Ad
	{
		internal static RewardBasedVideoAd instance;
		public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd ();
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd () : base ("rewarded video") { }

		public void LoadAd (AdRequest request, string adUnitId) => LoadAd (request);

		protected override void Shown ()
		{
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			OnAdRewarded?.Invoke (this, new Reward ());
		}
	}
}
