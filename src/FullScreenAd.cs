/*
 * Keeps the latest awoken instance reachable through Instance and passes full-screen ad requests
 * to Chartboost's interstitial call.
 */
using UnityEngine;
using ChartboostSDK;

public class FullScreenAd : MonoBehaviour {

	private static FullScreenAd instance;
	public static FullScreenAd Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}

	void Awake () {
		instance = this;
	}

	public void ShowFullScreenAd(){
		Chartboost.ShowInterstitial();
	}
}
