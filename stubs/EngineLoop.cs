// Stand-in for the Unity engine's player loop (the Unity engine): the live objects, the messages sent by name,
// coroutines, invokes and pending destroys, and the frame step that the player and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Exceptions thrown by messages, coroutines and invokes: logged and kept here, as the engine goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		/// <summary>Calls that an outside SDK answers later, made at the start of the next frame.</summary>
		internal static readonly List<Action> nextFrame = new List<Action>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame;
		internal static double time, unscaledTime;

		/// <summary>One frame: Start, Update, coroutines and invokes that are due, end of frame, pending destroys.</summary>
		public static void Step(float deltaTime)
		{
			frame++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			unscaledTime += deltaTime;
			time += Time.deltaTime;
			Input.BeginFrame();
			Action[] answers = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action answer in answers)
			{
				try { answer(); }
				catch (Exception e) { Report(e); }
			}
			// Destroys asked for between frames (by the player or a test) end the frame those calls stand for.
			DestroyDue();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.startSent && mb.enableSent && !mb.destroyed)
				{
					mb.startSent = true;
					if (Send(mb, "Start") is IEnumerator routine)
						mb.StartCoroutine(routine);
				}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.startSent && mb.enableSent && !mb.destroyed)
					Send(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Alive(co) && co.frame < frame && !(co.wait is WaitForEndOfFrame)
					&& (co.wait is WaitForSeconds ? time >= co.resumeAt : co.wait is WaitForSecondsRealtime ? unscaledTime >= co.resumeAt : true))
					Advance(co);
			foreach (Invocation inv in invokes.ToArray())
				while (!inv.done && time >= inv.due)
				{
					if (inv.target.destroyed) { inv.done = true; break; }
					if (inv.rate > 0f) inv.due += inv.rate; else inv.done = true;
					if (FindMethod(inv.target.GetType(), inv.method) == null)
						Debug.LogError("Invoke: " + inv.target.GetType().Name + " has no method " + inv.method);
					Send(inv.target, inv.method);
				}
			invokes.RemoveAll(i => i.done);
			foreach (Coroutine co in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToArray())
				if (!co.done && Alive(co))
					Advance(co);
			coroutines.RemoveAll(c => c.done);
			DestroyDue();
			Input.EndFrame();
		}

		static void DestroyDue()
		{
			for (List<KeyValuePair<Object, double>> due; (due = pendingDestroys.FindAll(p => p.Value <= time)).Count > 0; )
			{
				pendingDestroys.RemoveAll(p => p.Value <= time);
				foreach (KeyValuePair<Object, double> p in due)
					DestroyNow(p.Key);
			}
		}

		/// <summary>Destroys every object at once (kept ones too), drops coroutines, invokes and keys; timeScale back to 1.</summary>
		public static void Clear()
		{
			// An OnDestroy that reaches for a singleton may create a new object; a few rounds clear those too.
			for (int round = 0; round < 5 && objects.Count > 0; round++)
				foreach (GameObject go in objects.Where(o => o.transform.parentValue is null).ToArray())
					DestroyNow(go);
			foreach (GameObject left in objects)
			{
				left.destroyed = true;
				left.live = false;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			nextFrame.Clear();
			pendingDestroys.Clear();
			Time.timeScale = 1f;
			Input.Clear();
			Exceptions.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();
		}

		static bool Alive(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				co.done = true;
			return !co.done;
		}

		/// <summary>Calls the method named message on target (private or inherited), with arg when it takes one.</summary>
		internal static object Send(Component target, string message, object arg = null)
		{
			MethodInfo method = FindMethod(target.GetType(), message);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(flags).OrderBy(m => m.GetParameters().Length).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			return methods[(type, name)] = found;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			co.frame = frame;
			if (co.wait is WaitForSeconds seconds)
				co.resumeAt = time + seconds.seconds;
			else if (co.wait is WaitForSecondsRealtime realtime)
				co.resumeAt = unscaledTime + realtime.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, mb))
					co.done = true;
		}

		/// <summary>Brings mb in line with its object's state: Awake once when active, OnEnable/OnDisable, coroutines stopped when inactive.</summary>
		internal static void Apply(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (mb.destroyed || !go.live)
				return;
			if (go.activeInHierarchy)
			{
				if (!mb.awakeSent)
				{
					mb.awakeSent = true;
					Send(mb, "Awake");
				}
				if (mb.enabledValue && !mb.enableSent && !mb.destroyed && go.activeInHierarchy)
				{
					mb.enableSent = true;
					Send(mb, "OnEnable");
				}
				else if (!mb.enabledValue)
					Disable(mb);
			}
			else
			{
				Disable(mb);
				StopCoroutines(mb);
			}
		}

		/// <summary>Sends OnDisable to mb when it has had OnEnable.</summary>
		static void Disable(MonoBehaviour mb)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		/// <summary>Applies the active state to every behaviour of go and its children.</summary>
		internal static void Refresh(GameObject go)
		{
			if (!go.live || go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
					Apply(mb);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		/// <summary>Registers a built hierarchy (a new copy) as live and wakes what is active.</summary>
		internal static void MakeLive(GameObject go)
		{
			foreach (GameObject o in Tree(go))
			{
				o.live = true;
				objects.Add(o);
			}
			Refresh(go);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject o in Tree(child.gameObject))
					yield return o;
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (!go.live)
					return;
				Transform parent = go.transform.parentValue;
				if (!(parent is null))
				{
					parent.children.Remove(go.transform);
					go.transform.parentValue = null;
				}
				GameObject[] tree = Tree(go).ToArray();
				foreach (GameObject o in tree)
					foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray())
						Disable(mb);
				foreach (GameObject o in tree)
				{
					foreach (Component c in o.components.ToArray())
						Finish(c);
					o.destroyed = true;
					o.live = false;
					objects.Remove(o);
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the Transform of '" + obj.name + "' is not allowed; destroy its GameObject");
			else if (obj is Component c)
			{
				if (!c.gameObject.live)
					return;
				if (c is MonoBehaviour mb)
					Disable(mb);
				Finish(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Finish(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awakeSent && !mb.destroyed)
					Send(mb, "OnDestroy");
				StopCoroutines(mb);
				foreach (Invocation inv in invokes)
					if (ReferenceEquals(inv.target, mb))
						inv.done = true;
			}
			c.destroyed = true;
		}
	}

	/// <summary>A pending Invoke or InvokeRepeating.</summary>
	internal sealed class Invocation
	{
		public MonoBehaviour target;
		public string method;
		public double due;
		public float rate;
		public bool done;
	}
}
