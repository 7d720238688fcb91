// Stand-in for the Unity engine (UnityEngine): Resources, PlayerPrefs, WWW, scenes, Social, Analytics and
// the Android bridge. Unity does not run here. Settings: PLAYERPREFS_FILE (where PlayerPrefs are kept) and
// CONFIG_EXAMPLE_HOST (the host:port on this machine that stands for config.example in WWW addresses).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Loads text assets from the Resources folder beside the program; art (sounds, fonts) is not here and loads as null.
	public static class Resources
	{
		static string FileFor(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? file : null;
		}

		public static Object Load(string path)
		{
			string file = FileFor(path);
			Debug.Log("Resources.Load(\"" + path + "\"): " + (file != null ? "found" : "not found"));
			return file != null ? new TextAsset(File.ReadAllText(file)) : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			// The operation is already finished when it is returned, whereas Unity's unloads over
			// the following frames.
			op.isDone = true;
			return op;
		}
	}

	// Kept in a text file, one "kind<TAB>key<TAB>value" line per entry, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "playerprefs.txt") : path;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] cells = line.Split('\t');
						if (cells.Length == 2) values[Unescape(cells[0])] = Unescape(cells[1]);
					}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values) b.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, b.ToString());
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			int v;
			// Values carry no type here, so a key set with SetString("7") reads back as 7, whereas
			// Unity keeps each key's type and returns defaultValue for a key stored as another
			// type.
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}
	}

	// A real HTTP GET, made when the object is created. Only loopback is ever called: config.example
	// stands for CONFIG_EXAMPLE_HOST, and any other host is refused without a call.
	public class WWW : CustomYieldInstruction
	{
		public string error;
		public string text = "";
		public bool isDone = true;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				string host = uri.Host;
				string authority = uri.Authority;
				if (host == "config.example")
				{
					authority = Environment.GetEnvironmentVariable("CONFIG_EXAMPLE_HOST");
					if (string.IsNullOrEmpty(authority)) throw new InvalidOperationException("config.example is not set (CONFIG_EXAMPLE_HOST)");
					host = authority.Split(':')[0];
				}
				if (host != "localhost" && !host.StartsWith("127.")) throw new InvalidOperationException("only this machine is reachable: " + uri.Host);
				string target = uri.Scheme + "://" + authority + uri.PathAndQuery;
				using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
				{
					client.Timeout = TimeSpan.FromSeconds(10);
					// The request finishes inside the constructor and can block for up to ten
					// seconds, so isDone is true at once, whereas Unity's WWW downloads in the
					// background.
					System.Net.Http.HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult();
					this.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) this.error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				this.error = e.GetBaseException().Message;
				this.text = "";
			}
			Debug.Log("WWW " + url + ": " + (this.error == null ? this.text.Length + " bytes" : "error " + this.error));
		}

		public override bool keepWaiting { get { return !this.isDone; } }
	}

	public static class Social
	{
		public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();
		public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores[board] = score;
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}

	// The Android bridge: there is no Android here, so each call is only logged.
	public class AndroidJavaObject
	{
		protected readonly string className;
		readonly object[] args;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
			Debug.Log("AndroidJavaObject " + this);
		}

		// The class and the constructor's arguments, so that a wrapped value reads as java.lang.Integer(5).
		public override string ToString() { return this.className + "(" + Args(this.args) + ")"; }

		static string Args(object[] args) { return string.Join(", ", Array.ConvertAll(args ?? new object[0], a => "" + a)); }

		public void Call(string method, params object[] args) { Debug.Log(this.className + "." + method + "(" + Args(args) + ")"); }

		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			// This gives default(T), such as null, 0 or false, whereas Unity returns the Java
			// method's result.
			return default(T);
		}

		public void CallStatic(string method, params object[] args) { Call(method, args); }

		public T CallStatic<T>(string method, params object[] args) { return Call<T>(method, args); }

		public T GetStatic<T>(string field)
		{
			Debug.Log(this.className + "." + field);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			this.authenticated = true;
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	// Engine scenes are not written: a load completes at the end of the frame with nothing in it, and is logged.
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.onDone = () =>
			{
				Debug.Log("SceneManager: loaded \"" + sceneName + "\" (" + mode + "; no engine scene here, nothing in it)");
				EngineHost.OnSceneLoaded(sceneName);
			};
			EngineHost.pendingOperations.Add(op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.onDone = () => Debug.Log("SceneManager: unloaded \"" + sceneName + "\"");
			EngineHost.pendingOperations.Add(op);
			return op;
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<string> events = new List<string>();

		// Each event is kept as its name and values, e.g. StartLevel(level=Begin Chapter 0).
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			// The event is only logged and kept in events, and nothing is returned, whereas Unity
			// sends it to its analytics service and returns an AnalyticsResult.
			List<string> values = new List<string>();
			if (data != null)
			{
				foreach (KeyValuePair<string, object> pair in data) values.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			string e = name + "(" + string.Join(", ", values) + ")";
			events.Add(e);
			Debug.Log("Analytics.CustomEvent " + e);
		}
	}
}

namespace UnityEngine.Events { }

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void OnEnable()
		{
			EventSystem.current = this;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class CanvasScaler : MonoBehaviour
	{
		public float matchWidthOrHeight;
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	public class VertexHelper
	{
		/// <summary>
		/// Nothing fills this list, so currentVertCount stays 0, whereas Unity's VertexHelper holds
		/// the vertices of the mesh being built.
		/// </summary>
		readonly List<UIVertex> vertices = new List<UIVertex>();

		public int currentVertCount { get { return this.vertices.Count; } }

		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = this.vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { this.vertices[i] = vertex; }
	}

	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public virtual bool IsActive() { return this.isActiveAndEnabled; }
		public abstract void ModifyMesh(VertexHelper vh);
	}
}
