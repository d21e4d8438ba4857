// Stand-in for the NGUI widget kit's rects and widgets: UIRect with its anchor points, UIWidget,
// UILabel, UISprite, UITexture and UIRoot. Nothing is drawn; the widgets hold what the scripts set.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public float absolute;
		[NonSerialized] internal UIWidget targetWidget;

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = absolute;
		}

		// The world x of the anchored edge: a point 'relative' of the way across the target widget
		// (or the target's position when it is no widget), plus 'absolute'.
		internal float EdgeX()
		{
			float center = target.position.x;
			float half = targetWidget == null ? 0 : targetWidget.width * targetWidget.transform.lossyScale.x / 2;
			return center - half + relative * 2 * half + absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	// The UIRoot up the parent chain.
	public UIRoot root {
		get {
			for (Transform t = transform; t != null; t = t.parent) {
				UIRoot found = t.GetComponent<UIRoot>();
				if (found != null) return found;
			}
			return null;
		}
	}

	// Finds the widgets the anchors point at again.
	public void ResetAnchors()
	{
		foreach (AnchorPoint a in new[] { leftAnchor, rightAnchor })
			a.targetWidget = a.target == null ? null : a.target.GetComponent<UIWidget>();
	}

	// Stretches the widget between its left and right anchored edges.
	public void UpdateAnchors()
	{
		if (leftAnchor.target == null || rightAnchor.target == null) return;
		float left = leftAnchor.EdgeX(), right = rightAnchor.EdgeX();
		width = (int)Math.Round((right - left) / transform.lossyScale.x);
		Vector3 p = transform.position;
		transform.position = new Vector3((left + right) / 2, p.y, p.z);
	}

	// Whole-pixel position and unit scale.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
		transform.localScale = Vector3.one;
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 16;

	// NGUI prepares its text printer here; the stand-in prints no glyphs, so nothing to prepare.
	public void UpdateNGUIText()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	float fill = 1f;

	public float fillAmount {
		get { return fill; }
		set { fill = Math.Clamp(value, 0f, 1f); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	// Takes the texture's own size.
	public override void MakePixelPerfect()
	{
		if (mainTexture != null) {
			width = mainTexture.width;
			height = mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 1280;
}
