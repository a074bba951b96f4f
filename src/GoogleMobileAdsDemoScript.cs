/*
 * Handles ad display for the game across scenes. Start reads the saved "DisplayAds" flag,
 * initializes AdMob, subscribes to rewarded video events, caches ads on AdMob, Unity Ads and
 * Chartboost, and loads a bottom banner. RandomAds and RewardedAdsRandom are reached by
 * SendMessage from GameManaging; each tries the networks in some order, shows the first ready ad,
 * then calls CacheAds to refill. A nonzero Noads_State stops both of these from showing anything,
 * while the banner in Start is requested regardless. Finished rewarded videos add 1000 to
 * GameManaging.coins and save it.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using UnityEngine.SceneManagement;

public class GoogleMobileAdsDemoScript : MonoBehaviour {


	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private float deltaTime = 0.0f;
	/// <summary>
	/// True only between an AdMob interstitial's load callback and its open, close or failure
	/// callback; it is static, so it keeps its value across scenes.
	/// </summary>
	private static bool interstitialReady;
	private bool isavailable= false;
	public static bool isChartboostPlaying = false;
	/// <summary>
	/// A nonzero value turns off interstitial and rewarded showing; it is loaded from "DisplayAds"
	/// with the current value as the fallback.
	/// </summary>
	public static int Noads_State;
	public static string OutputMessage
	{
		set { outputMessage = value; }
	}

	private static string outputMessage = string.Empty;

	void Awake(){
		// Keeps this object, its event subscriptions and its cached ads alive when GameManaging
		// loads another scene.
		DontDestroyOnLoad(gameObject);
	}
	public void Start () 
	{
		Noads_State = PlayerPrefs.GetInt ("DisplayAds", Noads_State);
		string appId = "YOUR_ADMOB_APP_ID";
		interstitialReady = false;

		// AdMob is initialized before any AdMob ad below is requested.
		MobileAds.Initialize (appId);

		// RewardBasedVideoAd.Instance is the plugin's single shared object, so the handlers are
		// attached here once and RequestRewardBasedVideo reloads the ad through it.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

		// CacheAds uses rewardBasedVideo, so it must follow the assignment above.
		CacheAds ();
		RequestBanner ();

	}

	public void Update(){

	}
	private void CacheAds(){

		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		// RequestInterstitial destroys the current AdMob interstitial, so a new one is requested
		// only while none is ready; this keeps a loaded ad from being thrown away.
		if (!interstitialReady) {
			this.RequestInterstitial();
			interstitialReady = false;
		}
		// A rewarded video is requested on every call.
		this.RequestRewardBasedVideo();
		// Chartboost is asked to cache only for locations that have nothing cached: interstitials
		// at four locations and rewarded videos at two.
		if (!Chartboost.hasInterstitial (CBLocation.Startup))
			Chartboost.cacheInterstitial (CBLocation.Startup);
		if (!Chartboost.hasInterstitial (CBLocation.MainMenu))
			Chartboost.cacheInterstitial (CBLocation.MainMenu);
		if (!Chartboost.hasInterstitial (CBLocation.GameOver))
			Chartboost.cacheInterstitial (CBLocation.GameOver);
		if (!Chartboost.hasInterstitial (CBLocation.LevelComplete))
			Chartboost.cacheInterstitial (CBLocation.LevelComplete);

		if (!Chartboost.hasRewardedVideo (CBLocation.Achievements))
			Chartboost.cacheRewardedVideo (CBLocation.Achievements);
		if (!Chartboost.hasRewardedVideo (CBLocation.LevelComplete))
			Chartboost.cacheRewardedVideo (CBLocation.LevelComplete);

	}


	public void RandomAds (){

		if (GoogleMobileAdsDemoScript.Noads_State == 0) {

			// Random.Range with ints excludes the maximum, so this picks 0, 1 or 2, and each value
			// gives a different order of the three networks.
			switch (UnityEngine.Random.Range (0, 3)) {

			case 0:
				// Order is Chartboost, then AdMob, then Unity Ads. At most one ad shows; if none
				// is ready, nothing shows, but CacheAds still runs.
				if (Chartboost.hasInterstitial (CBLocation.MainMenu))
					Chartboost.showInterstitial (CBLocation.MainMenu);
				else if (interstitialReady)
					this.ShowInterstitial ();
				else if (Advertisement.IsReady ())
					Advertisement.Show ();
				CacheAds ();
				break;

			case 1:
				// Order is AdMob first, then Chartboost, then Unity Ads.
				if (interstitialReady)
					this.ShowInterstitial ();
				else if (Chartboost.hasInterstitial (CBLocation.MainMenu))
					Chartboost.showInterstitial (CBLocation.MainMenu);
				else if (Advertisement.IsReady ())
					Advertisement.Show ();
				CacheAds ();
				break;

			case 2:
				// Order is Unity Ads first, then AdMob, then Chartboost.
				if (Advertisement.IsReady ())
					Advertisement.Show ();
				else if (interstitialReady)
					this.ShowInterstitial ();
				else if (Chartboost.hasInterstitial (CBLocation.MainMenu))
					Chartboost.showInterstitial (CBLocation.MainMenu);
				CacheAds ();
				break;
			}
		}
	}

	public void RewardedAdsRandom(){

		if (GoogleMobileAdsDemoScript.Noads_State == 0) {

			// This tests the default Unity Ads placement, while ShowRewardedAd tests
			// "rewardedVideo"; if that placement is not ready, ShowRewardedAd falls back to
			// Chartboost, not AdMob.
			if (Advertisement.IsReady ()) {
				ShowRewardedAd ();
			}
			else if (rewardBasedVideo.IsLoaded ()) {
				// Reached only when Unity Ads is not ready, which matches the check inside
				// ShowRewardBasedVideo.
				this.ShowRewardBasedVideo ();
			}

			CacheAds ();
		}
	}

	public void ShowRewardedAd ()
	{
		if (Advertisement.IsReady ("rewardedVideo"))
		{
			// The reward is granted in HandleShowResult once Unity Ads reports the outcome.
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else if(Chartboost.hasRewardedVideo (CBLocation.MainMenu))
				Chartboost.showRewardedVideo (CBLocation.MainMenu);
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		// Only a finished view pays; skipped or failed views add nothing.
		case ShowResult.Finished:
			GameManaging.coins += 1000;
			// Saved at once under the same "Coins" key that GameManaging reads in Start.
			PlayerPrefs.SetInt ("Coins",GameManaging.coins);
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	public void OnGUI()
	{
	}

	private AdRequest CreateAdRequest()
	{
		// A fresh request is built for each banner, interstitial and rewarded load.
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// The old banner view is destroyed before a new one is made, so banners replace each other
		// rather than stack.
		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}

		// A smart banner sizes itself to the screen width and is docked at the bottom.
		this.bannerView = new BannerView(adUnitId,AdSize.SmartBanner, AdPosition.Bottom);
		// Register for ad events.
		this.bannerView.OnAdLoaded += this.HandleAdLoaded;
		this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		this.bannerView.OnAdOpening += this.HandleAdOpened;
		this.bannerView.OnAdClosed += this.HandleAdClosed;
		this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
		this.bannerView.LoadAd(this.CreateAdRequest());
	}

	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// Clean up interstitial ad before creating a new one.
		if (this.interstitial != null)
		{
			this.interstitial.Destroy();
		}

		// Create an interstitial.
		this.interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
		this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		this.interstitial.LoadAd(this.CreateAdRequest());
	}

	private void RequestRewardBasedVideo ()
	{
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

		// The unit ID is passed with each load because the rewarded object is shared.
		this.rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
	}

	private void ShowInterstitial ()
	{
		// Shows only if the ad is loaded and neither a Chartboost ad, as flagged by
		// isChartboostPlaying, nor a Unity ad is on screen; otherwise it only logs.
		if (this.interstitial.IsLoaded () && !isChartboostPlaying && !UnityEngine.Advertisements.Advertisement.isShowing)
			this.interstitial.Show ();
		else
			MonoBehaviour.print("Interstitial is not ready yet");
	}


	private void ShowRewardBasedVideo ()
	{
		// Skipped whenever Unity Ads reports ready, which leaves the rewarded slot to Unity Ads.
		if (this.rewardBasedVideo.IsLoaded () && !UnityEngine.Advertisements.Advertisement.IsReady())
			this.rewardBasedVideo.Show();
		else
			MonoBehaviour.print("Reward based video ad is not ready yet");
	}

	#region Banner callback handlers

	/// <summary>
	/// Banner events only log.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received");
		// Lets RandomAds offer the AdMob interstitial.
		interstitialReady = true;
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleInterstitialFailedToLoad event received with message: " + args.Message);
		// Cleared so the next CacheAds call retries the request.
		interstitialReady = false;
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
		// Cleared once the ad is shown, so CacheAds requests a replacement on its next call.
		interstitialReady = false;
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");
		interstitialReady = false;
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}

	#endregion

	#region NativeExpressAd callback handlers

	public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
	}

	public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleNativeExpressAdFailedToReceiveAd event received with message: "
			+ args.Message);
	}

	public void HandleNativeExpressAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
	}

	public void HandleNativeExpressAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
	}

	public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
	}

	#endregion

	#region RewardBasedVideo callback handlers

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Grants the same 1000-coin reward as a finished Unity Ads video and saves it at once.
		GameManaging.coins += 1000;
		PlayerPrefs.SetInt ("Coins",GameManaging.coins);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}

	#endregion


}
