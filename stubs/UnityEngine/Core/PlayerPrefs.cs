// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in Host.PrefsFile when one is set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		/// <summary>
		/// Here each SetString and SetInt rewrites the whole file at once, unlike Unity, which
		/// keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }

		public static void Save()
		{
			if (Host.PrefsFile == null) return;
			File.WriteAllLines(Host.PrefsFile, values.Select(p =>
				(p.Value is int ? "i" : "s") + "\t" + Escape(p.Key) + "\t" + Escape(string.Format(Inv, "{0}", p.Value))));
		}

		internal static void Reset() { values.Clear(); }

		internal static void Load()
		{
			values.Clear();
			if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsFile))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), v = Unescape(f[2]);
				values[key] = f[0] == "i" ? int.Parse(v, Inv) : (object)v;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
	}
}
