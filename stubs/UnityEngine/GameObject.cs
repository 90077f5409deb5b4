// Stand-in for the Unity engine's GameObject: a named holder of components with an active flag,
// placed in the transform tree; searches, AddComponent/GetComponent and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A GameObject keeps its components in one list, its transform first, and every component
	/// lookup scans that list and skips components that are no longer alive; the child and parent
	/// searches walk the transform tree. Activation changes go to EngineCore.RefreshActivation, and
	/// Find and the tag searches scan EngineCore.LiveObjects.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_ActiveCached;
		internal bool m_DontDestroyOnLoad;
		/// <summary>A template (prefab asset): never in a scene, never active in hierarchy.</summary>
		internal bool m_IsTemplate;
		internal bool m_Live;
		internal bool m_DestroyPending;
		private Transform m_Transform;

		/// <summary>
		/// Any string is accepted and compared here, unlike Unity, which throws when a tag not
		/// defined in the project is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, null)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub, unlike Unity, where a new GameObject
			// gets a plain Transform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineCore.Register(this, EngineCore.CreatingTemplate);
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsTemplate || m_Destroyed)
				{
					return false;
				}
				Transform t = m_Transform;
				while ((object)t != null)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
					t = t.m_Parent;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			EngineCore.RefreshActivation(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// ---- components ----

		public Component AddComponent(Type componentType)
		{
			return EngineCore.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (c.IsAlive && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c.IsAlive && c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.IsAlive && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => c.IsAlive && type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => c.IsAlive).OfType<T>().ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponents<T>());
		}

		/// <summary>Active for the component searches: every activeSelf up the tree (a prefab's objects count too).</summary>
		internal bool ActiveForSearch
		{
			get
			{
				if (m_Destroyed)
				{
					return false;
				}
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !ActiveForSearch)
			{
				yield break;
			}
			yield return this;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				foreach (GameObject g in child.m_GameObject.SelfAndDescendants(includeInactive))
				{
					yield return g;
				}
			}
		}

		internal IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
		{
			Transform t = m_Transform;
			while ((object)t != null)
			{
				if (includeInactive || t.m_GameObject.ActiveForSearch)
				{
					yield return t.m_GameObject;
				}
				t = t.m_Parent;
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			GetComponentsInChildren<T>(false, results);
		}

		public Component GetComponentInParent(Type type)
		{
			return GetComponentsInParent(type, false).FirstOrDefault();
		}

		public T GetComponentInParent<T>()
		{
			return GetComponentsInParent<T>(false).FirstOrDefault();
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return GetComponentsInParent(type, false);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			return SelfAndAncestors(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return SelfAndAncestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.IsAlive)
				{
					received |= EngineCore.InvokeMessage(mb, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- searches ----

		/// <summary>Finds an active object by name, or by path ("a/b/c", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject g in EngineCore.LiveObjects())
				{
					if (!g.activeInHierarchy || g.name != parts[parts.Length - 1])
					{
						continue;
					}
					Transform t = g.transform;
					bool ok = true;
					for (int i = parts.Length - 2; i >= 0; i--)
					{
						t = t.m_Parent;
						if ((object)t == null || t.name != parts[i])
						{
							ok = false;
							break;
						}
					}
					if (ok && (!rooted || (object)t.m_Parent == null))
					{
						return g;
					}
				}
				return null;
			}
			foreach (GameObject g in EngineCore.LiveObjects())
			{
				if (g.name == name && g.activeInHierarchy)
				{
					return g;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineCore.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
