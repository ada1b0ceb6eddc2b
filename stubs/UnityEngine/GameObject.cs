// Stand-in for the Unity engine (UnityEngine.GameObject): named, tagged object holding a Transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal Transform m_transform;
		[NonSerialized] internal readonly List<Component> m_comps = new List<Component>();
		[NonSerialized] internal bool m_active = true, m_keep, m_prefab;

		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag is not defined in the tag
		/// manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)Attach(new Transform());
			EngineHost.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); } }

		// Active in the hierarchy, alive and part of the scene (not under an EngineHost.NewPrefab root).
		internal bool Live
		{
			get
			{
				for (Transform t = m_transform; ; t = t.m_parent)
				{
					if (!t.m_go.m_active || t.m_go.m_destroyed) return false;
					if (ReferenceEquals(t.m_parent, null)) return !t.m_go.m_prefab;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_active) return;
			bool was = Live;
			m_active = value;
			EngineHost.Changed(this, was);
		}

		internal Component Attach(Component c)
		{
			c.m_go = this;
			m_comps.Add(c);
			if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || (type == typeof(RectTransform) && m_transform is RectTransform)) return m_transform;
			if (type == typeof(RectTransform)) return ToRect();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb) EngineHost.Wake(mb);
			return c;
		}

		RectTransform ToRect()
		{
			Transform old = m_transform;
			RectTransform rt = new RectTransform { m_go = this, m_pos = old.m_pos, m_rot = old.m_rot, m_scale = old.m_scale, m_parent = old.m_parent };
			if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
			foreach (Transform c in old.m_children) { c.m_parent = rt; rt.m_children.Add(c); }
			m_comps[m_comps.IndexOf(old)] = rt;
			old.m_destroyed = true;
			return (RectTransform)(m_transform = rt);
		}

		public Component GetComponent(Type type) { return m_comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
		public T GetComponent<T>() { return (T)(object)m_comps.FirstOrDefault(c => c is T && !c.m_destroyed); }
		public T[] GetComponents<T>() { return m_comps.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }

		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !m_active) yield break;
			yield return this;
			foreach (Transform c in m_transform.m_children.ToArray())
				foreach (GameObject g in c.m_go.Tree(includeInactive)) yield return g;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			foreach (GameObject g in Tree(includeInactive)) { T c = g.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return new T[0];
			return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			for (Transform t = m_transform; t != null; t = t.m_parent) { T c = t.m_go.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, true, value); }
		/// <summary>
		/// The options are ignored, so a message with no receiver is dropped silently even under
		/// RequireReceiver, for which Unity logs an error.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, false, null); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.Send(this, methodName, true, value); }

		static IEnumerable<GameObject> Active() { return EngineHost.Roots.SelectMany(r => r.Tree(false)); }

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Active())
			{
				Transform t = g.m_transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.m_go.name == path[i]) { t = t.m_parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}
		/// <summary>
		/// A tag that no object carries gives an empty array here, while Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(g => g.tag == tag).ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
