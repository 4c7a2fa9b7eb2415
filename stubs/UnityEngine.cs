// Stand-in for the game engine (Unity 4 style), which can't be had here: only the members that the
// scripts in src/ call, with the engine's meaning, and in Engine the host's part (the scene's objects,
// the host's scenes and prefabs, the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public override string ToString () { return name; }

		/// <summary>Copies a GameObject with its children and scripts into the scene. References inside
		/// the original point at their counterparts inside the copy; the copy's scripts start next frame.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = source.Copy(null, map, position - source.transform.position);
			copy.name = source.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>().ToList())
				c.Remap(map);
			foreach (var s in map.Values.OfType<MonoBehaviour>().ToList())
				s.Call("Awake");
			return copy;
		}

		public static void Destroy (Object obj)
		{
			var go = (GameObject)obj;
			go.transform.parent = null;
			foreach (var g in go.Tree().ToList())
			{
				g.alive = false;
				Engine.objects.Remove(g);
			}
		}

		public static void DontDestroyOnLoad (Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, alive = true, kept;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>Still in the scene and active: what gets frames and messages.</summary>
		internal bool live { get { return alive && activeInHierarchy; } }
		public void SetActive (bool value) { active = value; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () where T : Component { return Tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		/// <summary>Calls methodName with value on every script of this object that has it.</summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (var s in components.OfType<MonoBehaviour>().ToList())
				s.Call(methodName, value);
		}

		/// <summary>An active object by name, or by a "parent/child" path.</summary>
		public static GameObject Find (string name) { return Engine.Lookup(name, true); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

		internal IEnumerable<GameObject> Tree ()
		{
			yield return this;
			foreach (var child in transform.children.ToList())
				foreach (var g in child.gameObject.Tree())
					yield return g;
		}

		internal bool Matches (string[] path, int i)
		{
			return name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.Matches(path, i - 1));
		}

		internal GameObject Copy (Transform parent, Dictionary<Object, Object> map, Vector3 offset)
		{
			var copy = new GameObject(name) { tag = tag, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.position = transform.position + offset;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (var c in components)
				copy.components.Add((Component)(map[c] = c.Clone(copy)));
			foreach (var child in transform.children)
				child.gameObject.Copy(copy.transform, map, offset);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone (GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}

		/// <summary>Points this copy's fields that name an original object at that object's copy.</summary>
		internal void Remap (Dictionary<Object, Object> map)
		{
			for (var t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(this) is Object o && map.TryGetValue(o, out var copy))
						f.SetValue(this, copy);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 angles;
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Each angle is kept between 0 and 360, as the engine reads them back.</summary>
		public Vector3 eulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap (float a) { return (a % 360 + 360) % 360; }

		public Transform parent
		{
			get { return up; }
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}

		public Transform Find (string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class MonoBehaviour : Component
	{
		class Routine
		{
			public IEnumerator body;
			public float left;
			public WWW www;
		}

		internal bool started;
		List<Routine> routines = new List<Routine>();

		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Routine { body = routine };
			if (Resume(r))
				routines.Add(r);
		}

		public void StartCoroutine (string methodName) { StartCoroutine((IEnumerator)Call(methodName)); }

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		static bool Resume (Routine r)
		{
			if (!r.body.MoveNext())
				return false;
			var wait = r.body.Current as WaitForSeconds;
			r.left = wait == null ? 0 : wait.seconds;
			r.www = r.body.Current as WWW;
			return true;
		}

		internal void StepRoutines ()
		{
			foreach (var r in routines.ToList())
				if ((r.left -= Time.deltaTime) <= 0.0001f && (r.www == null || r.www.isDone) && !Resume(r))
					routines.Remove(r);
		}

		/// <summary>Calls this script's method of that name, public or not, as the engine's messages do.</summary>
		internal object Call (string method, params object[] args)
		{
			var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal override Component Clone (GameObject owner)
		{
			var c = (MonoBehaviour)base.Clone(owner);
			c.started = false;
			c.routines = new List<Routine>();
			return c;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public void SetTexture (string propertyName, Texture2D texture) { textures[propertyName] = texture; }

		public Texture2D GetTexture (string propertyName) { return textures.TryGetValue(propertyName, out var t) ? t : null; }
	}

	public class Texture2D : Object { }

	public class Light : Component { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public void Play () { Console.WriteLine("play " + name); }
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Fetches a file or http URL. A coroutine that yields it goes on once it is done.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<string> load;
		public string url;

		public WWW (string url)
		{
			this.url = url;
			try
			{
				load = url.StartsWith("file:") ? Task.FromResult(File.ReadAllText(new Uri(url).LocalPath)) : http.GetStringAsync(url);
			}
			catch (Exception e)
			{
				load = Task.FromException<string>(e);
			}
		}

		public bool isDone { get { return load.IsCompleted; } }
		public string text { get { return load.IsCompletedSuccessfully ? load.Result : ""; } }
		public string error { get { return load.IsFaulted ? load.Exception.InnerException.Message : null; } }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min up to, but not including, max.</summary>
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.prefabs.TryGetValue(path, out var p) ? p : null; }
	}

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>Removes the scene's objects but those kept by DontDestroyOnLoad, and builds the named
		/// scene where the host has one.</summary>
		public static void LoadLevel (string name)
		{
			foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
				Object.Destroy(g);
			loadedLevelName = name;
			Console.WriteLine("load " + name);
			if (Engine.scenes.TryGetValue(name, out var build))
				build();
		}

		public static void OpenURL (string url) { Console.WriteLine("open " + url); }
	}

	/// <summary>The host's side of the engine.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Takes the object out of the scene and keeps it as an asset, for Resources.Load and Instantiate.</summary>
		public static GameObject Prefab (GameObject go)
		{
			foreach (var g in go.Tree())
				objects.Remove(g);
			return prefabs[go.name] = go;
		}

		/// <summary>The first object with that name or "parent/child" path, among the active ones or all.</summary>
		public static GameObject Lookup (string path, bool activeOnly)
		{
			var names = path.Split('/');
			return objects.FirstOrDefault(g => (!activeOnly || g.activeInHierarchy) && g.Matches(names, names.Length - 1));
		}

		/// <summary>One frame of 1/30 s over the active scripts: Start before a script's first frame, then
		/// Update, the coroutines and LateUpdate.</summary>
		public static void Frame ()
		{
			Time.deltaTime = 1f / 30;
			var scripts = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			Func<MonoBehaviour, bool> live = s => s.gameObject.live;
			foreach (var s in scripts.Where(live).Where(s => !s.started))
			{
				s.started = true;
				if (s.Call("Start") is IEnumerator routine)
					s.StartCoroutine(routine);
			}
			foreach (var s in scripts.Where(live))
				s.Call("Update");
			foreach (var s in scripts.Where(live))
				s.StepRoutines();
			foreach (var s in scripts.Where(live))
				s.Call("LateUpdate");
		}

		public static void Reset ()
		{
			foreach (var g in objects)
				g.alive = false;
			objects.Clear();
			prefabs.Clear();
			Application.loadedLevelName = null;
		}
	}
}
