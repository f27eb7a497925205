using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-run tutorial: eight steps, each shown once and marked done as "tutor" + step = 1.
/// </summary>
public class TutorialController : MonoBehaviour {

	public static string[] tutorText = new string[8];

	/// <summary>
	/// True while a step waits for a tap on the panel; the cabin's controls are ignored meanwhile.
	/// </summary>
	public static bool currentTutorB = false;

	/// <summary>
	/// True while a shown step waits to be ended. A closeTutor without it only hides the panel.
	/// </summary>
	public bool endTutor = false;

	private int currentTutor = 0;

	/// <summary>
	/// Shows step num, if not yet done, with its highlight on gameMenu/cabinName/targetName.
	/// </summary>
	public void showTutor(int num, string text, string cabinName, string targetName)
	{
		if (PlayerPrefs.GetInt("tutor" + num) != 0)
			return;

		ScreenController sc = GetComponent<ScreenController>();

		currentTutor = num;
		endTutor = true;

		sc.tutorialMenu.SetActive(true);
		SFun.getChildGameObject(sc.tutorialMenu, "tutor_text").GetComponent<Text>().text = text;

		GameObject target = SFun.getChildGameObject(SFun.getChildGameObject(sc.gameMenu, cabinName), targetName);
		SFun.getChildGameObject(sc.tutorialMenu, "tutor_back").transform.position = target.transform.position;
	}

	/// <summary>
	/// Hides the shown step, marks it done and shows the next: 1 to 4 lead to 2 to 5 (2 waits for
	/// a tap on the panel); 6 and 7 paused the train, so closing them resumes it; 8 ends the
	/// tutorial.
	/// </summary>
	public void closeTutor()
	{
		ScreenController sc = GetComponent<ScreenController>();

		sc.tutorialMenu.SetActive(false);
		currentTutorB = false;

		if (!endTutor)
			return;

		endTutor = false;

		PlayerPrefs.SetInt("tutor" + currentTutor, 1);

		string cabin = "cabin" + MainController.choose;

		switch (currentTutor)
		{
		case 1:
			showTutor(2, tutorText[1], "display", "ic_passtrain");
			currentTutorB = endTutor;
			sc.tutorialMenu.GetComponent<Button>().enabled = endTutor;
			break;
		case 2:
			showTutor(3, tutorText[2], cabin, "doors");
			sc.tutorialMenu.GetComponent<Button>().enabled = false;
			break;
		case 3:
			showTutor(4, tutorText[3], cabin, "beep");
			break;
		case 4:
			showTutor(5, tutorText[4], cabin, "speed_slider");
			break;
		case 6:
		case 7:
			GetComponent<MainController>().startTrainMotion();
			break;
		}
	}
}
