// Stand-in for ObdaVaniTween, the outside tween library that CCActions, CC3Node and GuideOwl call.
// Each tween is one ObdaVaniTween component on the GameObject it moves; its Update eases the value frame by frame
// and, when the time is up, sets the end value, removes itself and calls the "oncomplete" method.
using System.Collections;
using System.Reflection;
using UnityEngine;

public class ObdaVaniTween : MonoBehaviour
{
	private enum Kind { MoveTo, MoveBy, MoveOnPath, ScaleTo, ScaleBy, RotateTo, RotateBy, ColorTo }

	private Kind kind;
	private Hashtable args;
	private float time;
	private float delay;
	private float runTime;
	private string easeType;
	private string tweenName;
	private bool isLocal;
	private bool isUnityTime;
	private float amountFactor = 1f;
	private bool started;
	private bool paused;
	private bool done;

	private Vector3 from;
	private Vector3 to;
	private Color fromColor;
	private Color toColor;
	private Vector3[] path;

	// ---- the calls the game makes ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, args.Contains("path") ? Kind.MoveOnPath : Kind.MoveTo, 1f);
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy, 1f); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo, 1f); }

	// amount multiplies localScale component by component
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy, 1f); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo, 1f); }

	// amount in full turns (CCRotateBy and CC3RotateBy divide their degrees by 360)
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy, 360f); }

	// amount in degrees (CCDelayTime adds zero for its duration)
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy, 1f); }

	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorTo, 1f); }

	public static void Pause(GameObject target)
	{
		foreach (ObdaVaniTween tween in target.GetComponents<ObdaVaniTween>())
		{
			tween.paused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (ObdaVaniTween tween in target.GetComponents<ObdaVaniTween>())
		{
			tween.paused = false;
		}
	}

	// stops every tween on the object; no completion calls
	public static void StopOneGameobject(GameObject target)
	{
		foreach (ObdaVaniTween tween in target.GetComponents<ObdaVaniTween>())
		{
			tween.Stop();
		}
	}

	// stops the tweens on the object whose "name" key is the given name; no completion calls
	public static void StopOneGameObjectByName(GameObject target, string name)
	{
		foreach (ObdaVaniTween tween in target.GetComponents<ObdaVaniTween>())
		{
			if (tween.tweenName == name)
			{
				tween.Stop();
			}
		}
	}

	// paths are straight segments between their points; a percent is a share of the whole length

	public static float PathLength(Vector3[] path)
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			length += (path[i] - path[i - 1]).magnitude;
		}
		return length;
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float left = PathLength(path) * Clamp01(percent);
		for (int i = 1; i < path.Length; i++)
		{
			float segment = (path[i] - path[i - 1]).magnitude;
			if (left <= segment && segment > 0f)
			{
				return path[i - 1] + (path[i] - path[i - 1]) * (left / segment);
			}
			left -= segment;
		}
		return path[path.Length - 1];
	}

	public static void PutOnPathLocal(GameObject target, Vector3[] path, float percent)
	{
		target.transform.localPosition = PointOnPath(path, percent);
	}

	// ---- one running tween ----

	private static void Launch(GameObject target, Hashtable args, Kind kind, float amountFactor)
	{
		ObdaVaniTween tween = target.AddComponent<ObdaVaniTween>();
		tween.kind = kind;
		tween.args = args;
		tween.amountFactor = amountFactor;
		tween.time = Get(args, "time", 0f);
		tween.delay = Get(args, "delay", 0f);
		tween.easeType = Get(args, "easeType", "linear");
		tween.tweenName = Get<string>(args, "name", null);
		tween.isLocal = Get(args, "islocal", false);
		tween.isUnityTime = Get(args, "jwisunitytime", false);
		// "loopType": the game only ever passes "none"; "includechildren": always false.
	}

	private static T Get<T>(Hashtable args, string key, T otherwise)
	{
		return args.Contains(key) ? (T)args[key] : otherwise;
	}

	private void Stop()
	{
		if (!this.done)
		{
			this.done = true;
			Destroy(this);
		}
	}

	private void Update()
	{
		if (this.done || this.paused)
		{
			return;
		}
		this.runTime += this.isUnityTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (this.runTime < this.delay)
		{
			return;
		}
		if (!this.started)
		{
			this.started = true;
			this.TakeStartValues();
		}
		float percent = this.time > 0f ? Clamp01((this.runTime - this.delay) / this.time) : 1f;
		if (percent < 1f)
		{
			this.Apply(Ease(this.easeType, percent));
		}
		else
		{
			this.Apply(1f);
			this.Complete();
		}
	}

	private void TakeStartValues()
	{
		switch (this.kind)
		{
			case Kind.MoveTo:
				this.from = this.GetPosition();
				this.to = (Vector3)this.args["position"];
				break;
			case Kind.MoveBy:
				this.from = this.GetPosition();
				this.to = this.from + (Vector3)this.args["amount"];
				break;
			case Kind.MoveOnPath:
				this.path = (Vector3[])this.args["path"];
				if (Get(this.args, "movetopath", false))
				{
					Vector3[] withStart = new Vector3[this.path.Length + 1];
					withStart[0] = this.GetPosition();
					this.path.CopyTo(withStart, 1);
					this.path = withStart;
				}
				break;
			case Kind.ScaleTo:
				this.from = this.transform.localScale;
				this.to = (Vector3)this.args["scale"];
				break;
			case Kind.ScaleBy:
				Vector3 by = (Vector3)this.args["amount"];
				this.from = this.transform.localScale;
				this.to = new Vector3(this.from.x * by.x, this.from.y * by.y, this.from.z * by.z);
				break;
			case Kind.RotateTo:
				Vector3 rotation = (Vector3)this.args["rotation"];
				this.from = this.GetAngles();
				this.to = this.from + new Vector3(ShortestTurn(this.from.x, rotation.x), ShortestTurn(this.from.y, rotation.y), ShortestTurn(this.from.z, rotation.z));
				break;
			case Kind.RotateBy:
				this.from = this.GetAngles();
				this.to = this.from + (Vector3)this.args["amount"] * this.amountFactor;
				break;
			case Kind.ColorTo:
				this.toColor = (Color)this.args["color"];
				this.fromColor = this.GetColor();
				break;
		}
	}

	private void Apply(float eased)
	{
		Vector3 value = eased == 1f ? this.to : this.from + (this.to - this.from) * eased;
		switch (this.kind)
		{
			case Kind.MoveTo:
			case Kind.MoveBy:
				this.SetPosition(value);
				break;
			case Kind.MoveOnPath:
				this.SetPosition(PointOnPath(this.path, eased));
				break;
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				this.transform.localScale = value;
				break;
			case Kind.RotateTo:
			case Kind.RotateBy:
				if (this.isLocal)
				{
					this.transform.localEulerAngles = value;
				}
				else
				{
					this.transform.eulerAngles = value;
				}
				break;
			case Kind.ColorTo:
				Color a = this.fromColor;
				Color b = this.toColor;
				this.SetColor(eased == 1f ? b : new Color(a.r + (b.r - a.r) * eased, a.g + (b.g - a.g) * eased, a.b + (b.b - a.b) * eased, a.a + (b.a - a.a) * eased));
				break;
		}
	}

	// the end value is set; the tween leaves, then calls back (the callback may start the next tween here)
	private void Complete()
	{
		this.done = true;
		Destroy(this);
		string method = Get<string>(this.args, "oncomplete", null);
		object target = Get<object>(this.args, "oncompletetarget", null);
		if (method == null || target == null)
		{
			return;
		}
		MethodInfo info = target.GetType().GetMethod(method);
		if (info.GetParameters().Length == 1)
		{
			info.Invoke(target, new object[] { Get<object>(this.args, "oncompleteparams", null) });
		}
		else
		{
			info.Invoke(target, null);
		}
	}

	private Vector3 GetPosition()
	{
		return this.isLocal ? this.transform.localPosition : this.transform.position;
	}

	private void SetPosition(Vector3 value)
	{
		if (this.isLocal)
		{
			this.transform.localPosition = value;
		}
		else
		{
			this.transform.position = value;
		}
	}

	private Vector3 GetAngles()
	{
		return this.isLocal ? this.transform.localEulerAngles : this.transform.eulerAngles;
	}

	// the colour is looked for in the order CCActions reads the start colour: Image, Text, Light, Renderer
	private Color GetColor()
	{
		UnityEngine.UI.Image image = this.GetComponent<UnityEngine.UI.Image>();
		if (image != null)
		{
			return image.color;
		}
		UnityEngine.UI.Text text = this.GetComponent<UnityEngine.UI.Text>();
		if (text != null)
		{
			return text.color;
		}
		Light light = this.GetComponent<Light>();
		if (light != null)
		{
			return light.color;
		}
		Renderer renderer = this.GetComponent<Renderer>();
		if (renderer != null)
		{
			string property = Get<string>(this.args, "namedcolorvalue", null);
			return property != null ? renderer.material.GetColor(property) : renderer.material.color;
		}
		return this.toColor;
	}

	private void SetColor(Color value)
	{
		UnityEngine.UI.Image image = this.GetComponent<UnityEngine.UI.Image>();
		if (image != null)
		{
			image.color = value;
			return;
		}
		UnityEngine.UI.Text text = this.GetComponent<UnityEngine.UI.Text>();
		if (text != null)
		{
			text.color = value;
			return;
		}
		Light light = this.GetComponent<Light>();
		if (light != null)
		{
			light.color = value;
			return;
		}
		Renderer renderer = this.GetComponent<Renderer>();
		if (renderer != null)
		{
			string property = Get<string>(this.args, "namedcolorvalue", null);
			if (property != null)
			{
				renderer.material.SetColor(property, value);
			}
			else
			{
				renderer.material.color = value;
			}
		}
	}

	// ---- numbers ----

	private static float Clamp01(float value)
	{
		return value < 0f ? 0f : (value > 1f ? 1f : value);
	}

	// the turn in degrees, within -180..180, that takes angle a to angle b
	private static float ShortestTurn(float a, float b)
	{
		float turn = (b - a) % 360f;
		if (turn > 180f)
		{
			turn -= 360f;
		}
		else if (turn < -180f)
		{
			turn += 360f;
		}
		return turn;
	}

	// the eases the CC… actions name, from their usual formulas; t and the result run 0..1 (back and elastic overshoot)
	private static float Ease(string name, float t)
	{
		const double back = 1.70158;
		double x = t;
		switch (name)
		{
			case "easeInQuad":
				return (float)(x * x);
			case "easeOutQuad":
				return (float)(1 - (1 - x) * (1 - x));
			case "easeInOutQuad":
				return (float)(x < 0.5 ? 2 * x * x : 1 - System.Math.Pow(-2 * x + 2, 2) / 2);
			case "easeInSine":
				return (float)(1 - System.Math.Cos(x * System.Math.PI / 2));
			case "easeInOutSine":
				return (float)(-(System.Math.Cos(System.Math.PI * x) - 1) / 2);
			case "easeInOutQuart":
				return (float)(x < 0.5 ? 8 * x * x * x * x : 1 - System.Math.Pow(-2 * x + 2, 4) / 2);
			case "easeInBack":
				return (float)((back + 1) * x * x * x - back * x * x);
			case "easeOutBack":
				return (float)(1 + (back + 1) * System.Math.Pow(x - 1, 3) + back * System.Math.Pow(x - 1, 2));
			case "easeInElastic":
				return x <= 0 ? 0f : (x >= 1 ? 1f : (float)(-System.Math.Pow(2, 10 * x - 10) * System.Math.Sin((10 * x - 10.75) * 2 * System.Math.PI / 3)));
			case "easeOutElastic":
				return x <= 0 ? 0f : (x >= 1 ? 1f : (float)(System.Math.Pow(2, -10 * x) * System.Math.Sin((10 * x - 0.75) * 2 * System.Math.PI / 3) + 1));
			case "easeOutBounce":
				return (float)Bounce(x);
			default:
				return t;
		}
	}

	private static double Bounce(double x)
	{
		const double n = 7.5625;
		const double d = 2.75;
		if (x < 1 / d)
		{
			return n * x * x;
		}
		if (x < 2 / d)
		{
			x -= 1.5 / d;
			return n * x * x + 0.75;
		}
		if (x < 2.5 / d)
		{
			x -= 2.25 / d;
			return n * x * x + 0.9375;
		}
		x -= 2.625 / d;
		return n * x * x + 0.984375;
	}
}
