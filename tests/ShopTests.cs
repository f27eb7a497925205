/*
 * Drives the shop screen through Play script commands and checks what each button logs, grants and
 * shows. OpenShop starts run 1 and sets the saved money before opening the prefs and shop screens,
 * so every test starts from a known balance. A product takes effect only after
 * StoreStandIn.MarkPaid has flagged its store id. An unpaid click still logs analytics and reaches
 * the store, but it changes no money, owned parts or banner state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	static GameObject Shop(string name) { return Play.Child(Play.Screens.shopMenu, name); }

	/// <summary>
	/// Reads the sprite of a named image under the prefs screen, which shows whether a level icon
	/// has its unlocked art.
	/// </summary>
	static Sprite Sprite(string name) { return Play.Child(Play.Screens.prefsMenu, name).GetComponent<Image>().sprite; }

	static void OpenShop(int money = 3000)
	{
		Play.StartRun(1);
		// The balance is set after StartRun and before the menus open, so the shop sees it; 3000
		// is what the unpaid test expects to remain.
		PlayerPrefs.SetInt("allmoney", money);
		Play.Run("click setprefs", "click shop");
	}

	[Fact]
	public void ShopButtonsLogAndReachTheUnpaidStoreButGrantNothing()
	{
		OpenShop();
		// Each row holds the button name, the analytics label it must log and the store product id
		// it must request.
		string[][] buttons = {
			new[] { "engine_shop", "Buy Element / Engine / 0", "trainengine" },
			new[] { "stop_shop", "Buy Element / Brake / 0", "trainstop" },
			new[] { "brake_shop", "Buy Element / Emergency stop / 0", "trainbrake" },
			new[] { "wagon_shop", "Buy Element / Wagon / 0", "trainwagon" },
			new[] { "noads0", "BuyAd /  / 0", "noads" },
			new[] { "money50", "Buy Money / Money / 50000", "money50k" },
			new[] { "money250", "Buy Money / Money / 250000", "money250k" },
			new[] { "money1000", "Buy Money / Money / 1000000", "money1000k" } };
		foreach (string[] b in buttons)
		{
			string log = Play.Run("click " + b[0]);
			Assert.Contains("Analytics: Game click / " + b[1] + "\n", log);
			Assert.Contains("Store: purchase of " + b[2] + "\n", log);
		}
		Assert.Contains("Restored purchases: 0", Play.Run("click restore"));

		Assert.Equal(3000, Play.Money);
		// Comparing the JSON with a fresh BuyedPrefs checks that every owned-part flag is still at
		// its default.
		Assert.Equal(JsonUtility.ToJson(new Train.BuyedPrefs()), JsonUtility.ToJson(Buyer.buyedPrefs));
		Assert.True(Play.BannerShown);
		Assert.True(Play.Active("noads0"));
		Assert.True(Play.Active("engine_price"));
	}

	[Fact]
	public void PaidProductsAreGranted()
	{
		OpenShop();
		StoreStandIn.MarkPaid("money50k");
		Play.Run("click money50");
		// The 50k pack adds 50000 to the 3000 start.
		Assert.Equal(53000, Play.Money);

		// The store part opens level 4 for in-game money
		StoreStandIn.MarkPaid("trainengine");
		Play.Run("click engine_shop");
		Assert.True(Play.Active("engine_open"));
		Assert.False(Play.Active("engine_price"));
		Assert.Same(Play.Main.lockedSprites.engineOpen, Sprite("engine4"));
		Assert.Equal(53000, Play.Money);
		Play.Run("click back", "click engine4");
		// Owning the engine part turns level 4 into a box deal: 53000 - 20000 leaves 33000, and
		// currentEngine 3 is the zero-based index of engine4.
		Assert.Equal("Buy for 20000 $?", Play.Text("box_text"));
		Play.Run("click box_yes");
		Assert.Equal(33000, Play.Money);
		Assert.Equal(3, Play.Main.currentPrefs.currentEngine);

		StoreStandIn.MarkPaid("noads");
		Play.Run("click shop", "click noads0");
		Assert.False(Play.BannerShown);
		Assert.False(Play.Active("noads0"));
	}

	[Fact]
	public void OwnedPartsAndNoAdsComeBackAtLaunchAndThroughRestore()
	{
		// Paid in the store before this launch
		StoreStandIn.MarkPaid("noads");
		// Re-marks trainstop and noads whenever Engine.Cleared fires during OpenShop; removing the
		// handler in finally keeps these marks out of the second OpenShop below.
		Action mark = () => { StoreStandIn.MarkPaid("trainstop"); StoreStandIn.MarkPaid("noads"); };
		Engine.Cleared += mark;
		try { OpenShop(); }
		finally { Engine.Cleared -= mark; }
		Assert.True(Buyer.buyedPrefs.stopBuyed);
		Assert.True(Play.Active("stop_open"));
		Assert.Same(Play.Main.lockedSprites.stopOpen, Sprite("stop4"));
		Assert.False(Play.Active("noads0"));
		Assert.False(Play.BannerShown);

		// Paid elsewhere while running: restore brings the parts and no-ads, not the money packs
		OpenShop();
		StoreStandIn.MarkPaid("trainbrake");
		StoreStandIn.MarkPaid("noads");
		StoreStandIn.MarkPaid("money50k");
		// Two purchases are restored, trainbrake and noads; money50k is not counted, so the
		// balance stays 3000.
		Assert.Contains("Restored purchases: 2", Play.Run("click restore"));
		Assert.True(Buyer.buyedPrefs.brakeBuyed);
		Assert.True(Play.Active("brake_open"));
		Assert.False(Play.Active("noads0"));
		Assert.False(Play.BannerShown);
		Assert.Equal(3000, Play.Money);
	}
}
