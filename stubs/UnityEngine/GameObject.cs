// Stand-in for the Unity engine's GameObject: components, activation (Awake/OnEnable/OnDisable sent
// down the tree as it becomes active or inactive in the hierarchy), SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a game object's components and its active flag, and passes changes in activity down
	/// the tree to each MonoBehaviour and to children whose own flag is set, holding them back
	/// while the host is still loading a scene. Objects registered as assets never count as active.
	/// Find searches the scene roots depth first and skips inactive branches.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active;
		Transform tr;

		public GameObject(string name = "New Game Object") : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			this.active = active;
			EngineHost.roots.Add(this);
			tr = new Transform();
			AddRaw(tr);
		}

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (destroyed) return false;
				Transform t = tr;
				for (; ; t = t.parent) {
					if (!t.gameObject.active) return false;
					if (t.parent == null) return !t.gameObject.isAsset;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			ActivityChanged(was);
		}

		// Sends Awake/OnEnable or OnDisable when the activity in the hierarchy changed from 'was'.
		internal void ActivityChanged(bool was)
		{
			bool now = activeInHierarchy;
			if (EngineHost.loading || was == now) return;
			if (now) Activate(); else Deactivate();
		}

		internal void Activate()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b) b.Activate();
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.active) child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b) b.Deactivate();
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.active) child.gameObject.Deactivate();
		}

		internal void AddRaw(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			AddRaw(c);
			if (!EngineHost.loading && c is MonoBehaviour b && activeInHierarchy) b.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		// Calls the named method on every MonoBehaviour of this object, private ones too; a method
		// with one parameter gets 'value', one with none is called without it.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour b)) continue;
				MethodInfo m = Messages.FindReceiver(b.GetType(), methodName, value != null);
				if (m == null) continue;
				received = true;
				Messages.Call(b, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// A name containing '/' is matched as a whole name in this stub, while Unity treats it as
		/// a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in EngineHost.roots.ToArray()) {
				GameObject found = FindIn(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.tr.children) {
				GameObject found = FindIn(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}
}
