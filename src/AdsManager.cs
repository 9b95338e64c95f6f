/*
 * Keeps a single AdsManager alive across scene loads, stores the ads-removed flag in PlayerPrefs,
 * and shows an interstitial ad through Unity Ads. ShowInterstitialAdDelayed schedules
 * ShowInterstitialAd after half a second, and a counter lets only every second ready attempt show
 * an ad.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	private static AdsManager instance = null;

	private const string adUnitId = "YOUR_AD_UNIT_ID";
	private const int iAdCountMax = 2;
	private int iAdCount;

	void Awake()
	{
		// The first instance persists across scenes; a later duplicate destroys itself and returns
		// before the counter is reset.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}

		iAdCount = 1;
	}

	public void RemoveAds()
	{
		PlayerPrefs.SetInt(Purchaser.productIDRemoveAds, 1);
		// Refreshes the settings panel's remove-ads button right after saving, so that exact
		// object path must exist in the current scene.
		GameObject.Find("Canvas/SettingsPanel/Container/ContentBg/RemoveAdsButton").GetComponent<RemoveAdsChecker>().CheckRemoveAds();
	}

	public bool IsAdsRemoved()
	{
		return PlayerPrefs.GetInt(Purchaser.productIDRemoveAds, 0) != 0;
	}

	public void ShowInterstitialAdDelayed()
	{
		if (!IsAdsRemoved())
		{
			// Invoke looks the method up by name, so renaming ShowInterstitialAd silently stops
			// ads.
			Invoke("ShowInterstitialAd", 0.5f);
		}
	}

	private void ShowInterstitialAd()
	{
		print("Advertisement.IsReady = " + UnityEngine.Advertisements.Advertisement.IsReady());
		print("Advertisement.isSupported = " + UnityEngine.Advertisements.Advertisement.isSupported);
		print("Advertisement.isInitialized = " + UnityEngine.Advertisements.Advertisement.isInitialized);
		// iAdCount starts at 1: the first ready call raises it to 2, and the second shows the ad
		// and resets it to 1.
		if (UnityEngine.Advertisements.Advertisement.IsReady() && iAdCount == iAdCountMax)
		{
			iAdCount = 1;
			UnityEngine.Advertisements.Advertisement.Show();
		}
		else
		{
			iAdCount++;
		}
	}
}
