// Stand-in for the Unity engine: Texture, Texture2D (pixels in memory, PNG through StbImageSharp/StbImageWriteSharp) and RenderTexture.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		// 8 bits a channel, rows from the bottom, as a 32-bit texture keeps them.
		internal byte[] px = new byte[0];
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }

		internal void Allocate(int width, int height) { w = width; h = height; px = new byte[w * h * 4]; }
		// Coordinates outside wrap around, as the default Repeat wrap mode does.
		int Index(int x, int y)
		{
			if (w == 0 || h == 0) return -1;
			x = ((x % w) + w) % w; y = ((y % h) + h) % h;
			return (y * w + x) * 4;
		}
		internal Color Get(int x, int y)
		{
			int i = Index(x, y);
			return i < 0 ? new Color(0, 0, 0, 0) : new Color(px[i] / 255f, px[i + 1] / 255f, px[i + 2] / 255f, px[i + 3] / 255f);
		}
		internal void Set(int x, int y, Color c)
		{
			int i = Index(x, y);
			if (i < 0) return;
			px[i] = B(c.r); px[i + 1] = B(c.g); px[i + 2] = B(c.b); px[i + 3] = B(c.a);
		}
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		internal void Fill(Color c) { for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) Set(x, y, c); }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Allocate(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public Color GetPixel(int x, int y) { return Get(x, y); }
		public void SetPixel(int x, int y, Color color) { Set(x, y, color); }
		public Color[] GetPixels()
		{
			Color[] c = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) c[j * w + i] = Get(i, j);
			return c;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) Set(x + i, y + j, colors[j * blockWidth + i]);
		}
		// Pixels live in memory only; there is no GPU copy to update.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// Copies from RenderTexture.active (rect y from the bottom) to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Texture src = RenderTexture.active;
			if (src == null) return;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
					if (sx >= 0 && sy >= 0 && sx < src.w && sy < src.h && dx >= 0 && dy >= 0 && dx < w && dy < h) Set(dx, dy, src.Get(sx, sy));
				}
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[w * h * 4];
			for (int y = 0; y < h; y++) Array.Copy(px, y * w * 4, rgba, (h - 1 - y) * w * 4, w * 4);
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}

		// Replaces size and pixels with the decoded image; false when the data is not an image.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			Allocate(img.Width, img.Height);
			for (int y = 0; y < h; y++) Array.Copy(img.Data, (h - 1 - y) * w * 4, px, y * w * 4, w * 4);
			return true;
		}

		internal override Object CloneObject()
		{
			Texture2D t = (Texture2D)base.CloneObject();
			t.px = (byte[])px.Clone();
			return t;
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.depth = depth; Allocate(width, height); }
		static readonly List<RenderTexture> pool = new List<RenderTexture>();
		// A released temporary of the same size is handed out again.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			RenderTexture t = pool.Find(r => r.w == width && r.h == height && r.depth == depthBuffer);
			if (t == null) return new RenderTexture(width, height, depthBuffer);
			pool.Remove(t);
			return t;
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
	}
}
