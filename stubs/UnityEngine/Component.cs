// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, and for the way the engine
// finds and sends the script messages (Awake, OnEnable, Start, Update, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NotCopied] internal GameObject gameObjectField;

		public GameObject gameObject {
			get { return gameObjectField; }
			internal set { gameObjectField = value; }
		}

		public Transform transform { get { return gameObjectField.transform; } }

		public override string name {
			get { return gameObjectField.name; }
			set { gameObjectField.name = value; }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>()
		{
			return gameObjectField.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && !EngineHost.loading && b.awoken && gameObject.activeInHierarchy) {
					if (value) b.SendEnable(); else b.SendDisable();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NotCopied] internal bool awoken, enableSent, started;

		internal void Activate()
		{
			if (destroyed || !gameObject.activeInHierarchy) return;
			if (!awoken) {
				awoken = true;
				Messages.Send(this, "Awake");
			}
			if (enabled && gameObject.activeInHierarchy) SendEnable();
		}

		internal void Deactivate()
		{
			SendDisable();
			Coroutine.StopAll(this);
		}

		internal void SendEnable()
		{
			if (enableSent) return;
			enableSent = true;
			Messages.Send(this, "OnEnable");
		}

		internal void SendDisable()
		{
			if (!enableSent) return;
			enableSent = false;
			Messages.Send(this, "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutine.StopAll(this);
		}
	}

	// Finds script messages by name (private ones too, also on base classes) and calls them; an
	// exception inside a message is logged and the frame goes on, as in the engine.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static object Send(MonoBehaviour target, string message)
		{
			var key = (target.GetType(), message);
			if (!cache.TryGetValue(key, out MethodInfo m)) {
				for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, Flags, null, Type.EmptyTypes, null);
				cache[key] = m;
			}
			return m == null ? null : Call(target, m, null);
		}

		internal static MethodInfo FindReceiver(Type type, string message, bool withArgument)
		{
			MethodInfo fallback = null;
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(Flags)) {
					if (m.Name != message || m.GetParameters().Length > 1) continue;
					if ((m.GetParameters().Length == 1) == withArgument) return m;
					fallback = fallback ?? m;
				}
				if (fallback != null) return fallback;
			}
			return null;
		}

		internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.ToString());
			} catch (Exception e) {
				Debug.LogError(e.ToString());
			}
			return null;
		}
	}
}
