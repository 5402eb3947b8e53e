// Stand-in for UnityEngine's object model (Unity is not available here).
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destroy takes effect at once in this stub, running OnDestroy before it returns, while
		/// Unity delays destruction until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				if (!GameObject.live.Remove(g)) return;
				foreach (Component c in g.components.ToArray()) Destroy(c);
				g.destroyed = true;
				return;
			}
			Component component = (Component)obj;
			if (!component.gameObject.components.Remove(component)) return;
			EngineHost.call(component, "OnDestroy");
			component.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).persistent = true;

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in GameObject.live)
				foreach (Component c in g.components)
					if (c is T t) return t;
			return null;
		}
	}
}
