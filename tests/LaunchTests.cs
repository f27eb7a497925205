/*
 * Checks a first launch on empty prefs: only the start screen shows, money is 3000, the tutorial
 * is unseen, mission entries are saved, ads and see-also are on, analytics starts, and English is
 * chosen.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchShowsTheStartScreenAloneWithStartingMoneyAndAdsOn()
	{
		string log = Play.Launch();

		Assert.Contains("screens: startScreen\n", Play.Run("show"));
		Assert.Equal(3000, Play.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("tutor1"));
		Assert.NotEqual("", PlayerPrefs.GetString("mission20"));
		Assert.True(Play.BannerShown);
		Assert.True(Play.Child(Play.Screens.shopMenu, "noads0").activeSelf);
		Assert.Equal("See also", Play.Text("seealso_text"));
		Assert.Contains("Analytics: session started", log);
		Assert.Equal(0, LanguageController.langNum);
	}
}
