// Stand-in for UnityEngine (Unity's engine is not available here): Resources (read from a data folder) and
// PlayerPrefs (kept in a small file in the persistent data folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Resources finds a file by matching folder and file names, preferring an exact case match for
	/// folders, and turns .png files into textures and text-like files into TextAssets. PlayerPrefs
	/// keeps typed string values in a JSON file, which is reloaded when the persistent path
	/// changes.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] sTextExtensions = { ".xml", ".txt", ".json", ".bytes" };

		// path has no extension; names match without regard to case, as in Unity.
		public static Object Load(string path)
		{
			string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			string dir = Folder(parts, parts.Length - 1);
			if (dir == null) return null;
			string last = parts[parts.Length - 1];
			foreach (string file in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(file), last, StringComparison.OrdinalIgnoreCase) && Kind(file) != null)
					return FromFile(file);
			return null;
		}

		// Everything the folder (and its subfolders) holds; empty when the folder is missing.
		public static Object[] LoadAll(string path)
		{
			string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string dir = Folder(parts, parts.Length);
			List<Object> result = new List<Object>();
			if (dir != null)
			{
				List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
					if (Kind(file) != null) result.Add(FromFile(file));
			}
			return result.ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where it frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		private static string Folder(string[] parts, int count)
		{
			string dir = StandIn.DataPath;
			if (!Directory.Exists(dir)) return null;
			for (int i = 0; i < count; i++)
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
				{
					string n = Path.GetFileName(d);
					if (n == parts[i]) { next = d; break; }
					if (next == null && string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase)) next = d;
				}
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		private static string Kind(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png") return "image";
			return Array.IndexOf(sTextExtensions, ext) >= 0 ? "text" : null;
		}

		private static Object FromFile(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			Object result;
			if (Kind(file) == "image")
			{
				Texture2D t = new Texture2D(0, 0, TextureFormat.ATC_RGBA8, false);
				t.LoadImage(data);
				result = t;
			}
			else
			{
				result = new TextAsset(data);
			}
			result.name = Path.GetFileNameWithoutExtension(file);
			return result;
		}
	}

	public static class PlayerPrefs
	{
		private static readonly object sLock = new object();
		private static Dictionary<string, string> sValues; // "i:<int>" or "s:<string>"
		private static string sFile;

		private static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(StandIn.PersistentPath, "PlayerPrefs.json");
				if (sValues == null || sFile != file)
				{
					sFile = file;
					sValues = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return sValues;
			}
		}

		/// <summary>
		/// Writes the whole file on every change, unlike Unity, which keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		private static void Set(string key, string value)
		{
			lock (sLock)
			{
				Values[key] = value;
				Directory.CreateDirectory(StandIn.PersistentPath);
				File.WriteAllText(sFile, JsonSerializer.Serialize(sValues));
			}
		}

		private static string Get(string key, string kind)
		{
			lock (sLock)
			{
				string v;
				return Values.TryGetValue(key, out v) && v.StartsWith(kind, StringComparison.Ordinal) ? v.Substring(2) : null;
			}
		}

		internal static void Forget() { lock (sLock) sValues = null; }

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }

		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static bool HasKey(string key) { lock (sLock) return Values.ContainsKey(key); }
	}
}
