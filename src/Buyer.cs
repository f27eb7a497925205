/*
 * Drives the train upgrade screen and the shop. Start gathers the five inspector price lists into
 * one indexed table, and checkPrefs repaints the upgrade slots, the wagon row and the unlock
 * markers. It reads the current train settings on MainController and the static unlock flags in
 * buyedPrefs. The button handlers buyElement and sellElement read the clicked button's name, keep
 * the choice in the static buyedNum (and the refund in addMoney), and open a confirm box on
 * ScreenController. Store unlocks and money packs pass through buyShop and buyObject to Purchaser,
 * while BuyPurchase, InitPrefs and InitAd apply a finished purchase or the ad state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

public class Buyer : MonoBehaviour {

	/// <summary>
	/// Tint for upgrade slots above the current level; buyedColor marks every level from 1 up to
	/// the current one.
	/// </summary>
	public Color freeColor;
	public Color buyedColor;
	/// <summary>
	/// Per-level prices set in the inspector. Start adds them to prices in the order engine, stop,
	/// wagons, brake, train, which makes them categories 0 to 4 for buyObject(category, num) and
	/// for the prices[n][...] lookups in buyElement.
	/// </summary>
	public List<int> pricesEngine=new List<int>();
	public List<int> pricesStop=new List<int>();
	public List<int> pricesWagons=new List<int>();
	public List<int> pricesBrake=new List<int>();
    public List<int> pricesTrain = new List<int>();
   /// <summary>
   /// Filled only in Start, so any lookup before Start has run is out of range and throws.
   /// </summary>
   private List<List<int>> prices = new List<List<int>>();
    /// <summary>
    /// Holds the last value passed to InitAd and stays true until InitAd runs.
    /// </summary>
    private bool AD_REMOVED = true;

    /// <summary>
    /// Static, so the store unlock flags are shared by every Buyer and outlive this component.
    /// </summary>
    public static Train.BuyedPrefs buyedPrefs = new Train.BuyedPrefs();
    /// <summary>
    /// buyElement sets this to the zero-based level or wagon index, and sellElement sets it to the
    /// wagon type 1 to 3. It is static so other code can read the choice after the click.
    /// </summary>
    public static int buyedNum = 0;
    /// <summary>
    /// Refund worked out by sellElement; it is set even when the sale is then refused.
    /// </summary>
    public static int addMoney = 0;

    private void Start()
    {
        // The order of these calls fixes the category numbers used wherever prices is indexed.
        prices.Add(pricesEngine);
        prices.Add(pricesStop);
        prices.Add(pricesWagons);
        prices.Add(pricesBrake);
        prices.Add(pricesTrain);

        checkPrefs();
    }

    public void checkPrefs() { 
		MainController mc=GetComponent<MainController>();
		ScreenController sc=GetComponent<ScreenController>();
        // Resets all four slots of each kind before the loops below paint the owned ones, so a
        // lowered level leaves no stale colour or check mark.
        for (int i = 1; i <= 4; i++)
        {
            SFun.getChildGameObject(sc.prefsMenu, "engine" + i + "_check").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "stop" + i + "_check").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "brake" + i + "_check").SetActive(false);

            SFun.getChildGameObject(sc.prefsMenu, "engine" + i).GetComponent<Image>().color = freeColor;
            SFun.getChildGameObject(sc.prefsMenu, "stop" + i).GetComponent<Image>().color = freeColor;
            SFun.getChildGameObject(sc.prefsMenu, "brake" + i).GetComponent<Image>().color = freeColor;
        }
        // Levels count from 1, so currentEngine 2 colours engine1 and engine2.
        for (int i=1;i<=mc.currentPrefs.currentEngine;i++) {
			SFun.getChildGameObject(sc.prefsMenu, "engine" + i).GetComponent<Image>().color = buyedColor;
		}
		for (int i=1;i<=mc.currentPrefs.currentStop;i++) {
			SFun.getChildGameObject(sc.prefsMenu, "stop" + i).GetComponent<Image>().color = buyedColor;
		}
        for (int i = 1; i <= mc.currentPrefs.currentBrake; i++)
        {
            SFun.getChildGameObject(sc.prefsMenu, "brake" + i).GetComponent<Image>().color = buyedColor;
        }

        // The check mark goes on the next level to buy; for example, currentStop 1 marks stop2.
        SFun.getChildGameObject(sc.prefsMenu, "engine" + (mc.currentPrefs.currentEngine + 1) + "_check").SetActive(true);
        SFun.getChildGameObject(sc.prefsMenu, "stop" + (mc.currentPrefs.currentStop + 1) + "_check").SetActive(true);
        SFun.getChildGameObject(sc.prefsMenu, "brake" + (mc.currentPrefs.currentBrake + 1) + "_check").SetActive(true);

        // a and b are running totals that split the wagon row by type. With 2 reserve, 3 coupe and
        // 1 SV wagons, a is 2, b is 5 and allWag is 6. Slots 1 to 2 get the reserve sprite, 3 to 5
        // coupe, 6 SV, and the counter reads "6/10".
        int a = mc.currentPrefs.wagonReserve;
		int b = mc.currentPrefs.wagonReserve+mc.currentPrefs.wagonCoupe;
		int allWag = mc.currentPrefs.wagonReserve + mc.currentPrefs.wagonCoupe + mc.currentPrefs.wagonSV;

		// With no reserve wagons the method stops here. The wagon row, missions, trainConst and
		// setPrefs are then left as they were.
		if(a == 0 || b == 0)
			return;

		SFun.getChildGameObject(sc.prefsMenu, "wagon_count").GetComponent<Text>().text = allWag + "/10";

		// All ten slots are hidden first, so slots above the new total disappear after a sale.
		for(int i = 1; i <= 10; i++){
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).SetActive(false);
		}
		for (int i=1;i<=a;i++) {
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).SetActive(true);
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).GetComponent<Image>().sprite=mc.wagonSprites.wagonReserve;
		}
		for (int i=a+1;i<=b;i++) {
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).SetActive(true);
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).GetComponent<Image>().sprite=mc.wagonSprites.wagonCoupe;
		}
		for (int i=b+1;i<=allWag;i++) {
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).SetActive(true);
			SFun.getChildGameObject(sc.prefsMenu, "wagon" + i).GetComponent<Image>().sprite=mc.wagonSprites.wagonSV;
		}
		mc.countWagons.text=allWag.ToString();

		// Mission 14 is reported only once engine, stop and brake are all at level 2 or higher;
		// mission 15 gets the wagon count on every pass.
		if(mc.currentPrefs.currentBrake >= 2 && mc.currentPrefs.currentEngine >= 2 && mc.currentPrefs.currentStop >= 2){
			GetComponent<MissionController>().startMission(14, 1);
		}
		GetComponent<MissionController>().startMission(15, allWag);

		// Each wagon adds 0.03, so 6 wagons give 0.18. If that exceeds the current engine's
		// slowSpeed, it becomes slowSpeed minus 0.1 instead; a slowSpeed of 0.15 gives 0.05.
		mc.trainConst=allWag*0.03f;

		if(mc.trainConst > mc.allEngine[mc.currentPrefs.currentEngine].slowSpeed){
			mc.trainConst = mc.allEngine[mc.currentPrefs.currentEngine].slowSpeed - 0.1f;
		}

        setPrefs();

		StartCoroutine(waitCheck());
    }

	/// <summary>
	/// Waits one frame before scrolling the wagon row back to its left end. The position is
	/// therefore set after the frame in which slots were shown or hidden.
	/// </summary>
	IEnumerator waitCheck(){
		yield return null;
		GetComponent<ScreenController>().wagonLayoutScroll.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;
	}

    /// <summary>
    /// Shows, for each of the four store unlocks, either the shop's open marker or its price. It
    /// also swaps the locked or open sprite on the matching top slot: engine4, stop4, brake4 and
    /// wagon3_buy.
    /// </summary>
    void setPrefs()
    {
        MainController mc = GetComponent<MainController>();
        ScreenController sc = GetComponent<ScreenController>();

        if (buyedPrefs.engineBuyed)
        {
            SFun.getChildGameObject(sc.shopMenu, "engine_open").SetActive(true);
            SFun.getChildGameObject(sc.shopMenu, "engine_price").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "engine4").GetComponent<Image>().sprite = mc.lockedSprites.engineOpen;
        }
        else
        {
            SFun.getChildGameObject(sc.shopMenu, "engine_open").SetActive(false);
            SFun.getChildGameObject(sc.shopMenu, "engine_price").SetActive(true);
            SFun.getChildGameObject(sc.prefsMenu, "engine4").GetComponent<Image>().sprite = mc.lockedSprites.engineLocked;
        }

        if (buyedPrefs.stopBuyed)
        {
            SFun.getChildGameObject(sc.shopMenu, "stop_open").SetActive(true);
            SFun.getChildGameObject(sc.shopMenu, "stop_price").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "stop4").GetComponent<Image>().sprite = mc.lockedSprites.stopOpen;
        }
        else
        {
            SFun.getChildGameObject(sc.shopMenu, "stop_open").SetActive(false);
            SFun.getChildGameObject(sc.shopMenu, "stop_price").SetActive(true);
            SFun.getChildGameObject(sc.prefsMenu, "stop4").GetComponent<Image>().sprite = mc.lockedSprites.stopLocked;
        }

        if (buyedPrefs.brakeBuyed)
        {
            SFun.getChildGameObject(sc.shopMenu, "brake_open").SetActive(true);
            SFun.getChildGameObject(sc.shopMenu, "brake_price").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "brake4").GetComponent<Image>().sprite = mc.lockedSprites.brakeOpen;
        }
        else
        {
            SFun.getChildGameObject(sc.shopMenu, "brake_open").SetActive(false);
            SFun.getChildGameObject(sc.shopMenu, "brake_price").SetActive(true);
            SFun.getChildGameObject(sc.prefsMenu, "brake4").GetComponent<Image>().sprite = mc.lockedSprites.brakeLocked;
        }

        if (buyedPrefs.wagonBuyed)
        {
            SFun.getChildGameObject(sc.shopMenu, "wagon_open").SetActive(true);
            SFun.getChildGameObject(sc.shopMenu, "wagon_price").SetActive(false);
            SFun.getChildGameObject(sc.prefsMenu, "wagon3_buy").GetComponent<Image>().sprite = mc.lockedSprites.wagonOpen;
        }
        else
        {
            SFun.getChildGameObject(sc.shopMenu, "wagon_open").SetActive(false);
            SFun.getChildGameObject(sc.shopMenu, "wagon_price").SetActive(true);
            SFun.getChildGameObject(sc.prefsMenu, "wagon3_buy").GetComponent<Image>().sprite = mc.lockedSprites.wagonLocked;
        }

        // The category images show the sprite for the current level, so each sprite array needs an
        // entry at every index the level can take.
        Sprite sp = mc.engineSprites[mc.currentPrefs.currentEngine];
        SFun.getChildGameObject(sc.prefsMenu, "category1").GetComponent<Image>().sprite = sp;

        Sprite sp2 = mc.stopSprites[mc.currentPrefs.currentStop];
        SFun.getChildGameObject(sc.prefsMenu, "category2").GetComponent<Image>().sprite = sp2;

        Sprite sp4 = mc.brakeSprites[mc.currentPrefs.currentBrake];
        SFun.getChildGameObject(sc.prefsMenu, "category4").GetComponent<Image>().sprite = sp4;
    }

	/// <summary>
	/// Handles a wagon's sell button. It works out the wagon type and refund, refuses to go below
	/// the starting train, and otherwise opens a confirm box.
	/// </summary>
	public void sellElement(){
		MainController mc=GetComponent<MainController>();
		ScreenController sc=GetComponent<ScreenController>();
		string go_name = EventSystem.current.currentSelectedGameObject.name;
		// All digits in the name are joined, so "wagon10" gives 10; a name with no digits makes
		// int.Parse throw.
		int num = int.Parse(Regex.Replace(go_name, "[^0-9]", string.Empty));

		// The number is a slot in the row; the sprite in that slot decides the type, turning num
		// into 1, 2 or 3.
		if(SFun.getChildGameObject(sc.prefsMenu, "wagon" + num).GetComponent<Image>().sprite == mc.wagonSprites.wagonReserve)
			num=1;
		else if(SFun.getChildGameObject(sc.prefsMenu, "wagon" + num).GetComponent<Image>().sprite == mc.wagonSprites.wagonCoupe)
			num = 2;
		else if(SFun.getChildGameObject(sc.prefsMenu, "wagon" + num).GetComponent<Image>().sprite == mc.wagonSprites.wagonSV)
			num = 3;

		// Each wagon type pays back 30% of its price, so a price of 10000 gives 3000. A slot whose
		// sprite matched no type pays a flat 100000.
		if(num <= 3)
			addMoney = (int)(pricesWagons[num-1]*0.3f);
		else
			addMoney = 100000;
		
		// The click sound plays before any refusal, so it is heard even when the sale is blocked.
		if (!mc.setS.isPlaying) mc.setS.Play();
		
		buyedNum = num;

		// Only names containing "wagon" open a box; for other names, addMoney and buyedNum are
		// still set.
		if(go_name.Contains("wagon")){
			switch(buyedNum){
			case 1:
				// A type cannot drop below the count the chosen starting train came with.
				// MainController.choose counts from 1, hence the minus one.
				if(mc.currentPrefs.wagonReserve <= mc.startPrefs[MainController.choose-1].wagonReserve){
					sc.showBox(LanguageController.noSellS[LanguageController.langNum], false, false, true);
					return;
				}
				break;
			case 2:
				if(mc.currentPrefs.wagonCoupe <= mc.startPrefs[MainController.choose-1].wagonCoupe){
					sc.showBox(LanguageController.noSellS[LanguageController.langNum], false, false, true);
					return;
				}
				break;
			case 3:
				if(mc.currentPrefs.wagonSV <= mc.startPrefs[MainController.choose-1].wagonSV){
					sc.showBox(LanguageController.noSellS[LanguageController.langNum], false, false, true);
					return;
				}
				break;
			}
			
			// showBoxState tells the box handler which action a yes answer applies.
			sc.showBox(LanguageController.sellS[LanguageController.langNum] + addMoney + " $?", true, true, false);
			ScreenController.showBoxState=Enums.ShowBox.SellWagon;
		}
	}

    /// <summary>
    /// Handles the buttons of the upgrade screen. It maps the clicked name to a category and a
    /// zero-based level, then shows a priced confirm box or starts a store purchase for a locked
    /// top level.
    /// </summary>
    public void buyElement()
    {
        MainController mc = GetComponent<MainController>();
        ScreenController sc = GetComponent<ScreenController>();
        string go_name = EventSystem.current.currentSelectedGameObject.name;
        // The one is subtracted to make num zero-based, so "engine4" gives 3. That button passes
        // the next check only while currentEngine is 2 or less.
        int num = int.Parse(Regex.Replace(go_name, "[^0-9]", string.Empty))-1;

        buyedNum = num;

        if (go_name.Contains("engine"))
        {
			// Levels at or below the current one are ignored, and returning here also skips the
			// refresh at the end.
			if(mc.currentPrefs.currentEngine >= num)
				return;

			// The fourth level (num 3) needs the store unlock. Without it, the click goes to
			// buyShop instead of showing a price box.
			if(num < 3 || buyedPrefs.engineBuyed){
	            sc.showBox(LanguageController.buyS[LanguageController.langNum] + prices[0][num] + " $?", true, true, false);
	            ScreenController.showBoxState = Enums.ShowBox.BuyEngine;

	            if (!mc.setS.isPlaying) mc.setS.Play();
			} else {
				buyShop(1);
			}
        }
		else if (go_name.Contains("stop"))
        {
			if(mc.currentPrefs.currentStop >= num)
				return;
			
			if(num < 3 || buyedPrefs.stopBuyed){
	            sc.showBox(LanguageController.buyS[LanguageController.langNum] + prices[1][num] + " $?", true, true, false);
	            ScreenController.showBoxState = Enums.ShowBox.BuyStop;

	            if (!mc.setS.isPlaying) mc.setS.Play();

			} else {
				buyShop(2);
			}
        }
        else if (go_name.Contains("wagon"))
        {
			// Wagons have no level; the only limit is ten in total, matching the ten slots
			// checkPrefs lays out.
			int allWag = mc.currentPrefs.wagonReserve + mc.currentPrefs.wagonCoupe + mc.currentPrefs.wagonSV;
			if(allWag >= 10 ){
				sc.showBox(LanguageController.noBuyS[LanguageController.langNum], false, false, true);
				return;
			}

			// The first two wagon types (num 0 and 1) are always on offer. The third needs
			// wagonBuyed, which matches the wagon3_buy lock sprite set in setPrefs.
			if(num < 2 || buyedPrefs.wagonBuyed){
	            sc.showBox(LanguageController.buyS[LanguageController.langNum] + prices[2][num] + " $?", true, true, false);
	            ScreenController.showBoxState = Enums.ShowBox.BuyWagon;

	            if (!mc.setS.isPlaying) mc.setS.Play();
			} else {
				buyShop(4);
			}
        }
		else if (go_name.Contains("brake"))
        {
			if(mc.currentPrefs.currentBrake >= num)
				return;

			if(num < 3 || buyedPrefs.brakeBuyed){
	            sc.showBox(LanguageController.buyS[LanguageController.langNum] + prices[3][num] + " $?", true, true, false);
	            ScreenController.showBoxState = Enums.ShowBox.BuyBrake;

	            if (!mc.setS.isPlaying) mc.setS.Play();
			} else {
				buyShop(3);
			}
        }

        // Reached unless a branch returned early. It only redraws, because nothing in buyElement
        // changes the train's settings.
        checkPrefs();
    }

	/// <summary>
	/// Maps a button code to a store product. 0 removes ads; 50, 250 and 1000 are money packs; 1 to
	/// 4 unlock engine, stop, brake and wagon. An unlock already owned, or any other code, does
	/// nothing.
	/// </summary>
	public void buyShop(int sh){
		switch(sh){
		case 0:
			// NoAds.
			buyObject(Enums.BuyProduct.NoAds);
			break;
		case 50:
			// 50k
			buyObject(Enums.BuyProduct.Money50K);
			break;
		case 250:
			// 250k
			buyObject(Enums.BuyProduct.Money250K);
			break;
		case 1000:
			// 1000k
			buyObject(Enums.BuyProduct.Money1000K);
			break;
		case 1:
			if(!buyedPrefs.engineBuyed)
				buyObject(Enums.BuyProduct.TrainEngine);
			break;
		case 2:
			if(!buyedPrefs.stopBuyed)
				buyObject(Enums.BuyProduct.TrainStop);
			break;
		case 3:
			if(!buyedPrefs.brakeBuyed)
				buyObject(Enums.BuyProduct.TrainBrake);
			break;
		case 4:
			if(!buyedPrefs.wagonBuyed)
				buyObject(Enums.BuyProduct.TrainWagon);
			break;
		}
	}

    /// <summary>
    /// Logs an analytics event for the product, then hands the purchase to the Purchaser on the
    /// same object. Money and unlock flags are not touched here.
    /// </summary>
    public void buyObject(Enums.BuyProduct product)
    {
        switch (product)
        {
            case Enums.BuyProduct.NoAds:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("BuyAd"));
			GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.NoAds);
                break;

            case Enums.BuyProduct.Money50K:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Money")
                .SetEventLabel("Money")
                .SetEventValue(50000));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.Money50K);
                break;

            case Enums.BuyProduct.Money250K:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Money")
                .SetEventLabel("Money")
                .SetEventValue(250000));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.Money250K);
                break;

            case Enums.BuyProduct.Money1000K:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Money")
                .SetEventLabel("Money")
                .SetEventValue(1000000));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.Money1000K);
                break;

         case Enums.BuyProduct.TrainEngine:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Element")
                .SetEventLabel("Engine"));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.TrainEngine);
                break;

        	case Enums.BuyProduct.TrainStop:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Element")
                .SetEventLabel("Brake"));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.TrainStop);
                break;

            case Enums.BuyProduct.TrainBrake:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Element")
                .SetEventLabel("Emergency stop"));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.TrainBrake);
                break;

            case Enums.BuyProduct.TrainWagon:
            MainController.googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("Game click")
                .SetEventAction("Buy Element")
                .SetEventLabel("Wagon"));
                GetComponent<Purchaser>().BuyProduct(Enums.BuyProduct.TrainWagon);
                break;
        }
    }

    /// <summary>
    /// Spends in-game money saved under "allmoney". With 12000 saved and a price of 10000, 2000 is
    /// saved and shown, and mission 4 gets 1. A price equal to the balance leaves 0 and still
    /// succeeds. A shortfall saves nothing and returns Nomoney. category follows the order built in
    /// Start.
    /// </summary>
    public Enums.BuyState buyObject(int category, int num)
    {
        int money = 0;
        money = PlayerPrefs.GetInt("allmoney");
        money = money - prices[category][num];
        if (money >= 0)
        {
            PlayerPrefs.SetInt("allmoney", money);
			GetComponent<MainController>().countMoneyChoose.text="$ "+money.ToString();
			GetComponent<MainController>().countMoney.number=money;
            Debug.Log("Buy success");
			GetComponent<MissionController>().startMission(4, 1);
            return Enums.BuyState.Buy;
        }
		else{
            Debug.Log("Buy fail: no money");
			return Enums.BuyState.Nomoney;
		}
    }

    /// <summary>
    /// Sets the unlock flag for one of the four train products and then redraws the shop markers.
    /// For any other product the flags stay as they were, but the redraw still runs.
    /// </summary>
    public void InitPrefs(Enums.BuyProduct product, bool buyed)
    {
        switch (product)
        {
            case Enums.BuyProduct.TrainEngine:
                buyedPrefs.engineBuyed = buyed;
                break;
            case Enums.BuyProduct.TrainStop:
                buyedPrefs.stopBuyed = buyed;
                break;
            case Enums.BuyProduct.TrainBrake:
                buyedPrefs.brakeBuyed = buyed;
                break;
            case Enums.BuyProduct.TrainWagon:
                buyedPrefs.wagonBuyed = buyed;
                break;
        }

        setPrefs();
    }

    public void RestoreTransactions()
    {
        GetComponent<Purchaser>().RestorePurchases();
    }

    /// <summary>
    /// Same as InitAd(removed, false), so the no-ads button shows whenever ads are on.
    /// </summary>
    public void InitAd(bool removed)
    {
        InitAd(removed, false);
    }

    /// <summary>
    /// When ads are removed, the no-ads button is hidden. Otherwise it shows unless fail is true.
    /// AdMob is then started with ads enabled exactly when AD_REMOVED is false.
    /// </summary>
    public void InitAd(bool removed, bool fail)
    {
        AD_REMOVED = removed;
        if (AD_REMOVED)
        {
            SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "noads0").SetActive(false);
            Debug.Log("! Set AD removed");
        }
        else
        {
            SFun.getChildGameObject(GetComponent<ScreenController>().shopMenu, "noads0").SetActive(!fail);
            Debug.Log("! Set AD exists");
        }
        MainController.adMob.Init(!AD_REMOVED);
    }

    /// <summary>
    /// Applies a finished store purchase. Money packs add their amount to the saved balance; for
    /// example, 30000 plus Money50K saves 80000. Other products leave the amount unchanged, but it
    /// is still saved, shown and reported.
    /// </summary>
    public void BuyPurchase(Enums.BuyProduct product)
    {
        int money = PlayerPrefs.GetInt("allmoney");
        switch (product)
        {
            case Enums.BuyProduct.Money50K:
                money += 50000;
                break;
            case Enums.BuyProduct.Money250K:
                money += 250000;
                break;
            case Enums.BuyProduct.Money1000K:
                money += 1000000;
                break;
        }
        PlayerPrefs.SetInt("allmoney", money);
        MainController mc = GetComponent<MainController>();
        mc.countMoneyChoose.text = "$ " + money.ToString();
        mc.countMoney.number = money;
        //Log to missions
        GetComponent<MissionController>().startMission(9, money);
        GetComponent<MissionController>().startMission(13, money);
        GetComponent<MissionController>().startMission(17, money);
        GetComponent<MissionController>().startMission(20, money);

        // Sets the unlock flag when the product is a train part and redraws the shop either way.
        this.InitPrefs(product, true);

    }
}
