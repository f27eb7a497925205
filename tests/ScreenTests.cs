/*
 * Drives the game as a player through Play (launches, host commands such as click, press, slide,
 * wait, key and show) and checks the screens, saved prefs and the controllers' static state that
 * result. The tests cover unlocking and buying trains, the layout at the start of a run, language
 * choice, sharing, the Escape key, screen size, pausing by menus and the platform dialog. Each
 * test begins with Play.Launch or Play.StartRun, because the game's static state persists between
 * tests. Relaunching with keepPrefs: true lets saved progress be loaded like a returning player's.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Finds the child of that name under chooseMenu, active or not, so hidden markers such as
	/// choose1_select can still be read.
	/// </summary>
	static GameObject Choose(string name) { return Play.Child(Play.Screens.chooseMenu, name); }

	/// <summary>
	/// The sprite on train n's choose button; tests compare it by reference with allTrainSprites[n
	/// - 1].chooseOpen or chooseLocked.
	/// </summary>
	static Sprite TrainSprite(int train) { return Choose("choose" + train).GetComponent<Image>().sprite; }

	// The active clones under gameScreen whose name starts so
	static List<Transform> Built(string name)
	{
		// Enumerating a Transform yields only its direct children, so nested objects are not
		// counted, and inactive ones are skipped below.
		List<Transform> found = new List<Transform>();
		foreach (Transform t in Play.Screens.gameScreen.transform)
			if (t.gameObject.activeSelf && t.name.StartsWith(name))
				found.Add(t);
		return found;
	}

	[Fact]
	public void ChoosingTrainOneIsFreeTwoOpensByVideoThreeNeedsMoney()
	{
		Play.Launch();
		Play.Run("click start", "click choose1");
		Assert.True(Play.Active("next"));
		Assert.True(Play.Active("choose1_select"));

		Play.Run("click choose2");
		// Train 2 starts locked, so clicking it asks to watch a video; index 0 is the English
		// text, since langNum is 0 here.
		Play.AssertBox(LanguageController.showAdsS[0], true);
		Play.Run("click box_yes", "wait 0.04");
		Assert.Equal(1, PlayerPrefs.GetInt("choose2"));
		Assert.Same(Play.Main.allTrainSprites[1].chooseOpen, TrainSprite(2));

		// With the starting 3000, train 3 is offered for sale, but yes gives a box with OK only,
		// and neither money nor choose3 changes.
		Play.Run("click choose3");
		Play.AssertBox(LanguageController.buyTrainS[0], true);
		Play.Run("click box_yes");
		Play.AssertBox(LanguageController.noMoneyS[0], false);
		Assert.Equal(3000, Play.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("choose3"));
	}

	[Fact]
	public void BoxYesBuysTrainThreeAndOnlyAFinishedVideoOpensTrainTwoReportingMission11()
	{
		Play.Launch();
		// Missions 1 to 10 are saved as completed, then the relaunch loads them, so mission 11 is
		// the current one when the video finishes.
		for (int i = 1; i <= 10; i++)
			PlayerPrefs.SetString("mission" + i, JsonUtility.ToJson(new MissionController.Mission { completed = true, value = 1 }));
		Play.Launch(keepPrefs: true);
		// Train 3 costs 50000, so 60000 leaves 10000.
		PlayerPrefs.SetInt("allmoney", 60000);

		Play.Run("click start", "click choose3", "click box_yes");
		Assert.Equal(60000 - 50000, Play.Money);
		Assert.Equal(1, PlayerPrefs.GetInt("choose3"));
		Assert.Same(Play.Main.allTrainSprites[2].chooseOpen, TrainSprite(3));

		// The next ad reports Skipped, so train 2 stays locked with its locked sprite and mission
		// 11 stays open.
		Advertisement.ReportNext(ShowResult.Skipped);
		Play.Run("click choose2", "click box_yes", "wait 0.04");
		Assert.Equal(0, PlayerPrefs.GetInt("choose2"));
		Assert.Same(Play.Main.allTrainSprites[1].chooseLocked, TrainSprite(2));
		Assert.False(Play.Mission(11).completed);

		Advertisement.ReportNext(ShowResult.Finished);
		Play.Run("click choose2", "click box_yes");
		Assert.Equal(1, PlayerPrefs.GetInt("choose2"));
		Assert.True(Play.Mission(11).completed);
		Assert.Equal("Mission 11 completed!", Play.Text("missionnum"));

		// Calling showAd directly must invoke the callback exactly once, with true.
		List<bool> results = new List<bool>();
		OpenTrain.showAd(results.Add);
		Assert.Equal(new[] { true }, results);
	}

	[Fact]
	public void StartingARunShowsTheCabinCountersTrackAndFirstTutorialStep()
	{
		Play.Launch();
		Play.Run("click start", "click choose1", "click next");

		// StartRun would mark the tutorial as done, but a plain launch leaves it unseen, so
		// tutorialMenu opens over the game screens.
		Assert.Contains("screens: gameScreen gameMenu tutorialMenu\n", Play.Run("show"));
		Assert.True(Play.Active("cabin1"));
		Assert.False(Play.Active("cabin2") || Play.Active("cabin3"));
		// Train 1 begins with 3 wagons.
		Assert.Equal("3", Play.Text("countwagons"));
		Assert.Equal("0 km", Play.Text("countkm"));
		Assert.Equal("Missions 0/20", Play.Text("mission_text"));
		Assert.Equal("Mission 1: 0/3", Play.Text("mission_text_current"));
		// 50 segments: two rails each, a station every 40 slots (z = 50, 2050)
		Assert.Equal(100, Built("rails(Clone)").Count);
		// Built keeps the children's order, so the nearer station comes first; 2050 - 50 = 2000 is
		// the 40 slots between the stations.
		List<Transform> stations = Built("station");
		Assert.Equal(2, stations.Count);
		Assert.Equal(50f, stations[0].position.z);
		Assert.Equal(2050f, stations[1].position.z);
		Assert.Equal(TutorialController.tutorText[0], Play.Text("tutor_text"));
	}

	[Fact]
	public void RussianSystemGivesRussianTextsAndAnyOtherGivesEnglish()
	{
		// A Russian system language sets langNum to 1, and the texts on the screens follow it.
		Play.Launch(SystemLanguage.Russian);
		Assert.Equal(1, LanguageController.langNum);
		Assert.Equal("Двигатель", Choose("choose1_engine").GetComponent<Text>().text);
		Play.Run("click start", "click choose1", "click next");
		Assert.Equal("Открой двери, чтобы впустить пассажиров", Play.Text("tutor_text"));
		// Moving for a second redraws the km counter, which shows the Russian unit.
		Play.Run("press speed_slider", "slide speed_slider 120", "wait 1");
		Assert.Equal("0 км", Play.Text("countkm"));

		// Any other language, German here, falls back to index 0, English.
		Play.Launch(SystemLanguage.German);
		Assert.Equal(0, LanguageController.langNum);
		Assert.Equal("Engine", Choose("choose1_engine").GetComponent<Text>().text);
	}

	[Fact]
	public void ShareShowsTheSavedTotalsHandsTheScreenToTheShareSheetAndCloses()
	{
		Play.StartRun();
		PlayerPrefs.SetInt("countpasstravel", 120);
		PlayerPrefs.SetInt("countkm", 7);
		Play.Run("click share");
		Assert.Equal("Passengers\ncarried\n120", Play.Text("countpasstravel_share"));
		Assert.Equal("Passed\nkilometers\n7", Play.Text("countkm_share"));
		// The shared capture is 40% of the width and 75% of the height; on the 768x1024 screen
		// that is (int)307.2 = 307 by 768.
		string size = (int)(Screen.width * 0.4) + "x" + (int)(Screen.height * 0.75);
		Assert.Contains("Share: I drive a train in the Train Cab app#obbenia https://share.example/train (" + size + ")", Play.Run("wait 0.04"));

		// After the share screen is closed, the train can still accelerate, so sharing does not
		// leave it paused.
		Play.Run("click share_close", "press speed_slider", "slide speed_slider 120", "wait 1");
		Assert.False(Play.Active("shareMenu"));
		Assert.True(Play.Speed > 0);
	}

	[Fact]
	public void EscapeFromTheGameShowsTheInterstitialAndResetsTheRun()
	{
		Play.StartRun();
		Play.Run("press speed_slider", "slide speed_slider 60", "wait 3");
		Assert.True(Play.Camera.position.z > 0);

		// The ad stub raises AdClosed inside ShowInterstitial, so the reset completes within this
		// one Escape command.
		Assert.Contains("Interstitial shown", Play.Run("key Escape"));
		Assert.Contains("screens: startScreen\n", Play.Run("show"));
		// The reset puts the camera back at z 0, clears the train state, hides the cabin and
		// clears the selection of train 1.
		Assert.Equal(0f, Play.Camera.position.z);
		Assert.Equal(Enums.TrainState.None, MainController.trainState);
		Assert.False(Play.Child(Play.Screens.gameMenu, "cabin1").activeSelf);
		Assert.False(Choose("choose1_select").activeSelf);
	}

	[Fact]
	public void EscapeClosesABoxFirstThenGoesBackOneScreenAndQuitsOnTheStartScreen()
	{
		Play.StartRun();
		// Escape closes only the top screen: shop goes, prefsMenu stays.
		Play.Run("click setprefs", "click shop", "key Escape");
		Assert.True(Play.Screens.prefsMenu.activeSelf);
		Assert.False(Play.Screens.shopMenu.activeSelf);

		// engine2 opens a buy box; Escape closes it without buying, so the money stays at 3000.
		Play.Run("click engine2", "key Escape");
		Assert.False(Play.Screens.boxMenu.activeSelf);
		Assert.True(Play.Screens.prefsMenu.activeSelf);
		Assert.Equal(3000, Play.Money);

		Play.Launch();
		// From the choose screen, Escape goes back to the start screen; only a second Escape,
		// pressed there, sets Host.Quit.
		Play.Run("click start", "key Escape");
		Assert.Contains("screens: startScreen\n", Play.Run("show"));
		Assert.False(Host.Quit);
		Play.Run("key Escape");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void SetupResolutionCapsTheScreenHeightAt1024()
	{
		Play.Launch();
		Assert.Equal(768, Screen.width);
		Assert.Equal(1024, Screen.height);
	}

	[Fact]
	public void UpgradesMissionListAndMissionBoxPauseTheTrainAndTheWayBackResumesIt()
	{
		Play.StartRun();
		// Opening the upgrades during a run pauses the train as StopAll.
		Play.Run("press speed_slider", "slide speed_slider 60", "wait 1", "click setprefs");
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);
		// Paused while accelerating (speed 6.3 after 30 frames of 0.21): resumes braking in Stop
		Play.Run("key Escape");
		Assert.True(Play.Screens.gameMenu.activeSelf);
		Assert.Equal(Enums.TrainState.Stop, MainController.trainState);

		// The mission list pauses the train the same way, and back restores Stop.
		Play.Run("click mission_text");
		Assert.True(Play.Screens.missionMenu.activeSelf);
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);
		Play.Run("click back");
		Assert.Equal(Enums.TrainState.Stop, MainController.trainState);

		// Clicking the current mission shows its text in a box with OK only; OK closes the box and
		// resumes the train.
		Play.Run("click mission_text_current");
		Play.AssertBox("Mission 1\nStop at 3 stations.", false);
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);
		Play.Run("click box_ok");
		Assert.False(Play.Screens.boxMenu.activeSelf);
		Assert.Equal(Enums.TrainState.Stop, MainController.trainState);
	}

	[Fact]
	public void PlatformDialogAnswersTheKeptCallbackOnce()
	{
		Play.Launch();
		int ok = 0, cancel = 0;
		// Show keeps the two callbacks; the first OK runs ok once, and the later presses of either
		// button run nothing.
		PlatformDialog.Show("Quit?", PlatformDialog.Type.OKCancel, () => ok++, () => cancel++);
		PlatformDialog receiver = Engine.Find("PlatformDialog").GetComponent<PlatformDialog>();
		receiver.OnOkButtonPressed("");
		receiver.OnOkButtonPressed("");
		receiver.OnCancelButtonPressed("");
		Assert.Equal(1, ok);
		Assert.Equal(0, cancel);

		// A new Show keeps new callbacks, so cancel now runs once: the counts end at 1 and 1.
		PlatformDialog.Show("Quit?", PlatformDialog.Type.OKCancel, () => ok++, () => cancel++);
		receiver.OnCancelButtonPressed("");
		Assert.Equal(1, ok);
		Assert.Equal(1, cancel);
	}
}
