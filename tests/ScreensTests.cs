/*
 * Checks how the camp and start scenes pick and run their screens. This covers which handler each
 * DefaultState request opens, that every handler is attached once, that tutorial mode sees presses
 * before the screen, how fonts are looked up by name, what Quit does, and the timing of logo,
 * sound page and start page while the tables load. The camp helper reloads the scene and returns
 * the current handler after one frame, and startScreen reads the start scene's current handler.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	/// <summary>A screen that takes every press, and draws the message popup's parts as "probe".</summary>
	class Probe : GUIStateHandler
	{
		/// <summary>
		/// Counts presses that reach this screen, so the tutorial test can show which ones were
		/// held back.
		/// </summary>
		public int _presses;

		public override string getName() { return "Main"; }

		public override bool onButtonPressed(GUIMain.GUIComponentGroup group, int index, GUIMain.GUIComponent component)
		{
			_presses++;
			return true;
		}

		/// <summary>
		/// Draws "probe" in place of each part of the popup group and reports it as drawn. The
		/// popup's own text then never appears, which proves the screen's draw ran first.
		/// </summary>
		public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup group, int index, GUIMain.GUIComponent component)
		{
			if (group._groupName != "popup") return false;
			GUI.Label(component._rect, "probe");
			return true;
		}
	}

	/// <summary>Loads the camp again, with a DefaultState request when one is given.</summary>
	static GUIStateHandler camp(string defaultState = null)
	{
		// The request is made before the load, so the camp reads it as it starts.
		if (defaultState != null) GUIMainEventHandler.DefaultState(defaultState);
		Application.LoadLevel("Rfo_chi_camp");
		frames(1);
		return GUIMainEventHandler.Instance.CurStateHandler;
	}

	static GUIStateHandler startScreen => GUIStartPageEventHandler.Instance.CurStateHandler;

	[Fact]
	public void CampAttachesHandlersOnceAndOpensTheRequestedScreenOnce()
	{
		GUIMainEventHandler main = enterCamp("ZhengTao");
		var handlers = main.GetComponentsInChildren<GUIStateHandler>().Select(handler => handler.GetType()).ToList();
		// Itself, the 19 it attaches, the card popup's icon drawer, the main state and ZhengTao.
		Assert.Equal(23, handlers.Distinct().Count());
		// Equal total and distinct counts mean no handler type was attached twice.
		Assert.Equal(handlers.Count, handlers.Distinct().Count());
		Assert.Contains(typeof(GUIMainStateHandler), handlers);
		Assert.Equal("progressStage", ((GUIZhengTaoStateHandler)main.CurStateHandler)._stringParam);
		Assert.NotNull(drawn("zhengTao/bg/0"));
		foreach (string screen in new[] { "TaoFa", "BuZheng", "QiangFa", "ShangCheng" })
		{
			Assert.Equal(screen, camp(screen).getName());
			// Each screen draws under its name with the first letter lowered, as "TaoFa" draws
			// "taoFa/bg/0".
			Assert.NotNull(drawn(char.ToLower(screen[0]) + screen.Substring(1) + "/bg/0"));
		}
		Assert.Null(((GUIShangChengStateHandler)GUIMainEventHandler.Instance.CurStateHandler)._stringParam);
		// A direct ShangCheng request leaves _stringParam null, while "VIP" opens ShangCheng with
		// "promote".
		Assert.Equal("promote", ((GUIShangChengStateHandler)camp("VIP"))._stringParam);
		Assert.IsType<GUIMainStateHandler>(camp());
		Assert.NotNull(drawn("main/bg/0"));
	}

	[Fact]
	public void AllyBackingOpensAddAllyOnlyForAGuestWhoIsNotAnAlly()
	{
		enterCamp();
		// Only a guest ID other than null or "0" who is not yet an ally gets AddAlly. An ally
		// guest opens ZhengTao with "PreStage" instead.
		Inventory.mainInstance.battleGuestPlayerId = "guest";
		Assert.IsType<GUIAddAllyStateHandler>(camp("AllyBacking"));
		Assert.NotNull(drawn("addAlly/bg/0"));
		Inventory.mainInstance.battleGuestPlayerIsAlly = 1;
		Assert.Equal("PreStage", ((GUIZhengTaoStateHandler)camp("AllyBacking"))._stringParam);
		Inventory.mainInstance.battleGuestPlayerIsAlly = 0;
		Inventory.mainInstance.battleGuestPlayerId = "0";
		Assert.IsType<GUIZhengTaoStateHandler>(camp("AllyBacking"));
		Inventory.mainInstance.battleGuestPlayerId = null;
		Assert.IsType<GUIZhengTaoStateHandler>(camp("AllyBacking"));
	}

	[Fact]
	public void TutorialSeesPressesFirstAndTheFirstTakerEndsThem()
	{
		GUIMainEventHandler main = enterCamp();
		Probe probe = GUIStateHandler.attachComponentTo<Probe>(main.gameObject);
		main.updateState(probe);
		// In tutor mode, a press on anything other than _tutorTarget is swallowed, so the first
		// exit tap leaves the page open. Naming "btnExit" as the target lets the next tap close
		// it.
		GUITutorStateHandler.Instance._inTutorMode = true;
		main.ShowPopUpSellPage(0, 0);
		frames(1);
		tap("buyCoin/btnExit/0");
		frames(1);
		Assert.NotNull(drawn("buyCoin/bg/0"));
		GUITutorStateHandler.Instance._tutorTarget = "btnExit";
		tap("buyCoin/btnExit/0");
		frames(1);
		Assert.Null(drawn("buyCoin/bg/0"));
		// Neither tap reached the screen, because the tutorial took them first.
		Assert.Equal(0, probe._presses);
		GUITutorStateHandler.Instance._inTutorMode = false;
		GUIMain.GUIComponentGroup group = GUIMain.Instance.getGUIComponentGroup("main");
		main.onButtonPressed(group, 0, group._componentList[0]);
		Assert.Equal(1, probe._presses);

		// Draws go to the current screen before the popups.
		GUIPopupStateHandler.Instance.addPopup(PopupInfo.Create(null, "note", "hello", PopupType.MANUAL_CANCEL));
		frames(1);
		// The probe replaces every part of the popup, so "hello" is never drawn.
		Assert.True(shows("probe") && !shows("hello"));
	}

	[Fact]
	public void CampPlaysMusicWhenEnabledAndFindsTheLastFontOfAName()
	{
		GUIMainEventHandler main = enterCamp();
		// Music is off by default. After EnableBackgroundMusic is set, the reloaded camp plays it.
		Assert.False(main.audio.isPlaying);
		GameConfig.EnableBackgroundMusic = true;
		camp();
		main = GUIMainEventHandler.Instance;
		Assert.True(main.audio.isPlaying);

		Func<GuiTextureFont> font = () => new GameObject("font").AddComponent<GuiTextureFont>();
		GuiTextureFont first = font(), last = font();
		main._defaultFont = font();
		// Two fonts share the name "title", and the later entry wins. A name with no entry falls
		// back to _defaultFont.
		main._guiFontList = new[] {
			new GUIFontInfo { _fontName = "title", _font = first },
			new GUIFontInfo { _fontName = "title", _font = last },
		};
		Assert.Same(last, main.getGUITextureFont("title"));
		Assert.Same(main._defaultFont, main.getGUITextureFont("body"));
	}

	[Fact]
	public void QuittingOnTheCmServerOpensItsAddress()
	{
		enterCamp();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Console output is captured to catch the OpenURL line. The finally block restores the
		// console even when an assertion fails.
		Console.SetOut(output);
		try
		{
			Application.Quit();
			Assert.DoesNotContain("OpenURL", output.ToString());
			GameConfig.GameServerID = GameConfig.ServerID.SERVER_CM;
			Application.Quit();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: " + text(GameConfig.TextResGroupEnum.Extra, 73), output.ToString());
	}

	[Fact]
	public void LogoStaysTwoSecondsThenStartPageRestoresSound()
	{
		GameConfig.DisplaySoundPage = false;
		GameConfig.EnableBackgroundMusic = GameConfig.EnableSoundEffect = false;
		Application.LoadLevel("Rfo_chi_begin");
		// After 21 frames the tables are loaded but the logo still shows, and the start page comes
		// on frame 22.
		frames(21);
		Assert.NotNull(Inventory.mainInstance.stageInfoRes);
		Assert.IsType<GUIZenvaliaLogoStateHandler>(startScreen);
		Assert.NotNull(drawn("logo/logo/0"));
		Assert.False(shows("/6"));
		frames(1);
		Assert.IsType<GUIStartPageStateHandler>(startScreen);
		Assert.NotNull(drawn("login/bg/0"));
		// Sound stays off through frame 26 and is turned back on, with music, on frame 27.
		frames(4);
		Assert.False(GameConfig.EnableBackgroundMusic || GameConfig.EnableSoundEffect);
		frames(1);
		Assert.True(GameConfig.EnableBackgroundMusic && GameConfig.EnableSoundEffect);
		Assert.True(GUIStartPageEventHandler.Instance.audio.isPlaying);

		// With both prefs saved as 0, the start page keeps sound off and silent.
		PlayerPrefs.SetInt("BGMusic", 0);
		PlayerPrefs.SetInt("SoundEffect", 0);
		Application.LoadLevel("Rfo_chi_begin");
		frames(6);
		Assert.IsType<GUIStartPageStateHandler>(startScreen);
		Assert.False(GameConfig.EnableBackgroundMusic || GameConfig.EnableSoundEffect);
		Assert.False(GUIStartPageEventHandler.Instance.audio.isPlaying);
	}

	[Fact]
	public void SoundPageShowsAroundTheLogoWhileTablesLoad()
	{
		// DisplaySoundPage is left on here. The logo shows the counter from 1/6 to 5/6 with music
		// off, and the sixth frame opens the sound page with Extra text 69.
		Application.LoadLevel("Rfo_chi_begin");
		frames(1);
		Assert.False(GameConfig.EnableBackgroundMusic);
		Assert.IsType<GUIZenvaliaLogoStateHandler>(startScreen);
		Assert.NotNull(drawn("1/6"));
		frames(4);
		Assert.NotNull(drawn("5/6"));
		frames(1);
		Assert.IsType<GUISoundPageStateHandler>(startScreen);
		Assert.True(shows(text(GameConfig.TextResGroupEnum.Extra, 69)));
	}
}
