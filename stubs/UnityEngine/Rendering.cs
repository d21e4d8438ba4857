// Stand-in for the Unity engine's rendering parts: Material, Renderer/MeshRenderer, Light, Camera,
// Texture, Texture2D (PNG/JPG through the StbImageSharp and StbImageWriteSharp packages),
// RenderTexture, FilterMode and Collider/BoxCollider. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		// Stand-in only: a material made by name.
		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		// An unset property reads as (0,0,0,0).
		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0);
		}
	}

	public class Renderer : Component
	{
		Material shared;
		[NotCopied] bool ownsMaterial;

		public Material sharedMaterial {
			get { return shared; }
			set { shared = value; ownsMaterial = false; }
		}

		// On first use the renderer gets its own copy, "<name> (Instance)", which becomes its
		// sharedMaterial.
		public Material material {
			get {
				if (!ownsMaterial && shared != null) {
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					ownsMaterial = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera on an active object.
		public static Camera main {
			get {
				return EngineHost.components.OfType<Camera>()
					.FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
			}
		}

		// A plain projection: the camera's viewport shows orthographicSize world units above and
		// below its position; z is the distance along z from the camera.
		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			float pixelsPerUnit = rect.height * Screen.height / (2 * orthographicSize);
			float centerX = (rect.x + rect.width / 2) * Screen.width;
			float centerY = (rect.y + rect.height / 2) * Screen.height;
			return new Vector3(centerX + offset.x * pixelsPerUnit, centerY + offset.y * pixelsPerUnit, offset.z);
		}
	}

	public enum FilterMode
	{
		Bilinear,
		Trilinear,
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	// Pixels are kept bottom row first, as the engine does.
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Decodes PNG or JPG data; the texture takes the image's size.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try {
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch (Exception) {
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					byte[] d = image.Data;
					pixels[y * width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					int i = ((height - 1 - y) * width + x) * 4;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
					data[i + 3] = ToByte(c.a);
				}
			}
			using (var stream = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WritePng(data, width, height,
					StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			pixels = (Color[])colors.Clone();
		}

		// The stand-in keeps no GPU copy, so there is nothing to upload.
		public void Apply()
		{
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }
}
