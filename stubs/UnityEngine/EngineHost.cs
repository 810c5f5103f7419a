// Stand-in for the Unity engine: the frame loop, scene loading and the engine's static services (Time, Application, Input, Debug).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	// Drives the engine where Unity's player would: frames, scene loads, a clean reset.
	public static class EngineHost
	{
		internal sealed class Pending { public MonoBehaviour target; public string method; public double due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static string pendingLevel;
		internal static double scaled, unscaled;
		internal static int suspend;
		internal static event Action Resetting;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static float FrameTime = 0.05f;
		// Builds the named scene; called by LoadScene.
		public static Action<string> SceneBuilder;
		// Raised once a frame, after Update and the due Invokes.
		public static event Action OnFrame;

		// One frame of dt seconds: Start, Update, due Invokes, OnFrame, destroys, then a pending level load.
		public static void Step(float dt)
		{
			Time.unscaledDeltaTime = dt;
			unscaled += dt;
			Time.deltaTime = dt * Time.timeScale;
			scaled += Time.deltaTime;
			foreach (var b in Behaviours())
				if (b.awake && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Call(b, "Update");
			foreach (var i in invokes.Where(i => i.due <= scaled + 1e-4).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Remove(i) || i.target.destroyed) continue;
				if (!Call(i.target, i.method))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
			OnFrame?.Invoke();
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		// Steps frames of FrameTime (the last one shorter) until seconds of unscaled time have passed.
		public static void Run(float seconds)
		{
			for (double left = seconds; left > 1e-6; )
			{
				float dt = (float)Math.Min(FrameTime, left);
				Step(dt);
				left -= dt;
			}
		}

		// Unloads every object not kept with DontDestroyOnLoad, then builds the scene.
		public static void LoadScene(string name)
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent is null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			SceneBuilder?.Invoke(name);
		}

		// Destroys every object, drops Invokes, tweens and a pending load; the clock keeps running.
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent is null)
					try { DestroyNow(go); }
					catch (Exception e) { Debug.LogError(e.Message); }
			objects.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			Time.timeScale = 1;
			Resetting?.Invoke();
		}

		static List<Behaviour> Behaviours() => objects.ToArray().SelectMany(go => go.components.OfType<Behaviour>()).ToList();

		// Brings the life cycle of the object and its children in line with their active state.
		internal static void Sync(GameObject go)
		{
			if (suspend > 0 || go is null || go.asset || go.destroyed) return;
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b) b.Refresh();
			foreach (var child in go.transform.children.ToArray()) Sync(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				Kill(go);
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				Finish(c);
				c.gameObject?.components.Remove(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (var c in go.components.ToArray()) Finish(c);
			foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Finish(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
				if (b.awake) Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		// Calls a parameterless method by name, private ones included; false when there is none.
		internal static bool Call(object target, string name)
		{
			var type = target.GetType();
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time => (float)EngineHost.scaled;
		public static float realtimeSinceStartup => (float)EngineHost.unscaled;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		// Loads the scene after the current frame.
		public static void LoadLevel(string name) => EngineHost.pendingLevel = name;
	}

	public static class Input
	{
		// Settable here: the host moves the pointer.
		public static Vector3 mousePosition { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		static void Write(string prefix, object message) => Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace('\n', ' '));
	}
}
