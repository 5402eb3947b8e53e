// Stand-in for Unity's immediate-mode GUI: nothing is rendered, each draw is recorded in EngineHost.drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled = true;
		/// <summary>
		/// Stored but never applied to positions in this stub, unlike Unity, which transforms all
		/// GUI drawing by it.
		/// </summary>
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static readonly Stack<Rect> groups = new Stack<Rect>();

		internal static void beginFrame()
		{
			groups.Clear();
			enabled = true;
			matrix = Matrix4x4.identity;
		}

		public static void BeginGroup(Rect position) => groups.Push(absolute(position));

		public static void EndGroup()
		{
			if (groups.Count > 0) groups.Pop();
		}

		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			if (string.IsNullOrEmpty(text)) text = style?.normal.background?.name ?? "";
			Rect r = record("button", position, text);
			return enabled && EngineHost.takeTap(r);
		}

		public static void Label(Rect position, string text, GUIStyle style = null) => record("label", position, text);

		public static void DrawTexture(Rect position, Texture2D image)
		{
			if (image != null) record("texture", position, image.name);
		}

		static Rect absolute(Rect r)
		{
			if (groups.Count > 0)
			{
				r.x += groups.Peek().x;
				r.y += groups.Peek().y;
			}
			return r;
		}

		static Rect record(string kind, Rect position, string text)
		{
			Rect r = absolute(position);
			EngineHost.drawn.Add(new DrawCall { kind = kind, rect = r, text = text, enabled = enabled });
			return r;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1);
	}

	// Only the identity is ever used: no scaling is applied.
	public struct Matrix4x4
	{
		public static Matrix4x4 identity => new Matrix4x4();
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 in this stub, unlike Unity, which reports the real screen size.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	// A blank placeholder with a name: the game's art is not here.
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}
}
