// Stand-in for the Google Mobile Ads plug-in: no ad service, a loaded interstitial only says it is shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		bool mLoaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			// Loaded at once here; the plug-in loads asynchronously.
			mLoaded = true;
		}

		public bool IsLoaded()
		{
			return mLoaded;
		}

		public void Show()
		{
			Console.WriteLine("Interstitial shown");
		}
	}
}
