// Helpers for the scene builders: objects, components and the blank placeholders a scene would have wired.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
	/// <summary>
	/// DeclaredOnly limits each GetFields or GetField call to one exact type, so Serialized and
	/// Field climb BaseType themselves to reach inherited fields.
	/// </summary>
	const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static GameObject Obj(string name, Transform parent = null, Vector3? localPos = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (localPos.HasValue) go.transform.localPosition = localPos.Value;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		// Filling straight after AddComponent means the component's code meets placeholders rather
		// than nulls in its serialized fields.
		Fill(c);
		return c;
	}

	/// <summary>
	/// Filling starts at depth 0, and any placeholder objects it makes are parented under the
	/// component's own transform.
	/// </summary>
	public static void Fill(Component c) { Fill(c, c.gameObject.transform, 0); }

	static bool IsEngine(Type t)
	{
		string ns = t.Namespace ?? "";
		// Blank uses this test to decide whether a new placeholder component is deactivated and
		// recursively filled; namespaces starting with UnityEngine and type names starting with
		// tk2d count as engine types.
		return ns.StartsWith("UnityEngine") || t.Name.StartsWith("tk2d");
	}

	static IEnumerable<FieldInfo> Serialized(Type t)
	{
		for (; t != null && t != typeof(object); t = t.BaseType)
		{
			// The climb stops at the first UnityEngine Object-derived base (such as
			// MonoBehaviour), so only fields declared by the game's own classes are visited.
			if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && typeof(Object).IsAssignableFrom(t)) yield break;
			foreach (FieldInfo f in t.GetFields(Inst))
			{
				// readonly, const and [NonSerialized] fields are skipped; of the rest, only public
				// fields or those marked [SerializeField] are yielded.
				if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
			}
		}
	}

	static void Fill(object target, Transform owner, int depth)
	{
		foreach (FieldInfo f in Serialized(target.GetType()))
		{
			// Non-null values are left alone, so anything Set before Fill survives it;
			// Prefabs.Anim relies on this.
			if (f.GetValue(target) != null) continue;
			object v = Blank(f.FieldType, f.Name, owner, depth);
			// A null from Blank leaves the field unset rather than overwriting it.
			if (v != null) f.SetValue(target, v);
		}
	}

	static object Blank(Type t, string name, Transform owner, int depth)
	{
		if (t == typeof(string)) return "";
		// One-dimensional arrays become empty arrays; arrays with more dimensions get null and
		// stay unset.
		if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return null;
		if (t == typeof(GameObject)) return Obj(name, owner);
		if (typeof(Component).IsAssignableFrom(t))
		{
			GameObject go = Obj(name, owner);
			if (t == typeof(Transform)) return go.transform;
			bool game = !IsEngine(t);
			// The game component's object starts inactive, so Program's Live walk skips it and its
			// children.
			if (game) go.SetActive(false);
			Component c = go.AddComponent(t);
			if (c is tk2dSpriteController || c is tk2dButtonController) go.AddComponent<tk2dSprite>();
			// The depth cap stops chains and cycles: a field filled at depth 0 can make a
			// component filled at depth 1, whose own component placeholders are made at depth 2
			// but left unfilled.
			if (game && depth < 2) Fill(c, go.transform, depth + 1);
			return c;
		}
		if (typeof(Object).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType && depth < 2))
		{
			// Only types with a parameterless constructor, public or not, can be created; others
			// stay null.
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			object o = Activator.CreateInstance(t, true);
			// Unity objects are only named after the field; plain serializable classes are filled
			// in turn, and any GameObjects they need are parented to the same owner.
			if (o is Object uo) uo.name = name;
			else Fill(o, owner, depth + 1);
			return o;
		}
		return null;
	}

	static FieldInfo Field(Type t, string field)
	{
		// Unlike Serialized, this lookup also searches engine base types; the most-derived match
		// wins.
		for (; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, Inst);
			if (f != null) return f;
		}
		return null;
	}

	/// <summary>
	/// A field is tried before a property of the same name; if neither exists,
	/// MissingMemberException is thrown, and a value of the wrong type makes reflection throw.
	/// </summary>
	public static void Set(object target, string field, object value)
	{
		FieldInfo f = Field(target.GetType(), field);
		if (f != null) { f.SetValue(target, value); return; }
		PropertyInfo p = target.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (p == null) throw new MissingMemberException(target.GetType().Name, field);
		p.SetValue(target, value);
	}

	/// <summary>
	/// The same field-then-property lookup as Set; a value that is not a T makes the cast throw
	/// InvalidCastException.
	/// </summary>
	public static T Get<T>(object target, string field)
	{
		FieldInfo f = Field(target.GetType(), field);
		if (f != null) return (T)f.GetValue(target);
		PropertyInfo p = target.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (p == null) throw new MissingMemberException(target.GetType().Name, field);
		return (T)p.GetValue(target);
	}
}
