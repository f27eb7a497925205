// Stand-in for the Wazzapps ad network: a see-also button with a text and a blank texture, and an
// interstitial that closes as soon as it is shown.
namespace Wazzapps
{
	public class WazzappsAds : UnityEngine.MonoBehaviour
	{
		public class SeeAlso
		{
			public string Text;
			public UnityEngine.Texture2D Texture;
		}

		public static event System.Action AdClosed;
		public static event System.Action ButtonLoaded;
		public static SeeAlso SeeAlsoButton;

		static WazzappsAds()
		{
			UnityEngine.Engine.Cleared += () => { AdClosed = null; ButtonLoaded = null; SeeAlsoButton = null; };
		}

		public static void LoadButton()
		{
			SeeAlsoButton = new SeeAlso { Text = "See also", Texture = new UnityEngine.Texture2D(64, 64) };
			if (ButtonLoaded != null) ButtonLoaded();
		}

		public static void ShowInterstitial()
		{
			UnityEngine.Debug.Log("Interstitial shown");
			if (AdClosed != null) AdClosed();
		}
	}
}
