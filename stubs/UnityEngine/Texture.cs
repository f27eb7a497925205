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

		// The block row by row from its bottom-left corner.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * widthValue + x, block, j * blockWidth, blockWidth);
			return block;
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

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.name = texture == null ? "" : texture.name;
			return sprite;
		}
	}
}
