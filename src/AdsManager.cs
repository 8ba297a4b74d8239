/*
 * Decides when Chartboost interstitials appear and keeps an ads-off choice in PlayerPrefs. One
 * lazily created instance holds that flag and a call counter for each placement. init adds the
 * Chartboost component to a new GameObject. Every public show or cache call returns at once while
 * ads are off.
 */
using UnityEngine;
using ChartboostSDK;

public class AdsManager {
	private static string ChartboostAppId = "YOUR_CHARTBOOST_APP_ID";
	private static string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	private static string InterstitialMainMenu = string.Empty;
	private static string InterstitialIngame = string.Empty;
	
	private static int InterstitialMainMenuShowCount = 3;
	private static int InterstitialIngameShowCount = 4;

	private static string SavedAdsEnabled = "ads_enabled"; 
	
	private static AdsManager mInstance;
	private int mMainMenuInterstitialCount;
	private int mIngameInterstitialCount;
	
	private bool mEnableAds;
	
	private AdsManager () {
		// A missing key reads as 1, so ads stay on until disableAds saves 0.
		mEnableAds = PlayerPrefs.GetInt(SavedAdsEnabled, 1) != 0;
	}
	
	public static AdsManager getInstance() {
		if(mInstance == null)
			mInstance = new AdsManager();
		return mInstance;		
	}
	
	public void init() {
		if(!mEnableAds)
			return;
		
		GameObject cb = new GameObject();
		cb.AddComponent<Chartboost>();
	}
	
	public void disableAds() {
		mEnableAds = false;
		PlayerPrefs.SetInt(SavedAdsEnabled, 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Shows an ad on every showCount-th call. With showCount 3 and count starting at 0, call one
	/// shows (count becomes 1), calls two and three only cache (count 2, then 3), and call four
	/// shows again. If no ad is cached on a due call, count is left alone, so the next call tries
	/// again.
	/// </summary>
	private bool showChartboostInterstitial(ref int count, int showCount, string interstitialId) {
        string location = interstitialId.Length > 0 ? interstitialId : null;
        if (count % showCount == 0)
        {
			if(Chartboost.hasInterstitial(CBLocation.Default))
            {
				Chartboost.showInterstitial(CBLocation.Default);
                ++count;
				return true;
            }
            else
            {
				cacheChartboost(location);
				return false;
            }
        }
        else
        {
			++count;
			cacheChartboost(location);
        }
		
		return false;
	}
	
	private void cacheChartboost(string interstitialId) {
		Chartboost.cacheInterstitial (CBLocation.Default);
	}

	public bool showMainMenuInterstitial() {
		if(!mEnableAds)
			return false;
		
		return showChartboostInterstitial(ref mMainMenuInterstitialCount, InterstitialMainMenuShowCount, InterstitialMainMenu);
	}
	
	public bool showIngameInterstitial() {
		if(!mEnableAds)
			return false;
		return showChartboostInterstitial(ref mIngameInterstitialCount, InterstitialIngameShowCount, InterstitialIngame);
	}
	
	public void cacheMainMenuInterstitial() {
		if(!mEnableAds)
			return;
		
		cacheChartboost(InterstitialMainMenu);
	}
	
	public void cacheIngameInterstitial() {
		if(!mEnableAds)
			return;
		
		cacheChartboost(InterstitialIngame);
	}
}
