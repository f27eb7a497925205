/*
 * Initializes Unity Ads on platforms that support it and offers a static helper that plays a
 * rewarded video and reports by callback whether it finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class OpenTrain : MonoBehaviour
{
	public delegate void UnityAdsCallback<T>(T value);

	private void Awake()
	{
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
		else
		{
			UnityEngine.Debug.Log("Platform not supported");
		}
	}

	public static void showAd(UnityAdsCallback<bool> onVideoPlayed)
	{
		string rewardedVideoZone = "rewardedVideoZone";
		ShowOptions opt = new ShowOptions();
		// Only Finished yields true; Skipped and Failed both report false.
		opt.resultCallback = (result) =>
		{
			switch (result)
			{
				case ShowResult.Finished:
					onVideoPlayed(true);
					break;
				case ShowResult.Skipped:
					onVideoPlayed(false);
					break;
				case ShowResult.Failed:
					onVideoPlayed(false);
					break;
			}
		};
		if (Advertisement.isReady(rewardedVideoZone))
		{
			Advertisement.Show(rewardedVideoZone, opt);
		}
		else
		{
			// When the zone has no ad ready, the callback runs at once with false, before showAd
			// returns.
			onVideoPlayed(false);
		}
	}
}
