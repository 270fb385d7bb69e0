// Part of the stand-in engine that replaces Unity here: assets, saved preferences, logging, the web and Java calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		// Looks in <app>/Resources for path.xml (text) or path.png (a blank texture of its size).
		public static Object Load(string path)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(basePath + ".xml")) return new TextAsset(File.ReadAllText(basePath + ".xml")) { name = name };
			// Other file types give null here, unlike Unity, which loads any asset type kept under
			// a Resources folder.
			if (!File.Exists(basePath + ".png")) return null;
			byte[] head = new byte[24];
			using (FileStream f = File.OpenRead(basePath + ".png")) f.ReadExactly(head, 0, 24);
			return new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) { name = name };
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file = DefaultFile();

		static string DefaultFile() { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".goalkeeper", "playerprefs.txt"); }

		// One entry a line: key <tab> i|f|s <tab> value, with \ t n r escaped.
		internal static void Load(string path)
		{
			file = string.IsNullOrEmpty(path) ? DefaultFile() : path;
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]), value = Unescape(parts[2]);
				if (parts[1] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[1] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			var lines = new List<string>();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(Escape(kv.Key) + "\t" + type + "\t" + Escape(value));
			}
			File.WriteAllLines(file, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteKey(string key) { values.Remove(key); }
	}

	public static class Debug
	{
		/// <summary>
		/// Unlike Unity's log, no stack trace or context object is kept with the message, only the
		/// prefixed text.
		/// </summary>
		public static void Log(object message) { Engine.Print("[debug] " + message); }
		public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public bool isDone { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }

		// Synchronous GET: done by the time the constructor returns.
		public WWW(string url)
		{
			try
			{
				using HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}

	// Only java/util/Locale's getDefault().getLanguage() is answered, from LC_ALL or LANG.
	public class AndroidJavaObject
	{
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string method, params object[] args)
		{
			if (className == "java/util/Locale" && method == "getLanguage") return (T)(object)Language();
			throw new NotSupportedException(className + "." + method);
		}

		static string Language()
		{
			string lang = Environment.GetEnvironmentVariable("LC_ALL");
			if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
			// The real call reads the device's locale; here LANG=de_DE.UTF-8 gives "de", and an
			// unset variable or one like C.UTF-8 gives "en".
			if (lang == null || lang.Length < 2 || !char.IsLetter(lang[0]) || !char.IsLetter(lang[1])) return "en";
			return lang.Substring(0, 2).ToLowerInvariant();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string method, params object[] args)
		{
			if (className == "java/util/Locale" && method == "getDefault") return (T)(object)new AndroidJavaObject(className);
			throw new NotSupportedException(className + "." + method);
		}
	}
}
