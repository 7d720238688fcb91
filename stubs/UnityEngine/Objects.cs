// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, the transform hierarchy and behaviours.
// Unity does not run here; this is a plain working replacement, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool destroyPending;
		string objectName = "";

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return this.name + " (" + GetType().Name + ")"; }

		// Takes effect at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			EngineHost.destroyQueue.Add(obj);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null) return Cloner.Clone(go);
			Component c = original as Component;
			if (c != null)
			{
				GameObject copy = Cloner.Clone(c.gameObject);
				return copy.GetComponents<Component>()[c.gameObject.components.IndexOf(c)];
			}
			Material m = original as Material;
			if (m != null) return new Material(m);
			// Any other object comes back as the same instance here, whereas Unity's Instantiate
			// returns a new copy of it.
			return original;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool activeCache;
		internal bool building;
		public int layer;
		/// <summary>
		/// The tag starts as null here, while a new game object in Unity has the tag "Untagged".
		/// </summary>
		public string tag;

		/// <summary>
		/// A game object made without a name is called "GameObject" here, whereas Unity names it
		/// "New Game Object".
		/// </summary>
		public GameObject() : this("GameObject") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			EngineHost.allObjects.Add(this);
			this.activeCache = true;
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
			}
		}

		internal GameObject(string name, bool building) : this(name)
		{
			this.building = building;
		}

		public Transform transform { get { return (Transform)this.components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return this.selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				if (this.destroyed || !this.selfActive) return false;
				Transform p = this.transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (this.selfActive == value) return;
			this.selfActive = value;
			EngineHost.RefreshActivation(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (this.transform is RectTransform) return this.transform;
				this.transform.ConvertToRect();
				return this.transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			this.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				EngineHost.behaviours.Add(mb);
				if (!this.building && this.activeCache) EngineHost.Awaken(mb);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in this.components)
			{
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return this.transform.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return this.transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return this.transform.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return this.transform.GetComponentInParent<T>(); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
			internal set { this.owner = value; }
		}

		public Transform transform { get { return this.owner.transform; } }

		public override string name
		{
			get { return this.owner.name; }
			set { this.owner.name = value; }
		}

		public string tag
		{
			get { return this.owner.tag; }
			// Any string is stored as the tag in this stub, whereas Unity throws when the tag is
			// not defined in its tag list.
			set { this.owner.tag = value; }
		}

		public T GetComponent<T>() { return this.owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return this.owner.GetComponent(type); }
		public T[] GetComponents<T>() { return this.owner.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)FindInChildren(typeof(T), includeInactive); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this.transform, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children) Collect(child, list, includeInactive);
		}

		Component FindInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this.transform, list, includeInactive);
			foreach (Component c in list)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void ConvertToRect()
		{
			RectTransform r = new RectTransform();
			r.gameObject = this.gameObject;
			r.localPosition = this.localPosition;
			r.localRotation = this.localRotation;
			r.localScale = this.localScale;
			r.parentT = this.parentT;
			r.children.AddRange(this.children);
			foreach (Transform c in this.children) c.parentT = r;
			if (this.parentT != null) this.parentT.children[this.parentT.children.IndexOf(this)] = r;
			this.gameObject.components[0] = r;
		}

		public Transform parent
		{
			get { return this.parentT; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return this.children.Count; } }

		public Transform GetChild(int index) { return this.children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(this.children).GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
				{
					if (c.gameObject.name == part) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = this.position;
			Quaternion rot = this.rotation;
			Vector3 scale = this.lossyScale;
			if (this.parentT != null) this.parentT.children.Remove(this);
			this.parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				this.localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.RefreshActivation(this.gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 lossyScale
		{
			get { return this.parentT == null ? this.localScale : Vector3.Scale(this.parentT.lossyScale, this.localScale); }
		}

		public Quaternion rotation
		{
			get { return this.parentT == null ? this.localRotation : this.parentT.rotation * this.localRotation; }
			set { this.localRotation = this.parentT == null ? value : Quaternion.Inverse(this.parentT.rotation) * value; }
		}

		public Vector3 position
		{
			get { return this.parentT == null ? this.localPosition : this.parentT.TransformPoint(this.localPosition); }
			set { this.localPosition = this.parentT == null ? value : this.parentT.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return this.position + this.rotation * Vector3.Scale(this.lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(this.rotation) * (p - this.position);
			Vector3 s = this.lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
	}

	// Anchors and pivot sit at the parent's centre, so the anchored position is the local x and y.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(this.localPosition.x, this.localPosition.y); }
			set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return this.enabledFlag; }
			set
			{
				if (this.enabledFlag == value) return;
				this.enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && this.gameObject.activeInHierarchy)
				{
					EngineHost.Send(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return this.enabledFlag && this.gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!this.gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine on the inactive " + this.name);
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineHost.coroutines.Add(co);
			co.Advance();
			return co;
		}
	}

	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal Action onDone;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return this.keepWaiting; }
		public void Reset() { }
	}

	// A coroutine runs on its behaviour: each yield value says when it goes on.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float wakeTime;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.stack.Push(routine);
		}

		internal bool atEndOfFrame { get { return this.waitingOn is WaitForEndOfFrame; } }

		internal bool Ready()
		{
			object w = this.waitingOn;
			if (w is WaitForSeconds) return Time.time >= this.wakeTime;
			AsyncOperation op = w as AsyncOperation;
			if (op != null) return op.isDone;
			Coroutine other = w as Coroutine;
			if (other != null) return other.finished;
			return true;
		}

		internal void Advance()
		{
			while (this.stack.Count > 0)
			{
				IEnumerator top = this.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					this.stack.Clear();
					break;
				}
				if (!more)
				{
					this.stack.Pop();
					continue;
				}
				object cur = top.Current;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null)
				{
					this.stack.Push(nested);
					continue;
				}
				this.waitingOn = cur;
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) this.wakeTime = Time.time + ws.seconds;
				return;
			}
			this.finished = true;
		}
	}

	// Copies a game object with its components and children, as Object.Instantiate does.
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Build(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				GameObject go = pair.Value as GameObject;
				if (go != null) go.building = false;
			}
			EngineHost.ActivateClone(copy);
			return copy;
		}

		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			// Each copy keeps its source's name here, whereas Unity adds " (Clone)" to the name of
			// the copied root.
			GameObject go = new GameObject(src.name, true);
			go.activeCache = false;
			go.selfActive = src.selfActive;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			if (src.transform is RectTransform)
			{
				go.transform.ConvertToRect();
				((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			}
			Transform t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = go.AddComponent(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)nc).enabledFlag = b.enabledFlag;
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) Build(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					// Private fields of game scripts are never copied here, whereas Unity also
					// copies those marked with SerializeField.
					if (!engine && !f.IsPublic) continue;
					if (!engine && !Serializable(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && t != typeof(object);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array arr = value as Array;
			if (arr != null)
			{
				Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
				return na;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) nl.Add(Remap(item, map));
				return nl;
			}
			// Other values, such as instances of serializable classes, are shared by reference
			// between the original and the copy here, whereas Unity gives the copy its own deep
			// copy of them.
			return value;
		}
	}
}
