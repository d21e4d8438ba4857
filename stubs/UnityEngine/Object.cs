// Stand-in for the Unity engine's Object: name, null checks that see destroyed objects,
// Instantiate (a deep copy of a GameObject tree) and Destroy (deferred to the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Marks engine bookkeeping fields that Instantiate must not copy.
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NotCopiedAttribute : Attribute { }

	public class Object
	{
		[NotCopied] string objectName = string.Empty;
		[NotCopied] internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null, bNull = b is null;
			if (aNull && bNull) return true;
			if (aNull) return b.destroyed;
			if (bNull) return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			if (obj is null) return;
			EngineHost.pendingDestroys.Add(obj);
		}

		// Copies a GameObject (or the GameObject of a component) with its children and components.
		// The copy is a root named "<name>(Clone)"; references into the copied tree point at the copies.
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (var pair in pairs)
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (!EngineHost.loading && copy.activeInHierarchy)
				copy.Activate();
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map,
			List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name, source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform, s = source.transform;
			t.localPosition = s.localPosition;
			t.localScale = s.localScale;
			t.eulerAngles = s.eulerAngles;
			if (parent != null) t.Attach(parent);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddRaw(made);
				map[c] = made;
				pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			foreach (Transform child in s.children)
				CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (; type != null && type != typeof(object); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NotCopiedAttribute))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		// Engine objects inside the copied tree map to their copies; arrays, lists and serializable
		// plain classes are copied so the copy does not share them with the original.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
				&& !(type.Namespace ?? string.Empty).StartsWith("System")) {
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}
	}
}
