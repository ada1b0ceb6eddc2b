// Stand-in for the Unity engine (UnityEngine.Object): base of engine objects, with Instantiate, Destroy and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_next;
		[NonSerialized] string m_name = "";
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal int m_id = ++s_next;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.m_go, null) ? c.m_go.name : m_name; }
			set { if (this is Component c && !ReferenceEquals(c.m_go, null)) c.m_go.name = value; else m_name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Clone(original, null);
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		public static void Destroy(Object obj) { if (obj != null) EngineHost.destroyQueue.Add(obj); }

		/// <summary>
		/// Unity honours this only for root objects and warns otherwise; here the flag is set on
		/// any object, but the scene loader reads it only on roots.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return EngineHost.FindObjects(type).FirstOrDefault(); }

		// Instantiate: deep copy of the object tree; references inside the tree point to the copies.
		static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null)
			{
				// An object outside any game object gets a shallow memberwise copy, so its
				// reference fields stay shared with the original, whereas Unity's Instantiate
				// copies the serialized data.
				Object o = (Object)original.MemberwiseClone();
				o.m_id = ++s_next;
				o.m_name = original.m_name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			EngineHost.building++;
			try
			{
				root = CopyTree(src, map);
				foreach (var pair in map.ToList())
				{
					if (!(pair.Key is Component sc)) continue;
					CopyFields(sc, pair.Value, map, 0);
					if (sc is Behaviour sb) ((Behaviour)pair.Value).m_enabled = sb.m_enabled;
				}
				root.name = src.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				else if (src.transform.m_parent != null) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
			}
			finally { EngineHost.building--; }
			EngineHost.Wake(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_active = src.m_active;
			if (src.m_transform is RectTransform) dst.AddComponent<RectTransform>();
			map[src] = dst;
			map[src.m_transform] = dst.m_transform;
			foreach (Component c in src.m_comps.ToArray())
			{
				if (c is Transform || c.m_destroyed) continue;
				map[c] = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in src.m_transform.m_children)
			{
				Transform ct = CopyTree(child.m_go, map).m_transform;
				ct.m_parent = dst.m_transform;
				dst.m_transform.m_children.Add(ct);
			}
			return dst;
		}

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					// Private fields are copied too, not only the public and SerializeField ones
					// that Unity's Instantiate carries over.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
					object v;
					if (TryCopy(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
				}
		}

		static bool Plain(Type t)
		{
			string ns = t.Namespace ?? "";
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || ns.StartsWith("System") || (t.IsValueType && ns.StartsWith("UnityEngine"));
		}

		static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = v;
			if (v == null) return true;
			Type t = v.GetType();
			if (v is Object uo) { copy = map.TryGetValue(uo, out Object m) ? m : uo; return true; }
			if (v is Array a && a.Rank == 1)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { TryCopy(a.GetValue(i), map, depth, out object e); na.SetValue(e, i); }
				copy = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { TryCopy(e, map, depth, out object ne); nl.Add(ne); }
				copy = nl;
				return true;
			}
			if (Plain(t)) return t.IsValueType || t == typeof(string);
			if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || depth > 8) return false;
			copy = t.IsValueType ? v : MemberwiseCloneOf(v);
			CopyFields(v, copy, map, depth + 1);
			return true;
		}

		static readonly MethodInfo s_mwc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCloneOf(object o) { return s_mwc.Invoke(o, null); }
	}
}
