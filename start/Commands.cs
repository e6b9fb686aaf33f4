/*
 * Turns each typed line into a command word, an object or method name and the rest of the line,
 * then acts on the live objects the engine holds. It can advance game time, print the texts that
 * are shown, tap toggles and buttons, type into input fields, open or close objects, pause or
 * resume, quit, or call a method on an active component by reflection. Every command except wait,
 * show, quit and unknown words then runs one frame, so the effects of a tap settle as they would
 * in a real frame. A bad number or conversion is printed and the run goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands that stand in for a person's taps and the phone's own events (see README).
/// </summary>
public static class Commands
{
	public static void Run(string line)
	{
		// At most three pieces are made, so the last keeps its inner spaces: "type nameField hello
		// world" gives the name "nameField" and the rest "hello world".
		var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without being echoed.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		// Only argument errors are caught here and other exceptions still propagate. "wait abc"
		// gives a FormatException, and a bare "wait" gives an ArgumentNullException from
		// double.Parse(null).
		try
		{
			Run(words);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is InvalidCastException || e is OverflowException)
		{
			Console.WriteLine("bad argument: " + e.Message);
		}
	}

	static void Run(string[] words)
	{
		var name = words.Length > 1 ? words[1] : null;
		var rest = words.Length > 2 ? words[2] : null;
		switch (words[0])
		{
			case "wait":
				// The invariant culture means "0.5" always reads with a dot. Run then steps 1/30 s
				// frames while t is below 0.5, which makes 15 frames.
				Engine.Run(double.Parse(name, CultureInfo.InvariantCulture));
				return;
			case "show":
				Show(name);
				return;
			case "quit":
				Application.Quit();
				return;
			case "pause":
			case "resume":
				// Sends OnApplicationPause(true) or OnApplicationPause(false) to every live
				// behaviour.
				Engine.Pause(words[0] == "pause");
				break;
			case "call":
				Call(name, rest);
				break;
			case "tap":
				// n counts from 1: "tap ok" takes the first match and "tap ok 2" the second.
				Tap(name, rest == null ? 1 : int.Parse(rest));
				break;
			case "type":
				// Only active objects named name or name(Clone) are searched. With no rest, the
				// field is set to empty text.
				var field = Active(name).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
				if (field == null) Console.WriteLine("no input field " + name);
				else field.text = rest ?? string.Empty;
				break;
			case "open":
			case "close":
				// Inactive objects are searched too, since open must reach hidden ones. Templates
				// under the Prefabs holder are excluded so that a prefab is never switched on.
				var target = Engine.Objects.FirstOrDefault(o => Named(o, name) && !Scene.IsPrefab(o));
				if (target == null) Console.WriteLine("no object " + name);
				else target.SetActive(words[0] == "open");
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
		// A tap happens within a frame; the frame then runs on.
		Engine.Frame();
	}

	static bool Named(GameObject o, string name)
	{
		// The second form matches copies made by Instantiate, which appends "(Clone)".
		return o.name == name || o.name == name + "(Clone)";
	}

	static IEnumerable<GameObject> Active(string name)
	{
		// The list is a snapshot, so Show can test it with Any and then loop over the same set.
		return Engine.Objects.Where(o => Named(o, name) && o.activeInHierarchy).ToList();
	}

	static void Call(string typeAndMethod, string argument)
	{
		// The name must be "Type.Method" with exactly one dot; a missing name becomes one part and
		// is reported as not active.
		var parts = (typeAndMethod ?? string.Empty).Split('.');
		// Matches on the short class name only, so the first such component on any active object
		// wins.
		var component = parts.Length != 2 ? null : Engine.Objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == parts[0]);
		if (component == null)
		{
			Console.WriteLine("no active " + typeAndMethod);
			return;
		}
		var argCount = argument == null ? 0 : 1;
		// Overloads are told apart only by parameter count: none with no argument, one with an
		// argument.
		var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == argCount);
		if (method == null)
		{
			Console.WriteLine("no method " + typeAndMethod);
			return;
		}
		// The text is converted to the parameter's type, so "call X.SetLevel 3" passes the int 3;
		// text that cannot convert throws, and Run prints it.
		var args = argCount == 0 ? new object[0] : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		try
		{
			// Exceptions thrown inside the called method arrive wrapped in
			// TargetInvocationException; only the inner message is printed.
			method.Invoke(component, args);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine("error: " + e.InnerException.Message);
		}
	}

	static void Tap(string name, int n)
	{
		// Only toggles and buttons count, in object order. Skip with n of 1 or less skips nothing,
		// so "tap x 0" takes the first.
		var target = Active(name).Where(o => o.GetComponent<Toggle>() != null || o.GetComponent<Button>() != null).Skip(n - 1).FirstOrDefault();
		if (target == null)
		{
			Console.WriteLine("no " + name + " " + n);
			return;
		}
		try
		{
			var toggle = target.GetComponent<Toggle>();
			// A toggle is flipped, which fires its onValueChanged listeners; otherwise the
			// button's onClick runs. Both sets of listeners are reached through reflection, hence
			// the catch.
			if (toggle != null) toggle.isOn = !toggle.isOn;
			else target.GetComponent<Button>().onClick.Invoke();
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine("error: " + e.InnerException.Message);
		}
	}

	static void Show(string name)
	{
		// With no name: every root, and the popups shown, which may hold no text.
		var roots = name == null ? Engine.Objects.Where(o => (o.transform.parent == null || o.name.StartsWith("popup")) && o.activeInHierarchy) : Active(name);
		// With no name and nothing active, this prints ": not shown".
		if (!roots.Any()) Console.WriteLine(name + ": not shown");
		foreach (var root in roots)
		{
			var texts = root.GetComponentsInChildren<Text>();
			// A root with no active Text is still listed, so an empty popup shows up.
			if (texts.Length == 0) Console.WriteLine(PathOf(root.transform) + ": shown");
			foreach (var text in texts) Console.WriteLine(PathOf(text.transform) + ": " + text.text);
		}
	}

	static string PathOf(Transform t)
	{
		// Builds the path from the topmost ancestor down, for example
		// CommonCanvas/ConfirmPanel/description.
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}
}
