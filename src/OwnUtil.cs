using UnityEngine;

public class OwnUtil
{
	/// <summary>
	/// Walks the names child by child from parent; null when one is missing.
	/// </summary>
	public static Transform FindChild (Transform parent, string[] names)
	{
		return parent.Find (string.Join ("/", names));
	}
}
