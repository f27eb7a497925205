// Stand-in for the rewarded-video service (UnityEngine.Advertisements): a shown video reports
// Finished; only a test's own call to ReportNext makes it report another result.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static ShowResult next = ShowResult.Finished;

		static Advertisement() { Engine.Cleared += () => next = ShowResult.Finished; }

		public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }

		public static void Initialize(string gameId, bool testMode) { Debug.Log("Video ads initialised"); }

		public static bool isReady(string zone) { return true; }

		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Video shown: " + next);
			if (options.resultCallback != null) options.resultCallback(next);
		}

		/// <summary>For tests only: what the next shown video reports.</summary>
		public static void ReportNext(ShowResult result) { next = result; }
	}
}
