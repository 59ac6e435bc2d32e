// Stand-in for UnityEngine (Unity's engine is not available here): objects, game objects, components and assets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed object still compares unequal to null here, unlike Unity, whose == reports
	/// destroyed objects as null.
	/// </summary>
	public class Object
	{
		public string name { get; set; }

		public static void DestroyImmediate(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.mComponents.ToArray()) DestroyImmediate(c);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp.mGameObject != null) comp.mGameObject.mComponents.Remove(comp);
				PlayerLoop.Remove(comp);
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component c in PlayerLoop.Components)
			{
				if (c is T) return (T)(Object)c;
				if (c.mGameObject is T) return (T)(Object)c.mGameObject;
			}
			return null;
		}

		// A game object is copied with copies of its components (each gets Awake); another object is copied as it is.
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			// A component is copied alone and unattached here, whereas Unity clones its whole game
			// object and returns the copy's component.
			if (go == null) return (Object)original.MemberwiseClone();
			GameObject copy = new GameObject(go.name + "(Clone)");
			foreach (Component c in go.mComponents)
			{
				Component cc = (Component)c.MemberwiseClone();
				copy.Attach(cc);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();

		public GameObject(string name) { this.name = name; }

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.name = name;
			c.mGameObject = this;
			mComponents.Add(c);
			PlayerLoop.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
				if (c is T) return (T)(object)c;
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.StartCoroutine(this, routine);
		}
	}

	public class Texture : Object
	{
		internal int mWidth, mHeight;
		public virtual int width { get { return mWidth; } }
		public virtual int height { get { return mHeight; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { mWidth = width; mHeight = height; }

		// Reads the size from the PNG header (IHDR); any other data is refused and the texture keeps its size.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
				return false;
			mWidth = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			mHeight = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		// A blank (transparent) RGBA PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			return Png.Blank(Math.Max(1, mWidth), Math.Max(1, mHeight));
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader(); }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }
		public bool SetPass(int pass) { return true; }
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// Plays nothing here; Unity plays the clip through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { }
	}

	public class TextAsset : Object
	{
		private readonly byte[] mBytes;
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// Always an empty array here, whereas Unity returns the bundle's assets of that type.
		/// </summary>
		public Object[] LoadAll(Type type) { return new Object[0]; }
	}

	internal static class Png
	{
		private static uint[] sCrc;

		internal static byte[] Blank(int width, int height)
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, (uint)width);
			Put(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Put(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		private static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			Put(tail, 0, crc ^ 0xFFFFFFFF);
			s.Write(tail, 0, 4);
		}

		private static uint Crc(uint crc, byte b)
		{
			if (sCrc == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				sCrc = t;
			}
			return sCrc[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
	}
}
