using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The banner at the bottom while ads are on, and the interstitial shown when a game ends.
/// </summary>
public class AdmobController : MonoBehaviour {

	public string bannerId;
	public string interstitialId;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	public void Init(bool showAds)
	{
		if (showAds)
		{
			if (bannerView == null)
			{
				bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
				bannerView.LoadAd(new AdRequest.Builder().Build());
			}
			bannerView.Show();

			if (interstitial == null)
			{
				interstitial = new InterstitialAd(interstitialId);
				interstitial.LoadAd(new AdRequest.Builder().Build());
			}
		}
		else if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	public void GameOver()
	{
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}
}
