/*
 * Plays the first run of train 1 and checks that tutorial steps one to eight appear in order, each
 * one triggered by its matching action, and that each is saved in PlayerPrefs under tutor1 to
 * tutor8. Step reads the shown text, and Text maps a one-based step to
 * TutorialController.tutorText.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// The step shown: its text, or null when the panel is hidden
	static string Step { get { return Play.Text("tutor_text"); } }

	static string Text(int step) { return TutorialController.tutorText[step - 1]; }

	[Fact]
	public void FirstRunShowsStepsOneToEightInOrderEachOnce()
	{
		Play.Launch();
		Play.Run("click start", "click choose1", "click next");
		Assert.Equal(Text(1), Step);
		Play.Run("click doors");
		Assert.Equal(Text(2), Step);
		Assert.True(TutorialController.currentTutorB);
		// Step 2 waits for a tap on the panel: the horn is ignored
		Play.Run("click beep");
		Assert.False(Play.Main.audios.GetComponents<AudioSource>()[0].isPlaying);

		Play.Run("click tutorialMenu");
		Assert.Equal(Text(3), Step);
		// Three seconds lets the doors finish opening before they are closed for step 4.
		Play.Run("wait 3");
		Assert.Equal(Enums.DoorState.Opened, MainController.doorState);
		Play.Run("click doors");
		Assert.Equal(Text(4), Step);
		Play.Run("wait 1.6", "click beep");
		Assert.Equal(Text(5), Step);
		Play.Run("press speed_slider");
		Assert.Null(Step);

		// At 100 the train comes within 800 of the station at 2050 after 12 s
		Play.Run("slide speed_slider 180");
		// SetField writes the private speedCamera directly; the 1250 to 1254 window shows the
		// train stopped right at that 800 mark.
		Play.SetField(Play.Main, "speedCamera", 100f);
		Play.Run("wait 13");
		Assert.Equal(Text(6), Step);
		Assert.InRange(Play.Camera.position.z, 1250, 1254);
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);
		Play.Run("press speed_slider");
		Assert.Null(Step);
		Assert.Equal(Enums.TrainState.Move, MainController.trainState);

		// The next stop sits 300 before the 2050 station, at 1750, where step 7 halts the train
		// again.
		Play.Run("wait 5.5");
		Assert.Equal(Text(7), Step);
		Assert.InRange(Play.Camera.position.z, 1750, 1754);
		Assert.Equal(Enums.TrainState.StopAll, MainController.trainState);
		// The emergency brake from 20 brings the train to rest within the window
		Play.SetField(Play.Main, "speedCamera", 20f);
		Play.Camera.position = new Vector3(0, 0, 2020);
		Play.Run("press stop_button");
		Assert.Null(Step);
		Play.Run("wait 1.5");
		Assert.InRange(Play.Camera.position.z, 2020, 2065);
		Assert.Equal(Text(8), Step);
		Play.Run("click doors");
		Assert.Null(Step);

		// Every step is stored as 1, so a relaunch with the prefs kept shows no panel at the first
		// trigger.
		for (int a = 1; a <= 8; a++)
			Assert.Equal(1, PlayerPrefs.GetInt("tutor" + a));
		Play.Launch(keepPrefs: true);
		Play.Run("click start", "click choose1", "click next", "click doors");
		Assert.Null(Step);
	}

	[Fact]
	public void LeavingTheRunHidesTheStepWithoutMarkingItDone()
	{
		Play.Launch();
		// Escape leaves the run: the panel closes but tutor1 stays 0, so the next run shows step 1
		// again.
		Play.Run("click start", "click choose1", "click next", "key Escape");
		Assert.False(Play.Screens.tutorialMenu.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("tutor1"));
		Play.Run("click start", "click choose1", "click next");
		Assert.Equal(Text(1), Step);
	}
}
