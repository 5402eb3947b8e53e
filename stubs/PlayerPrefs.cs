// Stand-in for UnityEngine.PlayerPrefs: kept in memory, and in a "key=value" file when the host names one.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void useFile(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		internal static void reset()
		{
			values.Clear();
			file = null;
		}

		public static int GetInt(string key, int defaultValue = 0) =>
			values.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : defaultValue;

		public static void SetInt(string key, int value) => values[key] = value.ToString();

		public static string GetString(string key, string defaultValue = "") =>
			values.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetString(string key, string value) => values[key] = value;

		public static void Save()
		{
			// Without a named file, Save writes nothing in this stub, while Unity always writes
			// the preferences to disk.
			if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}
}
