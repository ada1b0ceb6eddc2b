// Stand-in for the Unity engine (UnityEngine): JNI bridge classes; off a device each call is only recorded and answers the default, or what a test set in StaticAnswers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		/// <summary>Answers a test sets for a static member, keyed "class.member" (empty after each EngineHost.Reset).</summary>
		public static readonly Dictionary<string, object> StaticAnswers = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		protected T Record<T>(string member, object[] args)
		{
			EngineHost.Record("Java: " + className + "." + member + "(" + string.Join(",", (args ?? new object[0]).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
			return default(T);
		}

		public T Call<T>(string method, params object[] args) { return Record<T>(method, args); }
		public void Call(string method, params object[] args) { Record<object>(method, args); }
		public T Get<T>(string field) { return Record<T>(field, null); }
		public T CallStatic<T>(string method, params object[] args)
		{
			T value = Record<T>(method, args);
			object answer;
			return StaticAnswers.TryGetValue(className + "." + method, out answer) ? (T)answer : value;
		}
		public void CallStatic(string method, params object[] args) { Record<object>(method, args); }
		public T GetStatic<T>(string field) { return Record<T>(field, null); }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
