/*
 * Builds the scene in code. A camera with a child "controller" carries the game's controllers, and
 * each menu is a tree of named objects whose buttons, event triggers, texts and images are wired
 * to controller methods. Every panel except the start screen starts inactive, so
 * ScreenController.showScreen decides what shows. Prefab roots made through Engine.MakePrefab fill
 * MainController's object, road and start lists. The inspector values (part stats, prices, mission
 * limits, sprites) are set last on the components. Names matter: scripts find children by name,
 * e.g. ScreenController.showBox looks up box_text, box_yes, box_no and box_ok.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The scene, built in code: the objects the scripts look up by name, their components, the
/// inspector values, blank placeholder art and the buttons' listeners.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		// The camera and the controller
		GameObject cam = Make("Main Camera", null);
		cam.AddComponent<SetupResolution>();
		// ScreenController, LanguageController and Purchaser call GetComponent for MainController,
		// Buyer and MissionController, so all of these must sit on this one object.
		GameObject controller = Make("controller", cam);
		MainController mc = controller.AddComponent<MainController>();
		ScreenController sc = controller.AddComponent<ScreenController>();
		Buyer buyer = controller.AddComponent<Buyer>();
		MissionController missions = controller.AddComponent<MissionController>();
		controller.AddComponent<LanguageController>();
		TutorialController tutor = controller.AddComponent<TutorialController>();
		controller.AddComponent<Purchaser>();

		// Ads and sounds
		mc.ads = Make("ads", null);
		mc.ads.AddComponent<GoogleAnalyticsV3>();
		AdmobController admob = mc.ads.AddComponent<AdmobController>();
		admob.bannerId = "banner-id";
		admob.interstitialId = "interstitial-id";
		mc.ads.AddComponent<OpenTrain>();
		// The earlier version's controller, not enabled: only its Share and ShareClose serve, for the cabins' share button
		GameObject share = Make("manager", null);
		Manager manager = share.AddComponent<Manager>();
		manager.enabled = false;
		share.AddComponent<ShareBunch>();
		// The share panel starts hidden; Manager.Share and ShareClose are wired to the cabins'
		// share button and to share_close.
		manager.shareMenu = Make("shareMenu", null, false);
		Txt("countpasstravel_share", manager.shareMenu);
		Txt("countkm_share", manager.shareMenu);
		Btn("share_close", manager.shareMenu, manager.ShareClose);
		mc.audios = Make("audios", null);
		for (int i = 0; i < 29; i++)
			mc.audios.AddComponent<AudioSource>();

		// Start screen
		sc.startScreen = Make("startScreen", null);
		// Coming from the start screen, showScreen also resets the run before the choose screen
		// shows.
		Btn("start", sc.startScreen, () => sc.showScreen(Enums.ScreenState.ChooseScreen));
		// No listener is passed, so Btn adds none to seealso.
		GameObject seealso = Btn("seealso", sc.startScreen, null);
		mc.advText = Txt("seealso_text", seealso);
		mc.advImg = Img("seealso_image", seealso);

		// Choosing a train
		sc.chooseMenu = Make("chooseMenu", null, false);
		Txt("countmoney_choose", sc.chooseMenu);
		for (int a = 1; a <= 3; a++)
		{
			// Each lambda needs its own copy of the number. Capturing a would make all three call
			// setTrain(4), the value a holds after the loop. With the copy, choose1 calls
			// setTrain(1) and choose3 calls setTrain(3).
			int train = a;
			Img(Btn("choose" + a, sc.chooseMenu, () => mc.setTrain(train)));
			Make("choose" + a + "_select", sc.chooseMenu, false);
			foreach (string part in new string[] { "_engine", "_stop", "_brake", "_wagons" })
			{
				Txt("choose" + a + part, sc.chooseMenu);
				Txt("choose" + a + part + "_value", sc.chooseMenu);
			}
		}
		// Btn creates the button active; next is then hidden until the game shows it.
		Btn("next", sc.chooseMenu, mc.startTrain).SetActive(false);
		Btn("back", sc.chooseMenu, sc.Back);

		// The world and the game's panel
		sc.gameScreen = Make("gameScreen", null, false);
		sc.gameMenu = Make("gameMenu", null, false);
		foreach (string counter in new string[] { "countpasstrain", "countpasstravel", "countmoney" })
			Txt(counter, sc.gameMenu).gameObject.AddComponent<SmoothCounter>();
		Txt("countkm", sc.gameMenu);
		Txt("countwagons", sc.gameMenu);
		GameObject display = Make("display", sc.gameMenu);
		foreach (string icon in new string[] { "ic_passtravel", "ic_passtrain", "ic_km", "ic_wagons", "ic_money" })
			Img(icon, display);
		// The mission texts get a Button of their own, so a tap on the text opens the missions
		// list or the current mission.
		Txt("mission_text", sc.gameMenu).gameObject.AddComponent<Button>().onClick.AddListener(() => sc.showScreen(Enums.ScreenState.MissionScreen));
		Txt("mission_text_current", sc.gameMenu).gameObject.AddComponent<Button>().onClick.AddListener(missions.showMission);
		for (int c = 1; c <= 3; c++)
		{
			// All three cabins start hidden and repeat the same child names, such as speed_slider
			// and doors.
			GameObject cabin = Make("cabin" + c, sc.gameMenu, false);
			GameObject slider = Make("speed_slider", cabin);
			Slider s = slider.AddComponent<Slider>();
			s.minValue = 0;
			s.maxValue = 180;
			// The slider's pointer down, up and drag go to touchSlider, detachSlider and
			// moveSlider. The stop button gets no drag listener.
			Trigger(slider, mc.touchSlider, mc.detachSlider, mc.moveSlider);
			Trigger(Make("stop_button", cabin), mc.emergencyStopDown, mc.emergencyStopUp, null);
			Make("speed_arrow", cabin);
			Make("taho_arrow", cabin);
			Btn("doors", cabin, mc.closeDoors);
			Btn("share", cabin, manager.Share);
			Btn("beep", cabin, mc.beepButton);
			Btn("wiper", cabin, mc.wiperButton);
			Make("wiper1", cabin).AddComponent<Animation>();
			// Cabin 3 gets only wiper1.
			if (c != 3)
				Make("wiper2", cabin).AddComponent<Animation>();
			Btn("setprefs", cabin, () => sc.showScreen(Enums.ScreenState.PrefsScreen));
			foreach (string light in new string[] { "red", "green", "display_cabin_light", "display_cabin_yes_light", "display_cabin_passed_light" })
				Make(light, cabin);
		}

		// Upgrades
		sc.prefsMenu = Make("prefsMenu", null, false);
		foreach (string part in new string[] { "engine", "stop", "brake" })
		{
			for (int i = 1; i <= 4; i++)
			{
				// This builds 3 parts × 4 levels = 12 buttons, engine1 to brake4, which all share
				// buyer.buyElement. Each button has an image and a separate _check image.
				Img(Btn(part + i, sc.prefsMenu, buyer.buyElement));
				Img(part + i + "_check", sc.prefsMenu);
			}
		}
		sc.wagonLayoutScroll = Make("wagon_scroll", sc.prefsMenu);
		sc.wagonLayoutScroll.AddComponent<ScrollRect>();
		for (int i = 1; i <= 10; i++)
			Img(Btn("wagon" + i, sc.wagonLayoutScroll, buyer.sellElement));
		// The ten wagon slots in the scroll sell wagons, while wagon1_buy to wagon3_buy buy one of
		// each of the three wagon types.
		for (int i = 1; i <= 3; i++)
			Img(Btn("wagon" + i + "_buy", sc.prefsMenu, buyer.buyElement));
		Txt("wagon_count", sc.prefsMenu);
		foreach (string category in new string[] { "category1", "category2", "category4" })
			Img(category, sc.prefsMenu);
		Btn("shop", sc.prefsMenu, () => sc.showScreen(Enums.ScreenState.ShopScreen));
		Btn("back", sc.prefsMenu, sc.Back);

		// Shop
		sc.shopMenu = Make("shopMenu", null, false);
		string[] parts = { "engine", "stop", "brake", "wagon" };
		for (int i = 0; i < 4; i++)
		{
			// A per-iteration copy: engine_shop calls buyShop(1), stop_shop 2, brake_shop 3 and
			// wagon_shop 4.
			int code = i + 1;
			Make(parts[i] + "_open", sc.shopMenu);
			Txt(parts[i] + "_price", sc.shopMenu).text = "$0.99";
			Btn(parts[i] + "_shop", sc.shopMenu, () => buyer.buyShop(code));
		}
		foreach (int pack in new int[] { 0, 50, 250, 1000 })
			Btn(pack == 0 ? "noads0" : "money" + pack, sc.shopMenu, () => buyer.buyShop(pack));
		Btn("restore", sc.shopMenu, buyer.RestoreTransactions);
		Btn("back", sc.shopMenu, sc.Back);

		// Missions
		sc.missionMenu = Make("missionMenu", null, false);
		// Twenty slots match the twenty limits in missionLimits and the twenty mission texts in
		// LanguageController.
		for (int i = 1; i <= 20; i++)
		{
			Img("mission" + i, sc.missionMenu);
			Txt("mission_num" + i, sc.missionMenu);
		}
		Btn("back", sc.missionMenu, sc.Back);
		sc.missionNext = Make("missionNext", null, false);
		Txt("missionnext", sc.missionNext);
		Btn("missionnext_ok", sc.missionNext, missions.missionNextHide);
		sc.missionComplete = Make("missionComplete", null, false);
		Txt("missionnum", sc.missionComplete);
		Btn("missioncomplete_ok", sc.missionComplete, missions.missionCompletedHide);

		// Tutorial and the confirmation box
		sc.tutorialMenu = Make("tutorialMenu", sc.gameMenu, false);
		sc.tutorialMenu.AddComponent<Button>().onClick.AddListener(tutor.closeTutor);
		Txt("tutor_text", sc.tutorialMenu);
		Make("tutor_back", sc.tutorialMenu);
		sc.boxMenu = Make("boxMenu", null, false);
		Txt("box_text", sc.boxMenu);
		Btn("box_yes", sc.boxMenu, sc.yesBox);
		Btn("box_no", sc.boxMenu, sc.noBox);
		Btn("box_ok", sc.boxMenu, sc.okBox);

		// Prefabs: roots kept out of the scene, so they never run
		for (int i = 0; i < 23; i++)
			mc.objectsList.Add(Art("object" + i, 10));
		// A single terrain 1000 wide and 1000 deep.
		GameObject grass = Engine.MakePrefab(new GameObject("grass"));
		grass.AddComponent<Terrain>().terrainData.size = new Vector3(1000, 0, 1000);
		mc.roadList.Add(grass);
		mc.roadList.Add(Art("pillar", 10));
		mc.roadList.Add(Art("rails", 50));
		mc.roadList.Add(Art("ropes", 50));
		for (int i = 1; i <= 3; i++)
			mc.roadList.Add(Art("station" + i, 10));
		mc.roadList.Add(Art("stop_sign", 10));
		// The traffic light starts showing red: red_light is active and green_light is inactive.
		GameObject trafficLight = Art("traffic_light", 10);
		Make("red_light", trafficLight);
		Make("green_light", trafficLight, false);
		mc.roadList.Add(trafficLight);
		mc.roadList.Add(Art("train1", 10));
		mc.roadList.Add(Art("train2", 10));
		mc.roadList.Add(Art("security", 10));
		Vector3[] marks = { new Vector3(-5, 0, 0), new Vector3(5, 0, 0), new Vector3(-5, 10, 0), new Vector3(5, 10, 0), new Vector3(0, -1, 0) };
		for (int i = 0; i < marks.Length; i++)
		{
			// Each start mark is a separate prefab root whose position is taken from marks.
			GameObject mark = Engine.MakePrefab(new GameObject("start" + i));
			mark.transform.position = marks[i];
			mc.startList.Add(mark);
		}

		// Inspector values
		mc.startConst = 50;
		mc.destroyConst = 50;
		mc.oncomingTrainSpeed = 100;
		mc.passPrice = new List<int> { 1, 2, 4 };
		mc.currentPrefs = new Train.Prefs();
		float[] emergency = { 1, 1.5f, 2, 3 };
		for (int i = 0; i < 4; i++)
		{
			mc.allEngine.Add(new Train.Engine {
				slowSpeed = 0.5f + 0.1f * i, slowSpeedLimit = 40 + 10 * i,
				middleSpeed = 0.4f + 0.05f * i, middleSpeedLimit = 80 + 10 * i,
				highSpeed = 0.35f + 0.05f * i, highSpeedLimit = 120 + 20 * i });
			// Every rate stays above the drag of ten wagons (0.3), so a full train still starts and brakes.
			mc.allStop.Add(new Train.Stop { slowStop = 0.4f + 0.1f * i, middleStop = 0.5f + 0.1f * i, highStop = 0.6f + 0.1f * i });
			// Emergency brake strengths are 1, 1.5, 2 and 3 for levels 0 to 3.
			mc.allBrake.Add(new Train.Brake { emergencyStop = emergency[i] });
			// One sprite per level in each list, four like the stats.
			mc.engineSprites.Add(Blank());
			mc.stopSprites.Add(Blank());
			mc.brakeSprites.Add(Blank());
		}
		// The three trains start with 3, 5 and 5 wagons in all.
		mc.allPrefs.Add(new Train.Prefs { wagonReserve = 3 });
		mc.allPrefs.Add(new Train.Prefs { wagonReserve = 3, wagonCoupe = 2 });
		mc.allPrefs.Add(new Train.Prefs { wagonReserve = 2, wagonCoupe = 2, wagonSV = 1 });
		Color[] textColors = { Color.black, Color.white, Color.yellow };
		// One sprite set per train, in the order of choose1 to choose3, each with its own text
		// colour.
		foreach (Color color in textColors)
		{
			mc.allTrainSprites.Add(new Train.Sprites {
				ic_passtravel = Blank(), ic_passtrain = Blank(), ic_km = Blank(), ic_wagons = Blank(), ic_money = Blank(),
				chooseLocked = Blank(), chooseOpen = Blank(), textColor = color });
		}
		mc.wagonSprites = new Train.WagonSprite { wagonReserve = Blank(), wagonCoupe = Blank(), wagonSV = Blank() };
		mc.lockedSprites = new Train.LockedSprite {
			engineLocked = Blank(), engineOpen = Blank(), stopLocked = Blank(), stopOpen = Blank(),
			brakeLocked = Blank(), brakeOpen = Blank(), wagonLocked = Blank(), wagonOpen = Blank() };

		buyer.freeColor = Color.white;
		buyer.buyedColor = Color.green;
		// Each part has four prices, and level 0 is free. Wagons have one price per type, and
		// there is a single train price.
		buyer.pricesEngine = new List<int> { 0, 2000, 8000, 20000 };
		buyer.pricesStop = new List<int> { 0, 1500, 6000, 15000 };
		buyer.pricesWagons = new List<int> { 1000, 3000, 8000 };
		buyer.pricesBrake = new List<int> { 0, 1000, 4000, 10000 };
		buyer.pricesTrain = new List<int> { 50000 };

		// One limit per mission, in order; createMissions puts limit i into text i, so the second
		// text becomes "Drive 5 km".
		missions.missionLimits = new List<int> { 3, 5, 1000, 1, 3, 1, 1, 150, 10000, 3, 1, 1, 30000, 1, 6, 5000, 60000, 30, 10, 100000 };
		missions.iconMission = new List<Sprite> { Blank(), Blank(), Blank() };
		missions.debugMode = false;
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		// The parent is set before SetActive; panels made with active false start hidden.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	// A button, with its listener when it has one
	static GameObject Btn(string name, GameObject parent, UnityAction listener)
	{
		GameObject go = Make(name, parent);
		Button button = go.AddComponent<Button>();
		if (listener != null)
			button.onClick.AddListener(listener);
		return go;
	}

	static Text Txt(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	static Image Img(string name, GameObject parent)
	{
		return Img(Make(name, parent));
	}

	static Image Img(GameObject go)
	{
		return go.AddComponent<Image>();
	}

	static void Trigger(GameObject go, UnityAction down, UnityAction up, UnityAction drag)
	{
		// Down and up listeners are always added; drag is added only when given.
		EventTrigger trigger = go.AddComponent<EventTrigger>();
		trigger.onPointerDown.AddListener(down);
		trigger.onPointerUp.AddListener(up);
		if (drag != null)
			trigger.onDrag.AddListener(drag);
	}

	// A prefab piece of art: a sprite of the given length along z
	static GameObject Art(string name, float length)
	{
		GameObject go = Engine.MakePrefab(new GameObject(name));
		go.AddComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(10, 10, length));
		return go;
	}

	static Sprite Blank()
	{
		// Each call makes a new 4×4 texture, so every sprite slot gets its own sprite.
		Texture2D texture = new Texture2D(4, 4);
		return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}
}
