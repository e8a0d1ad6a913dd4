// The engine's input: runs frames and feeds the scene the user's clicks, keys, drags and contacts,
// one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
	public const float FrameTime = 1f / 30f;
	static readonly CultureInfo Plain = CultureInfo.InvariantCulture;

	/// <summary>
	/// Runs the commands read from input until it ends, `quit` or Application.Quit. A file dialog
	/// of the stand-in reads its answer from the same input, as the console's next line.
	/// </summary>
	public static void Run(TextReader input)
	{
		if (input != Console.In) Console.SetIn(input);
		string line;
		while (!Application.quitRequested && (line = Console.In.ReadLine()) != null)
			if (!Execute(line)) break;
	}

	/// <summary>Runs one command line; false when the program should end.</summary>
	public static bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		Console.Out.WriteLine("> " + line);
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			// A click, press or drag lands off the field that typing selected.
			if (words[0] == "click" || words[0] == "press" || words[0] == "drag")
				EventSystem.current.SetSelectedGameObject(null);
			switch (words[0])
			{
			case "wait": Wait(float.Parse(words[1], Plain)); break;
			case "key":
				foreach (string key in words.Skip(1)) Input.HoldForNextFrame((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
				Wait(FrameTime);
				break;
			case "click": Click(words[1], words.Skip(2).ToArray()); break;
			case "type": TypeInto(words[1], rest.Substring(words[1].Length).Trim()); break;
			case "press":
				GameObject pressed = Named(rest);
				pressed.SendMessage("OnMouseDown");
				pressed.SendMessage("OnMouseUp");
				Wait(FrameTime);
				break;
			case "drag": Drag(string.Join(" ", words.Skip(1).Take(words.Length - 3)), Number(words[words.Length - 2]), Number(words[words.Length - 1])); break;
			case "collide": Collide(words[1], words.Length > 2 ? int.Parse(words[2]) : int.MaxValue); break;
			case "show": Show(); break;
			case "quit": return false;
			default: Console.Out.WriteLine("Error: unknown command " + words[0]); break;
			}
		}
		catch (TargetInvocationException e)
		{
			Report(e);
		}
		catch (Exception e)
		{
			Console.Out.WriteLine("Error: " + e.Message);
		}
		return !Application.quitRequested;
	}

	/// <summary>Runs seconds of frames at 30 a second, stopping when the game quits.</summary>
	public static void Wait(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0 && !Application.quitRequested; frame--)
		{
			try { EngineLoop.Step(FrameTime); }
			catch (Exception e) { Report(e); }
		}
	}

	static void Report(Exception e)
	{
		while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		Console.Out.WriteLine("Error: " + e);
	}

	static float Number(string word)
	{
		return float.Parse(word, Plain);
	}

	/// <summary>`T` or `T#n`: the n-th active component of type T, counting from 1.</summary>
	static Component Active(string spec)
	{
		string[] parts = spec.Split('#');
		Type type = AppDomain.CurrentDomain.GetAssemblies()
			.Where(a => a == typeof(GameController).Assembly || a == typeof(GameObject).Assembly)
			.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t));
		if (type == null) throw new ArgumentException("no component type " + parts[0]);
		Component[] found = Object.FindObjectsOfType(type).OfType<Component>().ToArray();
		return Nth(found, spec) ?? throw new ArgumentException("no active " + spec + " (" + found.Length + " active)");
	}

	/// <summary>`NAME` or `NAME#n`: the n-th active object of that name, counting from 1, in the order they were made.</summary>
	static GameObject Named(string spec)
	{
		string name = spec.Split('#')[0];
		return Nth(Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name), spec)
			?? throw new ArgumentException("no active object " + spec);
	}

	/// <summary>The n-th of found for a spec ending in `#n` (the first without), counting from 1; null when there is none.</summary>
	static T Nth<T>(IEnumerable<T> found, string spec) where T : class
	{
		string[] parts = spec.Split('#');
		return found.ElementAtOrDefault((parts.Length > 1 ? int.Parse(parts[1]) : 1) - 1);
	}

	/// <summary>Calls public method M of the component as its button would, the words converted to its parameters.</summary>
	static void Click(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		Component c = Active(target.Substring(0, dot));
		string name = target.Substring(dot + 1);
		string why = "no public method " + name + " of " + c.GetType().Name + " takes " + args.Length + " arguments";
		foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (args.Length > ps.Length || args.Length < ps.Count(p => !p.HasDefaultValue)) continue;
			object[] values;
			try { values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
			catch (Exception e) { why = e.Message; continue; }
			string refused = Scene.Refusal(c, name);
			if (refused != null)
			{
				Console.Out.WriteLine("Error: " + target + ": " + refused);
				return;
			}
			m.Invoke(c, values);
			return;
		}
		throw new ArgumentException(why);
	}

	static object Convert(string word, Type type)
	{
		if (type == typeof(string)) return word;
		if (type == typeof(GameObject)) return Named(word);
		if (typeof(Component).IsAssignableFrom(type)) return Named(word).GetComponent(type) ?? throw new ArgumentException(word + " has no " + type.Name);
		if (type.IsEnum) return Enum.Parse(type, word, true);
		return System.Convert.ChangeType(word, type, Plain);
	}

	/// <summary>
	/// What the user types into field f of T: an InputField's text, a Toggle's isOn, a Slider's value.
	/// The field stays selected, so the keys that follow type into it, until a click, press or drag.
	/// </summary>
	static void TypeInto(string target, string value)
	{
		int dot = target.LastIndexOf('.');
		Component c = Active(target.Substring(0, dot));
		string name = target.Substring(dot + 1);
		MemberInfo member = c.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault();
		object field = member is FieldInfo ? ((FieldInfo)member).GetValue(c) : member is PropertyInfo ? ((PropertyInfo)member).GetValue(c) : null;
		if (field is InputField) ((InputField)field).text = value;
		else if (field is Toggle) ((Toggle)field).isOn = bool.Parse(value);
		else if (field is Slider) ((Slider)field).value = Number(value);
		else throw new ArgumentException(target + " is no InputField, Toggle or Slider");
		EventSystem.current.SetSelectedGameObject(((Component)field).gameObject);
	}

	/// <summary>
	/// Drags the object from where it is to the screen point: mouse down, begin and drag on its
	/// handlers in one frame, end and mouse up in the next.
	/// </summary>
	static void Drag(string name, float x, float y)
	{
		GameObject go = Named(name);
		Component[] handlers = go.GetComponents<Component>().Where(h => h is IBeginDragHandler || h is IDragHandler || h is IEndDragHandler).ToArray();
		if (handlers.Length == 0) throw new ArgumentException(name + " has no drag handler");
		Vector3 from = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : go.transform.position;
		var data = new PointerEventData(EventSystem.current) { position = new Vector2(from.x, from.y) };
		go.SendMessage("OnMouseDown");
		foreach (IBeginDragHandler h in handlers.OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
		data.position = new Vector2(x, y);
		data.delta = new Vector2(x - from.x, y - from.y);
		foreach (IDragHandler h in handlers.OfType<IDragHandler>()) h.OnDrag(data);
		Wait(FrameTime);
		foreach (IEndDragHandler h in handlers.OfType<IEndDragHandler>()) h.OnEndDrag(data);
		go.SendMessage("OnMouseUp");
		Wait(FrameTime);
	}

	/// <summary>
	/// Up to n live cubes (active, tagged Cube, collider on) touch the first active object holding
	/// T where it is (each cube is put at its position): both get OnCollisionEnter, or OnTriggerEnter
	/// and OnTriggerStay (a frame inside) when T's object's collider is a trigger.
	/// </summary>
	static void Collide(string target, int n)
	{
		GameObject other = Active(target).gameObject;
		Collider trigger = other.GetComponent<Collider>();
		if (trigger != null && !trigger.isTrigger) trigger = null;
		List<Collider> cubes = Object.FindObjectsOfType(typeof(Collider)).OfType<Collider>()
			.Where(c => c.enabled && c.gameObject.tag == GameDefinitions.CUBE_TAG && c.gameObject != other).Take(n).ToList();
		foreach (Collider cube in cubes)
		{
			cube.transform.position = other.transform.position;
			if (trigger != null)
				foreach (string message in new[] { "OnTriggerEnter", "OnTriggerStay" })
				{
					other.SendMessage(message, cube);
					cube.gameObject.SendMessage(message, trigger);
				}
			else
			{
				other.SendMessage("OnCollisionEnter", new Collision(cube.gameObject));
				cube.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
			}
		}
		Console.Out.WriteLine(cubes.Count + " cubes touched " + Path(other.transform));
	}

	/// <summary>
	/// Prints every active Text (and InputField, whose text the engine draws) that can be seen, as
	/// `path: text`: not empty, not under a CanvasGroup faded out to nothing or a scale of zero.
	/// </summary>
	public static void Show()
	{
		foreach (MonoBehaviour ui in Object.FindObjectsOfType(typeof(MonoBehaviour)).Where(o => o is Text || o is InputField))
		{
			string text = ui is Text ? ((Text)ui).text : ((InputField)ui).text;
			if (ui.enabled && text.Length > 0 && Seen(ui.transform))
				Console.Out.WriteLine(Path(ui.transform) + ": " + text.Replace("\n", "\\n"));
		}
	}

	internal static bool Seen(Transform t)
	{
		CanvasGroup group = t.GetComponent<CanvasGroup>();
		Vector3 scale = t.localScale;
		return (scale.x != 0f || scale.y != 0f || scale.z != 0f) && (group == null || group.alpha > 0f) && (t.parent == null || Seen(t.parent));
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
