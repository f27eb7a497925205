using UnityEngine;
using UnityEngine.UI;
using Wazzapps;

public class ScreenController : MonoBehaviour {

	public GameObject startScreen;
	public GameObject chooseMenu;
	public GameObject gameScreen;
	public GameObject gameMenu;
	public GameObject prefsMenu;
	public GameObject shopMenu;
	public GameObject missionMenu;
	public GameObject missionNext;
	public GameObject missionComplete;
	public GameObject tutorialMenu;
	public GameObject wagonLayoutScroll;
	/// <summary>
	/// The confirmation box, with box_text and the box_yes, box_no and box_ok buttons.
	/// </summary>
	public GameObject boxMenu;

	/// <summary>
	/// What the box's yes does. Buyer and MainController only show the box and its price.
	/// </summary>
	public static Enums.ShowBox showBoxState;

	private Enums.ScreenState screenState = Enums.ScreenState.StartScreen;

	/// <summary>
	/// One screen at a time; MissionComplete and MissionNext show over the game. Leaving the start
	/// screen resets the run. The upgrades screen and the missions list pause the train, and the
	/// way back to the game resumes it.
	/// </summary>
	public void showScreen(Enums.ScreenState state)
	{
		MainController mc = GetComponent<MainController>();

		if (state == Enums.ScreenState.MissionComplete)
		{
			missionComplete.SetActive(true);
			return;
		}

		if (state == Enums.ScreenState.MissionNext)
		{
			missionNext.SetActive(true);
			return;
		}

		if (screenState == Enums.ScreenState.StartScreen && state == Enums.ScreenState.ChooseScreen)
			mc.Reset();

		if (screenState == Enums.ScreenState.GameScreen && (state == Enums.ScreenState.PrefsScreen || state == Enums.ScreenState.MissionScreen))
			mc.stopTrainMotion();

		if (state == Enums.ScreenState.GameScreen && (screenState == Enums.ScreenState.PrefsScreen || screenState == Enums.ScreenState.MissionScreen))
			mc.startTrainMotion();

		screenState = state;

		startScreen.SetActive(state == Enums.ScreenState.StartScreen);
		chooseMenu.SetActive(state == Enums.ScreenState.ChooseScreen);
		gameScreen.SetActive(state == Enums.ScreenState.GameScreen);
		gameMenu.SetActive(state == Enums.ScreenState.GameScreen);
		prefsMenu.SetActive(state == Enums.ScreenState.PrefsScreen);
		shopMenu.SetActive(state == Enums.ScreenState.ShopScreen);
		missionMenu.SetActive(state == Enums.ScreenState.MissionScreen);
		missionComplete.SetActive(false);
		missionNext.SetActive(false);
		boxMenu.SetActive(false);
	}

	public void showBox(string text, bool yes, bool no, bool ok)
	{
		SFun.getChildGameObject(boxMenu, "box_text").GetComponent<Text>().text = text;
		SFun.getChildGameObject(boxMenu, "box_yes").SetActive(yes);
		SFun.getChildGameObject(boxMenu, "box_no").SetActive(no);
		SFun.getChildGameObject(boxMenu, "box_ok").SetActive(ok);
		boxMenu.SetActive(true);
	}

	/// <summary>
	/// The box's yes: the deed that showBoxState names.
	/// </summary>
	public void yesBox()
	{
		boxMenu.SetActive(false);

		MainController mc = GetComponent<MainController>();
		Buyer buyer = GetComponent<Buyer>();

		switch (showBoxState)
		{
		case Enums.ShowBox.BuyEngine:
			buyPart(0);
			break;
		case Enums.ShowBox.BuyStop:
			buyPart(1);
			break;
		case Enums.ShowBox.BuyWagon:
			buyPart(2);
			break;
		case Enums.ShowBox.BuyBrake:
			buyPart(3);
			break;
		case Enums.ShowBox.SellWagon:
			int money = PlayerPrefs.GetInt("allmoney") + Buyer.addMoney;
			PlayerPrefs.SetInt("allmoney", money);
			mc.countMoney.number = money;
			mc.countMoneyChoose.text = "$ " + money;

			if (Buyer.buyedNum == 1)
				mc.currentPrefs.wagonReserve--;
			else if (Buyer.buyedNum == 2)
				mc.currentPrefs.wagonCoupe--;
			else if (Buyer.buyedNum == 3)
				mc.currentPrefs.wagonSV--;

			mc.saveTrainPrefs();
			buyer.checkPrefs();
			break;
		case Enums.ShowBox.ChooseTrain:
			OpenTrain.showAd((result) =>
			{
				if (result)
				{
					PlayerPrefs.SetInt("choose2", 1);
					MainController.videoType = Enums.VideoType.CompletedChoose;
					GetComponent<MissionController>().startMission(11, 1);
				}
			});
			break;
		case Enums.ShowBox.BuyTrain:
			if (buyer.buyObject(4, 0) == Enums.BuyState.Buy)
			{
				PlayerPrefs.SetInt("choose3", 1);
				mc.openChoose();
			}
			else
			{
				noMoney();
			}
			break;
		}
	}

	/// <summary>
	/// Buyer's categories: 0 engine, 1 stop, 2 wagons, 3 brake. A bought part is fitted at once;
	/// a wagon button 0, 1, 2 adds a reserve, coupe or SV wagon.
	/// </summary>
	void buyPart(int category)
	{
		MainController mc = GetComponent<MainController>();

		if (GetComponent<Buyer>().buyObject(category, Buyer.buyedNum) == Enums.BuyState.Nomoney)
		{
			noMoney();
			return;
		}

		switch (category)
		{
		case 0:
			mc.currentPrefs.currentEngine = Buyer.buyedNum;
			break;
		case 1:
			mc.currentPrefs.currentStop = Buyer.buyedNum;
			break;
		case 2:
			if (Buyer.buyedNum == 0)
				mc.currentPrefs.wagonReserve++;
			else if (Buyer.buyedNum == 1)
				mc.currentPrefs.wagonCoupe++;
			else
				mc.currentPrefs.wagonSV++;
			break;
		case 3:
			mc.currentPrefs.currentBrake = Buyer.buyedNum;
			break;
		}

		mc.saveTrainPrefs();
		GetComponent<Buyer>().checkPrefs();
	}

	void noMoney()
	{
		showBoxState = Enums.ShowBox.None;
		showBox(LanguageController.noMoneyS[LanguageController.langNum], false, false, true);
	}

	public void noBox()
	{
		boxMenu.SetActive(false);
	}

	public void okBox()
	{
		boxMenu.SetActive(false);

		if (showBoxState == Enums.ShowBox.ShowMission)
		{
			showBoxState = Enums.ShowBox.None;
			GetComponent<MainController>().startTrainMotion();
		}
	}

	/// <summary>
	/// The back key and the back buttons: an open box closes, otherwise one screen back. From the
	/// game the interstitial shows, and its AdClosed handler in MainController ends the run.
	/// </summary>
	public void Back()
	{
		if (boxMenu.activeSelf)
		{
			okBox();
			return;
		}

		switch (screenState)
		{
		case Enums.ScreenState.PrefsScreen:
		case Enums.ScreenState.MissionScreen:
			showScreen(Enums.ScreenState.GameScreen);
			break;
		case Enums.ScreenState.ShopScreen:
			showScreen(Enums.ScreenState.PrefsScreen);
			break;
		case Enums.ScreenState.ChooseScreen:
			showScreen(Enums.ScreenState.StartScreen);
			break;
		case Enums.ScreenState.GameScreen:
			WazzappsAds.ShowInterstitial();
			break;
		}
	}
}
