/*
 * Drives the start-up pages, the exit prompt, the popup queue and the card, buy-confirm and gift
 * popups through taps, key presses and frames, then checks draw calls, PlayerPrefs and GameConfig.
 * The class is also a PopupHandler, so popups given it as their handler report their button
 * presses to it. Each test starts its own game through startGame or enterCamp.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiTests : GameTest, PopupHandler
{
	/// <summary>
	/// Holds one entry per press that reached this class, in the form "popupId button". xUnit gives
	/// each test a new instance, so the list starts empty.
	/// </summary>
	private readonly List<string> _answers = new List<string>();

	/// <summary>
	/// Only popups created with this class as their handler report here. Popup "b" in the queue
	/// test has a null handler, so its CANCEL adds no entry.
	/// </summary>
	public bool onPopupButtonPressed(string popupId, PopupButtonType popupButton)
	{
		_answers.Add(popupId + " " + popupButton);
		return true;
	}

	/// <summary>
	/// The key is set before the frame runs, so the game's GetKeyDown check during that frame sees
	/// it.
	/// </summary>
	private static void press(KeyCode key)
	{
		EngineHost.key(key);
		frames(1);
	}

	[Fact]
	public void SoundPageSavesTheChoiceAndOpensTheStartPage()
	{
		// The sound page is not turned off here, so it comes first. No cmLogo is drawn unless the
		// server is SERVER_CM.
		startGame();
		Assert.NotNull(drawn("soundPage/bg/0"));
		Assert.NotNull(drawn("soundPage/btnOpen/0"));
		Assert.Null(drawn("soundPage/cmLogo/0"));
		// A tap at (510, 335) chooses sound off: both prefs become 0 and the start page's music
		// stays silent. A tap at (290, 335) below chooses sound on, sets both to 1 and plays the
		// music.
		EngineHost.tap(510, 335);
		frames(2);
		Assert.Equal(0, PlayerPrefs.GetInt("BGMusic", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEffect", -1));
		Assert.False(GUIStartPageEventHandler.Instance.audio.isPlaying);
		Assert.NotNull(drawn("login/btnPressToStart/1"));

		EngineHost.reset();
		startGame();
		EngineHost.tap(290, 335);
		frames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("BGMusic", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("SoundEffect", -1));
		Assert.True(GameConfig.EnableBackgroundMusic && GameConfig.EnableSoundEffect);
		Assert.True(GUIStartPageEventHandler.Instance.audio.isPlaying);
		Assert.NotNull(drawn("login/btnPressToStart/1"));

		EngineHost.reset();
		// Only the server ID changes before the next start, and that alone adds the cmLogo to the
		// sound page.
		GameConfig.GameServerID = GameConfig.ServerID.SERVER_CM;
		startGame();
		Assert.NotNull(drawn("soundPage/cmLogo/0"));
	}

	[Fact]
	public void StartPageDrawsBuildInfoAndHidesContactButton()
	{
		GameConfig.DisplaySoundPage = false;
		GameConfig.EnableContactButton = false;
		startGame();
		Assert.NotNull(drawn(GameConfig.BuildInfo));
		Assert.NotNull(drawn("login/btnPressToStart/1"));
		Assert.Null(drawn("login/btnContact/0"));
		// Clearing DisplayBuildInfo takes effect on the next frame, with no restart.
		GameConfig.DisplayBuildInfo = false;
		frames(1);
		Assert.Null(drawn(GameConfig.BuildInfo));
	}

	[Fact]
	public void EscapeAsksToExitAndCancelGoesOn()
	{
		startGame();
		EngineHost.tap(510, 335);
		frames(2);
		// Escape on the start page opens exit prompt Popup 50 with OK and CANCEL and disables the
		// start button until the prompt closes.
		press(KeyCode.Escape);
		Assert.NotNull(drawn(text(GameConfig.TextResGroupEnum.Popup, 50)));
		Assert.NotNull(drawn("OK"));
		Assert.False(drawn("login/btnPressToStart/1").enabled);
		tap("CANCEL");
		frames(1);
		Assert.Null(drawn("CANCEL"));
		Assert.True(drawn("login/btnPressToStart/1").enabled);
		Assert.False(EngineHost.quitRequested);

		// On SERVER_CM, the prompt uses Popup text 115 instead of 50.
		GameConfig.GameServerID = GameConfig.ServerID.SERVER_CM;
		press(KeyCode.Escape);
		Assert.NotNull(drawn(text(GameConfig.TextResGroupEnum.Popup, 115)));
		tap("CANCEL");

		// With the CMPAY pay method, Escape quits at once and shows no prompt at all.
		GameConfig.ngsPayMethod = GameConfig.NGSPayMethod.CMPAY;
		press(KeyCode.Escape);
		Assert.True(EngineHost.quitRequested);
		Assert.Null(drawn("CANCEL"));
	}

	[Fact]
	public void PopupsQueueAndTheScreenThawsWhenNoneIsLeft()
	{
		enterCamp();
		// Three popups are queued and "c" is removed before any frame, so only "a" and then "b"
		// are shown. With no button list given, "a" gets OK alone, with no CANCEL.
		GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(this, "a", "A", PopupType.MANUAL_CANCEL));
		GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(null, "b", "B", PopupType.MANUAL_CANCEL, PopupButtonType.OK, PopupButtonType.CANCEL));
		GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(this, "c", "C", PopupType.MANUAL_CANCEL));
		GUIPopupStateHandler.Instance.removePopup("c");
		frames(1);
		Assert.NotNull(drawn("A"));
		Assert.Null(drawn("CANCEL"));
		tap("OK");
		frames(1);
		Assert.Equal(new[] { "a OK" }, _answers);
		Assert.NotNull(drawn("B"));
		// While popup "b" is waiting, the screen below stays disabled. It is enabled again only
		// after the last popup closes.
		Assert.False(drawn("main/bg/0").enabled);
		tap("CANCEL");
		frames(1);
		Assert.Null(drawn("B"));
		Assert.True(drawn("main/bg/0").enabled);
		Assert.True(GUIPopupStateHandler.Instance.canReplacePopup());
	}

	[Fact]
	public void CardPopupShowsAnOwnedCardOverAFrozenScreen()
	{
		GUIPopupCardStateHandler card = enterCamp().GetComponent<GUIPopupCardStateHandler>();
		// A null card and a char ID missing from the tables (9999) both draw no card and leave the
		// screen enabled.
		card.display(null);
		card.display(new ItemCharSupporterInfo(new CharAttrib { charId = 9999 }));
		frames(1);
		Assert.Null(drawn("cardBg/bg/0"));
		Assert.True(drawn("main/bg/0").enabled);

		// Char uid "1" belongs to the camp's starting inventory. Its card shows the name of char
		// 1001 at level 1 and disables the screen below.
		card.display(new ItemCharSupporterInfo(Inventory.mainInstance.getCharAttrib("1")));
		frames(1);
		Assert.False(drawn("main/bg/0").enabled);
		Assert.NotNull(drawn(text(GameConfig.TextResGroupEnum.Char, 1001)));
		Assert.NotNull(drawn("Lv1"));
		// The tap at (765, 35) closes the card within two frames.
		EngineHost.tap(765, 35);
		frames(2);
		Assert.Null(drawn("cardBg/bg/0"));
		Assert.True(drawn("main/bg/0").enabled);
	}

	[Fact]
	public void CardPopupDrawsTheEquipButtonsOfItsKindOnScreen()
	{
		GUIPopupCardStateHandler card = enterCamp().GetComponent<GUIPopupCardStateHandler>();
		// With the second argument true, the card draws equip buttons. A char card gets the weapon
		// button but not the supporter one, and the weapon button must fit inside the screen.
		card.display(new ItemCharSupporterInfo(Inventory.mainInstance.getCharAttrib("1")), true);
		frames(1);
		DrawCall weapon = drawn("buZhengRadEquip/equipWeapon/0");
		Assert.True(weapon.rect.x + weapon.rect.width <= Screen.width && weapon.rect.y + weapon.rect.height <= Screen.height);
		Assert.Null(drawn("buZhengRadEquipSupporter/equipSupporter/0"));
	}

	[Fact]
	public void BuyConfirmShowsThePriceAndAnswers()
	{
		GUIPopupBuyConfirmHandler buy = enterCamp().GetComponent<GUIPopupBuyConfirmHandler>();
		bool? answer = null;
		// An unknown product ID opens no dialog.
		buy.Buy("unknown", null, ok => answer = ok);
		frames(1);
		Assert.Null(drawn("popupBuyTips/bg/0"));

		buy.Buy(GUIPopupBuyConfirmHandler.ProductType.Gift1, null, ok => answer = ok);
		frames(1);
		// The Gift1 dialog text is Extra text 100 filled with entries 25 and 26 of
		// ProductInfoArray. Button btn1 answers true and btn3 answers false, and either one closes
		// the dialog.
		Assert.NotNull(drawn(string.Format(text(GameConfig.TextResGroupEnum.Extra, 100), buy.ProductInfoArray[25], buy.ProductInfoArray[26])));
		tap("popupBuyTips/btn1/0");
		frames(1);
		Assert.True(answer);
		Assert.Null(drawn("popupBuyTips/bg/0"));

		buy.Buy(GUIPopupBuyConfirmHandler.ProductType.Gift1, null, ok => answer = ok);
		frames(1);
		tap("popupBuyTips/btn3/0");
		frames(1);
		Assert.False(answer);
		Assert.Null(drawn("popupBuyTips/bg/0"));
	}

	[Fact]
	public void GiftPopupOpensGift2OnlyWhenItMay()
	{
		GUIPopupBuyGiftHandler gift = enterCamp().GetComponent<GUIPopupBuyGiftHandler>();
		bool? answer = null;
		gift.Buy(GUIPopupBuyGiftHandler.GiftType.Gift2, ok => answer = ok);
		frames(1);
		Assert.NotNull(drawn("popupBuyGiftTips/img/1"));
		tap("popupBuyGiftTips/btnBuy/1");
		frames(1);
		Assert.True(answer);
		Assert.Null(drawn("popupBuyGiftTips/bg/0"));

		// Either a set first bit flag or tutor mode keeps Gift2 from opening. Its callback is not
		// checked in those cases.
		Inventory.mainInstance.bitFlagArray[0] = 1;
		gift.Buy(GUIPopupBuyGiftHandler.GiftType.Gift2, ok => answer = ok);
		frames(1);
		Assert.Null(drawn("popupBuyGiftTips/bg/0"));
		Inventory.mainInstance.bitFlagArray[0] = 0;
		GUITutorStateHandler.Instance._inTutorMode = true;
		gift.Buy(GUIPopupBuyGiftHandler.GiftType.Gift2, ok => answer = ok);
		frames(1);
		Assert.Null(drawn("popupBuyGiftTips/bg/0"));
	}
}
