/*
 * Runs a single train-driving session in Unity. Each frame the camera moves forward by
 * speedCamera, which rises or falls in steps taken from the engine, stop and brake tables of the
 * selected train. Track, scenery, stations and oncoming trains are spawned ahead of the camera and
 * hidden or destroyed once they fall behind it. Station checks light the cabin displays, and a
 * door cycle at each station moves passengers and money, both kept in PlayerPrefs. Static fields
 * (choose, trainState, doorState, videoType) are shared with ScreenController, TutorialController
 * and MissionController. The required call order is Awake, then Start, then startTrain for each
 * run and Reset to clear it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Wazzapps;

/// <summary>
/// Expects ScreenController, TutorialController, MissionController and Buyer on the same
/// GameObject. Other scripts reach these through GetComponent on every call rather than through
/// cached fields.
/// </summary>
public class MainController : MonoBehaviour {

	/// <summary>
	/// The ads object must carry GoogleAnalyticsV3 and AdmobController components, and Awake
	/// publishes them as static fields. The audios object must hold at least 29 AudioSource
	/// components in the exact order Start indexes them.
	/// </summary>
	public GameObject ads; 
	public GameObject audios; 

	/// <summary>
	/// Counts station stops since the last fine. stopTrainStation increments it and reports it to
	/// mission 10, while getFine and Reset set it back to zero.
	/// </summary>
	private int countNotFine;

	public static GoogleAnalyticsV3 googleAnalytics;
	public static AdmobController adMob;
	public WazzappsAds wazzapsAds;

	/// <summary>
	/// One-based train index from 1 to 3. It is used as-is in object names such as "cabin" + choose
	/// and the "trainprefs" keys, and as choose - 1 for list indices.
	/// </summary>
	public static int choose = 1;

	/// <summary>
	/// Polled by Update: when it becomes CompletedChoose, Update sets it to None and refreshes the
	/// locked or open sprites on the choose screen.
	/// </summary>
	public static Enums.VideoType videoType;

	public static Enums.TrainState trainState;
	public static Enums.DoorState doorState;

	/// <summary>
	/// Null until startTrain runs, so trainMove and Reset check it before touching the cabin.
	/// </summary>
	private Train.Cabin currentTrain;
	public Train.Prefs currentPrefs;

	/// <summary>
	/// startConst is the z spacing unit for pillars and for the station cycle in addBlock.
	/// destroyConst is how far behind the camera an object may fall before destroyObjects hides or
	/// destroys it.
	/// </summary>
	public float startConst = 50;
	public float destroyConst = 50;
	/// <summary>
	/// Per-frame speed change. It is recomputed before each step by startTrainSpeed, stopTrainSpeed
	/// or the emergency brake branch, and it is not scaled by Time.deltaTime.
	/// </summary>
	private float speedConst;
	/// <summary>
	/// Current speed in world units per second. It moves the camera and turns the dial arrows, and
	/// it also sets how often the spawning coroutines fire.
	/// </summary>
	private float speedCamera;
	/// <summary>
	/// Load penalty subtracted from every acceleration and braking step. startTrain sets it to 0.03
	/// per wagon.
	/// </summary>
	public float trainConst;
	/// <summary>
	/// Maximum distance per second that oncomingTrain moves each oncoming train toward its target.
	/// </summary>
	public float oncomingTrainSpeed = 100;

	/// <summary>
	/// Price per passenger by wagon class: index 0 is reserve, 1 is coupe and 2 is SV. Both
	/// earnings in waitPassWait and fines in getFine read indices 0 to 2.
	/// </summary>
	public List<int> passPrice = new List<int>();

	private GameObject mainCam;
	private Vector3 camStartPosition;

	/// <summary>
	/// Number of addBlock calls since Reset. Its value modulo 40 picks the slot in the spawn cycle,
	/// and slot 0 spawns a station.
	/// </summary>
	private int countObjects;

	/// <summary>
	/// Kilometres loaded from PlayerPrefs in startTrain. trainMove adds the camera's z divided by
	/// 1000 to it.
	/// </summary>
	private int countKm;

	/// <summary>
	/// Stations passed, used only as the analytics event value. Reset does not clear it.
	/// </summary>
	private int currentStationsAll;

	public List<GameObject> objectsList = new List<GameObject>();
	public List<GameObject> roadList = new List<GameObject>();
	public List<GameObject> startList = new List<GameObject>();
	/// <summary>
	/// Passengers per wagon class from the most recent boarding. getFine charges against these
	/// counts, and Reset zeroes them.
	/// </summary>
	Train.Pass currentPass = new Train.Pass();

	public Train.WagonSprite wagonSprites = new Train.WagonSprite();
	public List<Sprite> engineSprites = new List<Sprite>(10);
	public List<Sprite> stopSprites = new List<Sprite>();
	public List<Sprite> brakeSprites = new List<Sprite>();

	public Train.LockedSprite lockedSprites = new Train.LockedSprite();

	/// <summary>
	/// Each list is indexed by the matching field of currentPrefs (currentEngine, currentStop,
	/// currentBrake). Those indices must stay within each list's bounds and within the parallel
	/// sound lists built in Start.
	/// </summary>
	public List<Train.Engine> allEngine = new List<Train.Engine>();
	public List<Train.Stop> allStop = new List<Train.Stop>();
	public List<Train.Brake> allBrake = new List<Train.Brake>();
	public List<Train.Prefs> allPrefs = new List<Train.Prefs>();

	/// <summary>
	/// Awake fills this list with field-by-field copies of allPrefs, so it keeps the inspector
	/// values as they were when the scene loaded.
	/// </summary>
	[HideInInspector]
	public List<Train.Prefs> startPrefs = new List<Train.Prefs>();

	public List<Train.Sprites> allTrainSprites = new List<Train.Sprites>();

	/// <summary>
	/// Spawned objects by kind. For rails, ropes, pillars and grass, the last element is the anchor
	/// that repeatRails places the next piece after.
	/// </summary>
	List<GameObject> allBlocks = new List<GameObject>();
	List<GameObject> allRails = new List<GameObject>();
	/// <summary>
	/// allRails and allRails2 are two parallel track lines. Both take pieces from roadStack[2] and
	/// start from different startList anchors.
	/// </summary>
	List<GameObject> allRails2 = new List<GameObject>();
	List<GameObject> allGrass = new List<GameObject>();
	/// <summary>
	/// Oncoming trains are created with Instantiate, not with a GOStack. oncomingTrain moves them
	/// and destroys them on arrival.
	/// </summary>
	List<GameObject> trainArray = new List<GameObject>();
	List<GameObject> allRopes = new List<GameObject>();
	List<GameObject> allRopes2 = new List<GameObject>();
	List<GameObject> allPillar = new List<GameObject>();

	/// <summary>
	/// Station objects are created with Instantiate. checkStation and checkStationDoors look only
	/// at the first non-null entry.
	/// </summary>
	List<GameObject> stationArray = new List<GameObject>();
	/// <summary>
	/// Traffic lights placed with each station. waitPassWait switches one of them to green when the
	/// doors finish closing.
	/// </summary>
	List<GameObject> trafficLightArray = new List<GameObject>();

	/// <summary>
	/// The beep, close, open and wiper lists are indexed by choose - 1, one entry per train. The
	/// engine and stop lists are indexed by the engine and stop level.
	/// </summary>
	List<AudioSource> engineSounds = new List<AudioSource>();
	List<AudioSource> stopSounds = new List<AudioSource>();
	List<AudioSource> closeSounds = new List<AudioSource>();
	List<AudioSource> openSounds = new List<AudioSource>();
	List<AudioSource> beepSounds = new List<AudioSource>();
	List<AudioSource> wiperSounds = new List<AudioSource>();

	/// <summary>
	/// startRepeatAll arms the spawning coroutines so they start only once per run of motion. Each
	/// stop re-arms it.
	/// </summary>
	bool startRepeatAll = true;
	/// <summary>
	/// Lets the oncoming-train sound play once per approaching train. It is re-armed when that
	/// train is destroyed.
	/// </summary>
	bool startSoundTrain = true;
	/// <summary>
	/// True until the first door close. While it is true, boarding adds passengers but none leave
	/// and the travel total is not increased.
	/// </summary>
	bool startGame = true;
	/// <summary>
	/// True until the first station has passed behind the camera. Until then the approach, arrival
	/// and overshoot logic in checkStation is skipped, and missions 1 and 19 are not credited.
	/// </summary>
	bool firstStation = true;
	/// <summary>
	/// Lets mission 7 be credited once per stop. It is re-armed when the train reaches zero speed.
	/// </summary>
	bool startEmergencyStop = true;
	/// <summary>
	/// Makes the analytics count fire once per station. destroyObjects re-arms it when the station
	/// is removed.
	/// </summary>
	bool curStation = true;
	/// <summary>
	/// Two-second cooldown flag for the horn, set back by BeepWait.
	/// </summary>
	bool startBeep = true;

	private AudioSource startS;
	private AudioSource trainS;
	private AudioSource cheerS;
	private AudioSource stopS;
	private AudioSource brakeS;
	private AudioSource wiperS;
	public AudioSource moneyS;
	public AudioSource endS;
	public AudioSource setS;

	/// <summary>
	/// emergencyStop is held true while the emergency button is pressed. stationStop is set when
	/// doors open at a station and disables the approach logic until that station is gone.
	/// stationDoors is set after the doors close, so they cannot reopen at the same station.
	/// </summary>
	bool emergencyStop;
	bool stationStop;
	bool stationDoors;

	[HideInInspector]
	public SmoothCounter countPassTrain;
	[HideInInspector]
	public SmoothCounter countPassTravel;
	[HideInInspector]
	public SmoothCounter countMoney;
	Text countAllKm;
	[HideInInspector]
	public Text countMoneyChoose;
	[HideInInspector]
	public Text countWagons;

	/// <summary>
	/// Handles to running coroutines, kept so that later calls and Reset can stop them with
	/// StopCoroutine.
	/// </summary>
	IEnumerator waitPassWaitCour;
	IEnumerator checkPassWaitCor;
	IEnumerator runSoundWaitCor;

	/// <summary>
	/// objStack runs in parallel with objectsList. roadStack runs in parallel with roadList, with
	/// null at indices 4, 5, 6, 8, 9 and 10, because those prefabs are always created with
	/// Instantiate.
	/// </summary>
	List<GOStack> objStack = new List<GOStack>();
	List<GOStack> roadStack = new List<GOStack>();

	public Text advText;
	public Image advImg;

	/// <summary>
	/// The state saved by stopTrainMotion, which startTrainMotion restores.
	/// </summary>
	Enums.TrainState lastState;

	/// <summary>
	/// Set when the train runs past a station with the place display lit. Cleared when the doors
	/// open at a station and on Reset.
	/// </summary>
	public static bool passedStation = false;

	public static Color trainText = Color.black;

	/// <summary>
	/// Passengers currently on board. It is static and persists across startTrain calls until Reset
	/// sets it to zero.
	/// </summary>
	public static int countpasstrain = 0;

	public static bool buttonLoaded = false;

	/// <summary>
	/// repeatRails adds a grass tile only when this is a multiple of 20, i.e. on calls 0, 20, 40
	/// and so on.
	/// </summary>
	int countGrass;

	void Awake () {
		// Builds one GOStack per scenery prefab under the game screen, passing 20 as the third
		// argument.
		for(int a = 0; a < objectsList.Count; a++)
		{
			objStack.Add(new GOStack(gameObject.GetComponent<ScreenController>().gameScreen, objectsList[a], 20));
		}
		
		for(int b = 0; b < roadList.Count; b++)
		{
			// These roadList indices are skipped because addBlock creates those prefabs with
			// Instantiate or not at all. The null placeholders keep roadStack indices aligned with
			// roadList.
			if (b != 4 && b != 5 && b != 6 && b != 8 && b != 9 && b != 10) {
				roadStack.Add(new GOStack(gameObject.GetComponent<ScreenController>().gameScreen, roadList[b], 20));
			} else {
				roadStack.Add(null);
			}
		}

		// Published as statics so other scripts can log events and show ads without looking up the
		// ads object.
		googleAnalytics = ads.GetComponent<GoogleAnalyticsV3> ();
		adMob = ads.GetComponent<AdmobController> ();

		// Counters are found by child name under gameMenu and chooseMenu, so renaming those UI
		// objects breaks these lookups.
		countPassTrain = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "countpasstrain").GetComponent<SmoothCounter>();
		countPassTravel = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "countpasstravel").GetComponent<SmoothCounter>();
		countAllKm = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "countkm").GetComponent<Text>();
		countWagons = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "countwagons").GetComponent<Text>();
		countMoney = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "countmoney").GetComponent<SmoothCounter>();
		countMoneyChoose = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "countmoney_choose").GetComponent<Text>();

		// Copies each preset into a new Prefs instance so that startPrefs holds the values as they
		// stood at load time.
		for (int a = 0; a < allPrefs.Count; a++)
		{
			Train.Prefs temp = new Train.Prefs();

			temp.wagonReserve = allPrefs[a].wagonReserve;
			temp.wagonCoupe = allPrefs[a].wagonCoupe;
			temp.wagonSV = allPrefs[a].wagonSV;

			temp.currentEngine = allPrefs[a].currentEngine;
			temp.currentStop = allPrefs[a].currentStop;
			temp.currentBrake = allPrefs[a].currentBrake;

			startPrefs.Add(temp);
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so this runs on the first launch only.
		// It marks tutorials 1 through 10 as not yet shown.
		if (PlayerPrefs.GetInt("firststarts") == 0) {
			for (int a = 1; a <= 10; a++) {
				PlayerPrefs.SetInt("tutor" + a, 0);
			}
			PlayerPrefs.SetInt("firststarts", 1);
		}

		// Grants a starting balance of 3000 once, guarded by its own flag.
		if (PlayerPrefs.GetInt("firstmoney") == 0) {
			PlayerPrefs.SetInt("firstmoney", 1);
			PlayerPrefs.SetInt("allmoney", 3000);
		}
	}

	// Use this for initialization
	void Start () {
		// Subscribes to the static ad events. LoadButton raises ButtonLoaded later, which fills
		// the cross-promotion button.
		WazzappsAds.AdClosed += WazzappsAds_AdClosed;
		WazzappsAds.ButtonLoaded += WazzapsAds_ButtonLoaded;
		WazzappsAds.LoadButton();

		// The object returned by SFun.getParentGameObject(gameObject, 0) is treated as the moving
		// camera. Its starting position is saved so Reset can return it there.
		mainCam = SFun.getParentGameObject(gameObject, 0);
		camStartPosition = mainCam.transform.position;

		// Maps AudioSource components by position: 0–2 beep per train, 3 brake, 4 cheer, 5–7 door
		// close, 8 end, 9–12 engine per level, 13 money, 14–16 door open, 17 set, 18 start, 19–22
		// stop per level, 23 station alert, 24 oncoming train, 25–27 wiper per train, 28 wiper
		// click.
		AudioSource[] audioArray = audios.GetComponents<AudioSource>();
		beepSounds.Add(audioArray[0]);
		beepSounds.Add(audioArray[1]);
		beepSounds.Add(audioArray[2]);

		brakeS = audioArray[3];
		cheerS = audioArray[4];

		closeSounds.Add(audioArray[5]);
		closeSounds.Add(audioArray[6]);
		closeSounds.Add(audioArray[7]);

		endS = audioArray[8];

		engineSounds.Add(audioArray[9]);
		engineSounds.Add(audioArray[10]);
		engineSounds.Add(audioArray[11]);
		engineSounds.Add(audioArray[12]);

		moneyS = audioArray[13];

		openSounds.Add(audioArray[14]);
		openSounds.Add(audioArray[15]);
		openSounds.Add(audioArray[16]);

		setS = audioArray[17];
		startS = audioArray[18];

		stopSounds.Add(audioArray[19]);
		stopSounds.Add(audioArray[20]);
		stopSounds.Add(audioArray[21]);
		stopSounds.Add(audioArray[22]);

		stopS = audioArray[23];
		trainS = audioArray[24];
		wiperSounds.Add(audioArray[25]);
		wiperSounds.Add(audioArray[26]);
		wiperSounds.Add(audioArray[27]);

		wiperS = audioArray[28];

		// Shows the persisted balance on both the in-game counter and the choose screen.
		countMoney.number = PlayerPrefs.GetInt("allmoney");
		countMoneyChoose.text = "$ " + PlayerPrefs.GetInt("allmoney");

		// Updates the lock sprites for trains 2 and 3 first, then fills each card with its saved
		// or default stats.
		openChoose();
		setChoose();
		setTrainDisplay();

		trainState = Enums.TrainState.None;

		googleAnalytics.StartSession();
	}

	/// <summary>
	/// Turns the loaded texture into a sprite that covers the whole texture with a centred pivot.
	/// It then sets the static buttonLoaded flag for other scripts to check.
	/// </summary>
	void WazzapsAds_ButtonLoaded()
	{
		advText.text = WazzappsAds.SeeAlsoButton.Text;

		Texture2D tex = WazzappsAds.SeeAlsoButton.Texture;

		Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

		advImg.sprite = sprite;

		buttonLoaded = true;
	}

	/// <summary>
	/// When an ad closes, clears the run and returns to the start screen.
	/// </summary>
	void WazzappsAds_AdClosed()
	{
		gameObject.GetComponent<MainController>().Reset();
		gameObject.GetComponent<ScreenController>().showScreen(Enums.ScreenState.StartScreen);
	}

	void setTrainDisplay()
	{
		
	}

	//SET TRAIN
	public void setTrain(int ch)
	{
		// Train 2 stays locked while "choose2" is 0. Selecting it only opens the ad prompt and
		// sets videoType to Choose, and the unlock is picked up later through the CompletedChoose
		// check in Update.
		if (ch == 2 && PlayerPrefs.GetInt("choose2") == 0) {
			videoType = Enums.VideoType.Choose;
			ScreenController.showBoxState = Enums.ShowBox.ChooseTrain;
			gameObject.GetComponent<ScreenController>().showBox(LanguageController.showAdsS[LanguageController.langNum], true, true, false);
			return;
		}

		// Train 3 stays locked while "choose3" is 0, and selecting it opens the purchase prompt
		// instead.
		if (ch == 3 && PlayerPrefs.GetInt("choose3") == 0) {
			ScreenController.showBoxState = Enums.ShowBox.BuyTrain;
			gameObject.GetComponent<ScreenController>().showBox(LanguageController.buyTrainS[LanguageController.langNum], true, true, false);
			return;
		}

		// Clears every selection highlight, then lights the chosen one and shows the next button.
		// choose changes only on this unlocked path.
		SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "next").SetActive(true);
		for (int a = 1; a <= 3; a++)
		{
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_select").SetActive(false);
		}

		SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + ch + "_select").SetActive(true);

		choose = ch;
	}

	void setChoose()
	{
		for (int a = 1; a <= 3; a++)
		{
			Train.Prefs temp = new Train.Prefs();

			// A saved JSON string for the train wins. With no save, the inspector preset
			// allPrefs[a - 1] is shown instead.
			string prefstr = PlayerPrefs.GetString("trainprefs" + a);

			if (!PlayerPrefs.GetString("trainprefs" + a).Equals(string.Empty)) 
				temp = JsonUtility.FromJson<Train.Prefs>(prefstr);
			else 
				temp = allPrefs[a - 1];

			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_engine").GetComponent<Text>().text = LanguageController.engineS[LanguageController.langNum];
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_stop").GetComponent<Text>().text = LanguageController.stopS[LanguageController.langNum];
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_brake").GetComponent<Text>().text = LanguageController.brakeS2[LanguageController.langNum];
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_wagons").GetComponent<Text>().text = LanguageController.wagonS[LanguageController.langNum];

			// Part levels are stored zero-based and shown one-based, so a currentEngine of 2 is
			// displayed as "3".
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_engine_value").GetComponent<Text>().text = (temp.currentEngine + 1).ToString();
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_stop_value").GetComponent<Text>().text = (temp.currentStop + 1).ToString();
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_brake_value").GetComponent<Text>().text = (temp.currentBrake + 1).ToString();
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_wagons_value").GetComponent<Text>().text = LanguageController.wagonReserveS[LanguageController.langNum] + " " + temp.wagonReserve + " " +
				LanguageController.wagonCoupeS[LanguageController.langNum] + " " + temp.wagonCoupe + " " +
				LanguageController.wagonSvS[LanguageController.langNum] + " " +  temp.wagonSV;
		}
	}

	public void startTrain()
	{
		currentTrain = new Train.Cabin();

		// All cabin parts are looked up by child name under "cabin" + choose.
		currentTrain.cabin = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "cabin" + choose);

		currentTrain.speedSlider = SFun.getChildGameObject(currentTrain.cabin, "speed_slider").GetComponent<Slider>();
		currentTrain.emergencyStop = SFun.getChildGameObject(currentTrain.cabin, "stop_button");
		currentTrain.speedArrow = SFun.getChildGameObject(currentTrain.cabin, "speed_arrow");
		currentTrain.tahoArrow = SFun.getChildGameObject(currentTrain.cabin, "taho_arrow");
		currentTrain.doors = SFun.getChildGameObject(currentTrain.cabin, "doors");
		currentTrain.share = SFun.getChildGameObject(currentTrain.cabin, "share");
		currentTrain.beep = SFun.getChildGameObject(currentTrain.cabin, "beep");
		currentTrain.wiper = SFun.getChildGameObject(currentTrain.cabin, "wiper");
		currentTrain.wiper1 = SFun.getChildGameObject(currentTrain.cabin, "wiper1");
		// Train 3's cabin has no second wiper, so wiper2 stays null for it. Every later wiper2
		// access is guarded by choose != 3.
		if (choose != 3)
			currentTrain.wiper2 = SFun.getChildGameObject(currentTrain.cabin, "wiper2");
		currentTrain.setPrefs = SFun.getChildGameObject(currentTrain.cabin, "setprefs");
		currentTrain.redDoor = SFun.getChildGameObject(currentTrain.cabin, "red");
		currentTrain.greenDoor = SFun.getChildGameObject(currentTrain.cabin, "green");
		currentTrain.displayStop = SFun.getChildGameObject(currentTrain.cabin, "display_cabin_light");
		currentTrain.displayPlace = SFun.getChildGameObject(currentTrain.cabin, "display_cabin_yes_light");
		currentTrain.displayPassed = SFun.getChildGameObject(currentTrain.cabin, "display_cabin_passed_light");
		currentTrain.display = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().gameMenu, "display");

		// Resets the slider and both dial arrows to zero before the cabin is shown.
		currentTrain.speedSlider.value = 0;
		currentTrain.speedArrow.transform.rotation = Quaternion.Euler(0,0,0);
		currentTrain.tahoArrow.transform.rotation = Quaternion.Euler(0,0,0);

		// Recolours the display icons and counters with the selected train's sprite set, and
		// exposes the text colour through the static trainText.
		SFun.getChildGameObject(currentTrain.display, "ic_passtravel").GetComponent<Image>().sprite = allTrainSprites[choose - 1].ic_passtravel;
		SFun.getChildGameObject(currentTrain.display, "ic_passtrain").GetComponent<Image>().sprite = allTrainSprites[choose - 1].ic_passtrain;
		SFun.getChildGameObject(currentTrain.display, "ic_km").GetComponent < Image> ().sprite = allTrainSprites[choose - 1].ic_km;
		SFun.getChildGameObject(currentTrain.display, "ic_wagons").GetComponent<Image>().sprite = allTrainSprites[choose - 1].ic_wagons;
		SFun.getChildGameObject(currentTrain.display, "ic_money").GetComponent<Image>().sprite = allTrainSprites[choose - 1].ic_money;

		countMoney.GetComponent<Text>().color = allTrainSprites[choose - 1].textColor;
		countPassTrain.GetComponent<Text>().color = allTrainSprites[choose - 1].textColor;
		countPassTravel.GetComponent<Text>().color = allTrainSprites[choose - 1].textColor;
		countAllKm.color = allTrainSprites[choose - 1].textColor;
		countWagons.color = allTrainSprites[choose - 1].textColor;

		trainText = allTrainSprites[choose - 1].textColor;

		// On first use of a train, its inspector preset becomes currentPrefs and is saved as JSON
		// immediately. Later runs load that JSON instead.
		if (PlayerPrefs.GetString("trainprefs" + choose).Equals(string.Empty)) 
		{
			currentPrefs = allPrefs[choose - 1];
			saveTrainPrefs();
		} 
		else 
		{
			getTrainPrefs();
		}

		// Example: 5 reserve + 3 coupe + 2 SV = 10 wagons gives trainConst 0.3. If the engine's
		// slowSpeed were 0.25, the clamp below would lower trainConst to 0.15, leaving a slow-band
		// acceleration step of 0.1.
		int wagonsAll = currentPrefs.wagonReserve + currentPrefs.wagonCoupe + currentPrefs.wagonSV;
		countWagons.text = wagonsAll.ToString();

		trainConst = 0.03f * wagonsAll;

		if (trainConst > allEngine[currentPrefs.currentEngine].slowSpeed)
		{
			trainConst = allEngine[currentPrefs.currentEngine].slowSpeed - 0.1f;
		}

		// A run starts with all station lamps off and the door indicator green, which corresponds
		// to closed doors.
		currentTrain.displayStop.SetActive(false);
		currentTrain.displayPlace.SetActive(false);
		currentTrain.displayPassed.SetActive(false);

		currentTrain.redDoor.SetActive(false);
		currentTrain.greenDoor.SetActive(true);

		currentTrain.cabin.SetActive(true);

		// Stops any wiper animation left running from a previous run.
		if (currentTrain.wiper1.GetComponent<Animation>().isPlaying)
			currentTrain.wiper1.GetComponent<Animation>().Stop();

		if (choose != 3)
			if (currentTrain.wiper2.GetComponent<Animation>().isPlaying)
				currentTrain.wiper2.GetComponent<Animation>().Stop();

		gameObject.GetComponent<ScreenController>().showScreen(Enums.ScreenState.GameScreen);

		// Shows tutorial 1 pointing at the doors and disables the tutorial overlay's button.
		gameObject.GetComponent<TutorialController>().showTutor(1, TutorialController.tutorText[0], "cabin" + choose, "doors");
		gameObject.GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;

		gameObject.GetComponent<MissionController>().checkMission();

		// Loads the persisted kilometre and travel totals. countPassTrain keeps the static
		// on-board count, which is not reloaded from PlayerPrefs.
		countKm = PlayerPrefs.GetInt("countkm");

		countPassTravel.number = PlayerPrefs.GetInt("countpasstravel");
		countAllKm.text = string.Empty + countKm + LanguageController.kmS[LanguageController.langNum];

		countPassTrain.number = countpasstrain;

		gameObject.GetComponent<Buyer>().checkPrefs();

		// Pre-builds 50 rounds of track and scenery so the route exists before the train moves.
		// Once trainState becomes Move, the timed coroutines continue the generation.
		for (int a = 0; a < 50; a++)
		{
			repeatRails();
			addBlock();
		}
	}

	/// <summary>
	/// Stores currentPrefs under the selected train's key. It also silences every engine and stop
	/// sound, so sounds for a changed part level do not keep playing.
	/// </summary>
	public void saveTrainPrefs()
	{
		string data = JsonUtility.ToJson(currentPrefs);

		PlayerPrefs.SetString("trainprefs" + choose, data);

		for (int a = 0; a < engineSounds.Count; a++)
		{
			if (engineSounds[a].isPlaying)
			{
				engineSounds[a].Stop();
			}
		}

		for (int a = 0; a < stopSounds.Count; a++)
		{
			if (stopSounds[a].isPlaying)
			{
				stopSounds[a].Stop();
			}
		}
	}

	public void getTrainPrefs()
	{
		// Replaces currentPrefs with a fresh object parsed from the saved JSON for the selected
		// train.
		string data = PlayerPrefs.GetString("trainprefs" + choose);

		currentPrefs = JsonUtility.FromJson<Train.Prefs>(data);
	}

	public void stopTrainMotion()
	{
		// Saves the previous state only on the first pause. A second call while already paused
		// keeps the original state, so it is not overwritten with StopAll.
		if (trainState != Enums.TrainState.StopAll)
		{
			lastState = trainState;
		}

		trainState = Enums.TrainState.StopAll;

		if (startS.isPlaying)
		{
			startS.Stop();
		}

		if (engineSounds[currentPrefs.currentEngine].isPlaying)
		{
			engineSounds[currentPrefs.currentEngine].Stop();
		}

		if (stopSounds[currentPrefs.currentStop].isPlaying)
		{
			stopSounds[currentPrefs.currentStop].Stop();
		}
	}

	public void startTrainMotion()
	{
		// A train paused while in Move resumes in Stop and coasts down until the slider is touched
		// again. Re-arming startRepeatAll lets spawning restart on the next Move frame.
		if (lastState == Enums.TrainState.Move)
			trainState = Enums.TrainState.Stop;
		else
			trainState = lastState;

		startRepeatAll = true;
	}
		
	public void emergencyStopDown()
	{
		// Every press applies a fine scaled by the brake level, whether or not a station is near.
		emergencyStop = true;

		brakeS.Play();

		getFine(false);

		// Mission 7 is credited once per stop. trainMove re-arms the flag when speed reaches zero.
		if (startEmergencyStop)
		{
			startEmergencyStop = false;

			gameObject.GetComponent<MissionController>().startMission(7, 1);
		}

		if (PlayerPrefs.GetInt("tutor7") == 0)
		{
			gameObject.GetComponent<TutorialController>().closeTutor();
		}

		googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Emergency stop"));
	}

	void getFine(bool passed)
	{
		// The fraction of the last boarding's fare to charge. Brake levels 0 to 3 give 0.8, 0.5,
		// 0.3 and 0.1, an overshot station gives 1.5, and any other brake index leaves 0, meaning
		// no charge.
		float koef = 0.0f;

		if (!passed)
		{
			switch(currentPrefs.currentBrake)
			{
			case 0:
				koef = 0.8f;
				break;

			case 1:
				koef = 0.5f;
				break;

			case 2:
				koef = 0.3f;
				break;

			case 3:
				koef = 0.1f;
				break;
			}
		}
		else
		{
			koef = 1.5f;
		}

		countNotFine = 0;

		// Example with prices 2, 3 and 5 and passengers 100, 50 and 0: (200 + 150) × 1.5 = 525 is
		// deducted for a missed station. With brake level 3 the deduction is (int)35.0 = 35. The
		// balance is clamped at zero.
		int countMoney = PlayerPrefs.GetInt("allmoney") - (int)((passPrice[0] * currentPass.wagonReservePass + passPrice[1] * currentPass.wagonCoupePass + passPrice[2] * currentPass.wagonSVPass) * koef);

		if (countMoney <= 0)
			countMoney = 0;

		PlayerPrefs.SetInt("allmoney", countMoney);
		// The local countMoney shadows the field, so this.countMoney is needed to reach the
		// SmoothCounter.
		this.countMoney.number = countMoney;
		countMoneyChoose.text = "$ " + countMoney;
	}

	public void emergencyStopUp()
	{
		emergencyStop = false;
	}

	public void openChoose()
	{
		// Only trains 2 and 3 can be locked. Each card's sprite follows its "choose" + a flag.
		for (int a = 2; a <= 3; a++)
		{
			Image choose = SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a).GetComponent<Image>();

			if (PlayerPrefs.GetInt("choose" + a) == 0)
			{
				choose.sprite = allTrainSprites[a - 1].chooseLocked;
			}
			else
			{
				choose.sprite = allTrainSprites[a - 1].chooseOpen;
			}
		}
	}
		
	public void touchSlider()
	{
		// Input is ignored while a tutorial step is active. Opening the slider closes the pending
		// tutorial 5 prompt, or tutorial 6 once tutorial 5 is done.
		if (TutorialController.currentTutorB)
			return;

		if (PlayerPrefs.GetInt("tutor5") == 0)
		{
			gameObject.GetComponent<TutorialController>().closeTutor();
		}

		if (PlayerPrefs.GetInt("tutor5") == 1 && PlayerPrefs.GetInt("tutor6") == 0)
		{
			gameObject.GetComponent<TutorialController>().closeTutor();
		}

		// Any state except Station or StopAll becomes Move, including None after a full stop, so
		// this is how the train departs.
		if (trainState != Enums.TrainState.Station && trainState != Enums.TrainState.StopAll)
		{
			trainState = Enums.TrainState.Move;

			// Below speed 40 the start sound plays. runSoundWait then switches to the engine loop
			// after 9 seconds. Any earlier pending switch is cancelled first, so only one is ever
			// scheduled.
			if (speedCamera < 40)
			{
				if (!startS.isPlaying)
				{
					startS.Play();

					if (runSoundWaitCor != null)
						StopCoroutine(runSoundWaitCor);

					runSoundWaitCor = runSoundWait(9);

					StartCoroutine(runSoundWaitCor);
				}
			}
			else
			{
				if (!engineSounds[currentPrefs.currentEngine].isPlaying)
				{
					engineSounds[currentPrefs.currentEngine].Play();
				}
			}
		}
	}

	public void detachSlider()
	{
		if (TutorialController.currentTutorB)
			return;
		
		if (trainState != Enums.TrainState.Station && trainState != Enums.TrainState.StopAll)
		{
			// Releasing the slider sets Stop, so the train decelerates, and cancels the pending
			// start-to-engine sound switch.
			trainState = Enums.TrainState.Stop;

			if (runSoundWaitCor != null)
				StopCoroutine(runSoundWaitCor);
		}
	}

	public void moveSlider()
	{
		// Pins the slider at zero at a station or during a pause. Otherwise a move counts as a
		// touch and triggers the same state and sound logic.
		if (trainState == Enums.TrainState.Station || trainState == Enums.TrainState.StopAll)
		{
			currentTrain.speedSlider.value = 0;
		}
		else if (trainState != Enums.TrainState.StopAll)
		{
			touchSlider();
		}
	}
		
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Debug.Log("Escape");

			// Escape steps back through screens and quits only from the start screen.
			if(!gameObject.GetComponent<ScreenController>().startScreen.activeSelf)
			{
				gameObject.GetComponent<ScreenController>().Back();
			}
			else
			{
				Application.Quit();
			}
		}

		if (videoType == Enums.VideoType.CompletedChoose)
		{
			videoType = Enums.VideoType.None;

			openChoose();
		}

		// Oncoming trains move first, then the camera advances, then station checks run against
		// the new camera position.
		oncomingTrain();
		trainMove();
		checkStation();
	}

	//FUNCTIONS RUN SYSTEM

	void trainMove()
	{
		// Nothing moves while at a station, while paused, or before startTrain has created the
		// cabin.
		if (trainState != Enums.TrainState.Station && trainState != Enums.TrainState.StopAll && currentTrain != null)
		{
			// Example: a saved countKm of 12 with camera z at 3500 gives 12 + 3 = 15. PlayerPrefs
			// is written only when that total changes.
			int countKmMain = countKm + (int)(mainCam.transform.position.z / 1000);

			int countKmCur = PlayerPrefs.GetInt("countkm");

			if (countKmCur != countKmMain)
			{
				PlayerPrefs.SetInt("countkm", countKmMain);
			}

			countAllKm.text = string.Empty + countKmMain + LanguageController.kmS[LanguageController.langNum];

			// Missions 2 and 18 receive the kilometre total, and mission 8 receives the current
			// speed truncated to an int.
			gameObject.GetComponent<MissionController>().startMission(2, countKmMain);
			gameObject.GetComponent<MissionController>().startMission(18, countKmMain);

			gameObject.GetComponent<MissionController>().startMission(8, (int)speedCamera);

			// The camera moves in Move and Stop and stays still in None.
			if (trainState == Enums.TrainState.Move  || trainState == Enums.TrainState.Stop)
				mainCam.transform.position += mainCam.transform.forward * (speedCamera) * Time.deltaTime;

			if (trainState == Enums.TrainState.Move)
			{
				// On the first Move frame after a stop, starts the self-rescheduling rail and
				// block spawners once.
				if (startRepeatAll)
				{
					startRepeatAll = false;

					StartCoroutine(repeatRailsWait(0.1f));
					StartCoroutine(addBlockWait(0.1f));
				}

				startTrainSpeed();

				// Train 1 is capped at speed 120 regardless of its engine.
				if (choose == 1 && speedCamera > 120)
					speedCamera = 120;

				// Accelerates while speed is at or below the slider's value. Example: at speed 30
				// in the slow band, with slowSpeed 0.5 and trainConst 0.3, each frame adds 0.2,
				// clamped at the engine's highSpeedLimit.
				if (speedCamera <= currentTrain.speedSlider.value)
				{
					speedCamera += speedConst;

					if (speedCamera >= allEngine[currentPrefs.currentEngine].highSpeedLimit)
					{
						speedCamera = allEngine[currentPrefs.currentEngine].highSpeedLimit;
					}

					if (stopSounds[currentPrefs.currentStop].isPlaying)
					{
						stopSounds[currentPrefs.currentStop].Stop();
					}
				}
				else
				{
					// When speed is above the slider's value, the train slows with the stop
					// table's rate and plays the stop sound.
					if (speedCamera > 0)
					{
						stopTrainSpeed();

						if (!stopSounds[currentPrefs.currentStop].isPlaying)
						{
							stopSounds[currentPrefs.currentStop].Play();
						}
						
						speedCamera -= speedConst;
					}
					else
					{
						// Reaching zero ends motion. It sets None, re-arms spawning and the
						// emergency mission, and silences the sounds. Tutorial 8 appears if the
						// train halted inside a station's target zone.
						speedCamera = 0.0f;

						trainState = Enums.TrainState.None;

						startRepeatAll = true;

						startEmergencyStop = true;

						if (stopSounds[currentPrefs.currentStop].isPlaying)
						{
							stopSounds[currentPrefs.currentStop].Stop();
						}

						if (engineSounds[currentPrefs.currentEngine].isPlaying)
						{
							engineSounds[currentPrefs.currentEngine].Stop();
						}

						if (currentTrain.displayPlace.activeSelf)
						{
							gameObject.GetComponent<TutorialController>().showTutor(8, TutorialController.tutorText[7], "cabin" + choose, "doors");
						}
					}
				}
			}
			else if (trainState == Enums.TrainState.Stop)
			{
				// Stop is the coasting or braking state entered when the slider is released. The
				// engine and start sounds are cut and any pending switch between them is
				// cancelled.
				if (engineSounds[currentPrefs.currentEngine].isPlaying)
				{
					engineSounds[currentPrefs.currentEngine].Stop();
				}

				if (startS.isPlaying)
				{
					startS.Stop();
				}

				if (runSoundWaitCor != null)
					StopCoroutine(runSoundWaitCor);

				// While the emergency button is held, the brake table's emergencyStop rate
				// replaces the normal stop rate.
				if (emergencyStop)
				{
					speedConst = allBrake[currentPrefs.currentBrake].emergencyStop - trainConst;
				}
				else
				{
					stopTrainSpeed();
				}
					
				if (speedCamera > 0)
				{
					speedCamera -= speedConst;
					// The slider follows the falling speed, so the control shows the deceleration.
					currentTrain.speedSlider.value = speedCamera;

					if (!stopSounds[currentPrefs.currentStop].isPlaying)
					{
						stopSounds[currentPrefs.currentStop].Play();
					}
				}
				else
				{
					// At zero the train enters None, and tutorial 8 is shown when it stopped
					// inside a station's target zone.
					speedCamera = 0.0f;

					startRepeatAll = true;

					if (stopSounds[currentPrefs.currentStop].isPlaying)
					{
						stopSounds[currentPrefs.currentStop].Stop();
					}

					trainState = Enums.TrainState.None;

					startEmergencyStop = true;

					if (currentTrain.displayPlace.activeSelf)
					{
						gameObject.GetComponent<TutorialController>().showTutor(8, TutorialController.tutorText[7], "cabin" + choose, "doors");
					}
				}
			}

			rotateArrows();
		}
	}

	void checkStation()
	{
		if (stationArray.Count > 0)
		{
			// Handles only the first non-null station; the break at the end of this block ends the
			// loop after it.
			for (int a = 0; a < stationArray.Count; a++)
			{
				if (stationArray[a] != null)
				{
					if (stationArray[a].transform.position.z <= mainCam.transform.position.z)
					{
						// Counts each station once for analytics when the camera passes its z.
						// destroyObjects re-arms curStation when that station is removed.
						if (curStation)
						{
							curStation = false;

							currentStationsAll++;

							googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game event").SetEventAction("Current stations").
								SetEventLabel("Station").SetEventValue(currentStationsAll));
						}
					}

					// Approach logic is off once doors have opened at this station, and it is
					// skipped for the first station of a run.
					if (!stationStop&& !firstStation)
					{
						// Example with the station at z 10000: from camera z 9200 the stop lamp
						// and alert start. From 9700, a speed over 70 may pause for tutorial 7.
						// From 9950 to 10015 the place lamp is on. Past 10015 with the place lamp
						// lit, the station counts as overshot.
						if (stationArray[a].transform.position.z - 800 <= mainCam.transform.position.z)
						{
							if (stationArray[a].transform.position.z > mainCam.transform.position.z)
							{
								// Lights the stop lamp only when no station lamp is showing, so it
								// does not re-light over the place or passed lamps.
								if (!(currentTrain.displayStop.activeSelf || currentTrain.displayPlace.activeSelf || currentTrain.displayPassed.activeSelf))
								{
									currentTrain.displayStop.SetActive(true);

									if (!stopS.isPlaying)
									{
										stopS.Play();
									}
								}

								// The first approach pauses the train for tutorial 6, which points
								// at the speed slider, unless another tutorial is already open.
								if (!gameObject.GetComponent<ScreenController>().tutorialMenu.activeSelf &&
									PlayerPrefs.GetInt("tutor6") == 0)
								{
									stopTrainMotion();
									gameObject.GetComponent<TutorialController>().showTutor(6, TutorialController.tutorText[5], "cabin" + choose, "speed_slider");
									gameObject.GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;
								}
							}
						}

						if (stationArray[a].transform.position.z - 300 <= mainCam.transform.position.z)
						{
							if (stationArray[a].transform.position.z > mainCam.transform.position.z)
							{
								// Only when the train is still above speed 70 within 300 units
								// does tutorial 7 pause it and point at the emergency button.
								if (speedCamera > 70 && !gameObject.GetComponent<ScreenController>().tutorialMenu.activeSelf &&
									PlayerPrefs.GetInt("tutor7") == 0)
								{
									stopTrainMotion();
									gameObject.GetComponent<TutorialController>().showTutor(7, TutorialController.tutorText[6], "cabin" + choose, "stop_button");
									gameObject.GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = true;

								}
							}
						}

						// The target zone runs from 50 before the station's z to 15 past it.
						// checkStationDoors uses the same bounds.
						float station_trigger = 50;
						float target_trigger = 15;
						float end_trigger = 15;

						if (stationArray[a].transform.position.z - station_trigger <= mainCam.transform.position.z)
						{
							if (stationArray[a].transform.position.z + target_trigger >= mainCam.transform.position.z)
							{
								if(currentTrain.displayStop.activeSelf)
									currentTrain.displayStop.SetActive(false);

								if(!currentTrain.displayPlace.activeSelf)
									currentTrain.displayPlace.SetActive(true);

								// Inside the target zone the overshoot test below is skipped.
								break;
							}
						}

						// Overshoot fires once because the place lamp is cleared here. It credits
						// mission 12, applies the 1.5× fine, and shows the passed lamp for 3
						// seconds.
						if (mainCam.transform.position.z > stationArray[a].transform.position.z + end_trigger &&
							currentTrain.displayPlace.activeSelf)
						{
							gameObject.GetComponent<MissionController>().startMission(12, 1);
							passedStation = true;

							getFine(true);

							currentTrain.displayStop.SetActive(false);
							currentTrain.displayPlace.SetActive(false);
							currentTrain.displayPassed.SetActive(true);

							StartCoroutine(stationPassedWait(3));
						}
					}
					break;
				}
			}
		}
	}

	bool checkStationDoors()
	{
		// The doors cannot reopen at a station where they have already closed.
		if (stationDoors)
			return false;

		// Needs more than one station in the list. It returns true only when the camera is within
		// the target zone of the first non-null station.
		if (stationArray.Count > 1)
		{
			for (int a = 0; a < stationArray.Count; a++)
			{
				if (stationArray[a] != null)
				{
					float station_trigger = 50;
					float target_trigger = 15;

					if (stationArray[a].transform.position.z - station_trigger <= mainCam.transform.position.z)
					{
						if (stationArray[a].transform.position.z + target_trigger >= mainCam.transform.position.z)
						{
							return true;
						}
					}

					return false;
				}
			}
		}

		return false;
	}

	void startTrainSpeed()
	{
		// Picks the acceleration rate from the engine's speed band, minus the load penalty. Above
		// highSpeedLimit no band matches and speedConst keeps its previous value.
		if (speedCamera < allEngine[currentPrefs.currentEngine].slowSpeedLimit)
		{
			speedConst = allEngine[currentPrefs.currentEngine].slowSpeed - trainConst;
		}
		else if (speedCamera < allEngine[currentPrefs.currentEngine].middleSpeedLimit)
		{
			speedConst = allEngine[currentPrefs.currentEngine].middleSpeed - trainConst;
		}
		else if (speedCamera < allEngine[currentPrefs.currentEngine].highSpeedLimit)
		{
			speedConst = allEngine[currentPrefs.currentEngine].highSpeed - trainConst;
		}
	}

	void stopTrainSpeed()
	{
		// Uses the engine's band limits but the stop part's rates. It also cuts the engine and
		// start sounds so that deceleration is silent apart from the stop sound.
		if (speedCamera < allEngine[currentPrefs.currentEngine].slowSpeedLimit)
		{
			speedConst = allStop[currentPrefs.currentStop].slowStop - trainConst;
		}
		else if (speedCamera < allEngine[currentPrefs.currentEngine].middleSpeedLimit)
		{
			speedConst = allStop[currentPrefs.currentStop].middleStop - trainConst;
		}
		else if (speedCamera < allEngine[currentPrefs.currentEngine].highSpeedLimit)
		{
			speedConst = allStop[currentPrefs.currentStop].highStop - trainConst;
		}

		if (engineSounds[currentPrefs.currentEngine].isPlaying)
		{
			engineSounds[currentPrefs.currentEngine].Stop();
		}

		if (startS.isPlaying)
		{
			startS.Stop();
		}
	}

	void oncomingTrain()
	{
		if (trainArray.Count > 0)
		{
			for (int a = 0; a < trainArray.Count; a++)
			{
				// Each train moves at most oncomingTrainSpeed units per second along z only,
				// toward a point 50 units behind the camera.
				float moveSpeed = oncomingTrainSpeed * Time.deltaTime;

				Vector3 newPosition = trainArray[a].transform.position; 

				newPosition.z = mainCam.transform.position.z - 50; 

				trainArray[a].transform.position = Vector3.MoveTowards(trainArray[a].transform.position, newPosition, moveSpeed);

				// The sound trigger distance is the current speed, but at least 100. Example: with
				// the camera at 1000 and speed 60, the target is 950 and the sound starts when the
				// train's z is 1050 or less.
				float targetTrain = speedCamera;

				if (targetTrain < 100)
					targetTrain = 100;
				
				if (trainArray[a].transform.position.z - targetTrain <= newPosition.z && startSoundTrain)
				{
					startSoundTrain = false;

					if (!trainS.isPlaying)
					{
						trainS.Play();
					}
				}

				// Once a train reaches its target it is destroyed and removed, and the sound is
				// re-armed for the next train.
				if (trainArray[a].transform.position.z <= newPosition.z)
				{
					startSoundTrain = true;

					Destroy(trainArray[a]);
					trainArray.RemoveAt(a);
				}
			}
		}
	}

	void rotateArrows()
	{
		// The dials turn clockwise with speed. At speed 80 the speed arrow sits at -100° and the
		// tacho arrow near -72.7°.
		currentTrain.speedArrow.transform.rotation = Quaternion.Euler(0, 0, -speedCamera / 0.8f);
		currentTrain.tahoArrow.transform.rotation = Quaternion.Euler(0, 0, -speedCamera / 1.1f);
	}

	void stopTrainStation()
	{
		// Called when the doors open at a station. It zeroes speed instantly, sets the Station
		// state that blocks the slider, and marks this station as served.
		passedStation = false;

		stationStop = true;

		startRepeatAll = true;

		speedCamera = 0;

		trainState = Enums.TrainState.Station;

		// Missions 1 and 19 count station stops, except at the first station.
		if (!firstStation)
		{
			gameObject.GetComponent<MissionController>().startMission(1, 1);
			gameObject.GetComponent<MissionController>().startMission(19, 1);
		}

		// Mission 10 receives the number of stops since the last fine.
		countNotFine++;
		gameObject.GetComponent<MissionController>().startMission(10, countNotFine);

		currentTrain.displayStop.SetActive(false);
		currentTrain.displayPlace.SetActive(false);
		currentTrain.displayPassed.SetActive(false);

		if (engineSounds[currentPrefs.currentEngine].isPlaying)
		{
			engineSounds[currentPrefs.currentEngine].Stop();
		}

		if (startS.isPlaying)
		{
			startS.Stop();
		}
	}

	IEnumerator stationPassedWait(float waitTime)
	{
		// Hides the passed lamp after the delay that checkStation passes in.
		yield return new WaitForSeconds(waitTime);
		currentTrain.displayPassed.SetActive(false);

	}
		
	//GENERATE ALL OBJECTS
	void repeatRails()
	{
		// Rail and rope pieces are spaced by the z size of their sprite's bounds, and grass by its
		// terrain size, so pieces join end to end.
		SpriteRenderer renderRailsRoad = roadList[2].GetComponent<SpriteRenderer>();
		float roadHeightRails = renderRailsRoad.bounds.size.z;   

		SpriteRenderer renderRopesRoad = roadList[3].GetComponent<SpriteRenderer>();
		float roadHeightRopes = renderRopesRoad.bounds.size.z;   

		// Grass is added on every 20th call, placed one terrain length after the previous tile or
		// after startList[4].
		if (countGrass % 20 == 0) {
			float roadHeightGrass = roadList[0].GetComponent<Terrain> ().terrainData.size.z;   

			Vector3 newPositionGrass;
			newPositionGrass = new Vector3();

			if (allGrass.Count == 0)
			{
				newPositionGrass = startList[4].transform.position;
			}
			else if (allGrass.Count > 0)
			{
				newPositionGrass = allGrass[allGrass.Count - 1].transform.position;
			}

			newPositionGrass.z += roadHeightGrass;

			GameObject curPrefabGrass = roadStack[0].Get();
			curPrefabGrass.transform.position = newPositionGrass;
			curPrefabGrass.SetActive(true);
			allGrass.Add(curPrefabGrass);
		}

		countGrass++;
			
		Vector3 newPositionRails;
		newPositionRails = new Vector3();

		// With an empty list each line starts from its startList anchor (0 to 3). After that, each
		// piece goes after the last one added.
		if (allRails.Count == 0)
		{
			newPositionRails = startList[0].transform.position;
		}
		else if (allRails.Count > 0)
		{
			newPositionRails = allRails[allRails.Count - 1].transform.position;
		}

		newPositionRails.z += roadHeightRails;

		GameObject curPrefabRails = roadStack[2].Get();
		curPrefabRails.transform.position = newPositionRails;
		curPrefabRails.SetActive(true);
		allRails.Add(curPrefabRails);

		Vector3 newPositionRails2;
		newPositionRails2 = new Vector3();

		if (allRails2.Count == 0)
		{
			newPositionRails2 = startList[1].transform.position;
		}
		else if (allRails2.Count > 0)
		{
			newPositionRails2 = allRails2[allRails2.Count - 1].transform.position;
		}

		newPositionRails2.z += roadHeightRails;

		GameObject curPrefabRails2 = roadStack[2].Get();
		curPrefabRails2.transform.position = newPositionRails2;
		curPrefabRails2.SetActive(true);
		allRails2.Add(curPrefabRails2);

		Vector3 newPositionRopes;
		newPositionRopes = new Vector3();

		if (allRopes.Count == 0)
		{
			newPositionRopes = startList[2].transform.position;
		}
		else if (allRopes.Count > 0)
		{
			newPositionRopes = allRopes[allRopes.Count - 1].transform.position;
		}

		newPositionRopes.z += roadHeightRopes;

		GameObject curPrefabRopes = roadStack[3].Get();
		curPrefabRopes.transform.position = newPositionRopes;
		curPrefabRopes.SetActive(true);
		allRopes.Add(curPrefabRopes);

		Vector3 newPositionRopes2;
		newPositionRopes2 = new Vector3();

		if (allRopes2.Count == 0)
		{
			newPositionRopes2 = startList[3].transform.position;
		}
		else if (allRopes2.Count > 0)
		{
			newPositionRopes2 = allRopes2[allRopes2.Count - 1].transform.position;
		}

		newPositionRopes2.z += roadHeightRopes;

		GameObject curPrefabRopes2 = roadStack[3].Get();
		curPrefabRopes2.transform.position = newPositionRopes2;
		curPrefabRopes2.SetActive(true);
		allRopes2.Add(curPrefabRopes2);

		Vector3 newPositionPillar;
		newPositionPillar = new Vector3();

		// The first pillar pair sits at half its sprite's height with z = startConst. Each later
		// pair goes startConst further on. Example with startConst 50: pairs at z 50, 100, 150.
		if (allPillar.Count == 0)
		{
			newPositionPillar.y += roadList[1].GetComponent<SpriteRenderer>().bounds.size.y / 2;
		}
		else if (allPillar.Count > 0)
		{
			newPositionPillar = allPillar[allPillar.Count - 1].transform.position;
		}

		// Each pair shares one z, at x -26 and x 15. The anchor's x is overwritten, so only its y
		// and z carry over.
		newPositionPillar.x = -26;
		newPositionPillar.z += startConst;

		GameObject curPrefabPillar = roadStack[1].Get();
		curPrefabPillar.transform.position = newPositionPillar;
		curPrefabPillar.SetActive(true);
		allPillar.Add(curPrefabPillar);

		newPositionPillar.x = 15;

		GameObject curPrefabPillar2 = roadStack[1].Get();
		curPrefabPillar2.transform.position = newPositionPillar;
		curPrefabPillar2.SetActive(true);
		allPillar.Add(curPrefabPillar2);
	}

	void addBlock()
	{
		// Slot 0 of every 40 spawns a station (random roadList 4 to 6), its traffic light (8), and
		// items 7 and 11. Example with countObjects 40 and startConst 50: station at z 2050, light
		// at 2090, item 7 at 2050, item 11 at 1950.
		if (countObjects % 40 == 0)
		{
			Vector3 newPosition;
			newPosition = new Vector3();

			newPosition.x = -40;

			// Random.Range with int arguments excludes the maximum, so this picks 4, 5 or 6.
			int num = UnityEngine.Random.Range(4,7);

			newPosition.y += roadList[num].GetComponent<SpriteRenderer>().bounds.size.y / 2;
			newPosition.z += countObjects * startConst + startConst;

			GameObject prefabBlock = (GameObject)Instantiate(roadList[num], 
				newPosition, 
				roadList[num].transform.rotation);

			prefabBlock.transform.parent = gameObject.GetComponent<ScreenController>().gameScreen.transform;

			stationArray.Add(prefabBlock);

			int num1 = 8;

			Vector3 newPosition1;
			newPosition1 = new Vector3();

			newPosition1.x = 12.6f;

			newPosition1.y += roadList[num1].GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2;
			newPosition1.z += countObjects * startConst + startConst * 2 - 10;
			
			GameObject prefabBlock1 = (GameObject)Instantiate(roadList[num1], 
				newPosition1, 
				roadList[num1].transform.rotation);
			
			prefabBlock1.transform.parent = gameObject.GetComponent<ScreenController>().gameScreen.transform;
			
			trafficLightArray.Add(prefabBlock1);

			int num2 = 7;

			Vector3 newPosition2;
			newPosition2 = new Vector3();

			newPosition2.x = 17.7f;

			newPosition2.y = roadList[num2].GetComponent<SpriteRenderer>().bounds.size.y / 2;
			newPosition2.z += countObjects * startConst + startConst;

			GameObject prefabBlock2 = roadStack[num2].Get();
			prefabBlock2.transform.position = newPosition2;
			prefabBlock2.SetActive(true);

			allBlocks.Add(prefabBlock2);

			int num3 = 11;

			Vector3 newPosition3;
			newPosition3 = new Vector3();

			newPosition3.x = 17;

			newPosition3.y += roadList[num3].GetComponent<SpriteRenderer>().bounds.size.y / 2;
			newPosition3.z += countObjects * startConst + startConst - 100;

			GameObject prefabBlock3 = roadStack[num3].Get();
			prefabBlock3.transform.position = newPosition3;
			prefabBlock3.SetActive(true);

			allBlocks.Add(prefabBlock3);
		}
		else if (countObjects % 40 > 1 && countObjects % 40 < 38)
		{
			Vector3 newPosition;
			newPosition = new Vector3();

			bool yep = false;
			bool tranyep = false;

			// Roll out of 100: under 5 picks objects 0 to 1 at x 0 in slots 6 to 34, otherwise
			// objects 6 to 9 on a random side. 5 spawns an oncoming train. 6 to 14 picks 15 or 16
			// at x 90. 15 picks 22. 16 to 19 picks 10 to 14. 20 to 59 picks 3 to 5. 60 and above
			// picks 17 to 21.
			int rand = UnityEngine.Random.Range(0,100);
			int num = 0;
			if (rand < 5 && countObjects % 40 > 5 && countObjects % 40 < 35)
			{
				yep = false;
				num = UnityEngine.Random.Range(0,2);
			}else if(rand < 5)
			{
				yep = true;
				num = UnityEngine.Random.Range(6,10);
			}else if(rand < 6)
			{
				tranyep = true;
				num = UnityEngine.Random.Range(9,11);

				if(num == 9)
				{
					newPosition.x = -13;
				}
				else
				{
					newPosition.x = -15;
				}
			}else if(rand < 15)
			{
				yep = false;
				num = UnityEngine.Random.Range(15,17);

				newPosition.x = 90;
			}else if(rand < 16)
			{
				yep = true;
				num = UnityEngine.Random.Range(22,23);
			}else if(rand < 20)
			{
				yep = true;
				num = UnityEngine.Random.Range(10,15);
			}else if(rand < 60)
			{
				yep = true;
				num = UnityEngine.Random.Range(3,6);
			}else
			{
				yep = true;
				num = UnityEngine.Random.Range(17,22);
			}

			// Scenery steps by startConst - 10 per slot. Example with startConst 50: slot count 10
			// gives z 450.
			newPosition.z += countObjects * (startConst - 10) + startConst;

			// Side objects are offset to x -46 or x +32 with equal chance.
			if(yep)
			{
				int rightLeft = UnityEngine.Random.Range(0,2);

				if(rightLeft < 1)
				{
					newPosition.x = newPosition.x - 46;
				}
				else
				{
					newPosition.x = newPosition.x + 32;
				}
			}

			if(tranyep)
			{
				// Roll 5 creates the oncoming train from roadList 9 or 10 with Instantiate.
				// oncomingTrain then moves it and destroys it.
				GameObject prefabBlock = (GameObject)Instantiate(roadList[num], 
					newPosition, 
					roadList[num].transform.rotation);
				prefabBlock.transform.parent = gameObject.GetComponent<ScreenController>().gameScreen.transform;
				trainArray.Add(prefabBlock);
			}
			else
			{
				GameObject prefabBlock = objStack[num].Get();

				// Every other piece comes from objStack and is raised by half its sprite's height
				// so it stands on the ground.
				newPosition.y += objectsList[num].GetComponent<SpriteRenderer>().bounds.size.y / 2;
				prefabBlock.transform.position = newPosition;
				prefabBlock.SetActive(true);
				allBlocks.Add(prefabBlock);
			}
		}

		// The slot advances on every call, and each call also runs the culling pass.
		countObjects++;

		destroyObjects();
	}

	IEnumerator runSoundWait(float waitTime)
	{
		// After the start sound's delay, hands over to the looping engine sound of the current
		// engine level.
		yield return new WaitForSeconds(waitTime);
	
		if (startS.isPlaying)
		{
			startS.Stop();
		}

		if (!engineSounds[currentPrefs.currentEngine].isPlaying)
		{
			engineSounds[currentPrefs.currentEngine].Play();
		}
	}
		
	IEnumerator repeatRailsWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		repeatRails();

		// Reschedules itself until trainState is None. The interval shrinks with speed, from 0.8 s
		// at 20 or below to 0.1 s above 80. Example: at speed 65 rails extend every 0.3 s.
		if (trainState != Enums.TrainState.None)
		{
			float time = 0.0f;

			if (speedCamera > 80)
			{
				time = 0.1f;
			}
			else if (speedCamera > 60)
			{
				time = 0.3f;
			}
			else if (speedCamera > 40)
			{
				time = 0.5f;
			}
			else if (speedCamera > 20)
			{
				time = 0.6f;
			}
			else
			{
				time = 0.8f;
			}

			StartCoroutine(repeatRailsWait(time));
		}
	}

	IEnumerator addBlockWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		addBlock();

		// Runs at about half the rate of repeatRailsWait. Example: at speed 65 a block is added
		// every 0.4 s, and it also stops once trainState is None.
		if (trainState != Enums.TrainState.None)
		{
			float time = 0.0f;
			
			if (speedCamera > 80)
			{
				time = 0.2f;
			}
			else if (speedCamera > 60)
			{
				time = 0.4f;
			}
			else if (speedCamera > 40)
			{
				time = 0.6f;
			}
			else if (speedCamera > 20)
			{
				time = 0.8f;
			}
			else
			{
				time = 1.0f;
			}

			StartCoroutine(addBlockWait(time));
		}
	}
		
	//BEEP
	public void beepButton()
	{
		if (TutorialController.currentTutorB)
			return;
		
		// The horn, and its mission 5 credit, fire at most once every 2 seconds.
		if (startBeep)
		{
			startBeep = false;

			if (!beepSounds[choose - 1].isPlaying)
				beepSounds[choose - 1].Play();

			gameObject.GetComponent<MissionController>().startMission(5, 1);

			StartCoroutine(BeepWait(2));

			if (PlayerPrefs.GetInt("tutor4") == 0)
			{
				gameObject.GetComponent<TutorialController>().closeTutor();
			}

			googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Beep"));
		}
	}

	IEnumerator BeepWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		startBeep = true;
	}

	public void wiperButton()
	{
		// Toggles the wipers. The click sound and mission 6 fire on every press. Turning off sets
		// wrapMode back to Default instead of calling Stop, and stops the per-train wiper loop.
		wiperS.Play();

		if (!currentTrain.wiper1.GetComponent<Animation>().isPlaying)
		{
			currentTrain.wiper1.GetComponent<Animation>().Play();
			currentTrain.wiper1.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			if (!wiperSounds[choose - 1].isPlaying)
				wiperSounds[choose - 1].Play();
		}
		else
		{
			if (wiperSounds[choose - 1].isPlaying)
				wiperSounds[choose - 1].Stop();
			
			currentTrain.wiper1.GetComponent<Animation>().wrapMode = WrapMode.Default;
		}

		// Only trains 1 and 2 have a second wiper.
		if (choose != 3)
		{
			if (!currentTrain.wiper2.GetComponent<Animation>().isPlaying)
			{
				currentTrain.wiper2.GetComponent<Animation>().Play();
				currentTrain.wiper2.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}
			else
			{
				currentTrain.wiper2.GetComponent<Animation>().wrapMode = WrapMode.Default;
			}
		}

		gameObject.GetComponent<MissionController>().startMission(6, 1);

		googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Wiper"));
	}
		
	public void closeDoors()
	{
		if (TutorialController.currentTutorB)
			return;
		
		// Toggles the doors, only inside a station's target zone. doorState is None during each
		// 1.5-second transition, so presses are ignored until it settles.
		if (checkStationDoors())
		{
			// Closing: the lamp turns green. waitPassWait then runs with true to finish the stop
			// and release the train.
			if (doorState == Enums.DoorState.Opened)
			{
				doorState = Enums.DoorState.None;

				currentTrain.redDoor.SetActive(false);
				currentTrain.greenDoor.SetActive(true);

				if (!closeSounds[choose - 1].isPlaying)
					closeSounds[choose - 1].Play();

				if (PlayerPrefs.GetInt("tutor3") == 0)
				{
					gameObject.GetComponent<TutorialController>().closeTutor();
				}

				waitPassWaitCour = waitPassWait(1.5f, true);

				StartCoroutine(waitPassWaitCour);

				googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Close doors"));
			}
			else if (doorState == Enums.DoorState.Closed)
			{
				doorState = Enums.DoorState.None;

				currentTrain.redDoor.SetActive(true);
				currentTrain.greenDoor.SetActive(false);

				if (!openSounds[choose - 1].isPlaying)
					openSounds[choose - 1].Play();

				if (PlayerPrefs.GetInt("tutor1") == 0)
				{
					gameObject.GetComponent<TutorialController>().closeTutor();
				}

				if (PlayerPrefs.GetInt("tutor6") != 0 && PlayerPrefs.GetInt("tutor8") == 0)
				{
					gameObject.GetComponent<TutorialController>().closeTutor();
				}

				stopTrainStation();

				waitPassWaitCour = waitPassWait(1.5f, false);

				StartCoroutine(waitPassWaitCour);

				googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Open doors"));
			}
		}
	}

	IEnumerator waitPassWait(float waitTime, bool open)
	{
		yield return new WaitForSeconds(waitTime);

		// The false argument comes from the opening branch of closeDoors, and this branch handles
		// boarding.
		if (!open)
		{
			if (!cheerS.isPlaying)
			{
				cheerS.Play();
			}

			int rMax = 350;
			int rMin = 200;

			// Boarding and leaving counts are each drawn from 200 to 349, since the maximum of
			// Random.Range is excluded.
			int rin = UnityEngine.Random.Range(rMin, rMax);
			int rout = UnityEngine.Random.Range(rMin, rMax);

			// Example with rin 300: 4 reserve and 2 coupe wagons with no SV give (int)(4·300·0.7)
			// = 840 and (int)(2·300·0.3) = 180. With 1 SV wagon added, integer division gives 600,
			// 200 and 60.
			if (currentPrefs.wagonSV == 0)
			{
				currentPass.wagonReservePass = (int)(currentPrefs.wagonReserve * rin * 0.7f);
				currentPass.wagonCoupePass = (int)(currentPrefs.wagonCoupe * rin * 0.3f);
			}
			else
			{
				currentPass.wagonReservePass = currentPrefs.wagonReserve * rin / 2;
				currentPass.wagonCoupePass = currentPrefs.wagonCoupe * rin / 3;
				currentPass.wagonSVPass = currentPrefs.wagonSV * rin / 5;
			}

			// The first boarding of a run only adds passengers. Later ones also subtract leavers,
			// with the total clamped at zero.
			countpasstrain += rin;
			if(!startGame)
				countpasstrain -= rout;

			if(countpasstrain <= 0)
				countpasstrain = 0;
			
			this.countPassTrain.number = countpasstrain;

			// Fares are added at boarding, using the same prices and counts that getFine charges
			// against.
			int cmoney = PlayerPrefs.GetInt("allmoney") + passPrice[0] * currentPass.wagonReservePass + passPrice[1] * currentPass.wagonCoupePass + passPrice[2] * currentPass.wagonSVPass;
			PlayerPrefs.SetInt("allmoney", cmoney);
			this.countMoney.number = cmoney;

			this.countMoneyChoose.text = "$ " + cmoney;

			// Leavers add to the persisted travel total, except on the first boarding.
			if (!startGame)
			{
				int rall = PlayerPrefs.GetInt("countpasstravel") + rout;
				PlayerPrefs.SetInt("countpasstravel", rall);
				this.countPassTravel.number = rall;
			}

			gameObject.GetComponent<MissionController>().startMission(3, rout);
			gameObject.GetComponent<MissionController>().startMission(16, rout);
			gameObject.GetComponent<MissionController>().startMission(9, cmoney);
			gameObject.GetComponent<MissionController>().startMission(13, cmoney);
			gameObject.GetComponent<MissionController>().startMission(17, cmoney);
			gameObject.GetComponent<MissionController>().startMission(20, cmoney);

			// Doors become closable 1.5 seconds after boarding finishes.
			checkPassWaitCor = checkPassWait(1.5f);

			StartCoroutine(checkPassWaitCor);
		}
		else
		{
			// Doors closed: the train goes to None so the slider can start it again. stationDoors
			// blocks a reopen, and startGame turns off for the rest of the run.
			doorState = Enums.DoorState.Closed;

			trainState = Enums.TrainState.None;
			lastState = Enums.TrainState.None;

			stationDoors = true;

			startGame = false;

			if (trafficLightArray.Count > 0)
			{
				for (int a = 0; a < trafficLightArray.Count; a++)
				{
					// Turns green the first light in the list whose z is no more than 200 beyond
					// the camera.
					if (trafficLightArray[a].transform.position.z - 200 <= mainCam.transform.position.z)
					{
						GameObject curTraffic = SFun.getChildGameObject(trafficLightArray[a], "red_light");
						curTraffic.SetActive(false);

						curTraffic = SFun.getChildGameObject(trafficLightArray[a], "green_light");
						curTraffic.SetActive(true);

						break;
					}
				}
			}
		}
	}

	IEnumerator checkPassWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		// Only this makes the close branch of closeDoors reachable.
		doorState = Enums.DoorState.Opened;
	}

	public void Reset()
	{
		// The rail and block spawning chains have no stored handle. Each one ends at its next
		// wake-up, because trainState is set to None below.
		mainCam.transform.position = camStartPosition;

		if (waitPassWaitCour != null) {
			StopCoroutine(waitPassWaitCour);
		}

		if (runSoundWaitCor != null) {
			StopCoroutine(runSoundWaitCor);
		}

		if (checkPassWaitCor != null) {
			StopCoroutine(checkPassWaitCor);
		}

		if (currentTrain != null) {
			rotateArrows();
			currentTrain.cabin.SetActive(false);
		}

		// Instantiated objects are destroyed. Objects taken from GOStack instances are only
		// dropped from the lists, and their stacks get Reset below.
		if (stationArray.Count > 0)
		{
			for (int a = 0; a < stationArray.Count; a++)
			{
				Destroy(stationArray[a]);
			}
		}

		if (trafficLightArray.Count > 0)
		{
			for (int a = 0; a < trafficLightArray.Count; a++)
			{
				Destroy(trafficLightArray[a]);
			}
		}

		if (trainArray.Count > 0)
		{
			for (int a = 0; a < trainArray.Count; a++)
			{
				Destroy(trainArray[a]);
			}
		}

		allRails.Clear();
		allRails2.Clear();
		allBlocks.Clear();
		allGrass.Clear();
		trainArray.Clear();
		allRopes.Clear();
		allRopes2.Clear();
		allPillar.Clear();
		stationArray.Clear();
		trafficLightArray.Clear();
		trainArray.Clear();

		if (roadStack.Count > 0)
		{
			for (int a = 0; a < roadStack.Count; a++)
			{
				// roadStack has null entries at the indices created with Instantiate, so those are
				// skipped.
				if (roadStack[a] != null)
					roadStack[a].Reset();
			}
		}

		if (objStack.Count > 0)
		{
			for (int a = 0; a < objStack.Count; a++)
			{
				objStack[a].Reset();
			}
		}

		if (setS.isPlaying)
			setS.Stop();

		if (stopS.isPlaying)
			stopS.Stop();

		if (startS.isPlaying)
			startS.Stop();

		for (int a = 0; a < engineSounds.Count; a++)
		{
			if (engineSounds[a].isPlaying)
				engineSounds[a].Stop();
		}

		for (int a = 0; a < stopSounds.Count; a++)
		{
			if (stopSounds[a].isPlaying)
				stopSounds[a].Stop();
		}

		for (int a = 0; a < wiperSounds.Count; a++)
		{
			if (wiperSounds[a].isPlaying)
				wiperSounds[a].Stop();
		}

		if (trainS.isPlaying)
			trainS.Stop();

		for (int a = 0; a < beepSounds.Count; a++)
		{
			if (beepSounds[a].isPlaying)
				beepSounds[a].Stop();
		}

		for (int a = 0; a < closeSounds.Count; a++)
		{
			if (closeSounds[a].isPlaying)
				closeSounds[a].Stop();
		}

		for (int a = 0; a < openSounds.Count; a++)
		{
			if (openSounds[a].isPlaying)
				openSounds[a].Stop();
		}

		if (cheerS.isPlaying)
			cheerS.Stop();

		if (wiperS.isPlaying)
			wiperS.Stop();

		if (endS.isPlaying)
			endS.Stop();

		if (moneyS.isPlaying)
			moneyS.Stop();

		currentPass.wagonReservePass = 0;
		currentPass.wagonCoupePass = 0;
		currentPass.wagonSVPass = 0;

		// Returns the tutorial, door and station flags and the counters to their start-of-run
		// values. Static fields are included because other scripts read them.
		gameObject.GetComponent<TutorialController>().endTutor = false;
		gameObject.GetComponent<TutorialController>().closeTutor();
		doorState = Enums.DoorState.Closed;
		trainState = Enums.TrainState.None;
		lastState = Enums.TrainState.None;

		firstStation = true;
		curStation = true;
		startGame = true;
		stationStop = false;
		stationDoors = false;
		startBeep = true;
		passedStation = false;
		startSoundTrain = true;

		speedCamera = 0;
		countObjects = 0;

		countpasstrain = 0;

		countNotFine = 0;

		countPassTrain.number = countpasstrain;

		startRepeatAll = true;
		startEmergencyStop = true;

		TutorialController.currentTutorB = false;

		// Hides the next button and every selection highlight, so a train must be picked again.
		SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "next").SetActive(false);

		for (int a = 1; a <= 3; a++)
		{
			SFun.getChildGameObject(gameObject.GetComponent<ScreenController>().chooseMenu, "choose" + a + "_select").SetActive(false);
		}
	}

	void destroyObjects()
	{
		// Objects taken from GOStack instances are deactivated, not destroyed, once they fall more
		// than destroyConst behind the camera. Grass waits ten times that distance. Example with
		// destroyConst 50 and camera z 2000: pieces with z below 1950 are hidden.
		if (allBlocks.Count > 0)
		{
			for (int a = 0; a < allBlocks.Count; a++)
			{
				if (allBlocks[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allBlocks[a].SetActive(false);
				}
			}
		}
			
		if (allRails.Count > 0)
		{
			for (int a = 0; a < allRails.Count; a++)
			{
				if (allRails[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allRails[a].SetActive(false);
				}
			}
		}

		if (allRails2.Count > 0)
		{
			for (int a = 0; a < allRails2.Count; a++)
			{
				if (allRails2[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allRails2[a].SetActive(false);
				}
			}
		}

		if (allGrass.Count > 0)
		{
			for (int a = 0; a < allGrass.Count; a++)
			{
				if (allGrass[a].transform.position.z + (destroyConst * 10) < mainCam.transform.position.z)
				{
					allGrass[a].SetActive(false);
				}
			}
		}

		if (allRopes.Count > 0)
		{
			for (int a = 0; a < allRopes.Count; a++)
			{
				if (allRopes[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allRopes[a].SetActive(false);
				}
			}
		}

		if (allRopes2.Count > 0)
		{
			for (int a = 0; a < allRopes2.Count; a++)
			{
				if (allRopes2[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allRopes2[a].SetActive(false);
				}
			}
		}

		if (allPillar.Count > 0)
		{
			for (int a = 0; a < allPillar.Count; a++)
			{
				if (allPillar[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					allPillar[a].SetActive(false);
				}
			}
		}

		if (stationArray.Count > 0)
		{
			for (int a = 0; a < stationArray.Count; a++)
			{
				// When a station falls behind, the per-station flags are re-armed for the next
				// one. firstStation also turns off, so later stations get the full approach logic.
				if (stationArray[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					stationStop = false;
					curStation = true;

					stationDoors = false;

					firstStation = false;

					Destroy(stationArray[a]);

					stationArray.Remove(stationArray[a]);
				}
			}
		}

		if (trafficLightArray.Count > 0)
		{
			for (int a = 0; a < trafficLightArray.Count; a++)
			{
				// Traffic lights and oncoming trains are destroyed and removed once they are more
				// than destroyConst behind the camera.
				if (trafficLightArray[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					Destroy(trafficLightArray[a]);

					trafficLightArray.Remove(trafficLightArray[a]);
				}
			}
		}

		if (trainArray.Count > 0)
		{
			for (int a = 0; a < trainArray.Count; a++)
			{
				if (trainArray[a].transform.position.z + destroyConst < mainCam.transform.position.z)
				{
					Destroy(trainArray[a]);

					trainArray.Remove(trainArray[a]);
				}
			}
		}
	}
}
