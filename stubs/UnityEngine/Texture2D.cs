// Stand-in of the Unity engine: Texture2D, an image with real pixels (row 0 at the bottom);
// PNG read and written through System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// Pixels live in m_Pixels as Color32, row by row, with row 0 at the bottom. LoadImage and
	/// EncodeToPNG flip rows, since System.Drawing stores the top row first. Formats without alpha
	/// store alpha 255.
	/// </summary>
	public class Texture2D : Texture
	{
		int m_Width;
		int m_Height;
		TextureFormat m_Format;
		Color32[] m_Pixels;

		/// <summary>
		/// The mipmap argument is ignored here; Unity would give the texture mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Format = format;
			Allocate(width, height);
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		void Allocate(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }

		bool HasAlpha { get { return m_Format != TextureFormat.RGB24 && m_Format != TextureFormat.RGB565; } }

		Color32 Store(Color c)
		{
			Color32 c32 = c;
			if (!HasAlpha)
				c32.a = 255;
			return c32;
		}

		// Out-of-range coordinates are ignored.
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			m_Pixels[y * m_Width + x] = Store(color);
		}

		// Out-of-range coordinates repeat (the default wrap mode).
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
				return Color.clear;
			x = ((x % m_Width) + m_Width) % m_Width;
			y = ((y % m_Height) + m_Height) % m_Height;
			return m_Pixels[y * m_Width + x];
		}

		/// <summary>
		/// Empty here, since pixels stay in memory; Unity uploads them to the GPU.
		/// </summary>
		public void Apply() { }

		// Nothing is drawn: the active render texture holds the colour its camera cleared it to,
		// and the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			Color fill = rt != null ? rt.m_ClearColor : Color.black;
			int w = (int)source.width;
			int h = (int)source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					SetPixel(destX + x, destY + y, fill);
		}

		// Replaces size and pixels with the PNG or JPG image; false when the data is no image.
		public bool LoadImage(byte[] data)
		{
			Bitmap bitmap;
			try
			{
				using (MemoryStream stream = new MemoryStream(data))
				using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
					bitmap = new Bitmap(image);
			}
			catch (ArgumentException)
			{
				return false;
			}
			using (bitmap)
			{
				m_Format = TextureFormat.ARGB32;
				Allocate(bitmap.Width, bitmap.Height);
				BitmapData bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, m_Width, m_Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				byte[] row = new byte[m_Width * 4];
				for (int y = 0; y < m_Height; y++)
				{
					Marshal.Copy(new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), row, 0, row.Length);
					int ty = m_Height - 1 - y;
					for (int x = 0; x < m_Width; x++)
						m_Pixels[ty * m_Width + x] = new Color32(row[x * 4 + 2], row[x * 4 + 1], row[x * 4], row[x * 4 + 3]);
				}
				bitmap.UnlockBits(bits);
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			using (Bitmap bitmap = new Bitmap(m_Width, m_Height, PixelFormat.Format32bppArgb))
			{
				BitmapData bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, m_Width, m_Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				byte[] row = new byte[m_Width * 4];
				for (int y = 0; y < m_Height; y++)
				{
					int ty = m_Height - 1 - y;
					for (int x = 0; x < m_Width; x++)
					{
						Color32 c = m_Pixels[ty * m_Width + x];
						row[x * 4] = c.b;
						row[x * 4 + 1] = c.g;
						row[x * 4 + 2] = c.r;
						row[x * 4 + 3] = c.a;
					}
					Marshal.Copy(row, 0, new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), row.Length);
				}
				bitmap.UnlockBits(bits);
				using (MemoryStream stream = new MemoryStream())
				{
					bitmap.Save(stream, ImageFormat.Png);
					return stream.ToArray();
				}
			}
		}
	}
}
