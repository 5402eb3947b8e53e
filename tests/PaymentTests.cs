/*
 * Checks the NGSTeam payment entry points. Each pay method gets its own ItemmallPay component, and
 * any product grants nothing until Billing.setPaying(true) makes payments succeed. A paid product
 * then grants its gift, saves it to PlayerPrefs and may show a popup. Only paid products are
 * reported as GA.Pay calls, and only while ENABLE_UMENG is set.
 */
using System;
using UnityEngine;
using Xunit;

public class PaymentTests : GameTest
{
	/// <summary>
	/// Store product ID that credits 25 goldcoin when paid.
	/// </summary>
	private const string GOLDCOIN25 = "com.albelix.threekingdom.chs.goldcoin25";

	private static NGSTeam ngsTeam()
	{
		return GameObject.Find("NGSTeamObject").GetComponent<NGSTeam>();
	}

	/// <summary>Pays for the product and, when it says so in a popup, checks and closes it.</summary>
	private static void pay(string payType, string popup = null)
	{
		// The payment result shows up one frame later. Tapping OK clears the popup so the next pay
		// starts from an empty screen.
		ngsTeam().CallPaymentWithType(payType);
		frames(1);
		if (popup != null)
		{
			Assert.True(shows(popup));
			tap("OK");
		}
	}

	[Fact]
	public void EachPayMethodGetsItsOwnAdapterAndASecondNGSTeamDestroysItself()
	{
		// Listed in the order of NGSPayMethod's values, since each one is looked up by the
		// method's integer value.
		Type[] adapters = { typeof(ItemmallPayPurchased), typeof(ItemmallPayMMPayOffline), typeof(ItemmallPayEGamePayOffline),
			typeof(ItemmallPayUniPayOffline), typeof(ItemmallPayXiaoMiOffline), typeof(ItemmallPayCMPayOffline), typeof(ItemmallPayEhooPayOffline) };
		foreach (GameConfig.NGSPayMethod payMethod in Enum.GetValues(typeof(GameConfig.NGSPayMethod)))
		{
			EngineHost.reset();
			GameConfig.ngsPayMethod = payMethod;
			startGame();
			Assert.Equal(adapters[(int)payMethod], ngsTeam().GetComponent<ItemmallPay>().GetType());
			// The first pay is unpaid and grants nothing. After setPaying(true), Gift1 grants 10
			// goldcoin with every adapter.
			pay("OnPayedGift1");
			Assert.Equal(0, Inventory.mainInstance.goldcoin);
			Billing.setPaying(true);
			pay("OnPayedGift1");
			Assert.Equal(10, Inventory.mainInstance.goldcoin);
		}

		NGSTeam team = ngsTeam();
		// Loading the start scene again leaves one NGSTeamObject, the same instance as before, so
		// the newly loaded NGSTeam removed itself.
		Application.LoadLevel("Rfo_chi_begin");
		Assert.Single(EngineHost.objects, gameObject => gameObject.name == "NGSTeamObject");
		Assert.Same(team, ngsTeam());
	}

