using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	// Doors at the start station, then the lever: engine rates, dials, km, oncoming trains, braking to rest.
	[Fact]
	public void LeverDrivesByEngineRatesCountsKmAndBrakesToRest()
	{
		Play.StartRun(1);
		GameObject light = Lights()[0];
		Play.Run("click doors");
		Assert.Equal(Enums.TrainState.Station, MainController.trainState);
		Assert.True(Play.Active("red"));
		Play.Run("wait 1.6");
		Assert.Equal(3000 + (int)(3 * MainController.countpasstrain * 0.7f), Play.Money);
		Play.Run("wait 1.6");
		Assert.Equal(Enums.DoorState.Opened, MainController.doorState);
		Assert.False(Play.Child(light, "green_light").activeSelf);
		Play.Run("click doors", "wait 1.6");
		Assert.Equal(Enums.TrainState.None, MainController.trainState);
		Assert.True(Play.Child(light, "green_light").activeSelf);
		Assert.False(Play.Child(light, "red_light").activeSelf);

		GameObject oncoming = Play.Field<List<GameObject>>(Play.Main, "trainArray")[0];
		float z0 = oncoming.transform.position.z;
		Play.Run("press speed_slider", "slide speed_slider 120");
		Assert.Equal(0.41, Step(), 4); // slowSpeed 0.5 - 3 wagons * 0.03
		Assert.Equal(z0 - 100f / 30, oncoming.transform.position.z, 3);
		Play.Run("wait 4");
		Assert.Equal(0.31, Step(), 4); // middleSpeed 0.4 - 0.09
		Assert.True(Rot("speed_arrow") == Quaternion.Euler(0, 0, -Play.Speed / 0.8f));
		Assert.True(Rot("taho_arrow") == Quaternion.Euler(0, 0, -Play.Speed / 1.1f));
		Play.Run("wait 4");
		Assert.Equal(0.26, Step(), 4); // highSpeed 0.35 - 0.09
		float camZ = 0;
		for (int i = 0; i < 300 && oncoming != null; i++)
		{
			camZ = Play.Camera.position.z;
			Play.Run("wait 0.0333");
		}
		Assert.True(oncoming == null); // destroyed on reaching 50 behind the camera
		Assert.Equal(camZ - 50, oncoming.transform.position.z, 3);
		Play.Run("wait 8");
		Assert.True(Play.Camera.position.z > 1000);
		Assert.Equal("1 km", Play.Text("countkm"));
		Assert.Equal(1, PlayerPrefs.GetInt("countkm"));
		Play.Run("release speed_slider");
		Assert.Equal(-0.26, Step(), 4); // at the limit 120 the last rate stays
		Assert.Equal(-0.51, Step(), 4); // highStop 0.6 - 0.09
		Play.Run("wait 12");
		Assert.Equal(Enums.TrainState.None, MainController.trainState);
		Assert.Equal(0f, Play.Speed);
		Assert.True(Rot("speed_arrow") == Quaternion.identity);
	}

	// At the next station the doors stop the train, board, pay, count leavers, then free it.
	[Fact]
	public void DoorsAtAStationBoardPayCountLeaversAndCloseOnce()
	{
		Play.StartRun(2);
		Board();
		Assert.Equal(0, PlayerPrefs.GetInt("countpasstravel")); // first boarding: no leavers
		int inTrain = MainController.countpasstrain;
		Drive();
		Z(2020);
		Play.Run("wait 0.0333");
		Assert.True(Play.Active("display_cabin_yes_light"));
		int money = Play.Money;
		Play.Run("click doors");
		Assert.Equal(Enums.TrainState.Station, MainController.trainState);
		Assert.Equal(0f, Play.Speed);
		Assert.False(Play.Active("display_cabin_yes_light"));
		Play.Run("wait 1.6");
		int leavers = PlayerPrefs.GetInt("countpasstravel");
		int rin = MainController.countpasstrain - inTrain + leavers;
		Assert.InRange(leavers, 200, 349);
		Assert.InRange(rin, 200, 349);
		Assert.Equal(leavers, Play.Main.countPassTravel.number);
		// 3 reserve (70%) at 1, 2 coupe (30%) at 2
		Assert.Equal(money + (int)(3 * rin * 0.7f) + 2 * (int)(2 * rin * 0.3f), Play.Money);
		Assert.Equal(Enums.DoorState.None, MainController.doorState);
		Play.Run("wait 1.6");
		Assert.Equal(Enums.DoorState.Opened, MainController.doorState);
		GameObject light = Lights().Find(l => l.transform.position.z == 2090);
		Assert.False(Play.Child(light, "green_light").activeSelf);
		Play.Run("click doors", "wait 1.6");
		Assert.Equal(Enums.TrainState.None, MainController.trainState);
		Assert.True(Play.Child(light, "green_light").activeSelf);
		Play.Run("click doors", "wait 0.0333");
		Assert.Equal(Enums.TrainState.None, MainController.trainState);
		Assert.Equal(Enums.DoorState.Closed, MainController.doorState);
	}

	// Every band's rate less 0.03 per wagon; train 2 runs past 120; a heavy train keeps 0.1 in the slow band.
	[Fact]
	public void WagonsSlowEveryBandAndAHeavyTrainStillStarts()
	{
		Go(2, "{\"wagonReserve\":3,\"wagonCoupe\":2,\"currentEngine\":3}");
		Play.Run("click next");
		Play.Run("press speed_slider", "slide speed_slider 180");
		Assert.Equal(0.65, Step(), 4); // engine 4: 0.8 - 5 * 0.03
		Play.Run("wait 6");
		Assert.Equal(0.4, Step(), 4); // 0.55 - 0.15
		Play.Run("wait 3");
		Assert.Equal(0.35, Step(), 4); // 0.5 - 0.15
		Assert.True(Play.Speed > 121);

		// no scene engine is outweighed by 10 wagons: give engine 1 the slowSpeed 0.25 of the code's comment
		Go(1, "{\"wagonReserve\":10}");
		Play.Main.allEngine[0].slowSpeed = 0.25f;
		Play.Run("click next");
		Assert.Equal(0.15, Play.Main.trainConst, 4); // 0.3 outweighs 0.25: 0.25 - 0.1
		Play.Run("press speed_slider", "slide speed_slider 180");
		Assert.Equal(0.1, Step(), 4);
	}

	// Train 1 stops gaining at 120; the emergency rate replaces the stop rate only while the button is held.
	[Fact]
	public void Train1IsCappedAt120AndEmergencyRateOnlyWhileHeld()
	{
		Go(1, "{\"wagonReserve\":3,\"currentEngine\":3,\"currentStop\":2,\"currentBrake\":2}");
		Play.Run("click next");
		Play.Run("press speed_slider", "slide speed_slider 180", "wait 14");
		Assert.InRange(Play.Speed, 120f, 120.42f); // clamped to 120, then one step of 0.5 - 0.09
		Play.Run("release speed_slider");
		Assert.Equal(-0.71, Step(), 4); // stop 3 highStop 0.8 - 0.09
		Play.Run("press stop_button");
		Assert.Equal(-1.91, Step(), 4); // brake 3: 2 - 0.09
		Play.Run("release stop_button");
		Assert.Equal(-0.71, Step(), 4);
	}

	// SV split 1/2, 1/3, 1/5 per wagon; emergency fine 0.8/0.5/0.3/0.1 of the fares by brake; money floors at 0.
	[Fact]
	public void SvSplitAndEmergencyFineByBrakeLevelNeverBelowZero()
	{
		Play.StartRun(3);
		Board();
		int rin = MainController.countpasstrain;
		Train.Pass pass = Play.Field<Train.Pass>(Play.Main, "currentPass");
		Assert.Equal(new[] { rin, 2 * rin / 3, rin / 5 }, new[] { pass.wagonReservePass, pass.wagonCoupePass, pass.wagonSVPass });
		int fares = rin + 2 * (2 * rin / 3) + 4 * (rin / 5);
		Assert.Equal(3000 + fares, Play.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("countpasstravel"));
		float[] koef = { 0.8f, 0.5f, 0.3f, 0.1f };
		for (int b = 0; b < 4; b++)
		{
			Play.Main.currentPrefs.currentBrake = b;
			int money = Play.Money;
			Play.Run("press stop_button", "release stop_button");
			Assert.Equal(money - (int)(fares * koef[b]), Play.Money);
		}
		PlayerPrefs.SetInt("allmoney", 10);
		Play.Run("press stop_button", "release stop_button");
		Assert.Equal(0, Play.Money);
		Assert.Equal(0, Play.Main.countMoney.number);
	}

	// Doors open from 50 before to 15 after a station; leaving it with the place light on fines 1.5 x fares.
	[Fact]
	public void StopWindowEdgesAndOvershootFine()
	{
		Play.StartRun(1);
		Board();
		int fares = Play.Field<Train.Pass>(Play.Main, "currentPass").wagonReservePass;
		Drive();
		foreach (float z in new float[] { 1999, 2066 })
		{
			Z(z);
			Play.Run("click doors");
			Assert.Equal(Enums.TrainState.None, MainController.trainState);
		}
		Z(2065);
		Play.Run("wait 0.0333");
		Assert.True(Play.Active("display_cabin_yes_light"));
		Play.SetField(Play.Missions, "currentMission", 12);
		int money = Play.Money;
		Play.Run("press speed_slider", "slide speed_slider 30", "wait 0.5");
		Assert.Equal(money - (int)(fares * 1.5f), Play.Money);
		Assert.False(Play.Active("display_cabin_yes_light"));
		Assert.True(Play.Active("display_cabin_passed_light"));
		Assert.True(MainController.passedStation);
		Assert.Contains("\"completed\":true", PlayerPrefs.GetString("mission12"));
		Play.Run("wait 2.6");
		Assert.False(Play.Active("display_cabin_passed_light"));
		Z(2000);
		Play.Run("click doors");
		Assert.Equal(Enums.TrainState.Station, MainController.trainState);
	}

	// A launch with saved prefs for a train, up to choosing it
	static void Go(int train, string prefs)
	{
		Host.Start();
		for (int a = 1; a <= 10; a++)
			PlayerPrefs.SetInt("tutor" + a, 1);
		PlayerPrefs.SetInt("choose2", 1);
		PlayerPrefs.SetInt("choose3", 1);
		PlayerPrefs.SetString("trainprefs" + train, prefs);
		Play.Run("click start", "click choose" + train);
	}

	// Open, board, close at the start station
	static void Board() => Play.Run("click doors", "wait 3.2", "click doors", "wait 1.6");

	// Drive to rest short of the station at 2050 (about z 1560 to 1660), spawning the stations ahead
	static void Drive() => Play.Run("press speed_slider", "slide speed_slider 120", "wait 15", "release speed_slider", "wait 20");

	// The speed change of one frame
	static float Step()
	{
		float s = Play.Speed;
		Play.Run("wait 0.0333");
		return Play.Speed - s;
	}

	static void Z(float z)
	{
		Vector3 p = Play.Camera.position;
		p.z = z;
		Play.Camera.position = p;
	}

	static Quaternion Rot(string name) => Engine.Find(name).transform.rotation;

	static List<GameObject> Lights() => Play.Field<List<GameObject>>(Play.Main, "trafficLightArray");
}
