// Stand-in for the Unity engine's Transform: the parent/child tree, positions and scales (world =
// parent world + parent scale * local; rotation is kept as Euler angles and not applied to positions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		[NotCopied] internal Transform parentField;
		[NotCopied] internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one, euler;

		public Transform parent {
			get { return parentField; }
			// Keeps the world position and scale, as Unity does.
			set {
				if (ReferenceEquals(value, parentField)) return;
				bool was = gameObject.activeInHierarchy;
				Vector3 worldPos = position, worldScale = lossyScale;
				Attach(value);
				position = worldPos;
				localScl = value == null ? worldScale : Divide(worldScale, value.lossyScale);
				gameObject.ActivityChanged(was);
			}
		}

		// Moves this transform under newParent (null: a scene root) as its last child.
		internal void Attach(Transform newParent)
		{
			if (parentField != null) parentField.children.Remove(this);
			else EngineHost.roots.Remove(gameObject);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
			else EngineHost.roots.Add(gameObject);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		internal Vector3 lossyScale {
			get { return parentField == null ? localScl : Multiply(parentField.lossyScale, localScl); }
		}

		public Vector3 position {
			get { return parentField == null ? localPos : parentField.position + Multiply(parentField.lossyScale, localPos); }
			set { localPos = parentField == null ? value : Divide(value - parentField.position, parentField.lossyScale); }
		}

		public Vector3 eulerAngles {
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public void Rotate(Vector3 angles)
		{
			eulerAngles = euler + angles;
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		// Turns the position around 'point' about 'axis' by 'angle' degrees (Rodrigues' formula) and
		// adds the turn to the Euler angles.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis / (float)Math.Sqrt(Dot(axis, axis)), v = position - point;
			double rad = angle * Math.PI / 180;
			float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * (Dot(k, v) * (1 - cos));
			Rotate(k * angle);
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		static float Wrap(float degrees)
		{
			degrees %= 360f;
			return degrees < 0 ? degrees + 360f : degrees;
		}
	}
}
