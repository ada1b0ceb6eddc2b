// Stand-in for the Unity engine (UnityEngine.Resources, ScriptableObject, TextAsset): host-registered prefabs and data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		readonly string m_text = "";
		public TextAsset() { }
		public TextAsset(string text) { m_text = text ?? ""; }
		public string text { get { return m_text; } }
		public override string ToString() { return m_text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (registered.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (!cache.TryGetValue(path, out o)) cache[path] = o = FromFile(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		static Object FromFile(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			// Only a .txt file becomes a TextAsset here and a .json file is read as a
			// ScriptableObject, whereas Unity imports .json, .bytes and other text files as
			// TextAssets.
			if (File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt")) { name = name };
			if (!File.Exists(file + ".json")) return null;
			JObject data = JObject.Parse(File.ReadAllText(file + ".json"));
			string cls = (string)data["m_Script"];
			data.Remove("m_Script");
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls, false)).FirstOrDefault(t => t != null);
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) throw new InvalidDataException(file + ".json: unknown m_Script '" + cls + "'");
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			using (JsonReader r = data.CreateReader()) json.Populate(r, so);
			so.name = name;
			return so;
		}
	}
}
