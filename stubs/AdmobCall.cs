// Stand-in for the ad service's interstitial calls: no ad service is reached here, so nothing is
// shown, and each call says so in the log.
using UnityEngine;

public class AdmobCall {
	public static AdmobCall instance = new AdmobCall();

	public void StartInterstitialAd() {
		Debug.Log("ad: interstitial service not started (no ad service here)");
	}

	public void LoadInterstitialAd() {
		Debug.Log("ad: interstitial not loaded (no ad service here)");
	}

	public void ShowInterstitialAd() {
		Debug.Log("ad: interstitial not shown (no ad service here)");
	}
}
