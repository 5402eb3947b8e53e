using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with the offline build's settings, and drives the game
/// through the scenes the start builds.
/// </summary>
public abstract class GameTest : IDisposable
{
	private static readonly FieldInfo[] settings = typeof(GameConfig).GetFields(BindingFlags.Public | BindingFlags.Static);
	private readonly object[] _savedSettings = settings.Select(field => field.GetValue(null)).ToArray();

	protected GameTest()
	{
		EngineHost.reset();
		EngineHost.sceneBuilder = Scenes.build;
		typeof(GUIStartPageEventHandler).GetField("_displayLogo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(GUIPopupBuyGiftHandler).GetField("_displayedGift2", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public void Dispose()
	{
		EngineHost.reset();
		for (int i = 0; i < settings.Length; i++)
		{
			settings[i].SetValue(null, _savedSettings[i]);
		}
	}

	protected static void frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.frame();
		}
	}

	/// <summary>The start scene with its four tables loaded, as after the logo.</summary>
	protected static void startGame()
	{
		Application.LoadLevel("Rfo_chi_begin");
		frames(30);
	}

	/// <summary>The camp as the start page's tap loads it, for a saved player.</summary>
	protected static GUIMainEventHandler enterCamp(string defaultState = null)
	{
		PlayerPrefs.SetString("playerName", "Hero");
		PlayerPrefs.SetString("chars", "1:1001:1");
		PlayerPrefs.SetString("tutorFlags", "1");
		startGame();
		GUIMainEventHandler.DefaultState(defaultState);
		Application.LoadLevel("Rfo_chi_camp");
		frames(1);
		return GUIMainEventHandler.Instance;
	}

	protected static DrawCall drawn(string text)
	{
		return EngineHost.drawn.FirstOrDefault(drawCall => drawCall.text == text);
	}

	protected static bool shows(string text)
	{
		return EngineHost.drawn.Any(drawCall => drawCall.text != null && drawCall.text.Contains(text));
	}

	/// <summary>Taps the middle of what was drawn with this text or texture, then runs a frame.</summary>
	protected static void tap(string text)
	{
		DrawCall drawCall = drawn(text);
		Assert.NotNull(drawCall);
		EngineHost.tap(drawCall.rect.x + drawCall.rect.width / 2, drawCall.rect.y + drawCall.rect.height / 2);
		frames(1);
	}

	protected static string text(GameConfig.TextResGroupEnum group, int id)
	{
		return TextResLang.get(group, id);
	}
}
