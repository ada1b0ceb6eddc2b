// Stand-in for the NCMB backend behind the NCMB Unity SDK: a local store kept in DataDir/ncmb.json that answers the SDK calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public NCMBException(string message) : base(message) { }
	}

	internal sealed class NCMBRow
	{
		public string objectId;
		public DateTime createDate, updateDate;
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		public object Get(string key)
		{
			switch (key)
			{
				case "objectId": return objectId;
				case "createDate": return createDate;
				case "updateDate": return updateDate;
			}
			object v;
			return fields.TryGetValue(key, out v) ? v : null;
		}
	}

	// Runs the store's replies on the game's thread, one frame after the request.
	internal sealed class NCMBRunner : MonoBehaviour
	{
		void Update() { NCMBStore.Pump(); }
	}

	public static class NCMBStore
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			DateParseHandling = DateParseHandling.None, DateTimeZoneHandling = DateTimeZoneHandling.Utc };
		static int gen = -1;
		static bool unreachable;
		static Dictionary<string, List<NCMBRow>> classes;
		static List<Action> pending = new List<Action>();
		static NCMBRunner runner;
		static DateTime lastStamp;

		/// <summary>When true, every request answers with an NCMBException. Cleared by EngineHost.Reset.</summary>
		public static bool Unreachable { get { Sync(); return unreachable; } set { Sync(); unreachable = value; } }

		static string FilePath { get { return Path.Combine(EngineHost.DataDir, "ncmb.json"); } }

		/// <summary>
		/// Each new EngineHost.Generation clears the flag, the queue and the runner, and reloads
		/// every row from ncmb.json, or from Seed when the file is absent.
		/// </summary>
		static void Sync()
		{
			if (gen == EngineHost.Generation) return;
			gen = EngineHost.Generation;
			unreachable = false;
			pending.Clear();
			runner = null;
			classes = File.Exists(FilePath)
				? JsonConvert.DeserializeObject<Dictionary<string, List<NCMBRow>>>(File.ReadAllText(FilePath), Settings)
				: Seed();
		}

		static Dictionary<string, List<NCMBRow>> Seed()
		{
			var now = Stamp();
			var server = new NCMBRow { objectId = NewId(), createDate = now, updateDate = now };
			server.fields["android"] = 1;
			server.fields["iOS"] = 1;
			server.fields["message"] = "/";
			server.fields["status"] = 0;
			server.fields["maxRanking"] = 100;
			server.fields["banId"] = "";
			server.fields["field"] = 0;
			var time = new NCMBRow { objectId = NewId(), createDate = now, updateDate = now };
			time.fields["field"] = 0;
			return new Dictionary<string, List<NCMBRow>> {
				{ "ServerData", new List<NCMBRow> { server } },
				{ "NowTime", new List<NCMBRow> { time } } };
		}

		static DateTime Stamp()
		{
			var t = DateTime.UtcNow;
			// Stamps are cut to whole milliseconds and forced strictly increasing, so two saves in
			// one millisecond get, say, 5 ms and 6 ms past the same second.
			t = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerMillisecond));
			if (t <= lastStamp) t = lastStamp.AddMilliseconds(1);
			return lastStamp = t;
		}

		static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 16); }

		static List<NCMBRow> Rows(string className)
		{
			List<NCMBRow> rows;
			if (!classes.TryGetValue(className, out rows)) classes[className] = rows = new List<NCMBRow>();
			return rows;
		}

		static void Write()
		{
			Directory.CreateDirectory(EngineHost.DataDir);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(classes, Formatting.Indented, Settings));
		}

		static NCMBException Fail()
		{
			return unreachable ? new NCMBException("The backend cannot be reached.") : null;
		}

		static void Enqueue(Action work)
		{
			Sync();
			if (runner == null)
			{
				var go = new GameObject("NCMBRunner");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<NCMBRunner>();
			}
			pending.Add(work);
		}

		internal static void Pump()
		{
			Sync();
			var batch = pending;
			pending = new List<Action>();
			foreach (var work in batch) work();
		}

		internal static void Save(NCMBObject obj, NCMBCallback callback)
		{
			var values = new Dictionary<string, object>(obj.fields);
			Enqueue(() => {
				var e = Fail();
				if (e == null)
				{
					var rows = Rows(obj.ClassName);
					var row = obj.ObjectId == null ? null : rows.Find(r => r.objectId == obj.ObjectId);
					if (obj.ObjectId != null && row == null)
						e = new NCMBException("No data available: " + obj.ClassName + "/" + obj.ObjectId);
					else
					{
						var now = Stamp();
						if (row == null) rows.Add(row = new NCMBRow { objectId = NewId(), createDate = now });
						row.updateDate = now;
						foreach (var kv in values) row.fields[kv.Key] = kv.Value;
						obj.ObjectId = row.objectId;
						obj.UpdateDate = row.updateDate;
						Write();
					}
				}
				if (callback != null) callback(e);
			});
		}

		internal static void Find<T>(NCMBQuery<T> query, NCMBQueryCallback<T> callback) where T : NCMBObject
		{
			Enqueue(() => {
				var e = Fail();
				List<T> list = null;
				if (e == null)
				{
					IEnumerable<NCMBRow> rows = Rows(query.className).Where(query.Match);
					var cmp = Comparer<object>.Create(Compare);
					IOrderedEnumerable<NCMBRow> sorted = null;
					foreach (var o in query.orders)
					{
						Func<NCMBRow, object> key = r => r.Get(o.Key);
						sorted = sorted == null
							? (o.Value ? rows.OrderByDescending(key, cmp) : rows.OrderBy(key, cmp))
							: (o.Value ? sorted.ThenByDescending(key, cmp) : sorted.ThenBy(key, cmp));
					}
					list = (sorted ?? rows).Take(query.Limit).Select(r => (T)(object)NCMBObject.FromRow(query.className, r)).ToList();
				}
				callback(list, e);
			});
		}

		internal static void Count<T>(NCMBQuery<T> query, NCMBCountCallback callback) where T : NCMBObject
		{
			Enqueue(() => {
				var e = Fail();
				callback(e == null ? Rows(query.className).Count(query.Match) : 0, e);
			});
		}

		static bool IsNumber(object v)
		{
			var c = v as IConvertible;
			if (c == null || v is string) return false;
			var t = c.GetTypeCode();
			return t >= TypeCode.SByte && t <= TypeCode.Decimal;
		}

		internal static bool Same(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return Equals(a, b);
		}

		// Ordering comparisons only hold between values of one kind, as on the service.
		internal static bool Comparable(object a, object b)
		{
			return (IsNumber(a) && IsNumber(b)) || (a is string && b is string) || (a is DateTime && b is DateTime);
		}

		internal static int Compare(object a, object b)
		{
			if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			if (a is DateTime && b is DateTime) return ((DateTime)a).CompareTo((DateTime)b);
			return string.CompareOrdinal(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture),
				Convert.ToString(b, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
