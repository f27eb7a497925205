using System.Reflection;
using GoogleMobileAds.Api;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene as a player does, and reads what the screen and the saved prefs show.
/// </summary>
static class Play
{
	public static GameObject Controller { get { return Engine.Find("controller"); } }
	public static MainController Main { get { return Controller.GetComponent<MainController>(); } }
	public static ScreenController Screens { get { return Controller.GetComponent<ScreenController>(); } }
	public static Buyer Buyer { get { return Controller.GetComponent<Buyer>(); } }
	public static MissionController Missions { get { return Controller.GetComponent<MissionController>(); } }
	public static Transform Camera { get { return Engine.Find("Main Camera").transform; } }

	/// <summary>Runs the host's commands and returns all they printed.</summary>
	public static string Run(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string command in commands)
			output.Append(Host.Run(command));
		return output.ToString();
	}

	/// <summary>The text of the active object of that name, or null when none is active.</summary>
	public static string Text(string name)
	{
		GameObject go = Engine.Find(name);
		return go == null ? null : go.GetComponent<Text>().text;
	}

	public static bool Active(string name)
	{
		return Engine.Find(name) != null;
	}

	/// <summary>A launch; returns what it printed.</summary>
	public static string Launch(SystemLanguage language = SystemLanguage.English, bool keepPrefs = false)
	{
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		try
		{
			Host.Start(language, keepPrefs);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>A launch whose tutorial is already done, then a run with that train.</summary>
	public static void StartRun(int train = 1)
	{
		Host.Start();
		for (int a = 1; a <= 10; a++)
			PlayerPrefs.SetInt("tutor" + a, 1);
		if (train >= 2)
			PlayerPrefs.SetInt("choose2", 1);
		if (train == 3)
			PlayerPrefs.SetInt("choose3", 1);
		Run("click start", "click choose" + train, "click next");
	}

	/// <summary>A private field of the game's own code.</summary>
	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public static float Speed { get { return Field<float>(Main, "speedCamera"); } }

	public static bool BannerShown
	{
		get
		{
			BannerView banner = Field<BannerView>(Engine.Find("ads").GetComponent<AdmobController>(), "bannerView");
			return banner != null && banner.shown;
		}
	}

	/// <summary>The child of that name under a panel, active or not.</summary>
	public static GameObject Child(GameObject panel, string name)
	{
		return SFun.getChildGameObject(panel, name);
	}

	/// <summary>The confirmation box shows this text, with yes and no, or with ok only.</summary>
	public static void AssertBox(string text, bool yesNo)
	{
		Assert.Equal(text, Text("box_text"));
		Assert.Equal(yesNo, Active("box_yes"));
		Assert.Equal(yesNo, Active("box_no"));
		Assert.Equal(!yesNo, Active("box_ok"));
	}

	/// <summary>The saved entry of mission n.</summary>
	public static MissionController.Mission Mission(int n)
	{
		return JsonUtility.FromJson<MissionController.Mission>(PlayerPrefs.GetString("mission" + n));
	}

	public static int Money { get { return PlayerPrefs.GetInt("allmoney"); } }
}
