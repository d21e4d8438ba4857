using UnityEngine;

public class OwnUtil
{
	/// <summary>
	/// Walks the names child by child from parent; null when one is missing.
	/// </summary>
	public static Transform FindChild (Transform parent, string[] names)
	{
		Transform t = parent;
		foreach (string name in names) {
			t = t.Find (name);
			if (t == null)
				return null;
		}
		return t;
	}
}
