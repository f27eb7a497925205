// Stand-in for the engine's UnityEngine.Texture2D, TextureFormat and Sprite: blank art, pixels kept in an array.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture2D : Object
	{
		private readonly int widthValue;
		private readonly int heightValue;
		private readonly Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width;
			heightValue = height;
			pixels = new Color[width * height];
		}

		public int width
		{
			get { return widthValue; }
		}

		public int height
		{
			get { return heightValue; }
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		// The block row by row from its bottom-left corner.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * widthValue + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[y * widthValue + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < widthValue && y < heightValue)
				pixels[y * widthValue + x] = color;
		}

		public void Apply()
		{
		}

		// Nothing is rendered, so nothing is read: the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}
	}

	public class Sprite : Object
	{
		internal Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public Vector2 pivot { get; private set; }

		// A hundred pixels to the unit, centred.
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.name = texture == null ? "" : texture.name;
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = pivot;
			return sprite;
		}
	}
}
