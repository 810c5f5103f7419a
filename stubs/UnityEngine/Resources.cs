// Stand-in for the Unity engine: Resources, read from the Resources folder beside the build output (JSON data assets, prefab lists, blank sprites and sounds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] extensions = { ".json", ".prefab", ".png", ".wav" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type type)
		{
			foreach (var ext in extensions)
			{
				var o = Fit(Get(path + ext, type), type);
				if (o != null) return o;
			}
			return null;
		}

		// Every asset of type T in the folder and its subfolders.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
				.Where(f => extensions.Contains(Path.GetExtension(f)))
				.OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Fit(Get(Path.GetRelativePath(Root, f).Replace('\\', '/'), typeof(T)), typeof(T)))
				.OfType<T>().ToArray();
		}

		static Object Fit(Object o, Type type)
		{
			if (o == null) return null;
			if (type.IsInstanceOfType(o)) return o;
			return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		static Object Get(string file, Type type)
		{
			if (cache.TryGetValue(file, out var o)) return o;
			var full = Path.Combine(Root, file);
			if (!File.Exists(full)) return null;
			var name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file))
			{
				case ".json": o = LoadAsset(full, type); break;
				case ".prefab": o = LoadPrefab(full, name); break;
				case ".png": o = new Sprite(File.ReadAllBytes(full)); break;
				default: o = new AudioClip(File.ReadAllBytes(full)); break;
			}
			if (o is null) return null;
			o.name = name;
			return cache[file] = o;
		}

		// Keys are field names; an optional "class" names the concrete class.
		static Object LoadAsset(string full, Type type)
		{
			// Unity reads ScriptableObjects from its own serialized asset files. This stub reads a
			// JSON object instead, and gives null when the named class is missing, abstract or not
			// a ScriptableObject.
			using var doc = JsonDocument.Parse(File.ReadAllText(full));
			var root = doc.RootElement;
			var t = root.TryGetProperty("class", out var c) ? FindType(c.GetString()) : type;
			if (t == null || t.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(t)) return null;
			return ScriptableObject.Make(t, so => Fill(so, root));
		}

		/// <summary>
		/// A Unity prefab is a serialized hierarchy with children and field values. Here a prefab
		/// is a text file that names one component class per line. Each named class is added to a
		/// single new root object, so the result has no children and every field keeps its default.
		/// </summary>
		static GameObject LoadPrefab(string full, string name)
		{
			var go = new GameObject(name, true);
			foreach (var line in File.ReadAllLines(full).Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				var t = FindType(line);
				if (t != null && typeof(Component).IsAssignableFrom(t)) go.AddComponent(t);
				else Debug.LogWarning("Prefab " + name + ": no component class " + line);
			}
			return go;
		}

		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out var t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a != typeof(Resources).Assembly)
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x) && (x.Name == name || x.FullName == name));
			return t;
		}

		static void Fill(object target, JsonElement json)
		{
			var fields = Object.SerializedFields(target.GetType());
			foreach (var p in json.EnumerateObject())
			{
				if (p.Name == "class") continue;
				var f = fields.Find(x => x.Name == p.Name);
				if (f == null) Debug.LogWarning(target.GetType().Name + " has no field " + p.Name);
				else f.SetValue(target, Read(p.Value, f.FieldType));
			}
		}

		// A string for an asset field is that asset's Resources path.
		static object Read(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return Load(v.GetString(), t);
			if (t.IsArray)
			{
				var array = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (var x in v.EnumerateArray()) array.SetValue(Read(x, t.GetElementType()), i++);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0]));
				return list;
			}
			var o = Activator.CreateInstance(t, true);
			Fill(o, v);
			return o;
		}
	}
}
