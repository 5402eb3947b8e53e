/*
 * Exercises the sell popups that the camp opens for a shortage of cash or goldcoin: which page
 * opens for each type, which pack tier is chosen for the cash asked, the goldcoin it costs, and
 * what paying through the store credits. Every credited purchase is saved to PlayerPrefs and
 * announced by Popup text 51. Each test enters the camp first, and most advance one frame after a
 * call so its page or popup is drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemmallTests : GameTest
{
	/// <summary>
	/// Builds the Popup 51 grant message from an Attribute name and an amount. These tests pass
	/// attribute 8 with cash and attribute 9 with goldcoin.
	/// </summary>
	private static string granted(int attribute, int amount)
	{
		return string.Format(text(GameConfig.TextResGroupEnum.Popup, 51), text(GameConfig.TextResGroupEnum.Attribute, attribute), amount);
	}

	private static void showSell(string type, int itemCoin)
	{
		GUIMainEventHandler.Instance.ShowPopUpSellPage(type, itemCoin);
		frames(1);
	}

	[Fact]
	public void ShowPopUpSellPageOpensThePageOfTheType()
	{
		enterCamp();
		// "chargeGold" matches no page and opens nothing. "chargeCash" opens buyCoin and
		// "chargeGoldcoin" opens buyGold, and each page disables the camp screen below.
		showSell("chargeGold", 6000);
		Assert.Null(drawn("background/bg/0"));
		Assert.True(drawn("main/bg/0").enabled);

		showSell("chargeCash", 6000);
		Assert.NotNull(drawn("buyCoin/msg/1"));
		Assert.Null(drawn("buyGold/bg/0"));
		Assert.False(drawn("main/bg/0").enabled);

		showSell("chargeGoldcoin", 0);
		Assert.NotNull(drawn("buyGold/btn1/0"));
		Assert.Null(drawn("buyCoin/bg/0"));
	}

	[Fact]
	public void BtnBuyBuysTheTierPackOrOpensBuyGold()
	{
		enterCamp();
		Inventory inventory = Inventory.mainInstance;
		// Asking 6000 cash picks the msg/1 pack, which costs all 50 goldcoin here and adds 28000
		// cash. The new cash is saved at once.
		inventory.goldcoin = 50;
		int cash = inventory.cash;
		showSell("chargeCash", 6000);
		tap("buyCoin/btnBuy/0");
		frames(1);
		Assert.Equal(0, inventory.goldcoin);
		Assert.Equal(cash + 28000, inventory.cash);
		Assert.Equal(inventory.cash, PlayerPrefs.GetInt("cash"));
		Assert.True(shows(granted(8, 28000)));

		tap("OK");
		// With no goldcoin left, the same buy opens the buyGold page instead and leaves the cash
		// unchanged.
		showSell("chargeCash", 6000);
		tap("buyCoin/btnBuy/0");
		frames(1);
		Assert.NotNull(drawn("buyGold/btn1/0"));
		Assert.Equal(cash + 28000, inventory.cash);
	}

	[Fact]
	public void TierBoundsPickAPackThatCoversTheAskedCash()
	{
		enterCamp();
		Inventory inventory = Inventory.mainInstance;
		inventory.goldcoin = 1000;
		// 5525 cash asked picks the msg/0 pack, which costs 10 goldcoin (1000 to 990). The buy
		// applies on the tap, before any frame runs.
		showSell("chargeCash", 5525);
		Assert.NotNull(drawn("buyCoin/msg/0"));
		tap("buyCoin/btnBuy/0");
		Assert.Equal(5525, inventory.cash);
		Assert.Equal(990, inventory.goldcoin);

		frames(1);
		tap("OK");
		// After an ask above 28000, the next call with 0 still shows the third pack, msg/2. It
		// adds 60000 cash for 100 goldcoin (990 to 890).
		showSell("chargeCash", 28001);
		showSell("chargeCash", 0);
		Assert.NotNull(drawn("buyCoin/msg/2"));
		tap("buyCoin/btnBuy/0");
		Assert.Equal(5525 + 60000, inventory.cash);
		Assert.Equal(890, inventory.goldcoin);
	}

	[Fact]
	public void BuyGoldPaysThroughTheStore()
	{
		enterCamp();
		Inventory inventory = Inventory.mainInstance;
		showSell("chargeGoldcoin", 0);
		// The store payment is not made until Billing.setPaying(true). Before that, the buy only
		// shows LogMessage 15 and credits nothing.
		tap("buyGold/btn1/0");
		frames(1);
		Assert.True(shows(text(GameConfig.TextResGroupEnum.LogMessage, 15)));
		Assert.Equal(0, inventory.goldcoin);

		tap("OK");
		Billing.setPaying(true);
		showSell("chargeGoldcoin", 0);
		tap("buyGold/btn1/0");
		frames(1);
		Assert.Equal(700, inventory.goldcoin);
		Assert.Equal(700, PlayerPrefs.GetInt("goldcoin"));
		Assert.True(shows(granted(9, 700)));

		tap("OK");
		showSell("chargeGoldcoin", 0);
		// The item-mall list holds a repeated "16", and only "20" has double gain. Loading it
		// marks the first buyGold button with double1.
		GameItemmallData shop = new GameItemmallData();
		foreach (string id in new[] { "16", "17", "20", "16" })
		{
			shop._dataList.Add(new GameItemmallData.Data { _id = id, _type = "shop", _enableDoubleGain = id == "20" ? 1 : 0 });
		}
		GUIMainEventHandler.Instance.GetComponent<GUIPopUpSellHandler>().loadItemmallResult(true, shop);
		frames(1);
		Assert.NotNull(drawn("buyGold/double1/0"));
	}

	[Fact]
	public void AnUnknownPaidProductCreditsNothing()
	{
		enterCamp();
		showSell("chargeGoldcoin", 0);
		// A product ID the game does not know shows Popup 55 and credits neither goldcoin nor
		// cash.
		GUIMainEventHandler.Instance.successPayWithPopupSell("com.albelix.threekingdom.chs.goldcoin999");
		frames(1);
		Assert.True(shows(text(GameConfig.TextResGroupEnum.Popup, 55)));
		Assert.Equal(0, Inventory.mainInstance.goldcoin);
		Assert.Equal(0, Inventory.mainInstance.cash);
	}

	[Fact]
	public void TooLittleGoldcoinFailsWithItsText()
	{
		enterCamp();
		showSell("chargeCash", 6000);
		// Itemmall entry "6" cannot be bought with no goldcoin. It shows Popup 61 and leaves the
		// cash at 0.
		GUIShangChengStateHandler.ItemmallSlot slot = new GUIShangChengStateHandler.ItemmallSlot();
		slot._itemmallData = new GameItemmallData.Data();
		slot._itemmallData._id = "6";
		GUIMainEventHandler.Instance.GetComponent<GUIPopUpSellHandler>().buyItemmall(slot);
		frames(1);
		Assert.True(shows(text(GameConfig.TextResGroupEnum.Popup, 61)));
		Assert.Equal(0, Inventory.mainInstance.cash);
	}

	[Fact]
	public void PaidTenEggDrawGrantsTenCards()
	{
		enterCamp("ShangCheng");
		Inventory inventory = Inventory.mainInstance;
		// The paid ten-egg draw leaves eleven cards owned in all, with the single label listing
		// ten lines, and costs no goldcoin.
		GameObject.Find("NGSTeamObject").GetComponent<NGSTeam>().OnPayedItemmallEggCount2004("1");
		frames(1);
		Assert.Equal(11, inventory.charAttribArray.Count + inventory.supporterAttribArray.Count + inventory.itemDataArray.Count);
		Assert.Equal(10, EngineHost.drawn.Single(d => d.kind == "label").text.Split('\n').Length);
		Assert.Equal(0, inventory.goldcoin);
	}

	[Fact]
	public void ExitClosesThePopupAndShopOpensShangCheng()
	{
		GUIMainEventHandler camp = enterCamp();
		foreach (string page in new[] { "buyCoin", "buyGold" })
		{
			// btnExit on either page closes it and re-enables the camp. btnShop opens ShangCheng
			// with the sell type as its _stringParam.
			showSell(page == "buyCoin" ? "chargeCash" : "chargeGoldcoin", 6000);
			tap(page + "/btnExit/0");
			frames(1);
			Assert.Null(drawn(page + "/bg/0"));
			Assert.True(drawn("main/bg/0").enabled);
		}

		showSell("chargeCash", 6000);
		tap("buyCoin/btnShop/0");
		frames(1);
		Assert.True(drawn("shangCheng/bg/0").enabled);
		Assert.Equal("chargeCash", ((GUIShangChengStateHandler) camp.CurStateHandler)._stringParam);

		showSell("chargeGoldcoin", 0);
		tap("buyGold/btnShop/0");
		Assert.Equal("chargeGoldcoin", ((GUIShangChengStateHandler) camp.CurStateHandler)._stringParam);
	}

	[Fact]
	public void OnlineCampChecksMessagesEverySixtySeconds()
	{
		GameConfig.OnlineMode = true;
		enterCamp();
		// One message check is sent on entering the online camp. After 599 frames it is still one,
		// and by frame 601 a second has gone out.
		Assert.Single(GameServer.commands.OfType<GameCheckMessageFlagCmd>());
		frames(599);
		Assert.Single(GameServer.commands.OfType<GameCheckMessageFlagCmd>());
		frames(2);
		Assert.Equal(2, GameServer.commands.OfType<GameCheckMessageFlagCmd>().Count());
	}
}
