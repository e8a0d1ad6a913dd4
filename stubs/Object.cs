// Stand-in for UnityEngine.Object (the Unity engine): the base of engine objects. A destroyed object compares
// equal to null; Instantiate copies a whole hierarchy; Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives engine objects Unity's null semantics for destroyed objects, and backs Instantiate
	/// with a copy of the whole GameObject hierarchy whose map from each source object to its copy
	/// redirects inner references.
	/// </summary>
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set
			{
				if (this is Component c)
					c.gameObject.objectName = value;
				else
					objectName = value;
			}
		}

		static bool Dead(Object o)
		{
			return o is null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !Dead(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Destroys obj (a GameObject with its children, a component or an asset) at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!(obj is null))
				EngineLoop.DestroyLater(obj, t);
		}

		/// <summary>Keeps target's whole hierarchy (from its root) when a scene is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null)
				return;
			Transform root = go.transform;
			// Unlike Unity, which warns when the object given is not a root, this stub climbs to
			// the root and keeps it.
			while (!(root.parentValue is null))
				root = root.parentValue;
			root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		/// <summary>Live objects active in the hierarchy (GameObjects or components) of the type; never prefab assets.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.objects)
				if (go.activeInHierarchy && !go.destroyed)
				{
					if (type.IsInstanceOfType(go))
						found.Add(go);
					found.AddRange(go.components.Where(type.IsInstanceOfType));
				}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null, true);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Instantiate(original, parent, false);
		}

		/// <summary>Copies original's whole GameObject hierarchy with new components; inner references point at the copies.</summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			if (Dead(original))
				throw new ArgumentException("Instantiate: the original is null or destroyed");
			// A Material, ScriptableObject or other asset is refused here, unlike Unity, whose
			// Instantiate copies any Object.
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
				throw new ArgumentException("Only GameObjects and components are copied by this stand-in.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			Transform t = copy.transform, o = source.transform;
			if (parent is null || worldPositionStays)
			{
				t.localPosition = o.position;
				t.localEulerAngles = o.eulerAngles;
				t.localScale = o.lossyScale;
			}
			if (!(parent is null))
				t.Attach(parent, worldPositionStays);
			copy.name = source.name + "(Clone)";
			EngineLoop.MakeLive(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false) { tag = source.tag, activeValue = source.activeSelf };
			if (source.transform.GetType() != typeof(Transform))
				go.AddComponent(source.transform.GetType());
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
				map[c] = go.Attach(c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.Attach(go.transform, false);
			return go;
		}

		static readonly object Skip = new object();

		/// <summary>Engine types: all their fields. Game types: public fields, as the engine's serializer sees them.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			if (from is Transform ft)
			{
				var tt = (Transform)to;
				tt.localPositionValue = ft.localPositionValue;
				tt.localEulerValue = ft.localEulerValue;
				tt.localScaleValue = ft.localScaleValue;
			}
			if (from is MonoBehaviour fm)
				((MonoBehaviour)to).enabledValue = fm.enabledValue;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = from.GetType(); type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType)
			{
				if (type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Transform))
					continue;
				bool engine = type.Assembly == typeof(Object).Assembly;
				// Only public fields of game types are copied, so a private field marked
				// SerializeField keeps its constructor value, unlike Unity, which copies it.
				foreach (FieldInfo f in type.GetFields(flags))
					if (engine || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)))
					{
						object value = CopyValue(f.GetValue(from), map, engine, depth);
						if (value != Skip)
							f.SetValue(to, value);
					}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			Type type = value.GetType();
			if (type.IsValueType || value is string)
				return value;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CopyValue(array.GetValue(i), map, engine, depth), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					result.Add(CopyValue(item, map, engine, depth));
				return result;
			}
			if (engine)
				return value;
			// The engine's serializer copies a [Serializable] class of the game by value, and skips any other class.
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System") && depth < 8
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object result = Activator.CreateInstance(type, true);
				CopyFields(value, result, map, depth + 1);
				return result;
			}
			return Skip;
		}
	}
}
