// Stand-in for the NCMB Unity SDK's NCMBQuery<T>: conditions evaluated by NCMBStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
	public class NCMBQuery<T> where T : NCMBObject
	{
		internal readonly string className;
		internal readonly List<Predicate<NCMBRow>> conditions = new List<Predicate<NCMBRow>>();
		internal readonly List<KeyValuePair<string, bool>> orders = new List<KeyValuePair<string, bool>>();
		List<NCMBQuery<T>> alternatives;

		public NCMBQuery(string className) { this.className = className; Limit = 100; }

		public int Limit { get; set; }

		NCMBQuery<T> Where(Predicate<NCMBRow> condition) { conditions.Add(condition); return this; }

		public NCMBQuery<T> WhereEqualTo(string key, object value) { return Where(r => NCMBStore.Same(r.Get(key), value)); }
		public NCMBQuery<T> WhereNotEqualTo(string key, object value) { return Where(r => !NCMBStore.Same(r.Get(key), value)); }
		public NCMBQuery<T> WhereGreaterThan(string key, object value) { return Where(r => Compares(r.Get(key), value) > 0); }

		public NCMBQuery<T> WhereNotContainedIn(string key, IEnumerable<object> values)
		{
			var list = values.ToList();
			return Where(r => !list.Any(v => NCMBStore.Same(r.Get(key), v)));
		}

		static int Compares(object a, object b) { return NCMBStore.Comparable(a, b) ? NCMBStore.Compare(a, b) : 0; }

		public NCMBQuery<T> OrderByAscending(string key) { orders.Clear(); return AddAscendingOrder(key); }
		public NCMBQuery<T> OrderByDescending(string key) { orders.Clear(); return AddDescendingOrder(key); }
		public NCMBQuery<T> AddAscendingOrder(string key) { orders.Add(new KeyValuePair<string, bool>(key, false)); return this; }
		public NCMBQuery<T> AddDescendingOrder(string key) { orders.Add(new KeyValuePair<string, bool>(key, true)); return this; }

		public static NCMBQuery<T> Or(List<NCMBQuery<T>> queries)
		{
			return new NCMBQuery<T>(queries[0].className) { alternatives = new List<NCMBQuery<T>>(queries) };
		}

		internal bool Match(NCMBRow row)
		{
			return conditions.All(c => c(row)) && (alternatives == null || alternatives.Any(q => q.Match(row)));
		}

		public void FindAsync(NCMBQueryCallback<T> callback) { NCMBStore.Find(this, callback); }
		public void CountAsync(NCMBCountCallback callback) { NCMBStore.Count(this, callback); }
	}
}
