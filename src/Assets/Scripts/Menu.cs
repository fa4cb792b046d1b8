/*
 * Menu buttons: Play loads Moving_Platform, and More and Rate open store pages. Escape loads
 * exit_ad and then tries to show an interstitial.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class Menu : MonoBehaviour {
	private InterstitialAd myInterstitial;
	private AdRequest adrequest;
	void Start () {

		RequestInterstitialAd ();
	}

	public void PlayButton()
	{
		Application.LoadLevel ("Moving_Platform");
	}


	public void MoreButton()
	{
		
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void RateButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.drarira.templeskater3D");
	}
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("exit_ad");
			ShowInterstitial();
                    }
	}

	public void RequestInterstitialAd()
	{
		myInterstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		// Create an empty ad request.
		adrequest = new AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		myInterstitial.LoadAd(adrequest);
	}
	
	public void ShowInterstitial()
	{
		// Both branches request a new ad, so a fresh load is already running before the next
		// Escape press.
		if(myInterstitial.IsLoaded())
		{
			myInterstitial.Show ();
			RequestInterstitialAd ();
		}
		else
		{
			RequestInterstitialAd ();
		}
	}
}
