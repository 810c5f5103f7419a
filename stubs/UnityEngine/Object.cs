// Stand-in for the Unity engine: the base object with Unity-style null checks, Instantiate and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Clone(original, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

		// Deferred to the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj) EngineHost.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object here marks its whole root hierarchy as kept. Unity's DontDestroyOnLoad
			// accepts only root objects, or components on them, and warns for any other.
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
		{
			var all = FindObjectsOfType<T>(includeInactive);
			// This returns the earliest-created match in the object list, while Unity promises no
			// order.
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			var found = new List<T>();
			foreach (var go in EngineHost.objects)
			{
				if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
				if (go is T g) found.Add(g);
				foreach (var c in go.components)
					if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		static Object Clone(Object original, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy;
			EngineHost.suspend++;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			}
			finally { EngineHost.suspend--; }
			copy.transform.SetParent(parent, false);
			EngineHost.Sync(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.m_Active = source.m_Active;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		// Public and [SerializeField] instance fields of the kinds Unity serializes.
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly
						&& !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list;
		}

		static bool Serializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false));
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			foreach (var f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
		}

		// References into the copied hierarchy are remapped to the copies.
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				// Listeners added with AddListener are carried over to the copy. On Instantiate,
				// Unity copies only the persistent listeners that were serialized.
				case Events.UnityEventBase e: return e.Copy();
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return array;
				case IList l:
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) list.Add(CopyValue(x, map, depth));
					return list;
			}
			// A struct is returned as it is, so any Object reference inside it still points at the
			// original. Unity remaps such references into the copied hierarchy.
			if (v.GetType().IsValueType || depth > 10) return v;
			var copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}

	public class ScriptableObject : Object
	{

		internal static ScriptableObject Make(Type type, Action<ScriptableObject> fill)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			fill?.Invoke(so);
			EngineHost.Call(so, "Awake");
			EngineHost.Call(so, "OnEnable");
			return so;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
