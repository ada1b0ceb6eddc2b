// Stand-in for the Unity engine (UnityEngine): the world and frame loop the host drives in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static int building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Exception> errors = new List<Exception>();
		static string pendingScene;
		static double fixedAcc;

		internal class Invocation { public MonoBehaviour owner; public string name; public double due; }

		public static readonly List<string> Events = new List<string>();
		public static string DataDir { get; private set; }
		public static int Generation { get; private set; }
		public static string SceneName { get; private set; }

		public static void Record(string text) { Events.Add(text); }

		public static void Reset(string dataDir = null)
		{
			foreach (GameObject g in objects) { g.m_destroyed = true; foreach (Component c in g.m_comps) c.m_destroyed = true; }
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
			scenes.Clear(); errors.Clear(); Events.Clear(); AndroidJavaObject.StaticAnswers.Clear();
			Resources.registered.Clear(); Resources.cache.Clear();
			Physics.touching.Clear();
			building = 0; pendingScene = null; SceneName = null; fixedAcc = 0;
			Time.Reset(); Input.Reset(); Screen.SetSize(640, 1136);
			Application.targetFrameRate = -1; QualitySettings.vSyncCount = 1;
			RenderSettings.fog = false; RenderSettings.fogColor = Color.gray; RenderSettings.fogDensity = 0.01f;
			Debug.logger.logEnabled = true;
			DataDir = dataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(DataDir))
				DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ringjump");
			PlayerPrefs.Load(Path.Combine(DataDir, "prefs.json"));
			RestoreStatics();
			Generation++;
		}

		// A new run is a new start of the program: the game's static fields go back to their first values.
		static List<KeyValuePair<FieldInfo, object>> statics;

		static void RestoreStatics()
		{
			if (statics == null)
			{
				statics = new List<KeyValuePair<FieldInfo, object>>();
				foreach (Type t in typeof(EngineHost).Assembly.GetTypes())
					if (t.Namespace == null && !t.ContainsGenericParameters)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				return;
			}
			foreach (KeyValuePair<FieldInfo, object> s in statics)
			{
				s.Key.SetValue(null, s.Value);
				if (s.Value is IList && !(s.Value is Array)) ((IList)s.Value).Clear();
			}
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string name, Object asset) { Resources.registered[name] = asset; }

		public static GameObject NewPrefab(string name) { return new GameObject(name) { m_prefab = true }; }

		public static IEnumerable<GameObject> Roots
		{
			get { return objects.Where(g => !g.m_destroyed && !g.m_prefab && ReferenceEquals(g.m_transform.m_parent, null)).ToList(); }
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		public static void LoadScene(string name) { Load(name); Rethrow(); }

		static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject r in Roots) if (!r.m_keep) DestroyNow(r);
			Cleanup();
			building++;
			try { build(); }
			finally { building--; }
			SceneName = name;
			Record("Scene: " + name);
			for (int i = 0; i < behaviours.Count; i++) WakeOne(behaviours[i]);
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.m_started || !mb.m_awoken || !mb.m_enabled || mb.m_destroyed || !mb.m_go.Live) continue;
				mb.m_started = true;
				if (Call(mb, "Start", null) is IEnumerator e) Try(() => StartCo(mb, e));
			}
			// Unity's default fixed timestep is 0.02 seconds, but here FixedUpdate and the trigger
			// pass run once per FrameTime, 1/60 second of game time, however long the frame was.
			for (fixedAcc += Time.deltaTime; fixedAcc >= FrameTime - 1e-6; fixedAcc -= FrameTime)
			{
				Message("FixedUpdate");
				Try(Physics.Triggers);
			}
			Message("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (Time.s_time + 1e-6 < inv.due || !invokes.Remove(inv) || inv.owner.m_destroyed || !inv.owner.m_go.Live) continue;
				Call(inv.owner, inv.name, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && !co.endOfFrame && Ready(co)) Step(co);
			Message("LateUpdate");
			foreach (Coroutine co in coroutines.Where(c => c.endOfFrame).ToArray())
			{
				co.endOfFrame = false;
				Step(co);
			}
			// Queued destroys run only after LateUpdate and the end-of-frame coroutines, while
			// Unity finishes them before rendering, so before any WaitForEndOfFrame resumes.
			for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
			{
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
			Cleanup();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				try { Load(s); } catch (Exception ex) { errors.Add(ex); }
			}
			Input.EndFrame();
			Rethrow();
		}

		/// <summary>
		/// Unity logs an exception thrown by game code and carries on. Here the errors collected
		/// during a frame or a scene load are held and the first is rethrown from Frame or
		/// LoadScene. Only the type and message of each later one go to standard error.
		/// </summary>
		static void Rethrow()
		{
			if (errors.Count == 0) return;
			Exception first = errors[0];
			for (int i = 1; i < errors.Count; i++) Console.Error.WriteLine("also: " + errors[i].GetType().Name + ": " + errors[i].Message);
			errors.Clear();
			ExceptionDispatchInfo.Capture(first).Throw();
		}

		static void Try(Action a)
		{
			try { a(); }
			catch (Exception ex) { errors.Add(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
		}

		static void Message(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.m_go.Live) Call(mb, name, null);
		}

		// Methods by name on the class and its bases (private too), below the engine's MonoBehaviour.
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] ms;
			if (!methodCache.TryGetValue((type, name), out ms))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(Declared).Where(m => m.Name == name && !m.IsGenericMethodDefinition));
				methodCache[(type, name)] = ms = list.ToArray();
			}
			return ms;
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			return Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == args);
		}

		static object Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException ex) { errors.Add(ex.InnerException ?? ex); }
			return null;
		}

		/// <summary>
		/// Unlike Unity, which sends no message to inactive objects, this reaches behaviours on
		/// inactive game objects too, and a missing receiver is skipped silently, even where Unity
		/// would log an error.
		/// </summary>
		internal static void Send(GameObject go, string name, bool hasArg, object arg)
		{
			if (string.IsNullOrEmpty(name)) return;
			foreach (Component c in go.m_comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				MethodInfo[] ms = Methods(mb.GetType(), name);
				MethodInfo m = hasArg ? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) : null;
				m = m ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) continue;
				try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
				catch (TargetInvocationException ex) { errors.Add(ex.InnerException ?? ex); }
			}
		}

		// Awake (once) and OnEnable when a behaviour comes alive; nothing while a scene builder or Instantiate runs.
		internal static void WakeOne(MonoBehaviour mb)
		{
			if (building > 0 || mb.m_destroyed || !mb.m_go.Live) return;
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake", null); }
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.m_go.Live) { mb.m_onEnabled = true; Call(mb, "OnEnable", null); }
		}

		static IEnumerable<MonoBehaviour> Tree(GameObject go)
		{
			foreach (Component c in go.m_comps.ToArray()) if (c is MonoBehaviour mb) yield return mb;
			foreach (Transform t in go.m_transform.m_children.ToArray())
				foreach (MonoBehaviour mb in Tree(t.m_go)) yield return mb;
		}

		internal static void Wake(MonoBehaviour mb) { WakeOne(mb); }
		internal static void Wake(GameObject go) { if (building == 0 && go.Live) foreach (MonoBehaviour mb in Tree(go)) WakeOne(mb); }

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			StopCo(c => c.owner == mb);
			Call(mb, "OnDisable", null);
		}

		internal static void Changed(GameObject go, bool wasLive)
		{
			bool live = go.Live;
			if (!wasLive && live) Wake(go);
			else if (wasLive && !live) foreach (MonoBehaviour mb in Tree(go)) Sleep(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_enabled) WakeOne(mb);
			else if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable", null); }
		}

		static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go)
			{
				List<MonoBehaviour> all = Tree(go).ToList();
				foreach (MonoBehaviour mb in all) Sleep(mb);
				foreach (MonoBehaviour mb in all) if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy", null);
				Transform p = go.m_transform.m_parent;
				if (!ReferenceEquals(p, null)) p.m_children.Remove(go.m_transform);
				Kill(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) { Sleep(mb); if (mb.m_awoken) Call(mb, "OnDestroy", null); }
				c.m_destroyed = true;
				c.m_go.m_comps.Remove(c);
			}
			else if (!(o is Component)) o.m_destroyed = true;
		}

		static void Kill(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_comps) c.m_destroyed = true;
			foreach (Transform t in go.m_transform.m_children) Kill(t.m_go);
		}

		static void Cleanup()
		{
			objects.RemoveAll(g => g.m_destroyed);
			behaviours.RemoveAll(b => b.m_destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.m_destroyed);
			invokes.RemoveAll(i => i.owner.m_destroyed);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.Live) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.m_comps.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// Coroutines: run to the first yield at once, then resumed by the frame loop.
		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			Coroutine co = new Coroutine { owner = mb, root = routine };
			if (!mb.m_go.Live)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCo(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (match(c)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine co)
		{
			if (co.owner.m_destroyed || !co.owner.m_go.Live) { co.done = true; return false; }
			if (co.waitFor != null) return co.waitFor.done;
			if (Time.frameCount <= co.frame) return false;
			return (co.realtime ? Time.s_real : Time.s_time) + 1e-6 >= co.until;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { errors.Add(ex); break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.frame = Time.frameCount;
				co.waitFor = y as Coroutine;
				co.endOfFrame = y is WaitForEndOfFrame;
				co.realtime = y is WaitForSecondsRealtime;
				co.until = y is WaitForSeconds w ? Time.s_time + w.seconds : y is WaitForSecondsRealtime r ? Time.s_real + r.seconds : 0;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}
	}
}
