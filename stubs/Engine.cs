// A plain stand-in for Unity's engine, written for this project: the frame loop, scenes and the host's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host program calls to build scenes and run frames; not part of Unity's API.
	/// </summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float wait;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Action> clicks = new List<Action>();
		internal static HashSet<string> labels = new HashSet<string>();
		internal static string levelToLoad;
		internal static bool building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static HashSet<long> touching = new HashSet<long>();
		static GameObject hovered;
		static double lastFrame;
		static float fixedTime;

		const float FrameSeconds = 1f / 60;
		const float FixedStep = 0.02f;

		/// <summary>
		/// Builds the scene's objects when Application.LoadLevel(name) takes effect.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// An object outside the scene, for Object.Instantiate to copy.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		/// <summary>
		/// Every object in the scene that is active, with its parents.
		/// </summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			return roots.ToArray().SelectMany(Tree);
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			if (go.dead || !go.activeSelf) {
				return Enumerable.Empty<GameObject>();
			}
			return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(child => Tree(child.gameObject)));
		}

		/// <summary>
		/// Leaves nothing of a previous run: no objects, scenes, prefs or pending input.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) {
				Kill(go);
			}
			doomed.Clear();
			clicks.Clear();
			scenes.Clear();
			routines.Clear();
			touching.Clear();
			labels.Clear();
			PlayerPrefs.values.Clear();
			Input.Clear();
			hovered = null;
			levelToLoad = null;
			fixedTime = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = null;
			Application.hasQuit = false;
			lastFrame = clock.Elapsed.TotalSeconds;
		}

		/// <summary>
		/// Runs frames in real time, about 60 a second, for the given seconds or until Application.Quit.
		/// </summary>
		public static void Run(float seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed.TotalSeconds < seconds && !Application.hasQuit) {
				double frameStart = watch.Elapsed.TotalSeconds;
				Frame();
				int rest = (int)Math.Ceiling((frameStart + FrameSeconds - watch.Elapsed.TotalSeconds) * 1000);
				if (rest > 0) {
					System.Threading.Thread.Sleep(rest);
				}
			}
		}

		public static void Frame()
		{
			double now = clock.Elapsed.TotalSeconds;
			Time.deltaTime = (float)Math.Min(now - lastFrame, 1.0 / 3) * Time.timeScale;
			lastFrame = now;
			Input.NextFrame();

			foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>()) {
				if (!b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			for (fixedTime += Time.deltaTime; fixedTime >= FixedStep; fixedTime -= FixedStep) {
				SendAll("FixedUpdate");
				CheckTriggers();
			}
			CheckMouse();
			SendAll("Update");
			foreach (Component c in ActiveComponents<Component>()) {
				c.Step();
			}
			foreach (Action click in clicks.ToArray()) {
				try {
					click();
				} catch (Exception e) {
					Report("a click", e);
				}
			}
			clicks.Clear();
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
				} else if ((r.wait -= Time.deltaTime) <= 0) {
					Advance(r);
				}
			}
			HashSet<string> before = labels;
			labels = new HashSet<string>();
			SendAll("OnGUI");
			foreach (string text in labels.Except(before)) {
				Log("label: " + text);
			}
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (GameObject go in doomed.ToArray()) {
				if (!go.dead) {
					Log("destroyed: " + go.name);
					Kill(go);
				}
			}
			doomed.Clear();

			if (levelToLoad == null) {
				return;
			}
			string level = levelToLoad;
			levelToLoad = null;
			Action build;
			if (!scenes.TryGetValue(level, out build)) {
				Log("error: no scene named " + level + "; the scene stays");
				return;
			}
			foreach (GameObject go in roots.ToArray()) {
				if (!go.kept) {
					Kill(go);
				}
			}
			Application.loadedLevelName = level;
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			Log("scene: " + level);
		}

		internal static void AddRoot(GameObject go)
		{
			go.inScene = true;
			roots.Add(go);
		}

		static void Kill(GameObject go)
		{
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			roots.Remove(go);
			MarkDead(go);
		}

		static void MarkDead(GameObject go)
		{
			go.dead = true;
			foreach (Transform child in go.transform.children) {
				MarkDead(child.gameObject);
			}
		}

		static List<T> ActiveComponents<T>()
		{
			return ActiveObjects().SelectMany(go => go.components.OfType<T>()).ToList();
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>()) {
				Send(b, message);
			}
		}

		static void SendTo(GameObject go, string message, params object[] args)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				Send(b, message, args);
			}
		}

		/// <summary>
		/// Calls the script's own method of that name, private or not, as Unity's messages do.
		/// </summary>
		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!b.gameObject.activeInHierarchy) {
				return;
			}
			MethodInfo method = Method(b, message);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Report(b.GetType().Name + "." + message, e.InnerException);
			}
		}

		static MethodInfo Method(MonoBehaviour b, string name)
		{
			string key = b.GetType().FullName + "." + name;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				messages[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method;
		}

		static void Report(string where, Exception e)
		{
			Log("error in " + where + ": " + e.GetType().Name + ": " + e.Message);
		}

		/// <summary>
		/// In each physics step, so none while paused: OnTriggerEnter goes to both objects, each given the other's collider, when two colliders start to overlap.
		/// </summary>
		static void CheckTriggers()
		{
			List<Collider> colliders = ActiveComponents<Collider>();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) {
						continue;
					}
					long pair = ((long)Math.Min(a.id, b.id) << 32) | (long)Math.Max(a.id, b.id);
					now.Add(pair);
					if (!touching.Contains(pair)) {
						SendTo(a.gameObject, "OnTriggerEnter", b);
						SendTo(b.gameObject, "OnTriggerEnter", a);
					}
				}
			}
			touching = now;
		}

		static void CheckMouse()
		{
			GameObject over = Input.pointed != null && Input.pointed.activeInHierarchy ? Input.pointed : null;
			if (hovered != null && hovered != over && hovered.activeInHierarchy) {
				SendTo(hovered, "OnMouseExit");
			}
			hovered = over;
			if (over != null) {
				SendTo(over, "OnMouseOver");
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name)
		{
			Routine r = new Routine { owner = owner, name = name, body = (IEnumerator)Method(owner, name).Invoke(owner, null) };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r)
		{
			try {
				if (r.body.MoveNext()) {
					WaitForSeconds wait = r.body.Current as WaitForSeconds;
					r.wait = wait == null ? 0 : wait.seconds;
					return;
				}
			} catch (Exception e) {
				Report(r.owner.GetType().Name + "." + r.name, e);
			}
			routines.Remove(r);
		}

		internal static void Log(string line)
		{
			Console.WriteLine(line);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Comma,
		Period,
		Escape
	}

	public static class Input
	{
		static readonly HashSet<string> pressed = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		internal static GameObject pointed;

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key.ToString());
		}

		public static bool GetButtonDown(string buttonName)
		{
			return down.Contains(buttonName);
		}

		/// <summary>
		/// A key (by its KeyCode name) or a button such as "Fire1" is down for the next frame only; for the host.
		/// </summary>
		public static void Press(string name)
		{
			pressed.Add(name);
		}

		/// <summary>
		/// The mouse points at this object from the next frame on; for the host.
		/// </summary>
		public static void PointAt(GameObject target)
		{
			pointed = target;
		}

		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Clear()
		{
			pressed.Clear();
			down.Clear();
			pointed = null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Set by Quit; the host ends when it sees it.
		/// </summary>
		public static bool hasQuit { get; internal set; }

		/// <summary>
		/// The scene changes at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void Quit()
		{
			hasQuit = true;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			values.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.labels.Add(text);
		}
	}

	public class GUIStyle
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// max is exclusive; an empty range gives min.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}
}
