/*
 * Initializes Appodeal once, in the start scene, and shows an interstitial on request, with ads
 * spaced at least interval seconds apart.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class Relakma : MonoBehaviour,IInterstitialAdListener {



	public bool start_scene;
	public bool show_ad;

	public bool first_start_wait;

	/// <summary>
	/// Интервал.
	/// </summary>
	public float interval;
	float last_time;

	bool first;

	string appKey = "YOUR_APPODEAL_APP_KEY";

	
	void Start () 
	{
		if (show_ad == false || !start_scene) {
			return;
		}
		Appodeal.initialize (appKey, 1);
		if(first_start_wait){
			last_time = Time.time;
		}
	}

	public void ShowInterstitial () 
	{
		if (show_ad == false) {
			return;
		}
		if (Appodeal.isLoaded (1) == false) {
			return;
		}
		// Without first_start_wait, the first loaded ad shows at once. With it, timing counts from
		// Start, or from time 0 if Start returned early. An unloaded ad leaves the timer
		// untouched.
		if (first_start_wait == false && first == false) {
			first = true;
			last_time = Time.time;
		} else if ((Time.time - last_time) >= interval) {
			last_time = Time.time;
		} else {
			return;
		}
		
		Appodeal.show (1);
	}

	#region EVENTS

	
	public void onInterstitialLoaded()
	{
		
	}
	
	public void onInterstitialFailedToLoad()
	{

	}
	
	public void onInterstitialShown()
	{

	}
	
	
	public void onInterstitialClosed()
	{
		
	}
	
	public void onInterstitialClicked()
	{
		
	}
	
	#endregion
}
