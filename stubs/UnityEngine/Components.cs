// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the game drives.
// They keep what is set on them and return it; nothing is drawn or played. Camera and Physics do real
// ray geometry against box colliders so that taps reach the game's buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		// A new material has the standard "_Color" property; others exist once they are set.
		public Material() { this.colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			this.name = source.name;
			this.colors = new Dictionary<string, Color>(source.colors);
			this.floats = new Dictionary<string, float>(source.floats);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public bool HasProperty(string name) { return this.colors.ContainsKey(name) || this.floats.ContainsKey(name); }

		public Color GetColor(string name)
		{
			Color c;
			return this.colors.TryGetValue(name, out c) ? c : Color.clear;
		}

		public void SetColor(string name, Color value) { this.colors[name] = value; }

		public void SetFloat(string name, float value) { this.floats[name] = value; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;

		// One material per renderer: the instance the game tints is the one it reads back.
		public Material material
		{
			get
			{
				if (this.mat == null) this.mat = new Material();
				return this.mat;
			}
			set { this.mat = value; }
		}

		/// <summary>
		/// Same instance as material; in Unity, reading material gives the renderer its own copy of
		/// the shared one.
		/// </summary>
		public Material sharedMaterial
		{
			get { return this.material; }
			set { this.mat = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;

		public void SetVertexCount(int count) { Array.Resize(ref this.positions, count); }
		public void SetPosition(int index, Vector3 position) { this.positions[index] = position; }
		public void SetColors(Color start, Color end) { this.startColor = start; this.endColor = end; }
		public void SetWidth(float start, float end) { this.startWidth = start; this.endWidth = end; }
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
		Color[] pixels;
		public byte[] encoded;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			this.pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = this.pixels[(y + j) * this.width + x + i];
			}
			return block;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, this.pixels, Math.Min(colors.Length, this.pixels.Length)); }

		/// <summary>
		/// Empty here; in Unity it uploads changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		// No image decoder here: the bytes are kept and the texture keeps its size.
		public bool LoadImage(byte[] data)
		{
			this.encoded = data;
			return data != null && data.Length > 0;
		}
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Rect textureRect;
		public Texture2D texture;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>
		/// Colliders other than BoxCollider get zero-size bounds and are never hit by rays here;
		/// Unity uses each collider's real shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(this.transform.position, Vector3.zero); } }

		// Ray against the collider in world space; the distance along the ray, or -1.
		internal virtual float Raycast(Ray ray) { return -1f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		Vector3 Corner(int i)
		{
			Vector3 h = this.size * 0.5f;
			Vector3 local = this.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
			return this.transform.TransformPoint(local);
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 min = Corner(0), max = min;
				for (int i = 1; i < 8; i++)
				{
					Vector3 p = Corner(i);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				Bounds b = new Bounds();
				b.center = (min + max) * 0.5f;
				b.extents = (max - min) * 0.5f;
				return b;
			}
		}

		internal override float Raycast(Ray ray)
		{
			Vector3 o = this.transform.InverseTransformPoint(ray.origin) - this.center;
			Vector3 d = this.transform.InverseTransformPoint(ray.origin + ray.direction) - this.transform.InverseTransformPoint(ray.origin);
			Vector3 h = this.size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i]) return -1f;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return -1f;
			// A ray starting inside the box hits it at distance 0, whereas Unity's raycasts skip a
			// collider that contains the ray's origin.
			return Math.Max(near, 0f);
		}
	}

	public class Cloth : Component
	{
		public Vector3 externalAcceleration;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineHost.allObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					float t = c.Raycast(ray);
					if (t < 0 || t > maxDistance) continue;
					RaycastHit hit = new RaycastHit();
					hit.collider = c;
					hit.distance = t;
					hit.point = ray.GetPoint(t);
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.allObjects)
				{
					if (go.destroyed || !go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float aspect = (float)Screen.width / Screen.height;
			float nx = pos.x / Screen.width * 2f - 1f;
			float ny = pos.y / Screen.height * 2f - 1f;
			Quaternion rot = this.transform.rotation;
			if (this.orthographic)
			{
				Vector3 offset = new Vector3(nx * this.orthographicSize * aspect, ny * this.orthographicSize, 0f);
				return new Ray(this.transform.position + rot * offset, rot * Vector3.forward);
			}
			float tan = (float)Math.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
			// The perspective ray starts at the camera's position, where Unity starts it on the
			// near clip plane.
			return new Ray(this.transform.position, rot * new Vector3(nx * tan * aspect, ny * tan, 1f));
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();

		// There is no state machine here: the current state is whatever the host names.
		public string currentStateName = "";

		/// <summary>
		/// Uses string.GetHashCode, so hashes differ from Unity's and only match others made here
		/// in the same run.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void SetTrigger(string name) { this.triggers.Add(name); }
		public void SetBool(string name, bool value) { this.bools[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.shortNameHash = StringToHash(this.currentStateName);
			return info;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public void AddClip(AnimationClip clip, string name)
		{
			this.clips[name] = clip;
			AnimationState s = new AnimationState();
			s.length = clip.length;
			this.states[name] = s;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip c;
			return this.clips.TryGetValue(name, out c) ? c : null;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return this.states.TryGetValue(name, out s) ? s : null;
			}
		}

		/// <summary>
		/// Only records the name; the state's time never advances here, unlike Unity.
		/// </summary>
		public void Play(string name)
		{
			if (this.clips.ContainsKey(name)) this.playing = name;
		}

		public void Stop() { this.playing = null; }

		public void Stop(string name)
		{
			if (this.playing == name) this.playing = null;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public bool enableEmission = true;
		public float startLifetime = 5f;
		public float startSize = 1f;

		public void Play() { this.isPlaying = true; }
		public void Stop() { this.isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public float time;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		/// <summary>
		/// Stays true after Play until Stop, even for a clip that does not loop; Unity sets it
		/// false when such a clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		// With no clip there is nothing to play, as in Unity.
		public void Play() { this.isPlaying = this.clip != null; }
		public void Stop() { this.isPlaying = false; }
		/// <summary>
		/// The volume scale is ignored and nothing plays; Unity scales the source volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { this.oneShots.Add(clip); }
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { this.content = text; }

		public string text { get { return this.content; } }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;

		/// <summary>
		/// Switches at once, ignoring timeToReach; Unity blends to the snapshot over that many
		/// seconds.
		/// </summary>
		public void TransitionTo(float timeToReach)
		{
			this.audioMixer.currentSnapshot = this;
		}
	}

	// Groups and snapshots are made on first ask, each under its name.
	public class AudioMixer : Object
	{
		public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		public AudioMixerSnapshot currentSnapshot;

		/// <summary>
		/// Accepts any name and returns true; Unity returns false for a parameter the mixer does
		/// not expose.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			this.parameters[name] = value;
			return true;
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			if (!this.snapshots.TryGetValue(name, out s))
			{
				s = new AudioMixerSnapshot();
				s.name = name;
				s.audioMixer = this;
				this.snapshots[name] = s;
			}
			return s;
		}

		public AudioMixerGroup[] FindMatchingGroups(string path)
		{
			AudioMixerGroup g;
			if (!this.groups.TryGetValue(path, out g))
			{
				g = new AudioMixerGroup();
				g.name = path;
				g.audioMixer = this;
				this.groups[path] = g;
			}
			return new AudioMixerGroup[] { g };
		}
	}
}
