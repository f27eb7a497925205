using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	// Saves missions 1..n as completed and picks the current one again
	static void Done(int n)
	{
		for (int i = 1; i <= n; i++)
			PlayerPrefs.SetString("mission" + i, JsonUtility.ToJson(new MissionController.Mission { completed = true }));
		Play.Missions.checkMission();
	}

	static string Current { get { return Play.Child(Play.Screens.gameMenu, "mission_text_current").GetComponent<Text>().text; } }

	static Sprite Icon(int n) { return Play.Child(Play.Screens.missionMenu, "mission" + n).GetComponent<Image>().sprite; }

	static Animation Anim(string name) { return Play.Child(Play.Child(Play.Screens.gameMenu, "cabin1"), name).GetComponent<Animation>(); }

	// Drives 10 s at 100 (the start station falls behind, the track ahead spawns), then places the
	// train in the window of the station at z + 10 and opens the doors
	static void StopAt(float z)
	{
		Play.Run("press speed_slider", "slide speed_slider 180");
		Play.SetField(Play.Main, "speedCamera", 100f);
		Play.Run("wait 10");
		Play.Camera.position = new Vector3(0, 0, z);
		Play.Run("wait 0.1", "click doors");
	}

	[Fact]
	public void HornHasATwoSecondCoolDownAndWipersToggle()
	{
		Play.StartRun();
		Done(4);
		Play.Run("click beep");
		Assert.True(Play.Main.audios.GetComponents<AudioSource>()[0].isPlaying);
		Assert.Equal("Mission 5: 1/3", Current);
		Play.Run("wait 1.9", "click beep");
		Assert.Equal("Mission 5: 1/3", Current);
		Play.Run("wait 0.1", "click beep");
		Assert.Equal("Mission 5: 2/3", Current);

		Animation[] wipers = { Anim("wiper1"), Anim("wiper2") };
		Play.Run("click wiper");
		foreach (Animation w in wipers)
			Assert.True(w.isPlaying && w.wrapMode == WrapMode.Loop);
		// The second click lets the sweep under way (1 s clips) finish
		Play.Run("wait 1.5", "click wiper");
		foreach (Animation w in wipers)
			Assert.True(w.isPlaying && w.wrapMode == WrapMode.Default);
		Play.Run("wait 0.6");
		foreach (Animation w in wipers)
			Assert.False(w.isPlaying);
	}

	[Fact]
	public void StationStopsCountThenCompletionAndNextMissionScreensShow()
	{
		Play.StartRun();
		// The start station does not count
		Play.Run("click doors", "wait 3.1", "click doors", "wait 1.6");
		Assert.Equal("Mission 1: 0/3", Current);
		StopAt(2020);
		Assert.Equal("Mission 1: 1/3", Current);

		// Two stops made: the next completes the mission
		Play.Run("wait 3.1", "click doors", "wait 1.6");
		PlayerPrefs.SetString("mission1", JsonUtility.ToJson(new MissionController.Mission { value = 2 }));
		StopAt(4020);
		Assert.True(Play.Active("missionComplete"));
		Assert.Equal("Mission 1 completed!", Play.Text("missionnum"));
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);

		Play.Run("click missioncomplete_ok");
		Assert.False(Play.Active("missionComplete"));
		Assert.Equal("Mission 2\nDrive 5 km", Play.Text("missionnext"));
		Play.Run("click missionnext_ok");
		Assert.False(Play.Active("missionNext"));
		Assert.Equal(Enums.TrainState.Station, MainController.trainState);
		Assert.Equal("Missions 1/20", Play.Text("mission_text"));
		Assert.Equal("Mission 2: 0/5", Current);
		Assert.Same(Play.Missions.iconMission[2], Icon(1));
		Assert.Same(Play.Missions.iconMission[1], Icon(2));
		Assert.Same(Play.Missions.iconMission[0], Icon(3));
	}

	[Fact]
	public void OnlyTheCurrentMissionCountsKmFromBaselineAbsoluteBelowTargetSavesNothingLastHasNoScreen()
	{
		Play.StartRun();
		MissionController m = Play.Missions;
		m.startMission(5, 1);
		Assert.Equal(0, Play.Mission(5).value);
		Assert.Equal("Mission 1: 0/3", Current);

		// Mission 2 counts from the km at its first report, kept afterwards
		Done(1);
		PlayerPrefs.SetInt("countkm", 7);
		m.startMission(2, 7);
		PlayerPrefs.SetInt("countkm", 9);
		m.startMission(2, 11);
		Assert.Equal("Mission 2: 4/5", Current);
		Assert.Equal(4, Play.Mission(2).value);

		// Mission 8 compares each report (the speed, every frame) to its target
		Done(7);
		m.startMission(8, 149);
		m.startMission(8, 149);
		Assert.Equal("Mission 8: 149/150", Current);
		Assert.Equal(0, Play.Mission(8).value);
		m.startMission(8, 150);
		Assert.True(Play.Mission(8).completed);
		Assert.Equal(150, Play.Mission(8).value);
		Assert.True(Play.Active("missionComplete"));
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);

		// The last mission: no completion screen, the train keeps moving
		Play.Run("click missioncomplete_ok", "click missionnext_ok");
		Done(19);
		Play.Run("press speed_slider");
		m.startMission(20, 100000);
		Assert.True(Play.Mission(20).completed);
		Assert.False(Play.Active("missionComplete"));
		Assert.Equal(Enums.TrainState.Move, MainController.trainState);
		Assert.Equal("Missions 20/20", Play.Text("mission_text"));
		Assert.Same(m.iconMission[2], Icon(20));
	}

	[Fact]
	public void WipersCompleteMissionSixStoreStopCompletesFourteenAndSixWagonsFifteen()
	{
		Play.StartRun();
		Done(5);
		Play.Run("click wiper");
		Assert.Equal("Mission 6 completed!", Play.Text("missionnum"));

		Play.Run("click missioncomplete_ok", "click missionnext_ok");
		// Engine and brake of level 3, the store's stop level 4
		Done(13);
		PlayerPrefs.SetString("trainprefs1", "{\"wagonReserve\":3,\"currentEngine\":2,\"currentBrake\":2,\"currentStop\":3}");
		Play.Run("key Escape", "click start", "click choose1", "click next");
		Assert.Equal("Mission 14 completed!", Play.Text("missionnum"));

		Play.Run("click missioncomplete_ok", "click missionnext_ok");
		// Train 1 has 3 wagons; reserve wagons at 1000 each
		Play.Run("click setprefs", "click wagon1_buy", "click box_yes", "click wagon1_buy", "click box_yes");
		Assert.Equal("Mission 15: 5/6", Current);
		Assert.False(Play.Mission(15).completed);
		Play.Run("click wagon1_buy", "click box_yes");
		Assert.Equal(0, Play.Money);
		Assert.Equal("Mission 15 completed!", Play.Text("missionnum"));
		Assert.Equal(6, Play.Mission(15).value);
	}

	[Fact]
	public void OldKeysMigrateOnlyIntoAnEmptyEntrySoLaterProgressSurvivesRelaunch()
	{
		Play.Launch();
		PlayerPrefs.SetInt("mission1station", 1);
		PlayerPrefs.SetInt("mission1", 0);
		Play.Launch(keepPrefs: true);
		Assert.Equal(1, Play.Mission(1).value);
		// Progress after the migration, then a second launch over the same old keys
		Play.Missions.startMission(1, 1);
		Play.Launch(keepPrefs: true);
		Assert.Equal(2, Play.Mission(1).value);
	}

	[Fact]
	public void UpgradeScreenColoursOnlyTheChosenTrainsEngineLevels()
	{
		Play.StartRun();
		PlayerPrefs.SetInt("allmoney", 8000);
		PlayerPrefs.SetInt("choose2", 1);
		// Engine level 3 on train 1, then train 2 (level 1)
		Play.Run("click setprefs", "click engine3", "click box_yes");
		Color[] train1 = { Play.Buyer.buyedColor, Play.Buyer.buyedColor, Play.Buyer.freeColor, Play.Buyer.freeColor };
		for (int i = 1; i <= 4; i++)
			Assert.Equal(train1[i - 1], Play.Child(Play.Screens.prefsMenu, "engine" + i).GetComponent<Image>().color);

		Play.Run("key Escape", "key Escape", "click start", "click choose2", "click next", "click setprefs");
		for (int i = 1; i <= 4; i++)
			Assert.Equal(Play.Buyer.freeColor, Play.Child(Play.Screens.prefsMenu, "engine" + i).GetComponent<Image>().color);
	}
}
