// Stand-in for the Unity engine's Resources and AssetBundle loading. Resources.Load reads
// Assets/Resources/<path>.<ext>: text/bytes files as TextAsset, <path>.prefab as a prefab (its plainest view:
// the class names of the root object's components, one a line, "/Name" a child with the components named after it,
// "off" after a class name that component disabled, "# " lines are comments),
// images, sounds and animator controllers (.controller) as blank assets; missing art gives a blank placeholder
// with that name, anything else missing gives null.
// An AssetBundle is a plain folder (or a zip file) read the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static string Root
		{
			get { return Path.Combine(Application.dataPath, "Resources"); }
		}

		internal static void ClearCache()
		{
			s_Cache.Clear();
			AssetFiles.ClearTemplates();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			path = path.Replace('\\', '/').Trim('/');
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && cached)
			{
				return cached;
			}
			Object result = null;
			foreach (string file in AssetFiles.Candidates(Root, path))
			{
				result = AssetFiles.LoadFile(file, systemTypeInstance);
				if (result != null)
				{
					break;
				}
			}
			if (result == null && AssetFiles.IsArtType(systemTypeInstance))
			{
				int slash = path.LastIndexOf('/');
				result = Assets.Placeholder(systemTypeInstance, slash >= 0 ? path.Substring(slash + 1) : path);
			}
			if (result != null)
			{
				s_Cache[key] = result;
			}
			return result;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		/// <summary>Everything the folder (and its sub-folders) holds of the type; a single file's own asset.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			var results = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
					Object o = Load(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length), systemTypeInstance);
					if (o != null && systemTypeInstance.IsInstanceOfType(o))
					{
						results.Add(o);
					}
				}
			}
			else
			{
				foreach (string file in AssetFiles.Candidates(Root, path))
				{
					Object o = AssetFiles.LoadFile(file, systemTypeInstance);
					if (o != null)
					{
						results.Add(o);
						break;
					}
				}
			}
			Array typed = Array.CreateInstance(systemTypeInstance, results.Count);
			for (int i = 0; i < results.Count; i++)
			{
				typed.SetValue(results[i], i);
			}
			return (Object[])typed;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.SetDone();
			return op;
		}
	}

	/// <summary>Reading asset files (shared by Resources and AssetBundle).</summary>
	internal static class AssetFiles
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt", ".tsv" };
		private static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
		private static readonly string[] s_SoundExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
		private static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>(StringComparer.Ordinal);
		private static Dictionary<string, Type> s_TypesByName;

		internal static void ClearTemplates()
		{
			s_Templates.Clear();
		}

		/// <summary>Art and asset types: a missing one is given as a blank placeholder.</summary>
		internal static bool IsArtType(Type t)
		{
			return typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(AudioClip) || typeof(Material).IsAssignableFrom(t)
				|| typeof(RuntimeAnimatorController).IsAssignableFrom(t) || typeof(Font).IsAssignableFrom(t) || t == typeof(AnimationClip)
				|| t == typeof(Shader) || t == typeof(Mesh);
		}

		/// <summary>Files named &lt;path&gt;.&lt;ext&gt; under the root (exact case first, then any case).</summary>
		internal static IEnumerable<string> Candidates(string root, string path)
		{
			string full = Path.Combine(root, path);
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (dir == null || !Directory.Exists(dir))
			{
				dir = FindDirIgnoreCase(root, Path.GetDirectoryName(path.Replace('/', Path.DirectorySeparatorChar)));
				if (dir == null)
				{
					yield break;
				}
			}
			string[] files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
			foreach (string f in files)
			{
				if (Path.GetFileNameWithoutExtension(f) == stem)
				{
					yield return f;
				}
			}
			foreach (string f in files)
			{
				string n = Path.GetFileNameWithoutExtension(f);
				if (n != stem && string.Equals(n, stem, StringComparison.OrdinalIgnoreCase))
				{
					yield return f;
				}
			}
		}

		private static string FindDirIgnoreCase(string root, string rel)
		{
			if (!Directory.Exists(root))
			{
				return null;
			}
			string cur = root;
			if (string.IsNullOrEmpty(rel))
			{
				return cur;
			}
			foreach (string part in rel.Split(Path.DirectorySeparatorChar))
			{
				string next = Directory.GetDirectories(cur).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (next == null)
				{
					return null;
				}
				cur = next;
			}
			return cur;
		}

		/// <summary>Reads one file as the asked type; null when the file is not of that type.</summary>
		internal static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".prefab")
			{
				GameObject template = LoadPrefab(file, name);
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					return template;
				}
				if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
				{
					return template.GetComponent(type);
				}
				return null;
			}
			Object asset = null;
			if (s_TextExtensions.Contains(ext))
			{
				asset = new TextAsset(name, File.ReadAllBytes(file));
			}
			else if (s_ImageExtensions.Contains(ext))
			{
				Texture2D tex = new Texture2D(2, 2) { name = name };
				tex.LoadImage(File.ReadAllBytes(file));
				if (type == typeof(Sprite))
				{
					return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
				asset = tex;
			}
			else if (s_SoundExtensions.Contains(ext))
			{
				asset = Assets.Placeholder(typeof(AudioClip), name);
			}
			else if (ext == ".controller")
			{
				asset = Assets.Placeholder(typeof(RuntimeAnimatorController), name);
			}
			else if (IsArtType(type) && !type.IsAbstract)
			{
				asset = Assets.Placeholder(type, name);
			}
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>The prefab's template object: inactive, in no scene; components made from the listed class names,
		/// and a child for each "/Name [Class...]" line ("/Name/Name..." one lower), carrying the classes that follow
		/// its name; "tag=Tag" among a line's words is that object's tag, "hidden" makes it start inactive, "off" the
		/// component named before it start disabled. The
		/// children so named are what the prefab's serialized references of those names refer to (SerializedFill).</summary>
		internal static GameObject LoadPrefab(string file, string name)
		{
			if (s_Templates.TryGetValue(file, out GameObject template) && template)
			{
				return template;
			}
			EngineCore.BeginInert();
			try
			{
				template = new GameObject(name);
				var added = new List<Component>();
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#"))
					{
						continue;
					}
					GameObject owner = template;
					string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (line.StartsWith("/"))
					{
						// "/Name [Class...]": a child object (a bone or anchor the code finds by name) with those components
						foreach (string part in words[0].Substring(1).Split('/'))
						{
							Transform found = owner.transform.Find(part);
							if (found == null)
							{
								found = new GameObject(part).transform;
								found.SetParent(owner.transform, false);
								SerializedFill.s_Authored.Add(found.gameObject);
							}
							owner = found.gameObject;
						}
						words = words.Skip(1).ToArray();
					}
					foreach (string word in words)
					{
						if (word.StartsWith("tag=", StringComparison.Ordinal))
						{
							owner.tag = word.Substring(4);
							continue;
						}
						if (word == "hidden")
						{
							owner.SetActive(false);
							continue;
						}
						if (word == "off" && added.Count > 0 && added[added.Count - 1] is Behaviour off)
						{
							// the component named before it starts disabled
							off.enabled = false;
							continue;
						}
						Type t = FindComponentType(word);
						if (t == null)
						{
							Debug.LogWarning("Prefab " + file + ": no component class named " + word);
							continue;
						}
						Component c = owner.AddComponent(t);
						if (c != null)
						{
							added.Add(c);
						}
					}
				}
				foreach (Component c in added)
				{
					SerializedFill.Fill(c);
				}
			}
			finally
			{
				EngineCore.EndInert();
			}
			s_Templates[file] = template;
			return template;
		}

		/// <summary>A component class by full or plain name across the loaded assemblies.</summary>
		internal static Type FindComponentType(string name)
		{
			if (s_TypesByName == null || !s_TypesByName.ContainsKey(name))
			{
				var map = new Dictionary<string, Type>(StringComparer.Ordinal);
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(x => x != null).ToArray();
					}
					foreach (Type t in types)
					{
						if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
						{
							continue;
						}
						map[t.FullName] = t;
						if (!map.ContainsKey(t.Name))
						{
							map[t.Name] = t;
						}
					}
				}
				s_TypesByName = map;
			}
			return s_TypesByName.TryGetValue(name, out Type found) ? found : null;
		}
	}

	/// <summary>A bundle of assets: a plain folder, or a zip file read into memory.</summary>
	public class AssetBundle : Object
	{
		private string m_Folder;
		private Dictionary<string, byte[]> m_Entries;
		private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal AssetBundle()
		{
		}

		/// <summary>A bundle from a folder, or from a zip file's bytes; null when neither.</summary>
		internal static AssetBundle Open(string path, byte[] bytes)
		{
			if (path != null && Directory.Exists(path))
			{
				return new AssetBundle { m_Folder = path, name = Path.GetFileName(path) };
			}
			if (bytes == null || bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K')
			{
				return null;
			}
			var entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
			using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
			{
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.Length == 0 && e.FullName.EndsWith("/"))
					{
						continue;
					}
					using (var s = e.Open())
					using (var m = new MemoryStream())
					{
						s.CopyTo(m);
						entries[e.FullName.Replace('\\', '/')] = m.ToArray();
					}
				}
			}
			return new AssetBundle { m_Entries = entries, name = path != null ? Path.GetFileName(path) : "bundle" };
		}

		private string FindFile(string assetName)
		{
			string want = assetName.Replace('\\', '/').Trim('/');
			string wantStem = Path.GetFileNameWithoutExtension(want);
			string wantNoExt = Path.HasExtension(want) ? want.Substring(0, want.Length - Path.GetExtension(want).Length) : want;
			IEnumerable<string> names = m_Folder != null
				? Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(m_Folder, f).Replace('\\', '/'))
				: m_Entries.Keys;
			string[] all = names.Where(n => !n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
			return all.FirstOrDefault(n => string.Equals(n, want, StringComparison.OrdinalIgnoreCase))
				?? all.FirstOrDefault(n => string.Equals(n.Substring(0, n.Length - Path.GetExtension(n).Length), wantNoExt, StringComparison.OrdinalIgnoreCase))
				?? all.FirstOrDefault(n => string.Equals(Path.GetFileNameWithoutExtension(n), wantStem, StringComparison.OrdinalIgnoreCase));
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			string rel = FindFile(name);
			if (rel == null)
			{
				return null;
			}
			string key = rel + "|" + type.FullName;
			if (m_Loaded.TryGetValue(key, out Object o) && o)
			{
				return o;
			}
			string file;
			if (m_Folder != null)
			{
				file = Path.Combine(m_Folder, rel);
			}
			else
			{
				file = Path.Combine(Path.GetTempPath(), "bundle_" + GetInstanceID() + "_" + Guid.NewGuid().ToString("N"), rel);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, m_Entries[rel]);
			}
			o = AssetFiles.LoadFile(file, type);
			if (o != null)
			{
				m_Loaded[key] = o;
			}
			return o;
		}

		public Object[] LoadAssetWithSubAssets(string name, Type type)
		{
			Object o = LoadAsset(name, type);
			Array typed = Array.CreateInstance(type, o != null ? 1 : 0);
			if (o != null)
			{
				typed.SetValue(o, 0);
			}
			return (Object[])typed;
		}

		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
		{
			return LoadAssetWithSubAssets(name, typeof(T)).Cast<T>().ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Loaded.Values)
				{
					o.m_Destroyed = true;
				}
			}
			m_Loaded.Clear();
		}
	}
}
