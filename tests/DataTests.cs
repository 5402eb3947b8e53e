/*
 * Checks that a saved game comes back whole after a restart, that battle energy refills over
 * frames up to its max, that the start scene loads four tables one per frame, and where a tap on
 * the start button leads. A restart resets the engine and then reloads PlayerPrefs from this
 * instance's file, so only what was saved to that file carries over into the next run. The tests
 * drive time by frames and read the outcome from draw calls, the inventory and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameConfig.TextResGroupEnum;

public class DataTests : GameTest
{
	/// <summary>
	/// Read on every use, so after a restart it gives the new main inventory instead of a reference
	/// to the old one.
	/// </summary>
	private static Inventory inv => Inventory.mainInstance;

	/// <summary>
	/// GetTempFileName creates an empty file, so the first useFile reads no lines. xUnit builds a
	/// new instance for each test, so no two tests share this file.
	/// </summary>
	private readonly string _prefsFile = System.IO.Path.GetTempFileName();

	/// <summary>The next start of the program: only what PlayerPrefs saved to its file stays.</summary>
	private void restart()
	{
		// The reset comes before useFile so the file is loaded last. Anything set in memory and
		// not saved is then lost.
		EngineHost.reset();
		PlayerPrefs.useFile(_prefsFile);
		startGame();
	}

	[Fact]
	public void SavedGameLoadsBackWholeAndFirstStartIsEmpty()
	{
		// This is the first start over the still-empty file, so every value below must be at its
		// default and energy must be full.
		restart();
		Assert.True(inv.loadGameFinished);
		Assert.Equal(("", 0, 0, inv.BattleEnergyMax, 0, false), (inv.playerName, inv.goldcoin, inv.cash, inv.battleEnergy, inv.bitFlagArray[0], inv.tutorFlags[0]));
		// Concat<object> joins three lists of different element types, so one Empty check covers
		// all of them.
		Assert.Empty(inv.charAttribArray.Concat<object>(inv.itemDataArray).Concat(inv.supporterAttribArray));
		inv.playerName = "Hero";
		inv.addQuantityResource(Inventory.QuantityResourceEnum.GOLDCOIN, 30);
		inv.addQuantityResource(Inventory.QuantityResourceEnum.CASH, 5525);
		inv.battleEnergy = 7;
		inv.bitFlagArray[0] = 1;
		inv.tutorFlags[0] = true;
		string charUid = inv.addChar(1005, 3);
		string itemUid = inv.addItem(4002, 2);
		string supporterUid = inv.addSupporter(2001, 1);
		// The play time is taken just before the save. After the restart it must be 1 to 4 seconds
		// higher, which shows the save kept it and the new run kept counting from it.
		float played = inv.gameTimeSec;
		inv.saveGame();
		restart();
		Assert.Equal(("Hero", 30, 5525, 7, 1, true), (inv.playerName, inv.goldcoin, inv.cash, inv.battleEnergy, inv.bitFlagArray[0], inv.tutorFlags[0]));
		Assert.Equal("吕布", text(Char, inv.getCharAttrib(charUid).charInfo.charUniqueNameId));
		Assert.Equal(3, inv.getCharAttrib(charUid).level);
		Assert.Equal((4002, 2), (inv.getItemData(itemUid).itemId, inv.getItemData(itemUid).qty));
		Assert.Equal(2001, inv.getSupporterAttrib(supporterUid).supporterId);
		Assert.InRange(inv.gameTimeSec, played + 1, played + 4);
		// a card gained after the load gets a uid of its own
		Assert.DoesNotContain(inv.addChar(1001, 1), new[] { charUid, itemUid, supporterUid });
	}

	[Fact]
	public void EnergyComesBackWithTimeUpToTheMax()
	{
		enterCamp();
		int max = inv.BattleEnergyMax;
		// Two points below the max shows one refill step at a time. After 590 frames nothing is
		// back, after 610 one point is back, and 1200 more frames fill the rest.
		inv.battleEnergy = max - 2;
		frames(590);
		Assert.Equal(max - 2, inv.battleEnergy);
		frames(20);
		Assert.Equal(max - 1, inv.battleEnergy);
		frames(1200);
		Assert.Equal(max, inv.battleEnergy);
		// the time spent full is not banked
		inv.battleEnergy = max - 1;
		// Had the 1200 frames spent full been counted toward the next point, this 590-frame wait
		// would already return one.
		frames(590);
		Assert.Equal(max - 1, inv.battleEnergy);
		// minutes away from the camp count, up to the max
		Application.LoadLevel("cs1-scene");
		// The 1300 frames are spent in another scene. One frame after the camp loads again is
		// enough for them to count, and the result is capped at max.
		frames(1300);
		Application.LoadLevel("Rfo_chi_camp");
		frames(1);
		Assert.Equal(max, inv.battleEnergy);
	}

	[Fact]
	public void StartLoadsTheFourTablesOneAFrameOnlyWhenMissing()
	{
		Application.LoadLevel("Rfo_chi_begin");
		// Each of five frames draws the counter step/6. The number of loaded tables is min(step,
		// 4), so one table arrives per frame for four frames, and frame 5 still shows 5/6 with all
		// four loaded.
		for (int step = 1; step <= 5; step++)
		{
			frames(1);
			Assert.NotNull(drawn(step + "/6"));
			Assert.Equal(System.Math.Min(step, 4), new Object[] { inv.charInfoRes, inv.supporterInfoRes, inv.invItemInfoRes, inv.stageInfoRes }.Count(table => table != null));
		}
		frames(1);
		Assert.False(shows("/6"));
		Assert.Equal("Rfo_chi_begin", Application.loadedLevelName);
		// The second load finds the tables already present, so it shows no counter for six frames.
		// A single StageInfoRes object shows the table was not made a second time.
		Application.LoadLevel("Rfo_chi_begin");
		for (int step = 1; step <= 6; step++)
		{
			frames(1);
			Assert.False(shows("/6"));
		}
		Assert.Single(EngineHost.objects, gameObject => gameObject.name == "StageInfoRes");
		Assert.Equal(4002, inv.invItemInfoRes.getItemInfo(4002).itemNameId);
	}

	[Fact]
	public void TapToStartOpensLoginPrologueOrCamp()
	{
		// Skipping the sound page makes the first screen the start page, so the tap reaches its
		// button.
		GameConfig.DisplaySoundPage = false;
		restart();
		inv.loadGameFinished = false;
		tap("login/btnPressToStart/1");
		frames(1);
		Assert.NotNull(drawn("login/bg/0"));
		inv.loadGameFinished = true;
		tap("login/btnPressToStart/1");
		frames(1);
		Assert.NotNull(drawn("loginPage/bg/0"));
		// A saved profile is faked by writing its prefs keys directly: a name and one char entry
		// in the "1:1001:1" form.
		PlayerPrefs.SetString("playerName", "Hero");
		PlayerPrefs.SetString("chars", "1:1001:1");
		PlayerPrefs.Save();
		foreach (var (target, scene) in new[] { (GameConfig.BuildTarget.THREE_KINGDOMS, "cs1-scene"), (GameConfig.BuildTarget.LU_BU_ZHUAN, "cs1-scene-lubu") })
		{
			// With each build target, the tap sets the first tutorial flag and loads that target's
			// scene. The scene is still loaded 30 frames later, and the main page is drawn after 2
			// more frames.
			GameConfig.GameBuildTarget = target;
			restart();
			tap("login/btnPressToStart/1");
			Assert.True(inv.tutorFlags[0]);
			Assert.Equal(scene, Application.loadedLevelName);
			frames(30);
			Assert.Equal(scene, Application.loadedLevelName);
			frames(2);
			Assert.NotNull(drawn("main/bg/0"));
		}
		// Once the first tutorial flag is saved, the tap skips the prologue and goes straight to
		// the camp.
		PlayerPrefs.SetString("tutorFlags", "1");
		PlayerPrefs.Save();
		restart();
		tap("login/btnPressToStart/1");
		Assert.Equal("Rfo_chi_camp", Application.loadedLevelName);

		// With ENABLE_360_LOGIN, the tap shows Popup text 0 for one frame and then re-enables the
		// button. The login page opens only after the authorization code arrives.
		GameConfig.ENABLE_360_LOGIN = true;
		restart();
		tap("login/btnPressToStart/1");
		Assert.NotNull(drawn(text(Popup, 0)));
		frames(1);
		Assert.Null(drawn(text(Popup, 0)));
		Assert.True(drawn("login/btnPressToStart/1").enabled);
		Unity360PluginMsgManager.sendAuthorizationCode("code");
		frames(1);
		Assert.NotNull(drawn("loginPage/bg/0"));
	}
}
