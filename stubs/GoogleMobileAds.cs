// Stand-in for the mobile ads SDK (GoogleMobileAds.Api): a banner and an interstitial that only
// keep whether they are loaded and shown, and log it.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public bool shown;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { }

		public void LoadAd(AdRequest request) { UnityEngine.Debug.Log("Banner loaded"); }
		public void Show() { shown = true; UnityEngine.Debug.Log("Banner shown"); }
		public void Hide() { shown = false; UnityEngine.Debug.Log("Banner hidden"); }
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { UnityEngine.Debug.Log("Interstitial shown"); }
	}
}
