// Stand-in of the Unity engine (headless): art assets (Sprite, Texture family, Shader, AudioClip, AnimationClip, RuntimeAnimatorController, ScriptableObject, GUISkin) as blank placeholders.
// An animator controller loaded from its data file also holds its states and transitions (see Animator.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Bilinear is defined here; Unity's FilterMode also has Point and Trilinear.
	/// </summary>
	public enum FilterMode { Bilinear = 1 }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public enum RenderTextureFormat { Default = 7 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		// RGBA, row 0 at the bottom as in the engine
		internal byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// mipChain is ignored, so no mip levels exist, and pixels always holds four bytes per
		/// pixel, even for RGB24, which Unity stores in three.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			pixels = new byte[width * height * 4];
		}

		internal Texture2D() : this(1, 1) { }

		// Headless: the screen is black, so the read area becomes opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = Mathf.Min((int)source.width, width - destX), h = Mathf.Min((int)source.height, height - destY);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = ((destY + y) * width + destX + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}

		/// <summary>
		/// Does nothing here, as there is no GPU copy; Unity's Apply uploads the pixel changes to
		/// the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format { get; set; }
		public int depth { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		internal RenderTexture() : this(1, 1, 0) { }

		static readonly List<RenderTexture> pool = new List<RenderTexture>();

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			for (int i = 0; i < pool.Count; i++)
			{
				RenderTexture t = pool[i];
				if (t.width == width && t.height == height && t.depth == depthBuffer && t.format == format)
				{
					pool.RemoveAt(i);
					return t;
				}
			}
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !pool.Contains(temp))
				pool.Add(temp);
		}
	}

	public class Cubemap : Texture
	{
		internal Cubemap() { }
	}

	public class Sprite : Object
	{
		internal Sprite() { }
	}

	public class Shader : Object
	{
		internal Shader() { }

		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// Every shader "exists" headless: a placeholder per name.
		public static Shader Find(string name)
		{
			Shader s;
			// Unlike Unity's Shader.Find, which returns null for a name it cannot find, any name
			// gets a placeholder, made once and cached; a cached one that compares equal to null
			// is made anew.
			if (!found.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				found[name] = s;
			}
			return s;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public class Motion : Object
	{
	}

	public class AnimationClip : Motion
	{
	}

	// Loaded from its data file (Animator.ReadController): its states, one clip each, and transitions.
	public class RuntimeAnimatorController : Object
	{
		internal Animator.State[] states = new Animator.State[0];
		internal Animator.Transition[] transitions = new Animator.Transition[0];
		internal AnimationClip[] clips = new AnimationClip[0];

		public AnimationClip[] animationClips { get { return clips; } }
	}

	public class ScriptableObject : Object
	{
	}

	public class GUISkin : ScriptableObject
	{
	}

	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			return Png.Encode(tex.width, tex.height, tex.pixels);
		}
	}

	public static class ScreenCapture
	{
		// Headless: writes a blank (black) capture of the screen's size.
		public static void CaptureScreenshot(string filename, int superSize = 1)
		{
			int k = Mathf.Max(1, superSize);
			Texture2D t = new Texture2D(Screen.width * k, Screen.height * k, TextureFormat.RGB24, false);
			t.ReadPixels(new Rect(0, 0, t.width, t.height), 0, 0);
			// The file is written at once, during the call; Unity's CaptureScreenshot writes it at
			// the end of the frame.
			System.IO.File.WriteAllBytes(filename, t.EncodeToPNG());
		}
	}

	static class Png
	{
		static uint[] crcTable;

		internal static byte[] Encode(int w, int h, byte[] rgba)
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(rgba, y * w * 4, w * 4);
				}
			System.IO.MemoryStream o = new System.IO.MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, (uint)w);
			Be(ihdr, 4, (uint)h);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		static void Be(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(System.IO.Stream o, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			Be(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < data.Length + 8; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			Be(b, data.Length + 8, crc ^ 0xFFFFFFFFu);
			o.Write(b, 0, b.Length);
		}
	}
}
