// Stand-in for Unity's UnityEngine.Object (destroyed objects compare equal to null, Destroy, DontDestroyOnLoad,
// FindObjectsOfType, Instantiate) and the inspector attributes, written for this project.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int next;
		internal int id = ++next;
		internal bool destroyed;
		string n;

		public virtual string name { get => n; set => n = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++next; return o; }

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, unlike Unity, which destroys at the end of
		/// the current frame and calls OnDestroy. A Transform passed here is only marked destroyed
		/// and stays on its object, whereas Unity refuses to destroy a Transform and logs an error.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go) { go.transform.SetParentRaw(null); Host.Kill(go); }
			else if (o is Component c && !(o is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else if (!(o is null)) o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Host.scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			var a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		// Clones the original's GameObject tree; references to the original's own objects and components are remapped to the clones.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = CloneTree(root, map);
			foreach (var o in map.Values) if (o is Component c) Remap(c, map);
			clone.transform.SetParentRaw(null);
			clone.transform.position = position;
			clone.transform.eulerAngles = rotation.eulerAngles;
			var all = new List<GameObject>();
			clone.transform.Collect(all);
			foreach (var go in all) { go.inScene = true; Host.scene.Add(go); }
			foreach (var go in all) foreach (var c in go.components) if (c is MonoBehaviour mb) Host.Added(mb);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = (GameObject)src.Copy();
			g.components = new List<Component>();
			g.keep = false;
			map[src] = g;
			foreach (var c in src.components)
			{
				var k = (Component)c.Copy();
				k.gameObject = g;
				map[c] = k;
				g.components.Add(k);
				if (k is Transform t) { g.transform = t; t.children = new List<Transform>(); }
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				if (k is Renderer r && !(r.mat is null)) r.mat = r.mat.Clone();
			}
			foreach (var child in src.transform.children)
			{
				var cg = CloneTree(child.gameObject, map);
				cg.transform.SetParentRaw(g.transform);
			}
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					else if (v is Object[] arr && Array.Exists(arr, e => !(e is null) && map.ContainsKey(e)))
					{
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++) if (!(copy[i] is null) && map.TryGetValue(copy[i], out var m)) copy[i] = m;
						f.SetValue(c, copy);
					}
				}
		}
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class SerializeField : Attribute { }

	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
