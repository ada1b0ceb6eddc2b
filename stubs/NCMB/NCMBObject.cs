// Stand-in for the NCMB Unity SDK's NCMBObject: one row of a class, saved through NCMBStore.
using System;
using System.Collections.Generic;

namespace NCMB
{
	public class NCMBObject
	{
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public NCMBObject(string className) { ClassName = className; }

		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }
		public DateTime? UpdateDate { get; internal set; }

		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public void SaveAsync(NCMBCallback callback) { NCMBStore.Save(this, callback); }

		internal static NCMBObject FromRow(string className, NCMBRow row)
		{
			var obj = new NCMBObject(className) { ObjectId = row.objectId, UpdateDate = row.updateDate };
			foreach (var kv in row.fields) obj.fields[kv.Key] = kv.Value;
			return obj;
		}
	}
}
