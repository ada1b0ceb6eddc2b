// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in memory, saved to prefs.json in EngineHost.DataDir.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> data = new Dictionary<string, object>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			data.Clear();
			if (!File.Exists(path)) return;
			foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
				data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (string)p.Value;
		}

		public static int GetInt(string key, int defaultValue = 0) { return data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { data[key] = value; }
		public static void SetString(string key, string value) { data[key] = value ?? ""; }
		public static bool HasKey(string key) { return data.ContainsKey(key); }

		public static void Save()
		{
			// Nothing is written until Load has set a path; Unity's Save writes to its preference
			// store whenever it is called.
			if (file == null) return;
			JObject o = new JObject();
			foreach (var p in data) o[p.Key] = JToken.FromObject(p.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, o.ToString());
		}
	}
}