	[Fact]
	public void EachProductGrantsNothingUnpaidAndItsOwnGiftWhenPaidAndSaves()
	{
		GUIMainEventHandler camp = enterCamp();
		Inventory inventory = Inventory.mainInstance;
		inventory.battleEnergy = 0;
		BattleMain battle = new GameObject("Battle").AddComponent<BattleMain>();
		// Joins everything a product could grant into one string, so a single comparison proves
		// that no unpaid call changed any of it.
		Func<string> state = () => string.Join("|", inventory.goldcoin, inventory.cash, inventory.battleEnergy, inventory.isVIP,
			inventory.itemDataArray.Count, inventory.charAttribArray.Count, inventory.bitFlagArray[0]);
		string unpaid = state();
		foreach (string payType in new[] { "OnPayedGift1", "OnPayedGift2", "OnPayedReviveItem", "OnPayedBingFu", "OnPayedVIP", "OnPayedVIPInPlaying", "OnPayedVIPInWinning", "OnPayed2Coins" })
		{
			pay(payType);
		}
		Assert.Equal(unpaid, state());
		Assert.Same(battle, BattleMain.findInstance);
		tap("BE_NORMAL_MAN");

		Billing.setPaying(true);
		// Gift1 saves 10 goldcoin and 5000 cash, and Gift2 raises the goldcoin to 360. Gift2 also
		// adds char 1005 and sets the first bit flag.
		pay("OnPayedGift1", text(GameConfig.TextResGroupEnum.Popup, 161));
		Assert.Equal(10, PlayerPrefs.GetInt("goldcoin"));
		Assert.Equal(5000, PlayerPrefs.GetInt("cash"));
		pay("OnPayedGift2", text(GameConfig.TextResGroupEnum.Popup, 161));
		Assert.Equal(360, PlayerPrefs.GetInt("goldcoin"));
		Assert.Contains(":1005:", PlayerPrefs.GetString("chars"));
		Assert.StartsWith("1,", PlayerPrefs.GetString("bitFlags"));
		pay("OnPayedReviveItem", string.Format(text(GameConfig.TextResGroupEnum.Popup, 51), text(GameConfig.TextResGroupEnum.Item, 4002), 1));
		Assert.Contains(":4002:1", PlayerPrefs.GetString("items"));
		// BingFu refills battle energy from 0 to BattleEnergyMax and saves it.
		pay("OnPayedBingFu", text(GameConfig.TextResGroupEnum.Popup, 52));
		Assert.Equal(inventory.BattleEnergyMax, PlayerPrefs.GetInt("battleEnergy"));
		pay("OnPayedVIPInPlaying");
		Assert.Equal(1, PlayerPrefs.GetInt("isVIP"));
		// A player already made VIP by the payment before this one gets no VIP gift page this
		// time.
		pay("OnPayedVIP");
		Assert.NotNull(drawn("main/bg/0"));
		Assert.Null(drawn("gift/bg/0"));
		// OnPayed2Coins ends the battle created above and loads the camp again, so the camp
		// handler is a new instance.
		pay("OnPayed2Coins");
		Assert.Null(BattleMain.findInstance);
		Assert.NotSame(camp, GUIMainEventHandler.Instance);
	}

	[Fact]
	public void CallPaymentCreditsThroughTheItemMallManagerOnlyWhenPaid()
	{
		enterCamp();
		ngsTeam().CallPayment(GOLDCOIN25);
		frames(1);
		Assert.True(shows(text(GameConfig.TextResGroupEnum.LogMessage, 15)));
		Assert.Equal(0, Inventory.mainInstance.goldcoin);
		tap("OK");

		Billing.setPaying(true);
		ngsTeam().CallPayment(GOLDCOIN25);
		frames(1);
		Assert.True(shows(string.Format(text(GameConfig.TextResGroupEnum.Popup, 51), text(GameConfig.TextResGroupEnum.Attribute, 9), 25)));
		Assert.Equal(25, PlayerPrefs.GetInt("goldcoin"));
	}

	[Fact]
	public void ACancelledVipPaymentOffersItAgainAndPaidShowsTheVipGift()
	{
		enterCamp();
		// An unpaid VIP payment shows Popup 159. Once payments succeed, BE_VIP on that popup buys
		// again, saves isVIP as 1 and shows the VIP gift.
		pay("OnPayedVIP");
		Assert.True(shows(text(GameConfig.TextResGroupEnum.Popup, 159)));

		Billing.setPaying(true);
		tap("BE_VIP");
		frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("isVIP"));
		Assert.NotNull(drawn("gift/bg/0"));
		Assert.False(shows(text(GameConfig.TextResGroupEnum.Popup, 159)));
	}

	[Fact]
	public void PaidProductsAreReportedInTheirAnalyticsForm()
	{
		enterCamp();
		new GameObject("Battle").AddComponent<BattleMain>();
		// The two calls before setPaying fail and are not reported. A short ID
		// ("threekingdom.chs.goldcoin25") is reported in its full form, and Gift2 after
		// ENABLE_UMENG is cleared is not reported, which leaves five calls.
		ngsTeam().CallPayment(GOLDCOIN25);
		pay("OnPayedGift1");
		Billing.setPaying(true);
		ngsTeam().CallPayment(GOLDCOIN25);
		pay("OnPayed2Coins");
		pay("OnPayedItemmallEggCount2004");
		pay("OnPayedGift1");
		ngsTeam().CallPayment("threekingdom.chs.goldcoin25");
		GameConfig.ENABLE_UMENG = false;
		pay("OnPayedGift2");
		Assert.Equal(new[] { "GA.Pay(1, Source9, 25)", "GA.Pay(2, Source9, replay-2coins, 1, 2)", "GA.Pay(2, Source9, itmmalleggcount2004, 1, 2)",
			"GA.Pay(0.1, Source9, threekingdom.offline.gift1, 1, 0.1)", "GA.Pay(1, Source9, threekingdom.chs.goldcoin25, 1, 1)" }, Umeng.GA.calls);
	}
}
