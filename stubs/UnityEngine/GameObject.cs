// Stand-in for the Unity engine: game objects, components and the behaviour life cycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true, asset, keep;
		Transform m_Transform;

		// A scene object, active, whose transform is a RectTransform.
		public GameObject(string name) : this(name, false) { }

		// An asset is a template outside the scene: no life cycle, not found by Find.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			Attach(new RectTransform());
			if (!asset) EngineHost.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (m_Transform is null) m_Transform = (Transform)c;
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => !asset && !destroyed && m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			EngineHost.Sync(this);
		}

		/// <summary>
		/// Only an exact name matches. Unity also reads a name containing '/' as a path down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in EngineHost.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || asset || activeInHierarchy) Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_Active) return;
			foreach (var c in go.components)
				if (c is T t) found.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// Adds the [RequireComponent] types first; Awake and OnEnable run at once when the object is active.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Sync(this);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;

		public override string name
		{
			get => m_GameObject is null ? base.name : m_GameObject.name;
			set { if (m_GameObject is null) base.name = value; else m_GameObject.name = value; }
		}

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awake, live, started;

		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled != value) { m_Enabled = value; Refresh(); } }
		}

		public bool isActiveAndEnabled => !destroyed && m_Enabled && m_GameObject is object && m_GameObject.activeInHierarchy;

		// Runs Awake the first time the object is active, then OnEnable or OnDisable as the state changed.
		internal void Refresh()
		{
			if (EngineHost.suspend > 0 || destroyed || m_GameObject is null) return;
			if (!awake && m_GameObject.activeInHierarchy)
			{
				awake = true;
				EngineHost.Call(this, "Awake");
			}
			bool on = awake && isActiveAndEnabled;
			if (on && !live)
			{
				live = true;
				EngineHost.Call(this, "OnEnable");
			}
			else if (!on && live)
			{
				live = false;
				EngineHost.Call(this, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Calls the named method after time seconds of scaled time.
		public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Pending { target = this, method = methodName, due = EngineHost.scaled + Math.Max(0f, time) });
		/// <summary>
		/// Only the named form exists here. Unity also has a parameterless CancelInvoke that
		/// cancels every pending Invoke on the behaviour.
		/// </summary>
		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
		public static void print(object message) => Debug.Log(message);
	}
}
