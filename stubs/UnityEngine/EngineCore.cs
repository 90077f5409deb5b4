// Stand-in for the Unity engine's player loop and object bookkeeping: the live objects, the life-cycle
// messages found by reflection (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// activation changes, Destroy at the end of the frame, Instantiate (cloning with reference remapping)
// and the filling of serialized references that a scene or prefab file would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineCore
	{
		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		private static int s_InertDepth;
		internal static Action s_BeforeFrame;
		internal static Action s_AfterFrame;

		/// <summary>New objects made while this is true are inert (templates/under construction): no life cycle.</summary>
		internal static bool CreatingTemplate
		{
			get { return s_InertDepth > 0; }
		}

		internal static void Register(GameObject go, bool inert)
		{
			go.m_IsTemplate = inert;
			if (!inert)
			{
				go.m_Live = true;
				go.m_ActiveCached = true;
				s_Objects.Add(go);
			}
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed).ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (GameObject g in LiveObjects())
			{
				if (!includeInactive && !g.activeInHierarchy)
				{
					continue;
				}
				// A type that GameObject is assignable to, such as Object, yields only the
				// GameObjects and none of their components, whereas a search by Object in Unity
				// returns components as well.
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					yield return g;
					continue;
				}
				foreach (Component c in g.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		// ---------------------------------------------------------------- reflection

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = (type, name);
			if (s_Methods.TryGetValue(key, out MethodInfo found))
			{
				return found;
			}
			MethodInfo m = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null)
				{
					break;
				}
			}
			s_Methods[key] = m;
			return m;
		}

		/// <summary>Calls a life-cycle message if the behaviour has it; an exception is logged and swallowed.</summary>
		internal static object CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		private static MethodInfo FindMethodWithArg(Type type, string name, object value, out bool takesArg)
		{
			takesArg = false;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						return m;
					}
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						takesArg = true;
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>SendMessage: calls the named method (with or without the value); true if there was one.</summary>
		internal static bool InvokeMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethodWithArg(mb.GetType(), name, value, out bool takesArg);
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(mb, takesArg ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		/// <summary>StartCoroutine(string): calls the named method and returns its routine.</summary>
		internal static IEnumerator CallCoroutineMethod(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethodWithArg(mb.GetType(), name, value, out bool takesArg);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			try
			{
				return (IEnumerator)m.Invoke(mb, takesArg ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---------------------------------------------------------------- components and activation

		private static Component CreateComponentInstance(Type type)
		{
			return (Component)Activator.CreateInstance(type, true);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return go.transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && go.GetComponent(t) == null)
					{
						AddComponent(go, t);
					}
				}
			}
			Component c = CreateComponentInstance(type);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsTemplate)
			{
				s_Behaviours.Add(mb);
				if (go.m_ActiveCached)
				{
					Activate(mb);
				}
			}
			return c;
		}

		/// <summary>Awake (once) and OnEnable (if enabled) for a behaviour whose object is active.</summary>
		private static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.m_ActiveCached)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		private static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || (object)mb.m_GameObject == null || !mb.m_GameObject.m_ActiveCached)
			{
				return;
			}
			if (mb.m_Enabled)
			{
				Activate(mb);
			}
			else
			{
				Deactivate(mb);
			}
		}

		internal static void OnParentChanged(Transform t)
		{
			RefreshActivation(t.gameObject);
			foreach (GameObject g in t.gameObject.SelfAndDescendants(false).ToArray())
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && g.m_ActiveCached)
					{
						CallMessage(mb, "OnTransformParentChanged");
					}
				}
			}
		}

		/// <summary>Brings the life cycle of a subtree in line with its active-in-hierarchy state.</summary>
		internal static void RefreshActivation(GameObject root)
		{
			if (root.m_IsTemplate || root.m_Destroyed)
			{
				return;
			}
			foreach (GameObject g in root.SelfAndDescendants(true).ToArray())
			{
				if (g.m_Destroyed || g.m_IsTemplate)
				{
					continue;
				}
				bool active = g.activeInHierarchy;
				if (active == g.m_ActiveCached)
				{
					continue;
				}
				g.m_ActiveCached = active;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
					{
						continue;
					}
					if (g.m_ActiveCached != active)
					{
						break;
					}
					if (active)
					{
						Activate(mb);
					}
					else
					{
						Deactivate(mb);
						Coroutines.StopAll(mb);
					}
				}
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : -1f));
		}

		private static void ProcessPendingDestroy()
		{
			if (s_PendingDestroy.Count == 0)
			{
				return;
			}
			var due = s_PendingDestroy.Where(p => p.Value <= Time.time).ToList();
			s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due)
			{
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				DestroyGameObject(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				Coroutines.StopAll(mb);
				if (mb.m_Awoken)
				{
					CallMessage(mb, "OnDestroy");
				}
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			if ((object)go != null)
			{
				go.m_Components.Remove(c);
			}
		}

		private static void DestroyGameObject(GameObject root)
		{
			GameObject[] all = root.SelfAndDescendants(true).ToArray();
			foreach (GameObject g in all)
			{
				g.m_DestroyPending = true;
			}
			// OnDisable on everything that was enabled, then OnDestroy
			foreach (GameObject g in all)
			{
				if (g.m_ActiveCached)
				{
					g.m_ActiveCached = false;
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Deactivate(mb);
							Coroutines.StopAll(mb);
						}
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						Coroutines.StopAll(mb);
						if (mb.m_Awoken && !mb.m_Destroyed)
						{
							CallMessage(mb, "OnDestroy");
						}
						s_Behaviours.Remove(mb);
					}
				}
			}
			Transform rt = root.transform;
			if ((object)rt.m_Parent != null)
			{
				rt.m_Parent.m_Children.Remove(rt);
				rt.m_Parent = null;
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
				}
				g.m_Destroyed = true;
				s_Objects.Remove(g);
			}
		}

		// ---------------------------------------------------------------- frame loop

		internal static void RunFrame()
		{
			s_BeforeFrame?.Invoke();
			Time.Advance();
			UnityEngine.SceneManagement.SceneManager.ProcessPendingLoad();
			RunStarts();
			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1E-06f && Time.fixedDeltaTime > 0f)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (IsRunnable(mb) && mb.m_Started)
					{
						CallMessage(mb, "FixedUpdate");
					}
				}
				Contacts.Step();
				Time.s_InFixedStep = false;
			}
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (IsRunnable(mb) && mb.m_Started)
				{
					CallMessage(mb, "Update");
				}
			}
			RunStarts();
			Coroutines.RunPhase(false);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (IsRunnable(mb) && mb.m_Started)
				{
					CallMessage(mb, "LateUpdate");
				}
			}
			Coroutines.RunPhase(true);
			ProcessPendingDestroy();
			s_AfterFrame?.Invoke();
		}

		private static bool IsRunnable(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_OnEnableCalled && mb.m_GameObject.m_ActiveCached;
		}

		/// <summary>Start for every runnable behaviour that has not started (also those made by a Start).</summary>
		private static void RunStarts()
		{
			// The passes are capped at 100 per call, unlike Unity, which has no such cap. Each
			// pass picks up behaviours added by the Starts of the pass before. A Start that adds a
			// behaviour whose Start adds another gets through two more passes. Behaviours still
			// pending after 100 passes start at the next RunStarts call.
			for (int guard = 0; guard < 100; guard++)
			{
				MonoBehaviour[] pending = s_Behaviours.Where(mb => !mb.m_Started && IsRunnable(mb)).ToArray();
				if (pending.Length == 0)
				{
					return;
				}
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.m_Started || !IsRunnable(mb))
					{
						continue;
					}
					mb.m_Started = true;
					object r = CallMessage(mb, "Start");
					if (r is IEnumerator routine)
					{
						Coroutines.Start(mb, routine, "Start");
					}
				}
			}
		}

		/// <summary>Destroys every live object and clears the state (for tests).</summary>
		internal static void Reset()
		{
			foreach (GameObject g in s_Objects.ToArray())
			{
				if (!g.m_Destroyed && (object)g.transform.m_Parent == null)
				{
					DestroyGameObject(g);
				}
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			Coroutines.Clear();
			s_InertDepth = 0;
		}

		/// <summary>Scene change: destroys each root object not kept by DontDestroyOnLoad.</summary>
		internal static void DestroySceneObjects()
		{
			foreach (GameObject g in s_Objects.ToArray())
			{
				if (!g.m_Destroyed && (object)g.transform.m_Parent == null && !g.m_DontDestroyOnLoad)
				{
					DestroyGameObject(g);
				}
			}
		}

		// ---------------------------------------------------------------- making objects live

		internal static void BeginInert()
		{
			s_InertDepth++;
		}

		internal static void EndInert()
		{
			s_InertDepth--;
		}

		/// <summary>Makes an inert (under construction) tree live and runs its life cycle.</summary>
		internal static void MakeLive(GameObject root)
		{
			foreach (GameObject g in root.SelfAndDescendants(true).ToArray())
			{
				if (!g.m_IsTemplate)
				{
					continue;
				}
				g.m_IsTemplate = false;
				g.m_Live = true;
				s_Objects.Add(g);
				foreach (Component c in g.m_Components)
				{
					if (c is MonoBehaviour mb)
					{
						s_Behaviours.Add(mb);
					}
				}
			}
			RefreshActivation(root);
		}

		/// <summary>Creates a root object for the current scene with the component, its references filled.</summary>
		internal static Component CreateSceneObject(Type type)
		{
			BeginInert();
			Component c;
			try
			{
				GameObject go = new GameObject(type.Name);
				c = go.AddComponent(type);
				SerializedFill.Fill(c);
			}
			finally
			{
				EndInert();
			}
			MakeLive(c.gameObject);
			return c;
		}

		// ---------------------------------------------------------------- Instantiate

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if ((object)srcGo == null && (object)srcComp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if ((object)srcGo == null)
			{
				srcGo = srcComp.gameObject;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			BeginInert();
			try
			{
				clone = CloneTree(srcGo, null, map, pairs);
				clone.name = srcGo.name + "(Clone)";
				foreach (var p in pairs)
				{
					SerializedCopy.CopyFields(p.Key, p.Value, map);
				}
			}
			finally
			{
				EndInert();
			}
			Transform t = clone.transform;
			if ((object)parent != null)
			{
				Vector3 lp = t.localPosition;
				Quaternion lr = t.localRotation;
				Vector3 ls = t.localScale;
				t.m_Parent = parent;
				parent.m_Children.Add(t);
				if (worldPositionStays)
				{
					t.position = lp;
					t.rotation = lr;
				}
				if (parent.gameObject.m_IsTemplate)
				{
					// stays inert under a template
					return (object)srcComp != null ? (Object)map[srcComp] : clone;
				}
			}
			if (position.HasValue)
			{
				t.position = position.Value;
			}
			if (rotation.HasValue)
			{
				t.rotation = rotation.Value;
			}
			MakeLive(clone);
			return (object)srcComp != null ? (Object)map[srcComp] : clone;
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			Transform st = src.transform;
			Transform dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (st is RectTransform srt && dt is RectTransform drt)
			{
				drt.anchorMin = srt.anchorMin;
				drt.anchorMax = srt.anchorMax;
				drt.sizeDelta = srt.sizeDelta;
				drt.pivot = srt.pivot;
			}
			if ((object)parent != null)
			{
				dt.m_Parent = parent;
				parent.m_Children.Add(dt);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component n = CreateComponentInstance(c.GetType());
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_Children.ToArray())
			{
				CloneTree(child.gameObject, dt, map, pairs);
			}
			return dst;
		}
	}
}
