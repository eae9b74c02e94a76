// The host's part, which Unity plays for the game: it loads the scenes of Scenes.cs, runs the frames
// and turns the player's typed commands into mouse clicks and keys.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		Start("SplashScene");
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			try {
				Execute(line.Trim());
			} catch (FormatException) {
				Console.WriteLine("not a number in: " + line);
			}
		}
	}

	/// <summary>
	/// A fresh run: the scenes registered and the given one loaded.
	/// </summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	public static void Execute(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string argument = space < 0 ? "" : line.Substring(space + 1);
		switch (command) {
			case "wait":
				Wait(Number(argument));
				break;
			case "click":
				Click(argument);
				break;
			case "key":
				Key(argument);
				break;
			case "slide":
				int last = argument.LastIndexOf(' ');
				Slide(argument.Substring(0, Math.Max(last, 0)), Number(argument.Substring(last + 1)));
				break;
			case "look":
				Look();
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: wait S, click NAME, key NAME, slide NAME VALUE, look, quit");
				break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	/// <summary>
	/// One frame: a button's onClick; on any other object, the mouse points at it and Fire1 is down.
	/// </summary>
	public static void Click(string name)
	{
		GameObject target = Find(name);
		if (target == null) {
			return;
		}
		Button button = target.GetComponent<Button>();
		if (button != null) {
			button.Click();
		} else {
			Input.PointAt(target);
			Input.Press("Fire1");
		}
		Engine.Frame();
	}

	public static void Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, out key)) {
			Console.WriteLine("no key named " + name);
			return;
		}
		Input.Press(key.ToString());
		Engine.Frame();
	}

	public static void Slide(string name, float value)
	{
		GameObject target = Find(name);
		if (target != null) {
			target.GetComponent<Slider>().value = value;
		}
	}

	static GameObject Find(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) {
			Console.WriteLine("no active object named " + name);
		}
		return target;
	}

	/// <summary>
	/// Each active object, its position and its components' public values.
	/// </summary>
	public static void Look()
	{
		foreach (GameObject go in Engine.ActiveObjects()) {
			Console.WriteLine(go.name + " " + go.transform.position + string.Concat(go.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe)));
		}
	}

	static string Describe(Component component)
	{
		Type type = component.GetType();
		var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Show(f.GetValue(component)));
		var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
			.Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
			.Select(p => p.Name + "=" + Show(p.GetValue(component)));
		return " " + type.Name + "{" + string.Join(" ", fields.Concat(properties)) + "}";
	}

	static string Show(object value)
	{
		if (value is Delegate) {
			return "wired";
		}
		if (value is ICollection) {
			return "[" + ((ICollection)value).Count + "]";
		}
		if (value is float) {
			return ((float)value).ToString("0.##", CultureInfo.InvariantCulture);
		}
		return value == null ? "-" : value.ToString();
	}
}
