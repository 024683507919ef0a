// A plain stand-in for the Unity engine: the frame loop, scenes and coroutines that the host
// drives, and the engine's services (time, input, screen, application, resources, saved
// preferences, the device id and web requests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: it registers scenes, loads one and runs frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool loading;
		static int frame;
		static string pendingScene;

		/// <summary>Scene builders by name, as Application.LoadLevel finds them.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string loadedScene { get; private set; }
		public static bool quit;
		public const float frameTime = 1 / 60f;

		/// <summary>
		/// Destroys the scene that is running, builds the named one and wakes its active objects,
		/// as Unity does once a scene's fields are all set.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects) {
				g.destroyed = true;
				g.components.ForEach(gone);
			}
			objects.Clear();
			routines.Clear();
			loadedScene = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach (GameObject g in objects.ToList()) {
				if (g.transform.parent == null) {
					Awaken(g);
				}
			}
		}

		/// <summary>Takes an object and its children out of the scene as a template: only its copies run.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			prefab.isPrefab = true;
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform) {
				MakePrefab(child.gameObject);
			}
		}

		internal static void Awaken(GameObject g)
		{
			if (loading || g.isPrefab || !g.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.awoken) {
					b.awoken = true;
					call(b, "Awake");
				}
			}
			foreach (Transform child in g.transform) {
				Awaken(child.gameObject);
			}
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, OnGUI, end of frame, then destroys and a scene load.</summary>
		public static void Frame()
		{
			frame++;
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			List<MonoBehaviour> behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours) {
				if (runs(b) && !b.started) {
					b.started = true;
					call(b, "Start");
				}
			}
			each(behaviours, "FixedUpdate");
			each(behaviours, "Update");
			stepRoutines(false);
			GUI.NewPass();
			each(behaviours, "OnGUI");
			stepRoutines(true);
			foreach (Object o in destroyQueue.ToList()) {
				destroy(o);
			}
			destroyQueue.Clear();
			Input.keysDown.Clear();
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static void each(List<MonoBehaviour> behaviours, string callback)
		{
			foreach (MonoBehaviour b in behaviours) {
				if (runs(b) && b.started) {
					call(b, callback);
				}
			}
		}

		internal static void RequestScene(string name) => pendingScene = name;

		static bool runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		static void destroy(Object o)
		{
			GameObject g = o as GameObject;
			if (g == null) {
				gone(o);
				return;
			}
			foreach (Transform child in g.transform) {
				destroy(child.gameObject);
			}
			g.transform.SetParent(null, false);
			g.destroyed = true;
			g.components.ForEach(gone);
			objects.Remove(g);
		}

		/// <summary>Marks a component destroyed; a behaviour that woke gets its OnDestroy once, as in Unity.</summary>
		static void gone(Object c)
		{
			if (c is MonoBehaviour b && b.awoken && !b.destroyed) {
				call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>A life-cycle callback: an exception is logged and the frame goes on.</summary>
		static void call(MonoBehaviour b, string name)
		{
			MethodInfo m = method(b.GetType(), name);
			if (m != null) {
				try {
					m.Invoke(b, null);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException);
				}
			}
		}

		/// <summary>
		/// Calls the named method on each behaviour of the object that has it; false when none has.
		/// The host delivers contacts through it, as physics would.
		/// </summary>
		public static bool Send(GameObject g, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = method(b.GetType(), name);
				if (m != null) {
					received = true;
					try {
						m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
					} catch (TargetInvocationException e) {
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
			return received;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float wait;
			public bool endOfFrame;
			public WWW www;
			public int lastFrame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			step(r);
			return new Coroutine();
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		static bool step(Routine r)
		{
			r.lastFrame = frame;
			r.endOfFrame = false;
			r.www = null;
			while (r.stack.Count > 0) {
				bool more;
				try {
					more = r.stack.Peek().MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					r.stack.Clear();
					break;
				}
				if (!more) {
					r.stack.Pop();
					continue;
				}
				object y = r.stack.Peek().Current;
				if (y is IEnumerator nested) {
					r.stack.Push(nested);
					continue;
				}
				r.wait = y is WaitForSeconds w ? w.seconds : 0;
				r.endOfFrame = y is WaitForEndOfFrame;
				r.www = y as WWW;
				return true;
			}
			routines.Remove(r);
			return false;
		}

		/// <summary>Coroutines stop with their owner's object; each resumes at most once a frame.</summary>
		static void stepRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList()) {
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
				} else if (r.lastFrame != frame && r.endOfFrame == endOfFrame) {
					r.wait -= Time.deltaTime;
					if (r.wait <= 0 && (r.www == null || r.www.isDone)) {
						step(r);
					}
				}
			}
		}
	}

	public static class Time
	{
		/// <summary>The frame's time times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		static float scale = 1;
		/// <summary>Kept from 0 to 100, as in the engine: any other value, NaN too, is refused with an error.</summary>
		public static float timeScale {
			get { return scale; }
			set {
				if (value >= 0 && value <= 100) {
					scale = value;
				} else {
					Debug.LogError("Time.timeScale must be from 0 to 100, not " + value);
				}
			}
		}
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>The player's input, set by the host.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetMouseButton(int button) => mouseButtons[button];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>Each axis the host has set, held until it sets it again.</summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		static string data;
		static string persistent;

		/// <summary>The folder that holds Resources/; by default the src folder above the program.</summary>
		public static string dataPath {
			get {
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); data == null && d != null; d = d.Parent) {
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) {
						data = Path.Combine(d.FullName, "src");
					}
				}
				return data;
			}
			set { data = value; }
		}

		/// <summary>Where PlayerPrefs are kept; by default Saves/ in the working folder.</summary>
		public static string persistentDataPath {
			get { return persistent ?? Path.Combine(Directory.GetCurrentDirectory(), "Saves"); }
			set { persistent = value; }
		}

		/// <summary>Switches, at the end of the frame, to the scene the host registered under that name.</summary>
		public static void LoadLevel(string name) => Engine.RequestScene(name);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		public static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
			Console.WriteLine(e.StackTrace?.Split('\n')[0]);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Reads text assets from the Resources folder under Application.dataPath, each time anew.</summary>
	public static class Resources
	{
		static string folder => Path.Combine(Application.dataPath, "Resources");

		static TextAsset read(string file) => new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(folder, path + ".txt");
			return File.Exists(file) ? read(file) : null;
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(folder, path);
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.txt").OrderBy(f => f, StringComparer.Ordinal).Select(read).ToArray() : new Object[0];
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> prefs {
			get {
				if (loadedFrom != file) {
					loadedFrom = file;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}

		static void set(string key, string value)
		{
			prefs[key] = value;
			save();
		}

		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
		public static void SetString(string key, string value) => set(key, value);
		public static void SetInt(string key, int value) => set(key, value.ToString());

		public static void DeleteKey(string key)
		{
			prefs.Remove(key);
			save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			save();
		}
	}

	public static class SystemInfo
	{
		/// <summary>The same on one machine.</summary>
		public static string deviceUniqueIdentifier {
			get {
				string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
			}
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
	}

	/// <summary>A real HTTP request, a GET or a form POST, done before the constructor returns.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string text { get; private set; } = "";
		/// <summary>Null on success, else what went wrong.</summary>
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try {
				HttpResponseMessage response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
			isDone = true;
		}
	}
}
