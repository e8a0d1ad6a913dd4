// Stand-in for UnityEngine.Resources (the Unity engine): loads assets from the Resources folder beside the
// assemblies by path without extension: .xml/.json/.txt a TextAsset, .prefab a GameObject template, .wav an
// AudioClip (length from the WAV header), .png a Sprite, .mat a Material, .physicMaterial a PhysicMaterial;
// null for a missing path. An asset is loaded once and is the same object on every load. A prefab is plain
// text, one object a line, two spaces of indent per child level: `name [tag=T] [inactive]: Comp Comp(field=value)`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<string, Type> componentTypes;

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		static Object Load(string path, Type type)
		{
			string folder = Folder(Path.GetDirectoryName(path.Replace('\\', '/')));
			string name = Path.GetFileName(path);
			if (folder == null)
				return null;
			string file = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f =>
				string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && Fits(f, type));
			return file == null ? null : Asset(file);
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = Folder(path.Replace('\\', '/'));
			if (folder == null)
				return new Object[0];
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Where(f => Fits(f, systemTypeInstance)).Select(Asset).Where(a => !(a is null)).ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		/// <summary>The folder under Resources, its names matched without regard to case.</summary>
		static string Folder(string relative)
		{
			string dir = Root;
			foreach (string part in (relative ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir))
					return null;
				dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null)
					return null;
			}
			return Directory.Exists(dir) ? dir : null;
		}

		static Type AssetType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".xml":
				case ".json":
				case ".txt":
					return typeof(TextAsset);
				case ".prefab":
					return typeof(GameObject);
				case ".wav":
					return typeof(AudioClip);
				case ".png":
					return typeof(Sprite);
				case ".mat":
					return typeof(Material);
				case ".physicmaterial":
					return typeof(PhysicMaterial);
				default:
					return null;
			}
		}

		static bool Fits(string file, Type type)
		{
			Type assetType = AssetType(file);
			return assetType != null && type.IsAssignableFrom(assetType);
		}

		static Object Asset(string file)
		{
			if (cache.TryGetValue(file, out Object asset))
				return asset;
			Type type = AssetType(file);
			if (type == typeof(TextAsset))
				asset = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(GameObject))
				asset = Prefab(file);
			else if (type == typeof(AudioClip))
			{
				var clip = new AudioClip();
				clip.SetLength(WavSeconds(File.ReadAllBytes(file)));
				asset = clip;
			}
			else if (type == typeof(Sprite))
				asset = new Sprite();
			else if (type == typeof(PhysicMaterial))
				asset = new PhysicMaterial();
			else
				asset = new Material();
			if (!(asset is null))
				asset.name = Path.GetFileNameWithoutExtension(file);
			return cache[file] = asset;
		}

		/// <summary>Data bytes over bytes per second, from the "fmt " and "data" chunks; 0 for a file without them.</summary>
		static float WavSeconds(byte[] b)
		{
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF")
				return 0f;
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 20 <= b.Length)
					byteRate = BitConverter.ToInt32(b, i + 16);
				else if (id == "data")
					return byteRate > 0 ? (uint)size / (float)byteRate : 0f;
				if (size < 0)
					break;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}

		/// <summary>Builds the template hierarchy of a prefab file: an asset that gets no messages.</summary>
		static GameObject Prefab(string file)
		{
			var levels = new List<GameObject>();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0)
					continue;
				int depth = Math.Min((raw.Length - raw.TrimStart(' ').Length) / 2, levels.Count);
				if (depth == 0 && levels.Count > 0)
				{
					Debug.LogError("Prefab " + file + ": a second root object '" + line + "' is left out");
					break;
				}
				int colon = line.IndexOf(':');
				var go = new GameObject("", false);
				var words = new List<string>();
				foreach (string word in (colon < 0 ? line : line.Substring(0, colon)).Split(' ', StringSplitOptions.RemoveEmptyEntries))
					if (word.StartsWith("tag="))
						go.tag = word.Substring(4);
					else if (word == "inactive")
						go.activeValue = false;
					else
						words.Add(word);
				go.name = string.Join(" ", words);
				if (depth > 0)
					go.transform.Attach(levels[depth - 1].transform, false);
				levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
				if (colon >= 0)
					AddComponents(go, line.Substring(colon + 1), file);
			}
			return levels.FirstOrDefault();
		}

		static void AddComponents(GameObject go, string text, string file)
		{
			foreach (Match m in Regex.Matches(text, @"(\w+)(?:\(([^)]*)\))?"))
			{
				string typeName = m.Groups[1].Value;
				Type type = ComponentType(typeName);
				if (type == null)
				{
					Debug.LogError("Prefab " + file + ": no component type named '" + typeName + "'");
					continue;
				}
				Component c = go.AddComponent(type);
				foreach (string pair in m.Groups[2].Value.Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					if (eq < 0 || !SetMember(c, pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()))
						Debug.LogError("Prefab " + file + ": cannot set '" + pair.Trim() + "' on " + typeName);
				}
			}
		}

		/// <summary>Sets a public field or settable property from text: an enum name, a number, true/false or text.</summary>
		static bool SetMember(object target, string member, string text)
		{
			FieldInfo field = target.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo property = field == null ? target.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance) : null;
			Type type = field?.FieldType ?? (property?.GetSetMethod() != null ? property.PropertyType : null);
			if (type == null)
				return false;
			object value;
			try
			{
				value = type.IsEnum ? Enum.Parse(type, text, true)
					: type == typeof(string) || type == typeof(bool) || type.IsPrimitive ? Convert.ChangeType(text, type, CultureInfo.InvariantCulture)
					: null;
			}
			catch (Exception)
			{
				return false;
			}
			if (value == null)
				return false;
			if (field != null)
				field.SetValue(target, value);
			else
				property.SetValue(target, value);
			return true;
		}

		/// <summary>A component type by its simple name, in the game's assembly or this one (any namespace).</summary>
		static Type ComponentType(string name)
		{
			if (componentTypes == null)
			{
				componentTypes = new Dictionary<string, Type>();
				var assemblies = new List<Assembly>();
				try
				{
					assemblies.Add(Assembly.Load("Assembly-CSharp"));
				}
				catch (Exception)
				{
				}
				assemblies.Add(typeof(Object).Assembly);
				foreach (Assembly assembly in assemblies)
					foreach (Type type in assembly.GetTypes())
						if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
							componentTypes.TryAdd(type.Name, type);
			}
			componentTypes.TryGetValue(name, out Type found);
			return found;
		}
	}
}
