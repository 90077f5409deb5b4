// Stand-in for the Unity engine's animation parts: Animator (remembers what it was told to play and reports that
// state as played through, so code that waits for an animation goes on), AnimatorStateInfo, AnimationClip,
// RuntimeAnimatorController, and AnimationCurve/Keyframe with real Hermite evaluation.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// A plain writable field that defaults to 1, whereas in Unity length is read-only and
		/// comes from the clip's keyframes.
		/// </summary>
		public float length = 1f;
	}

	/// <summary>A blank controller: one blank clip (length 1) named after it.</summary>
	public class RuntimeAnimatorController : Object
	{
		private AnimationClip[] m_Clips;

		public AnimationClip[] animationClips
		{
			get { return m_Clips ?? (m_Clips = new[] { new AnimationClip { name = name } }); }
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		internal float m_Length;

		/// <summary>True for the state's name, its "Base Layer." path, or either's hash.</summary>
		public bool IsName(string name)
		{
			if (m_Name == null || name == null)
			{
				return false;
			}
			return name == m_Name || name == "Base Layer." + m_Name || Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash;
		}

		public int fullPathHash
		{
			get { return m_Name == null ? 0 : Animator.StringToHash("Base Layer." + m_Name); }
		}

		public int nameHash
		{
			get { return fullPathHash; }
		}

		public int shortNameHash
		{
			get { return m_Name == null ? 0 : Animator.StringToHash(m_Name); }
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}

		public float length
		{
			get { return m_Length; }
		}

		public bool loop
		{
			// Always false, whatever the clip, whereas Unity reports the state's looping setting.
			get { return false; }
		}
	}

	public class Animator : Behaviour
	{
		private string m_State;
		private readonly Dictionary<int, string> m_HashNames = new Dictionary<int, string>();
		private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		public RuntimeAnimatorController runtimeAnimatorController;

		/// <summary>Told each state an animator goes to (EngineHost.AnimatorStateEntered).</summary>
		internal static Action<Animator, string> s_StateEntered;

		private void SetState(string name)
		{
			m_State = name;
			m_HashNames[StringToHash(name)] = name;
			m_HashNames[StringToHash("Base Layer." + name)] = name;
			s_StateEntered?.Invoke(this, name);
		}

		/// <summary>
		/// A hash resolves only if an earlier SetState(string) on this animator recorded it; any
		/// other hash is silently ignored and the state stays as it was, whereas Unity can play any
		/// state of its controller by hash.
		/// </summary>
		private void SetState(int hash)
		{
			if (m_HashNames.TryGetValue(hash, out string name))
			{
				SetState(name);
			}
		}

		public void Play(string stateName)
		{
			SetState(StripLayer(stateName));
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName);
		}

		/// <summary>
		/// The layer and normalizedTime arguments are ignored: the state is entered as by
		/// Play(stateName), and GetCurrentAnimatorStateInfo still reports it finished rather than
		/// starting at normalizedTime.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(stateName);
		}

		public void Play(int stateNameHash)
		{
			SetState(stateNameHash);
		}

		public void Play(int stateNameHash, int layer)
		{
			SetState(stateNameHash);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			SetState(stateNameHash);
		}

		/// <summary>
		/// Switches at once with no blend, and transitionDuration, layer and normalizedTime are
		/// ignored in these overloads, whereas Unity blends over the given duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName);
		}

		public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime)
		{
			SetState(stateHashName);
		}

		/// <summary>A trigger is taken as going to the state of that name.</summary>
		public void SetTrigger(string name)
		{
			m_Parameters[name] = true;
			SetState(name);
		}

		public void SetTrigger(int id)
		{
			SetState(id);
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			m_Parameters[name] = value;
		}

		public float GetFloat(string name)
		{
			return m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		}

		/// <summary>The last played state, reported as played through.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = 1f, m_Length = 1f };
		}

		public void Rebind()
		{
			m_State = null;
			m_Parameters.Clear();
		}

		/// <summary>
		/// Empty, whereas Unity's Animator.Update advances the animator by deltaTime; nothing moves
		/// here.
		/// </summary>
		public void Update(float deltaTime)
		{
		}

		private static string StripLayer(string stateName)
		{
			return stateName != null && stateName.StartsWith("Base Layer.", StringComparison.Ordinal) ? stateName.Substring(11) : stateName;
		}

		/// <summary>A CRC-32 of the UTF-8 name.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>A curve of keys with tangents, evaluated by cubic Hermite interpolation, clamped outside its keys.</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null)
			{
				foreach (Keyframe k in keys)
				{
					AddKey(k);
				}
			}
		}

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys.Clear();
				if (value != null)
				{
					foreach (Keyframe k in value)
					{
						AddKey(k);
					}
				}
			}
		}

		public int length
		{
			get { return m_Keys.Count; }
		}

		public Keyframe this[int index]
		{
			get { return m_Keys[index]; }
		}

		/// <summary>Adds the key in time order; -1 if a key already has that time.</summary>
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time)
			{
				i++;
			}
			if (i < m_Keys.Count && m_Keys[i].time == key.time)
			{
				return -1;
			}
			m_Keys.Insert(i, key);
			return i;
		}

		/// <summary>Adds a key with smooth tangents from its neighbours.</summary>
		public int AddKey(float time, float value)
		{
			int i = AddKey(new Keyframe(time, value));
			if (i >= 0 && m_Keys.Count > 1)
			{
				Keyframe prev = m_Keys[Math.Max(0, i - 1)];
				Keyframe next = m_Keys[Math.Min(m_Keys.Count - 1, i + 1)];
				float dt = next.time - prev.time;
				float slope = dt > 0f ? (next.value - prev.value) / dt : 0f;
				m_Keys[i] = new Keyframe(time, value, slope, slope);
			}
			return i;
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0)
			{
				return 0f;
			}
			if (n == 1 || time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[n - 1].time)
			{
				return m_Keys[n - 1].value;
			}
			int i = 0;
			while (m_Keys[i + 1].time < time)
			{
				i++;
			}
			Keyframe a = m_Keys[i];
			Keyframe b = m_Keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f)
			{
				return b.value;
			}
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
