// Stand-in for the small UnityEngine helpers: Debug, Random, Time, Input, enums, attributes, AndroidJavaClass.
using System;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float realtimeSinceStartup => EngineHost.clock;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == EngineHost.keyDown;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenuAttribute : Attribute
	{
		public readonly string menuItem;

		public ContextMenuAttribute(string itemName) => menuItem = itemName;
	}

	// Never reached here: Application.platform is not Android.
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className) { }

		/// <summary>
		/// CallStatic does nothing in this stub, unlike Unity, which calls the named static Java
		/// method.
		/// </summary>
		public void CallStatic(string methodName, params object[] args) { }

		public void Dispose() { }
	}
}
