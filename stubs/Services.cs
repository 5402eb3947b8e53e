// Stand-ins for the outside services: NGSTeam's SDK, Umeng analytics, the carriers' plugins, 360 sign-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NgSdk
{
	// Only makes the namespace exist for other assemblies (an empty namespace is not emitted).
	public static class NgSdkNamespace { }
}

namespace NgSdk.Logs
{
	// Only makes the namespace exist for other assemblies (an empty namespace is not emitted).
	public static class NgSdkLogsNamespace { }
}

namespace Umeng
{
	public static class Analytics
	{
		public static List<string> calls = new List<string>();

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => record(calls, $"Analytics.StartWithAppKeyAndChannelId({appKey}, {channelId})");

		public static void SetLogEnabled(bool value) => record(calls, $"Analytics.SetLogEnabled({value})");

		public static void onKillProcess() => record(calls, $"Analytics.onKillProcess()");

		internal static void record(List<string> list, FormattableString call)
		{
			string line = FormattableString.Invariant(call);
			list.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class GA
	{
		public enum PaySource { Source9 }

		public static List<string> calls = new List<string>();

		public static void Pay(float price, PaySource source, int amount) => Analytics.record(calls, $"GA.Pay({price}, {source}, {amount})");

		public static void Pay(float price, PaySource source, string item, int count, float itemPrice) =>
			Analytics.record(calls, $"GA.Pay({price}, {source}, {item}, {count}, {itemPrice})");
	}
}

// The carriers' exit dialog: it quits the app.
public static class UnityCMPlugin
{
	public static void exitGame()
	{
		Console.WriteLine("UnityCMPlugin: exitGame");
		Application.Quit();
	}
}

public static class EGamePayPlugin
{
	public static void exitGame()
	{
		Console.WriteLine("EGamePayPlugin: exitGame");
		Application.Quit();
	}
}

public static class Unity360Plugin
{
	public static void init() { }

	// Nobody signs in here: the answer is an empty code, sent on the next frame as a real sign-in answers after login returns.
	public static void login() => EngineHost.sendNextFrame(() => Unity360PluginMsgManager.sendAuthorizationCode(""));
}

public static class Unity360PluginMsgManager
{
	public static event Action<string> onAuthorizationCodeEvent;

	public static void sendAuthorizationCode(string code) => onAuthorizationCodeEvent?.Invoke(code);
}
