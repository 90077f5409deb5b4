// Stand-in for the Unity engine's serialization of scene and prefab objects: which fields are serialized,
// the copy that Instantiate makes (references inside the copied tree point at the copies), and the filling
// of serialized references that a scene or prefab file would have set (no such files exist here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
		private static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsEngineType(Type t)
		{
			return t.Assembly == s_EngineAssembly;
		}

		/// <summary>The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
			{
				return false;
			}
			if (f.Name.Contains("<"))
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>Instance fields of the type and its bases, below Object/Component/MonoBehaviour.</summary>
		internal static FieldInfo[] AllFields(Type type)
		{
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(type, out FieldInfo[] found))
				{
					return found;
				}
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
				}
				found = list.ToArray();
				s_Cache[type] = found;
				return found;
			}
		}

		internal static bool IsListType(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}
	}

	/// <summary>Instantiate's field copy.</summary>
	internal static class SerializedCopy
	{
		private static readonly object Skip = new object();

		internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb)
			{
				((Behaviour)dst).m_Enabled = sb.m_Enabled;
			}
			foreach (FieldInfo f in SerializedFields.AllFields(src.GetType()))
			{
				bool engine = SerializedFields.IsEngineType(f.DeclaringType);
				if (!engine && !SerializedFields.IsSerialized(f))
				{
					continue;
				}
				if (engine && (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)))
				{
					continue;
				}
				object v = CloneValue(f.GetValue(src), map, !engine, 0);
				if (!ReferenceEquals(v, Skip))
				{
					f.SetValue(dst, v);
				}
			}
		}

		private static object CloneValue(object v, Dictionary<object, object> map, bool strict, int depth)
		{
			if (v == null)
			{
				return null;
			}
			if (v is Object o)
			{
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
			{
				return v;
			}
			if (depth > 10)
			{
				return strict ? Skip : v;
			}
			if (v is UnityEngine.Events.UnityEventBase)
			{
				return Activator.CreateInstance(t, true);
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CloneValue(a.GetValue(i), map, strict, depth + 1);
					n.SetValue(ReferenceEquals(e, Skip) ? null : e, i);
				}
				return n;
			}
			if (SerializedFields.IsListType(t))
			{
				IList l = (IList)v;
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in l)
				{
					object e = CloneValue(item, map, strict, depth + 1);
					n.Add(ReferenceEquals(e, Skip) ? null : e);
				}
				return n;
			}
			if (t.IsSerializable && !t.Namespace.StartsWithOrdinal("System") && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true)
					: RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						bool engine = SerializedFields.IsEngineType(bt);
						if (!engine && !SerializedFields.IsSerialized(f))
						{
							continue;
						}
						object e = CloneValue(f.GetValue(v), map, strict && !engine, depth + 1);
						if (!ReferenceEquals(e, Skip))
						{
							f.SetValue(n, e);
						}
					}
				}
				return n;
			}
			return strict ? Skip : v;
		}

		private static bool StartsWithOrdinal(this string s, string prefix)
		{
			return s != null && s.StartsWith(prefix, StringComparison.Ordinal);
		}
	}

	/// <summary>
	/// Fills the serialized references left null on a component made for a scene or a prefab: a GameObject
	/// gets a new child named after the field, a component a new child carrying it (filled likewise; where an
	/// owner higher on the path, or a game component above it in the hierarchy, has that type, that owner; none of
	/// its own type), an asset a blank placeholder, an animation curve or a serializable object a new one (its fields
	/// filled likewise), an array or list an empty one. The resolver is asked first, for these and for arrays and
	/// lists left empty or with empty slots only. In a prefab, an object of its own named after the field (below
	/// the component's object, or below the object of the serializable object that holds the field) is what the
	/// field refers to, and those named after it and an index (from 0) are a list's entries; a serializable object
	/// so found has its fields filled below that object.
	/// </summary>
	internal static class SerializedFill
	{
		private const int MaxDepth = 16;

		/// <summary>The objects that prefab files name (Resources.LoadPrefab).</summary>
		internal static readonly HashSet<GameObject> s_Authored = new HashSet<GameObject>();

		internal static void Fill(Component c)
		{
			Fill(c, c, new List<Component> { c }, 0, c.transform);
		}

		/// <summary>Fills the holder's fields: the component's own, or those of a serializable object it holds (at
		/// that depth; Unity stops at 10); a prefab's objects named after them are looked for below the scope.</summary>
		private static void Fill(Component c, object holder, List<Component> path, int depth, Transform scope)
		{
			if (holder is Animator animator && animator.runtimeAnimatorController == null)
			{
				// a scene's animator has its controller
				animator.runtimeAnimatorController = (RuntimeAnimatorController)Assets.Placeholder(typeof(RuntimeAnimatorController), c.name);
			}
			if (path.Count > MaxDepth || depth > 10)
			{
				return;
			}
			foreach (FieldInfo f in SerializedFields.AllFields(holder.GetType()))
			{
				if (SerializedFields.IsEngineType(f.DeclaringType) || !SerializedFields.IsSerialized(f))
				{
					continue;
				}
				object current = f.GetValue(holder);
				// an empty array or list, or one of empty slots (a field initializer's), is still asked about: a scene
				// file sets its entries
				bool emptyList = current is ICollection collection && collection.Cast<object>().All(e => e == null);
				if (!emptyList && (current is Object o ? !Object.IsNull(o) : current != null))
				{
					continue;
				}
				Type ft = f.FieldType;
				object value = null;
				if (EngineHost.SerializedFieldResolver != null)
				{
					value = EngineHost.SerializedFieldResolver(c, f);
					if (value != null && ft.IsInstanceOfType(value))
					{
						f.SetValue(holder, value);
						continue;
					}
					if (ReferenceEquals(value, EngineHost.Unassigned))
					{
						continue;
					}
					value = null;
				}
				object named = Authored(c, f.FieldType, f.Name, path, depth, scope);
				if (named != null)
				{
					f.SetValue(holder, named);
					continue;
				}
				if (emptyList)
				{
					continue;
				}
				if (ft.IsArray)
				{
					value = Array.CreateInstance(ft.GetElementType(), 0);
				}
				else if (SerializedFields.IsListType(ft))
				{
					value = Activator.CreateInstance(ft);
				}
				else if (ft == typeof(GameObject))
				{
					value = NewChild(c.transform, f.Name);
				}
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					Type concrete = Concrete(ft);
					if (concrete == null)
					{
						continue;
					}
					// a view's reference to its owner (a component of that type higher on the path, or a game component
					// of that type above it in the hierarchy) is that owner
					Component owner = path.FindLast(p => p != c && p.GetType() == concrete);
					if (owner == null && !SerializedFields.IsEngineType(concrete) && c.transform.parent != null)
					{
						owner = c.transform.parent.GetComponentsInParent(concrete, true).FirstOrDefault(p => p.GetType() == concrete);
					}
					if (owner != null)
					{
						f.SetValue(holder, owner);
						continue;
					}
					if (concrete == c.GetType())
					{
						continue;
					}
					GameObject child = NewChild(c.transform, f.Name);
					if (typeof(Transform).IsAssignableFrom(concrete))
					{
						value = child.transform;
					}
					else
					{
						Component nc;
						try
						{
							nc = child.AddComponent(concrete);
						}
						catch (Exception e)
						{
							Debug.LogException(e);
							continue;
						}
						if (nc == null)
						{
							continue;
						}
						path.Add(nc);
						Fill(nc, nc, path, 0, nc.transform);
						path.RemoveAt(path.Count - 1);
						value = nc;
					}
				}
				else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					value = Assets.Placeholder(ft, f.Name);
				}
				else if (ft == typeof(AnimationCurve))
				{
					// Unity's serializer never leaves a curve or a serializable object null: one never edited is empty
					value = new AnimationCurve();
				}
				else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) != null
					&& !typeof(Delegate).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
				{
					value = Activator.CreateInstance(ft);
					Fill(c, value, path, depth + 1, scope);
				}
				if (value != null)
				{
					f.SetValue(holder, value);
				}
			}
		}

		/// <summary>What a prefab's own objects named after the field give it (see the class), or null.</summary>
		private static object Authored(Component c, Type ft, string name, List<Component> path, int depth, Transform scope)
		{
			if (s_Authored.Count == 0)
			{
				return null;
			}
			Type element = ft.IsArray ? ft.GetElementType() : SerializedFields.IsListType(ft) ? ft.GetGenericArguments()[0] : null;
			if (element == null)
			{
				GameObject single = FindAuthored(scope, name);
				return single == null ? null : Refer(c, single, ft, path, depth);
			}
			var entries = new List<object>();
			for (GameObject go; (go = FindAuthored(scope, name + entries.Count)) != null;)
			{
				object entry = Refer(c, go, element, path, depth);
				if (entry == null)
				{
					break;
				}
				entries.Add(entry);
			}
			if (entries.Count == 0)
			{
				return null;
			}
			IList list = ft.IsArray ? Array.CreateInstance(element, entries.Count) : (IList)Activator.CreateInstance(ft);
			for (int i = 0; i < entries.Count; i++)
			{
				if (ft.IsArray)
				{
					list[i] = entries[i];
				}
				else
				{
					list.Add(entries[i]);
				}
			}
			return list;
		}

		/// <summary>The object as a value of that type: itself, its transform, its component of that type, or a new
		/// serializable object filled below it; null when it has none of these.</summary>
		private static object Refer(Component c, GameObject go, Type type, List<Component> path, int depth)
		{
			if (type == typeof(GameObject))
			{
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component found = go.GetComponent(type);
				return Object.IsNull(found) ? null : found;
			}
			if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object value = Activator.CreateInstance(type);
				Fill(c, value, path, depth + 1, go.transform);
				return value;
			}
			return null;
		}

		/// <summary>The prefab's own object of that name below the scope, nearest first.</summary>
		private static GameObject FindAuthored(Transform scope, string name)
		{
			var queue = new Queue<Transform>();
			queue.Enqueue(scope);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				for (int i = 0; i < t.childCount; i++)
				{
					Transform child = t.GetChild(i);
					if (child.name == name && s_Authored.Contains(child.gameObject))
					{
						return child.gameObject;
					}
					queue.Enqueue(child);
				}
			}
			return null;
		}

		private static GameObject NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>The type to create for a component field (a plain stand-in for the engine's abstract ones).</summary>
		private static Type Concrete(Type t)
		{
			if (!t.IsAbstract && !t.IsInterface && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
			{
				return t;
			}
			if (t == typeof(UnityEngine.UI.Graphic) || t == typeof(UnityEngine.UI.MaskableGraphic))
			{
				return typeof(UnityEngine.UI.Image);
			}
			return null;
		}
	}
}
