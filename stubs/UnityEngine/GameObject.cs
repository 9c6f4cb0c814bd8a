// Stand-in for Unity's GameObject (scene membership, active state, components, Find, SendMessage),
// written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool self = true, keep, inScene;
		internal List<Component> components = new List<Component>();

		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			inScene = true;
			Host.scene.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => self; set => SetActive(value); }

		public void SetActive(bool value)
		{
			self = value;
			if (value) Host.Activated(this);
		}

		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c;
			constructing = true; // as in Unity, a script's constructor and field initializers may not search the scene
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { constructing = false; }
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) { MonoBehaviour.Defaults(mb, 0); Host.Added(mb); }
			return c;
		}

		public Component AddComponent(string className) => Host.FindType(className) is Type t ? AddComponent(t) : null;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();

		// A component whose class, or a base class, has that name.
		public Component GetComponent(string type)
		{
			foreach (var c in components)
				for (var t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		/// <summary>
		/// Components on inactive objects are found too in this stub, unlike Unity, which returns
		/// one only from an active GameObject.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			var c = GetComponent(type);
			foreach (var child in transform.children)
				if (c is null) c = child.gameObject.GetComponentInChildren(type);
			return c;
		}

		public void SendMessage(string methodName) => Send(methodName, false, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Send(methodName, true, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, false, null, options);

		internal void Send(string methodName, bool hasArg, object value, SendMessageOptions options)
		{
			bool got = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) got |= Host.Call(mb, methodName, hasArg, value, out _);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool constructing;

		/// <summary>
		/// A name containing '/' is compared whole in this stub, unlike Unity, which walks it as a
		/// hierarchy path.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (constructing) throw new InvalidOperationException("Find is not allowed to be called from a MonoBehaviour constructor");
			foreach (var go in Host.scene) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Host.scene) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
	}
}
