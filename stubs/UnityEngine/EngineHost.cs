// Stand-in for the Unity engine (UnityEngine): the frame loop and what the player host provides
// (Time, Application, Debug, Input, Screen). Unity does not run here; the start and the tests drive
// frames through EngineHost and set the host's state (input, screen, platform) on it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// Host settings.
		public static float frameDeltaTime = 1f / 60f;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int screenWidth = 750;
		public static int screenHeight = 1334;
		public static bool echoLogs = true;

		// What the game did, for the start and the tests to read.
		public static bool quitRequested;
		public static readonly List<string> logs = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static readonly List<string> scenesLoaded = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static event Action<string> sceneLoaded;

		// Input state the host sets.
		internal static Vector3 mousePosition;
		internal static bool mouseHeld, mouseWasHeld;
		internal static Touch[] touches = new Touch[0];
		internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();

		public static void SetMouse(Vector2 position, bool down)
		{
			mousePosition = position;
			mouseHeld = down;
		}

		public static void SetTouches(params Touch[] newTouches) { touches = newTouches; }

		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		// Sends OnApplicationPause(paused) to the active behaviours, as the player does when the app goes to the background.
		public static void PauseApplication(bool paused)
		{
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(behaviours))
			{
				if (Live(mb)) Send(mb, "OnApplicationPause", paused);
			}
		}

		// Runs up to the given number of frames; stops early when the game calls Application.Quit.
		public static int RunFrames(int count)
		{
			int n = 0;
			while (n < count && !quitRequested)
			{
				Step();
				n++;
			}
			return n;
		}

		public static void Step()
		{
			// Every frame lasts exactly frameDeltaTime, not the real elapsed time as in Unity.
			Time.unscaledDeltaTime = frameDeltaTime;
			Time.deltaTime = frameDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += frameDeltaTime;
			Time.frameCount++;

			keysThisFrame.Clear();
			keysThisFrame.UnionWith(keysPressed);
			keysPressed.Clear();
			Input.mouseDown = mouseHeld && !mouseWasHeld;
			Input.mouseUp = !mouseHeld && mouseWasHeld;
			mouseWasHeld = mouseHeld;

			foreach (MonoBehaviour mb in new List<MonoBehaviour>(behaviours))
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			// Only Start and Update are sent each frame; Unity's FixedUpdate and LateUpdate are
			// never called here.
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(behaviours))
			{
				if (mb.started && Live(mb)) Send(mb, "Update");
			}
			// Triggers are checked after Update here; in Unity, physics and its trigger messages
			// run before Update.
			Triggers();
			RunCoroutines(false);
			RunCoroutines(true);

			List<Object> queue = new List<Object>(destroyQueue);
			destroyQueue.Clear();
			foreach (Object o in queue) DestroyNow(o);

			// Each operation queued before this point finishes in this same frame, where Unity may
			// take several frames.
			List<AsyncOperation> ops = new List<AsyncOperation>(pendingOperations);
			pendingOperations.Clear();
			foreach (AsyncOperation op in ops)
			{
				op.isDone = true;
				if (op.onDone != null) op.onDone();
			}
			// As in Unity, a coroutine waiting on a finished load goes on before the loaded objects start.
			foreach (Coroutine co in new List<Coroutine>(coroutines))
			{
				if (co.waitingOn is AsyncOperation && co.Ready() && !co.finished && !co.owner.destroyed && co.owner.gameObject.activeInHierarchy)
				{
					co.Advance();
					if (co.finished) coroutines.Remove(co);
				}
			}
		}

		// Clears the world and the host state, for a fresh start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in allObjects) go.destroyed = true;
			foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
			allObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingOperations.Clear();
			touching.Clear();
			logs.Clear();
			exceptions.Clear();
			scenesLoaded.Clear();
			openedUrls.Clear();
			sceneLoaded = null;
			quitRequested = false;
			Time.time = 0;
			Time.unscaledTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Application.targetFrameRate = -1;
			mouseHeld = mouseWasHeld = false;
			Input.mouseDown = Input.mouseUp = false;
			touches = new Touch[0];
			keysPressed.Clear();
			keysThisFrame.Clear();
			PlayerPrefs.Reload();
		}

		internal static void OnSceneLoaded(string name)
		{
			scenesLoaded.Add(name);
			if (sceneLoaded != null) sceneLoaded(name);
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in new List<Coroutine>(coroutines))
			{
				if (co.finished || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(co);
					continue;
				}
				if (co.atEndOfFrame != endOfFrame || !co.Ready()) continue;
				co.Advance();
				if (co.finished) coroutines.Remove(co);
			}
		}

		// Trigger messages: a behaviour with OnTriggerEnter(Collider) hears of each collider that starts to overlap
		// one of its own, on its object or its children, as the colliders of one body.
		static void Triggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in allObjects)
			{
				if (!go.destroyed && go.activeInHierarchy) colliders.AddRange(go.GetComponents<Collider>());
			}
			colliders.RemoveAll(c => !c.enabled);
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(behaviours))
			{
				if (!Live(mb) || Find(mb.GetType(), "OnTriggerEnter") == null) continue;
				Collider[] body = mb.GetComponentsInChildren<Collider>();
				foreach (Collider own in body)
				{
					if (!own.enabled) continue;
					foreach (Collider other in colliders)
					{
						if (Array.IndexOf(body, other) >= 0) continue;
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own, other);
						// Overlapping world bounding boxes are enough here, with no isTrigger flag
						// or Rigidbody needed as in Unity, and OnTriggerStay and OnTriggerExit are
						// never sent.
						if (own.bounds.Intersects(other.bounds))
						{
							if (touching.Add(pair)) Send(mb, "OnTriggerEnter", other);
						}
						else
						{
							touching.Remove(pair);
						}
					}
				}
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (messageCache.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name) { m = candidate; break; }
				}
			}
			messageCache[key] = m;
			return m;
		}

		// Calls a message by name as Unity does; an exception is logged and the frame goes on.
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
				System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
		}

		// After a SetActive or SetParent: wakes and enables what became active, disables what went inactive.
		internal static void RefreshActivation(GameObject go)
		{
			if (go.building) return;
			bool now = go.activeInHierarchy;
			if (now == go.activeCache) return;
			go.activeCache = now;
			foreach (Component c in go.GetComponents<Component>())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (now)
				{
					if (!mb.awoken) Awaken(mb);
					else if (mb.enabledFlag) Send(mb, "OnEnable");
				}
				else if (mb.awoken && mb.enabledFlag)
				{
					Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) RefreshActivation(child.gameObject);
		}

		internal static void ActivateClone(GameObject go)
		{
			go.activeCache = !go.activeInHierarchy;
			RefreshActivation(go);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform)) DestroyNow(c);
				}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				allObjects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabledFlag && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
					Send(mb, "OnDestroy");
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				if (mb != null) behaviours.Remove(mb);
				return;
			}
			o.destroyed = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static class Application
	{
		/// <summary>
		/// Has no effect here; frame length comes only from EngineHost.frameDeltaTime.
		/// </summary>
		public static int targetFrameRate = -1;
		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }

		public static string persistentDataPath
		{
			get
			{
				// Taken from the PERSISTENT_DATA_PATH environment variable, or a game-data folder
				// in the temp directory, and created if missing, unlike Unity's fixed per-platform
				// folder.
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
				System.IO.Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}

		// There is no browser here: the address is only logged.
		public static void OpenURL(string url)
		{
			EngineHost.openedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void Raise(string message, string stack, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(message, stack, type);
		}
	}

	public static class Debug
	{
		static void Write(string text, string stack, LogType type)
		{
			EngineHost.logs.Add(text);
			if (EngineHost.echoLogs) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Raise(text, stack, type);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), "", LogType.Log); }
		public static void LogWarning(object message) { Write(message == null ? "Null" : message.ToString(), "", LogType.Warning); }
		public static void LogError(object message) { Write(message == null ? "Null" : message.ToString(), "", LogType.Error); }

		public static void LogException(Exception e)
		{
			EngineHost.exceptions.Add(e);
			Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, e.StackTrace ?? "", LogType.Exception);
		}
	}

	public static class Input
	{
		internal static bool mouseDown, mouseUp;

		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		/// <summary>
		/// Only the left button (0) is reported; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static int touchCount { get { return EngineHost.touches.Length; } }
		public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
		/// <summary>
		/// Always true here; in Unity it depends on the device.
		/// </summary>
		public static bool touchPressureSupported { get { return true; } }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysThisFrame.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		/// <summary>
		/// Setting orientation does not swap Screen.width and Screen.height here, as it can in
		/// Unity.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}
}
