// Stand-in for Unity's player loop: the host (start program, tests) drives frames, input and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class DrawCall
	{
		public string kind;
		public Rect rect;
		public string text;
		public bool enabled;

		public override string ToString() => FormattableString.Invariant(
			$"{kind} [{rect.x},{rect.y},{rect.width},{rect.height}] {text}{(enabled ? "" : " (disabled)")}");
	}

	public static class EngineHost
	{
		/// <summary>
		/// Each frame adds this fixed step to the clock whatever the real time, unlike Unity
		/// frames, whose length follows real time.
		/// </summary>
		public const float FRAME_STEP = 0.1f;
		public static Action<string> sceneBuilder;
		public static List<DrawCall> drawn = new List<DrawCall>();
		public static bool quitRequested;
		public static IReadOnlyList<GameObject> objects => GameObject.live;

		internal static float clock;
		internal static KeyCode keyDown;
		static float? tapX, tapY;
		static bool inFrame;
		static readonly List<(MonoBehaviour target, string method, float due)> timers = new List<(MonoBehaviour, string, float)>();
		static readonly List<Action> messages = new List<Action>();
		static readonly List<(string name, bool additive)> loads = new List<(string, bool)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void tap(float x, float y) { tapX = x; tapY = y; }

		public static void key(KeyCode k) => keyDown = k;

		/// <summary>
		/// Only Start, Update, due Invoke timers and OnGUI run here. Unlike Unity, no FixedUpdate
		/// or LateUpdate is called, and OnGUI runs once a frame, where Unity calls it once per GUI
		/// event, often several times a frame.
		/// </summary>
		public static void frame()
		{
			inFrame = true;
			clock += FRAME_STEP;
			Action[] due = messages.ToArray();
			messages.Clear();
			foreach (Action message in due) message();
			Component[] all = components();
			foreach (Component c in all)
				if (active(c) && !c.started) { c.started = true; call(c, "Start"); }
			foreach (Component c in all)
				if (active(c)) call(c, "Update");
			foreach (var t in timers.Where(t => t.due <= clock + 0.0001f).ToList())
			{
				timers.Remove(t);
				if (!t.target.destroyed) call(t.target, t.method);
			}
			drawn = new List<DrawCall>();
			GUI.beginFrame();
			foreach (Component c in all)
				if (active(c)) call(c, "OnGUI");
			tapX = tapY = null;
			keyDown = KeyCode.None;
			inFrame = false;
			while (loads.Count > 0)
			{
				var l = loads[0];
				loads.RemoveAt(0);
				load(l.name, l.additive);
			}
		}

		public static void reset()
		{
			foreach (GameObject g in GameObject.live.ToArray()) Object.Destroy(g);
			PlayerPrefs.reset();
			clock = 0;
			timers.Clear();
			messages.Clear();
			loads.Clear();
			drawn = new List<DrawCall>();
			GUI.beginFrame();
			tapX = tapY = null;
			keyDown = KeyCode.None;
			inFrame = quitRequested = false;
			Application.loadedLevelName = "";
			Billing.setPaying(false);
			Umeng.Analytics.calls.Clear();
			Umeng.GA.calls.Clear();
			GameServer.commands.Clear();
		}

		internal static Component[] components() => GameObject.live.ToArray().SelectMany(g => g.components.ToArray()).ToArray();

		static bool active(Component c) => !c.destroyed && (!(c is Behaviour b) || b.enabled);

		internal static bool takeTap(Rect r)
		{
			if (tapX == null || tapX < r.x || tapX > r.x + r.width || tapY < r.y || tapY > r.y + r.height) return false;
			tapX = tapY = null;
			return true;
		}

		// A native plugin's answer: delivered at the start of the next frame, as Unity delivers its messages.
		internal static void sendNextFrame(Action message) => messages.Add(message);

		internal static void schedule(MonoBehaviour target, string method, float time) => timers.Add((target, method, clock + time));

		internal static void queueLoad(string name, bool additive)
		{
			if (inFrame) loads.Add((name, additive));
			else load(name, additive);
		}

		static void load(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject g in GameObject.live.ToArray())
					if (!g.persistent) Object.Destroy(g);
				Application.loadedLevelName = name;
			}
			sceneBuilder?.Invoke(name);
		}

		// Calls a parameterless or one-parameter instance method by name, private or inherited; false if none.
		internal static bool call(Component c, string name, object arg = null)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
			return true;
		}
	}
}
