// Stand-in for the iTween tweening library (iTween): each call adds an iTween component to the
// target, and the engine's frame loop (Update, Time.deltaTime) drives it. After "delay" seconds the
// tween runs for "time" seconds: ValueTo sends the eased value from "from" to "to" to the
// "onupdate" method (SendMessage on "onupdatetarget" or the target); MoveTo/MoveBy/MoveAdd/ScaleTo
// change the transform ("islocal" for local position) and ShakePosition shakes it, then puts it
// back. At the end the last value is applied and "oncomplete" is sent (to "oncompletetarget" or
// the target, with "oncompleteparams"); a "loopType" of "loop"/"pingPong" repeats instead.
// Stop(target) removes the target's tweens. Keys are case-insensitive; the default ease is
// easeOutExpo.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween is its own component: it is set up once from a lower-cased copy of the arguments,
/// reads its start values only after the delay, then applies the eased fraction every Update until
/// it finishes or loops.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeOutCubic,
		easeOutExpo,
		easeInOutExpo,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	enum Kind
	{
		Value,
		MoveTo,
		MoveAdd,
		ScaleTo,
		ShakePosition,
	}

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool isLocal;
	float elapsed;
	bool started;
	bool reverse;
	float fromValue;
	float toValue;
	Vector3 fromVector;
	Vector3 toVector;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments (keys and values must pair up)");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveAdd);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveAdd);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleTo);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ShakePosition);
	}

	/// <summary>Ends every tween on the target without sending oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish(false);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null || args == null)
		{
			return;
		}
		var tween = target.AddComponent<iTween>();
		tween.Setup(args, kind);
	}

	static Hashtable Lower(Hashtable args)
	{
		var table = new Hashtable(args.Count);
		foreach (DictionaryEntry entry in args)
		{
			table[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		return table;
	}

	void Setup(Hashtable rawArgs, Kind kind)
	{
		this.kind = kind;
		args = Lower(rawArgs);
		// Only "time" sets the length here, so a "speed" key is ignored and the tween lasts one
		// second. There is also no "ignoretimescale", so every tween follows the scaled deltaTime.
		// iTween reads both keys.
		time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1.0f;
		delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0.0f;
		isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		if (args.ContainsKey("easetype"))
		{
			object ease = args["easetype"];
			if (ease is EaseType)
			{
				easeType = (EaseType)ease;
			}
			else if (!Enum.TryParse(ease.ToString(), true, out easeType))
			{
				// Only five eases exist here. Any other name, such as "easeInQuad", falls back to
				// linear. iTween knows that name, and for an unknown one it warns and uses its
				// default ease.
				easeType = EaseType.linear;
			}
		}
		if (args.ContainsKey("looptype"))
		{
			object loop = args["looptype"];
			if (loop is LoopType)
			{
				loopType = (LoopType)loop;
			}
			else if (!Enum.TryParse(loop.ToString(), true, out loopType))
			{
				loopType = LoopType.none;
			}
		}
	}

	/// <summary>Reads the start and end values when the tween starts (after its delay).</summary>
	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Value:
				// Only numbers can be tweened here. A Vector3 or Color "from", which iTween's
				// ValueTo accepts, makes Convert.ToSingle throw.
				fromValue = Convert.ToSingle(args["from"]);
				toValue = Convert.ToSingle(args["to"]);
				break;
			case Kind.MoveTo:
				fromVector = Position;
				toVector = Target(fromVector, "position", false);
				break;
			case Kind.MoveAdd:
				fromVector = Position;
				toVector = fromVector + Target(Vector3.zero, "amount", true);
				break;
			case Kind.ScaleTo:
				fromVector = transform.localScale;
				toVector = Target(fromVector, "scale", false);
				break;
			case Kind.ShakePosition:
				fromVector = Position;
				toVector = Target(Vector3.zero, "amount", true);
				break;
		}
	}

	/// <summary>The whole vector under vectorKey, else the given x/y/z over the start (or added to it).</summary>
	Vector3 Target(Vector3 start, string vectorKey, bool relative)
	{
		if (args.ContainsKey(vectorKey) && args[vectorKey] is Vector3)
		{
			return (Vector3)args[vectorKey];
		}
		Vector3 v = relative ? Vector3.zero : start;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	void Update()
	{
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0.0f)
			{
				return;
			}
			Begin();
		}
		else
		{
			elapsed += Time.deltaTime;
		}
		float t = time > 0.0f ? Mathf.Clamp01(elapsed / time) : 1.0f;
		Apply(reverse ? 1.0f - t : t);
		if (t < 1.0f)
		{
			return;
		}
		switch (loopType)
		{
			case LoopType.loop:
				elapsed = 0.0f;
				break;
			case LoopType.pingPong:
				elapsed = 0.0f;
				reverse = !reverse;
				break;
			default:
				Finish(true);
				break;
		}
	}

	void Apply(float t)
	{
		float e = Ease(easeType, t);
		switch (kind)
		{
			case Kind.Value:
				Send("onupdate", "onupdatetarget", fromValue + (toValue - fromValue) * e);
				break;
			case Kind.MoveTo:
			case Kind.MoveAdd:
				Position = fromVector + (toVector - fromVector) * e;
				break;
			case Kind.ScaleTo:
				transform.localScale = fromVector + (toVector - fromVector) * e;
				break;
			case Kind.ShakePosition:
				if (t >= 1.0f)
				{
					Position = fromVector;
				}
				else
				{
					float fade = 1.0f - t;
					Position = fromVector + new Vector3(
						UnityEngine.Random.Range(-toVector.x, toVector.x) * fade,
						UnityEngine.Random.Range(-toVector.y, toVector.y) * fade,
						UnityEngine.Random.Range(-toVector.z, toVector.z) * fade);
				}
				break;
		}
	}

	void Finish(bool complete)
	{
		if (kind == Kind.ShakePosition && started)
		{
			Position = fromVector;
		}
		Destroy(this);
		enabled = false;
		if (complete && args.ContainsKey("oncomplete"))
		{
			Send("oncomplete", "oncompletetarget", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
		}
	}

	void Send(string key, string targetKey, object value)
	{
		if (!args.ContainsKey(key) || args[key] == null)
		{
			return;
		}
		GameObject receiver = args.ContainsKey(targetKey) && args[targetKey] is GameObject ? (GameObject)args[targetKey] : gameObject;
		object callback = args[key];
		if (callback is string)
		{
			receiver.SendMessage((string)callback, value, SendMessageOptions.DontRequireReceiver);
		}
		else if (callback is Action<object>)
		{
			((Action<object>)callback)(value);
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad:
				return -t * (t - 2.0f);
			case EaseType.easeOutCubic:
				t -= 1.0f;
				return t * t * t + 1.0f;
			case EaseType.easeOutExpo:
				return t >= 1.0f ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0.0f) return 0.0f;
				if (t >= 1.0f) return 1.0f;
				return t < 0.5f ? 0.5f * Mathf.Pow(2.0f, 20.0f * t - 10.0f) : 0.5f * (2.0f - Mathf.Pow(2.0f, -20.0f * t + 10.0f));
			default:
				return t;
		}
	}
}
