// Stand-in for UnityEngine.Application: scene loads go through EngineHost.sceneBuilder.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Always LinuxPlayer in this stub, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(string name) => EngineHost.queueLoad(name, false);

		public static void LoadLevelAdditive(string name) => EngineHost.queueLoad(name, true);

		public static void Quit()
		{
			foreach (Component c in EngineHost.components())
				if (!c.destroyed) EngineHost.call(c, "OnApplicationQuit");
			EngineHost.quitRequested = true;
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}
}
