using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Globalization;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {

	/// <summary>
	/// The singleton Link
	/// </summary>
	public static AdsManager Instance { get; set; }

	/// <summary>
	/// The ad mob banner identifier android.
	/// </summary>
	public string AdMobBannerIdANDROID;
	/// <summary>
	/// The ad mob interstitial identifier android.
	/// </summary>
	public string AdMobInterstitialIdANDROID;
	/// <summary>
	/// The ad mob rewarded identifier android.
	/// </summary>
	public string AdMobRewardedIdANDROID;
	/// <summary>
	/// The unity ads identifier android.
	/// </summary>
	public string UnityAdsIdANDROID;
	/// <summary>
	/// The ad mob banner identifier ios.
	/// </summary>
	public string AdMobBannerIdIOS;
	/// <summary>
	/// The ad mob interstitial identifier ios.
	/// </summary>
	public string AdMobInterstitialIdIOS;
	/// <summary>
	/// The ad mob rewarded identifier ios.
	/// </summary>
	public string AdMobRewardedIdIOS;
	/// <summary>
	/// The unity ads identifier ios.
	/// </summary>
	public string UnityAdsIdIOS;

	/// <summary>
	/// If true will be show ads.
	/// </summary>
	public bool showAds = true;

	/// <summary>
	/// The delay after run app exec ads on the next transition.
	/// </summary>
	float delay = 2;
	float maxDelay = 2;

	/// <summary>
	/// By  Its setting.
	/// that application exit after show ads.
	/// </summary>
	[HideInInspector]
	public bool exitAds = false;

	/// <summary>
	/// The ad mob banner view.
	/// </summary>
	BannerView bannerView;
	/// <summary>
	/// The ad mob interstitial ad.
	/// </summary>
	InterstitialAd interstitial;
	/// <summary>
	/// The ad mob rewarded video ad.
	/// </summary>
	RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// If true -> rewarded callback on the next Update call.
	/// </summary>
	bool rewardedAdsIsWatched = false;
	/// <summary>
	/// The rewared video complete delegate.
	/// </summary>
	RewardedVideoDelegate rewarededVideoComplete;

	bool admobInterShown;
	bool unityadsInterShown;
	bool applovingInterShown;

	#region Types

	/// <summary>
	/// The Type of the Ads.
	/// </summary>
	public enum AdType
	{
		Banner,
		Interstitial,
		ALL
	};

	/// <summary>
	/// The type of the Setting time disable ads.
	/// </summary>
	public enum PeriodType {
		Session,
		Day,
		Week,
		Forever,
		Custom
	};

	/// <summary>
	/// Delegate for Reward Completed.
	/// </summary>
	public delegate void RewardedVideoDelegate();

	#endregion

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{ 
		if (Instance == null)
		{  
			DontDestroyOnLoad(gameObject);  
			Instance = this;  

			if(Application.isEditor)
			{
				showAds = false;
				this.enabled = false;
			}
		}
		else
		{  
			Destroy(this);
		}  
	}

	// Use this for initialization
	void Start () {

        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
        
		if ((LoadTimeDisableAds(keyDisableTimeBanner) - DateTime.Now).TotalSeconds < 10)
			RequestAdMobBanner ();

		if ((LoadTimeDisableAds(keyDisableTimeInter) - DateTime.Now).TotalSeconds >= 10)
			showAds = false;

		RequestAdmobInter ();
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		RequestRewardedVideo ();

		string uIdAds = string.Empty;

#if UNITY_IOS
		uIdAds = UnityAdsIdIOS;
#else
		uIdAds = UnityAdsIdANDROID;
#endif

		Advertisement.Initialize (uIdAds);
    }

	/// <summary>
	/// Enabled ads.
	/// </summary>
	/// <param name="adTypes">Ad types.</param>
	public void EnabledAds(AdType adTypes = AdType.Banner) {
		switch (adTypes) {
		case AdType.Banner:
			SetEnableBanner ();
			break;

		case AdType.Interstitial:
			SetEnableInterstitial ();
			break;

		case AdType.ALL:
			SetEnableBanner ();
			SetEnableInterstitial ();
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Disables the ads.
	/// </summary>
	/// <param name="adTypes">Ad types.</param>
	/// <param name="periodType">Period type.</param>
	/// <param name="customPeriod">Custom period.</param>
	public void DisableAds(AdType adTypes = AdType.Banner, PeriodType periodType = PeriodType.Session, TimeSpan customPeriod = new TimeSpan()) {

		TimeSpan timeEndDisableAds = new TimeSpan();

		switch (periodType) {
		case PeriodType.Custom:
			timeEndDisableAds = new TimeSpan (0, 0, (int)customPeriod.TotalSeconds);
			break;
		case PeriodType.Session:
			timeEndDisableAds = new TimeSpan(0);
			break;
		case PeriodType.Day:
			timeEndDisableAds = new TimeSpan(1, 0, 0, 0);
			break;
		case PeriodType.Week:
			timeEndDisableAds = new TimeSpan(7, 0, 0, 0);
			break;
		case PeriodType.Forever:
			timeEndDisableAds = new TimeSpan(730, 0, 0, 0);
			break;
		default:
			break;
		}

		switch (adTypes) {
		case AdType.Banner:
			SetDisableBanner (timeEndDisableAds);
			break;

		case AdType.Interstitial:
			SetDisableInterstitial (timeEndDisableAds);
			break;

		case AdType.ALL:
			SetDisableBanner (timeEndDisableAds);
			SetDisableInterstitial (timeEndDisableAds);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Sets the enable parameters banner in ads.
	/// Its safety method.
	/// </summary>
	void SetEnableBanner() {
		if (bannerView != null)
			bannerView.Show ();
	}

	/// <summary>
	/// Sets the enable parameters interstitial in ads.
	/// Its safety method.
	/// </summary>
	void SetEnableInterstitial() {
		showAds = true;
	}

	/// <summary>
	/// Sets the disable parameters banner in ads.
	/// Its safety method.
	/// </summary>
	/// <param name="customPeriod">Custom period disable ads.</param>
	void SetDisableBanner(TimeSpan customPeriod = new TimeSpan()) {
		if (bannerView != null)
			bannerView.Hide ();

		SaveTimeDisableAds (keyDisableTimeBanner, DateTime.Now.Add(customPeriod));
	}

	/// <summary>
	/// Sets the disable parameters interstitial in ads.
	/// Its safety method.
	/// </summary>
	/// <param name="customPeriod">Custom period for disable ads.</param>
	void SetDisableInterstitial(TimeSpan customPeriod = new TimeSpan()) {
		showAds = false;
		SaveTimeDisableAds (keyDisableTimeInter, DateTime.Now.Add(customPeriod));
	}

	/// <summary>
	/// The string key for save the time before enable of banner ads.
	/// </summary>
	string keyDisableTimeBanner = "AdsManager_DisableAd_Time_Banner";
	/// <summary>
	/// The string key for save the time before enable of interstitial ads.
	/// </summary>
	string keyDisableTimeInter = "AdsManager_DisableAd_Time_Inter";

	/// <summary>
	/// Saves the time disable ads.
	/// </summary>
	/// <param name="key">Key of var time before enable of my ads.</param>
	/// <param name="endTime">End time the disable of my ads.</param>
	void SaveTimeDisableAds(string key, DateTime endTime) {
		PlayerPrefs.SetString (key, endTime.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Loads the time disable ads.
	/// </summary>
	/// <returns>The time disable ads.</returns>
	/// <param name="key">Key of string save the time disable my ads.</param>
	DateTime LoadTimeDisableAds(string key) {
		return DateTime.Parse (PlayerPrefs.GetString (key, DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Shows the interstitial ads.
	/// </summary>
	public void ShowInterstitial() {
		if (!showAds)
			return;

		if (Application.isEditor)
			return;

		if (delay < maxDelay)
			return;
        delay = 0;

		if (!applovingInterShown) {
			applovingInterShown = true;

			if (AppLovin.HasPreloadedInterstitial ()) {
				AppLovin.ShowInterstitial ();
				return;
			}
		}

		if (!unityadsInterShown) {
			unityadsInterShown = true;

			if (Advertisement.IsReady ()) {
				Advertisement.Show (null, new ShowOptions{ resultCallback = UnityAdsComplete });
				return;
			}
		}

		if (!admobInterShown) {
			admobInterShown = true;

			if (interstitial.IsLoaded ()) { 
				interstitial.Show (); 
				RequestAdmobInter ();
				return;
			} else {
				interstitial.Destroy ();
				RequestAdmobInter ();
			}
		}

		admobInterShown = false;
		unityadsInterShown = false;
		applovingInterShown = false;
	}

	/// <summary>
	/// Shows the rewarded video.
	/// </summary>
	/// <param name="complete">Complete.</param>
	public void ShowRewardedVideo(RewardedVideoDelegate complete) {
		if (Application.isEditor)
			return;

		rewarededVideoComplete = complete;

		if (rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show (); 
			RequestRewardedVideo ();
		}
		else if (Advertisement.IsReady()) {
			Advertisement.Show ("rewardedVideo", new ShowOptions{ resultCallback = UnityAdsRewardedComplete });
		}
	}

	// Update is called once per frame
	void Update () {

		if (rewardedAdsIsWatched)
			DidWatched ();

		if (!showAds)
			return;

		delay += Time.deltaTime;
	}

	/// <summary>
	/// Request ad mob banner.
	/// </summary>
	void RequestAdMobBanner()
	{
		// Create a smart banner at the bottom of the screen.
#if UNITY_IOS
		string adUnitId = AdMobBannerIdIOS;
#else
		string adUnitId = AdMobBannerIdANDROID;
#endif

		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		// Load the banner with the request.
		bannerView.LoadAd(createAdRequest());
	}

	/// <summary>
	/// Request ad mob interstitial.
	/// </summary>
	void RequestAdmobInter()
	{
#if UNITY_IOS
		string adUnitId = AdMobInterstitialIdIOS;
#else
		string adUnitId = AdMobInterstitialIdANDROID;
#endif

		interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Load the interstitial with the request.
		interstitial.LoadAd(createAdRequest());
	}

	/// <summary>
	/// Request rewarded video.
	/// </summary>
	void RequestRewardedVideo()
	{
#if UNITY_IOS
		string adUnitId = AdMobRewardedIdIOS;
#else
		string adUnitId = AdMobRewardedIdANDROID;
#endif

		AdRequest request = new AdRequest.Builder().Build();

		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Load the rewarded video ad with the request.
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	/// <summary>
	/// Creates the ad request.
	/// </summary>
	/// <returns>The ad request.</returns>
	AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.Build();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable(){
	}
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable(){
	}

	/// <summary>
	/// Is the rewarded ads loading.
	/// </summary>
	/// <returns><c>true</c>, if rewarded ads loading, <c>false</c> otherwise.</returns>
	public bool isRewardedAdsLoading() {
		if (Application.isEditor)
			return false;
		if (rewardBasedVideo.IsLoaded ())
			return true;
		else if (Advertisement.IsReady ())
			return true;
		else
			return false;
	}

	void onAppLovinEventReceived(string ev)
	{
		if(ev.Contains("DISPLAYEDINTER"))
		{
		}
		else if(ev.Contains("HIDDENINTER"))
		{
			AppLovin.PreloadInterstitial ();
		}
		else if(ev.Contains("LOADEDINTER") || "LOADINTERFAILED".Equals(ev))
		{		
		}
		else if(ev.Contains("REWARDAPPROVEDINFO"))
		{
			DidComplete ();
		}
		else if(ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
		{
		}
		else if(ev.Contains("HIDDENREWARDED"))
		{
			AppLovin.LoadRewardedInterstitial ();
		}
	}

	/// <summary>
	/// UnityAds event onAdStarted.
	/// </summary>
	void onAdStartedEvent() 
	{
		Debug.Log ("onAdStartedEvent");
	}

	/// <summary>
	/// UnityAds event onAdEnded.
	/// </summary>
	void onAdEndedEvent() 
	{
		Debug.Log ("onAdEndedEvent");
		if (exitAds)
			Application.Quit ();
	}

	/// <summary>
	/// UnityAds event onAdViewed
	/// </summary>
	void onAdViewedEvent(double watched, double length) 
	{
		Debug.Log ("onAdViewedEvent. watched: " + watched + ", length: " + length);
	}

	/// <summary>
	/// UnityAds event onCachedAdAvailable
	/// </summary>
	void onCachedAdAvailableEvent() 
	{
		Debug.Log ("onCachedAdAvailableEvent");
	}

	/// <summary>
	/// Raises the handle interstitial closed event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		((InterstitialAd)sender).Destroy ();
		if (exitAds)
			Application.Quit ();
	}

	void DidHideAd()
	{
		if (exitAds)
			Application.Quit ();
	}

	void DidFetch()
	{
	}

	void DidFail(string adBuddizRewardedVideo)
	{
		rewarededVideoComplete = null;
	}

	void DidNotComplete()
	{
		rewarededVideoComplete = null;
	}

	void DidComplete()
	{
		rewardedAdsIsWatched = true;
	}

	void DidWatched()
	{
		if (!rewardedAdsIsWatched)
			return;

		if (rewardedAdsIsWatched && rewarededVideoComplete != null) {
			RewardedVideoDelegate RVC = rewarededVideoComplete;
			rewarededVideoComplete = null;
			RVC ();
		}

		rewardedAdsIsWatched = false;
	}

	void UnityAdsRewardedComplete(ShowResult result)
	{
		if (result == ShowResult.Finished) {
			DidComplete ();
			return;
		}
	}

	void UnityAdsComplete(ShowResult result)
	{
		if (exitAds)
			Application.Quit ();
	}

	/// <summary>
	/// Raises the handle reward based video rewarded event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		DidComplete ();
	}
}
