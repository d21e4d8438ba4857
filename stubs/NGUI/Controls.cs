// Stand-in for the NGUI widget kit's layout and controls: UIGrid, UIAnchor, UIPanel, UIInput,
// UIButton, UISlider, TweenScale, SpringPanel and UIDragScrollView.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	readonly List<Transform> removed = new List<Transform>();

	// Lays out the active children in rows of maxPerLine (0: one row), cellWidth apart, rows
	// cellHeight apart going down.
	public void Reposition()
	{
		removed.RemoveAll(t => t.parent != transform);
		int index = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf || removed.Contains(child)) continue;
			int column = maxPerLine > 0 ? index % maxPerLine : index;
			int row = maxPerLine > 0 ? index / maxPerLine : 0;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
			index++;
		}
	}

	// Takes a child out of the layout; false when it is not a child of this grid.
	public bool RemoveChild(Transform t)
	{
		if (t.parent != transform || removed.Contains(t)) return false;
		removed.Add(t);
		return true;
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		Left,
		Right,
		Bottom,
		Center,
	}

	public GameObject container;
	public Side side = Side.Center;
	public Vector2 pixelOffset;
	public bool runOnlyOnce;
}

public class UIPanel : UIRect
{
	// Anchors the panel's side edges to the target's with these pixel offsets.
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		leftAnchor.Set(go.transform, 0f, left);
		rightAnchor.Set(go.transform, 1f, right);
	}
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public UILabel label;
	public bool isSelected;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

// The scale tween plays at once; the host can read how often it was played forward.
public class TweenScale : MonoBehaviour
{
	public int timesPlayedForward;

	// Nothing is drawn, so there is no scale to put back.
	public void ResetToBeginning()
	{
	}

	public void PlayForward()
	{
		timesPlayedForward++;
	}
}

// Moves its panel to target in its next Update, then switches itself off.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;

	void Update()
	{
		transform.localPosition = target;
		enabled = false;
	}
}

public class UIDragScrollView : MonoBehaviour { }
