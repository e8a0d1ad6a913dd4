// Stand-in for UnityEngine.GameObject (the Unity engine): a named, tagged object holding a Transform and
// components; active or not; found by name; messages sent to its behaviours by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeValue = true;
		internal bool live;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		/// <summary>A live object takes part in the frame; a prefab asset or a copy being built does not.</summary>
		internal GameObject(string name, bool live)
		{
			objectName = name;
			Attach(typeof(Transform));
			if (live)
			{
				this.live = true;
				EngineLoop.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return activeValue; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parentValue;
				return activeValue && (parent is null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeValue == value)
				return;
			activeValue = value;
			EngineLoop.Refresh(this);
		}

		/// <summary>Creates a component of type without sending it anything; the first one made is the Transform.</summary>
		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds a new component; it gets Awake and OnEnable at once when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent on '" + name + "': " + (componentType == null ? "no type given (null)" : componentType + " is not a component type that can be added"));
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				// A RectTransform takes the place of the plain Transform.
				if (componentType.IsInstanceOfType(transform))
					return transform;
				Transform old = transform, made = (Transform)Activator.CreateInstance(componentType, true);
				made.gameObject = this;
				made.TakeOver(old);
				components[0] = made;
				return made;
			}
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (required.requiredType != null && GetComponent(required.requiredType) is null)
					AddComponent(required.requiredType);
			Component c = Attach(componentType);
			if (c is MonoBehaviour mb)
				EngineLoop.Apply(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		/// <summary>This object's and its children's components of type T, depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>Calls the method named methodName on every behaviour of this active object, with value when the method takes one.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!live || !activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed)
					EngineLoop.Send(mb, methodName, value);
		}

		/// <summary>The first live, active object with this name.</summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.destroyed);
		}
	}
}
