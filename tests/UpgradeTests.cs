/*
 * Tests the prefs screen, where train parts are bought and sold for in-game money through a
 * confirm box. Play.AssertBox checks the box text and whether it asks yes or no, and Saved reads a
 * train's state back from its trainprefs JSON. A run starts with 3000, so cheaper and dearer
 * prices exercise the paid and not-enough-money paths. PoolAndCounterTests covers the GOStack pool
 * and SmoothCounter.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
	static GameObject Prefs(string name) { return Play.Child(Play.Screens.prefsMenu, name); }

	static Train.Prefs Saved(int train) { return JsonUtility.FromJson<Train.Prefs>(PlayerPrefs.GetString("trainprefs" + train)); }

	[Fact]
	public void BuyingAnEngineThroughTheBoxPaysFitsAndSaves()
	{
		Play.StartRun(1);
		// Seeding another train's prefs lets the test prove that buying for train 1 leaves
		// trainprefs2 untouched.
		PlayerPrefs.SetString("trainprefs2", "{\"wagonReserve\":7}");
		Play.Run("click setprefs", "click engine2");
		Play.AssertBox("Buy for 2000 $?", true);
		Play.Run("click box_yes");

		// 3000 less the 2000 price leaves 1000, and engine2 is stored as index 1.
		Assert.Equal(1000, Play.Money);
		Assert.Equal(1, Saved(1).currentEngine);
		Assert.Equal("{\"wagonReserve\":7}", PlayerPrefs.GetString("trainprefs2"));
		Assert.Equal(Play.Buyer.buyedColor, Prefs("engine1").GetComponent<Image>().color);
		Assert.True(Prefs("engine2_check").activeSelf);
		Assert.False(Prefs("engine1_check").activeSelf);

		// Another box, answered no
		Play.Run("click engine3");
		Play.AssertBox("Buy for 8000 $?", true);
		Play.Run("click box_no");
		Assert.False(Play.Active("boxMenu"));
		Assert.Equal(1000, Play.Money);
		Assert.Equal(1, Play.Main.currentPrefs.currentEngine);
	}

	[Fact]
	public void NoMoneyFittedLevelsAndStorePartsGiveNoDeal()
	{
		Play.StartRun(1);
		// engine3 costs 8000, more than the 3000 balance, so answering yes ends in the not-enough
		// box and nothing is saved.
		Play.Run("click setprefs", "click engine3", "click box_yes");
		Play.AssertBox("Not enough money", false);
		Play.Run("click box_ok");
		Assert.Equal(3000, Play.Money);
		Assert.Equal(0, Saved(1).currentEngine);

		// The fitted level shows no box
		Play.Run("click engine1");
		Assert.False(Play.Active("boxMenu"));

		// Level 4 and the SV wagon go to the store while the part is not owned
		string log = Play.Run("click engine4", "click wagon3_buy");
		Assert.False(Play.Active("boxMenu"));
		Assert.Contains("Analytics: Game click / Buy Element / Engine / 0", log);
		Assert.Contains("Store: purchase of trainengine", log);
		Assert.Contains("Store: purchase of trainwagon", log);
		Assert.Equal(3000, Play.Money);
		Assert.Equal(3, Saved(1).wagonReserve);
	}

	[Fact]
	public void WagonsSellBackAboveTheStartAndStopAtTen()
	{
		Play.StartRun(1);
		PlayerPrefs.SetInt("allmoney", 10000);
		// A reserve wagon costs 1000, so 10000 drops to 9000 and the count goes from 3 to 4.
		Play.Run("click setprefs", "click wagon1_buy", "click box_yes");
		Assert.Equal(9000, Play.Money);
		Assert.Equal("4/10", Play.Text("wagon_count"));

		Play.Run("click wagon4");
		// A reserve wagon sells for 300, which is 30% of 1000.
		Play.AssertBox("Sell for 300 $?", true);
		Play.Run("click box_yes");
		Assert.Equal(9300, Play.Money);
		Assert.Equal("3/10", Play.Text("wagon_count"));
		Assert.Equal(3, Saved(1).wagonReserve);

		// Each type pays back 30% of its price: a coupe bought for 3000
		Play.Run("click wagon2_buy", "click box_yes", "click wagon4");
		Play.AssertBox("Sell for 900 $?", true);
		Play.Run("click box_yes");
		// 9300 - 3000 + 900 = 7200, and the coupe count returns to 0.
		Assert.Equal(7200, Play.Money);
		Assert.Equal(0, Saved(1).wagonCoupe);

		// The train's own wagons stay
		Play.Run("click wagon3");
		Play.AssertBox(LanguageController.noSellS[0], false);
		Play.Run("click box_ok");

		// Seven more reserve wagons at 1000 each raise the count from 3 to 10 and lower the money
		// from 7200 to 200.
		for (int i = 0; i < 7; i++)
			Play.Run("click wagon1_buy", "click box_yes");
		Assert.Equal("10/10", Play.Text("wagon_count"));
		Assert.Equal(200, Play.Money);

		// Full: no box to buy, and nothing sent to the store
		string log = Play.Run("click wagon1_buy");
		Play.AssertBox(LanguageController.noBuyS[0], false);
		log += Play.Run("click box_ok", "click wagon3_buy");
		Play.AssertBox(LanguageController.noBuyS[0], false);
		Assert.DoesNotContain("Store:", log);
		Assert.Equal(200, Play.Money);
		Assert.Equal(10, Saved(1).wagonReserve);
	}
}

public class PoolAndCounterTests
{
	[Fact]
	public void PoolReusesAFreeCloneAndGrowsOnlyWhenAllAreInUse()
	{
		Host.Start();
		GameObject parent = new GameObject("pool");
		// The pool fills the parent with 2 clones up front; Get returns an inactive clone and
		// creates a new one only when every clone is active.
		GOStack pool = new GOStack(parent, Play.Main.roadList[1], 2);
		Assert.Equal(2, parent.transform.childCount);

		GameObject a = pool.Get();
		a.SetActive(true);
		GameObject b = pool.Get();
		Assert.NotSame(a, b);
		b.SetActive(true);
		GameObject c = pool.Get();
		Assert.Equal(3, parent.transform.childCount);
		Assert.False(c.activeSelf);
		c.SetActive(true);

		b.SetActive(false);
		Assert.Same(b, pool.Get());

		// Reset deactivates the clones but keeps them, so Get returns the first one again and the
		// count stays 3.
		pool.Reset();
		Assert.False(a.activeSelf || c.activeSelf);
		Assert.Same(a, pool.Get());
		Assert.Equal(3, parent.transform.childCount);
	}

	[Fact]
	public void CounterReachesItsTargetUpAndDown()
	{
		Host.Start();
		GameObject go = new GameObject("counter");
		Text text = go.AddComponent<Text>();
		SmoothCounter counter = go.AddComponent<SmoothCounter>();

		// Setting number gives the target; the text steps toward it over frames and shows 500
		// after 0.034 s.
		counter.number = 3000;
		Play.Run("wait 0.034");
		Assert.Equal("500", text.text);
		Assert.False(counter.stop);
		Play.Run("wait 2");
		Assert.Equal("3000", text.text);
		Assert.True(counter.stop);

		counter.setTo = 40;
		Play.Run("wait 2");
		Assert.Equal("40", text.text);
		Assert.True(counter.stop);
	}
}
