// The host's commands: they feed the engine stand-in's input and run its frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public const string FirstScene = "Splash_VELVATIX";

	public static void Start()
	{
		Engine.Scenes = Scenes.Table;
		Engine.Boot(FirstScene);
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Execute(string line)
	{
		// A blank line leaves w empty, so w[0] throws IndexOutOfRangeException; Program skips
		// blank lines and lines starting with "#" before calling.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only the first word and the one separator after it are cut off, and inner spacing is
		// kept, so "type Ann  Lee" gives rest "Ann  Lee".
		string rest = line.Trim().Length > w[0].Length ? line.Trim().Substring(w[0].Length + 1) : "";
		switch (w[0])
		{
			case "load":
				Application.LoadLevel(w[1]);
				Engine.Frame();
				Engine.Frame();
				break;
			case "click":
				// Words after the target are joined again with single spaces into one argument, so
				// "click Foo.Bar a b" passes "a b". With no extra words the argument is null, and
				// Click then looks for a method without parameters.
				Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
				Engine.Frame();
				break;
			case "type":
				// The text goes into the first InputField on an active object, in the order
				// Engine.AllObjects yields them. First throws InvalidOperationException when no
				// InputField is active.
				InputField field = Active<InputField>().First();
				field.text = rest;
				Engine.Frame();
				break;
			case "wait":
				Engine.Run(Num(w[1]));
				break;
			case "touch":
				// A touch is a drag with zero steps: Began and Ended at the same point, followed
				// by two frames.
				Drag(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[1]), Num(w[2])), 0);
				break;
			case "drag":
				// With six steps, a drag from (0,0) to (60,0) queues moves at x = 10, 20, 30, 40,
				// 50 and 60.
				Drag(new Vector2(Num(w[1]), Num(w[2])), new Vector2(Num(w[3]), Num(w[4])), 6);
				break;
			case "key":
				// Enum.Parse here is case-sensitive, so the word must match a KeyCode member
				// exactly, such as "Escape".
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Engine.InputFrames.Enqueue(() => Input.PressKey(key));
				Engine.Frame();
				break;
			case "band":
				Band(w.Skip(1).ToArray());
				Engine.Frame();
				break;
			case "bluetooth":
				// Any word other than the exact "on" passes false.
				BandLibrary.Bluetooth(w[1] == "on");
				Engine.Frame();
				break;
			case "show":
				Show();
				break;
			default:
				// Program prints an ArgumentException's message alone, without a stack trace.
				throw new ArgumentException("unknown command: " + w[0]);
		}
	}

	static IEnumerable<T> Active<T>()
	{
		// activeInHierarchy is false for an object whose parent is inactive, so components below
		// an inactive parent are skipped too.
		return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
	}

	/// <summary>Calls a public method of the n-th active component of a type, as a button's OnClick does.</summary>
	static void Click(string target, string arg)
	{
		int n = 1;
		int colon = target.IndexOf(':');
		// n is one-based, so "2:Foo.Bar" targets the second active Foo. A colon at index 0 is not
		// read as a count.
		if (colon > 0) { n = int.Parse(target.Substring(0, colon)); target = target.Substring(colon + 1); }
		int dot = target.LastIndexOf('.');
		// A target without a dot gives dot = -1, and Substring then throws.
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		// Types are searched only in CommonManager's assembly, matching either the short name or
		// the full name.
		Type[] types = typeof(CommonManager).Assembly.GetTypes().Where(t => t.Name == typeName || t.FullName == typeName).ToArray();
		if (types.Length != 1) throw new ArgumentException(types.Length == 0 ? "no type " + typeName : typeName + " is ambiguous: give its namespace");
		// When n is larger than the number of matches, Skip leaves nothing and FirstOrDefault
		// returns null.
		Component component = Active<Component>().Where(c => types[0].IsInstanceOfType(c)).Skip(n - 1).FirstOrDefault();
		if (component == null) throw new ArgumentException("no active " + typeName);
		// The first public method, inherited ones included, that matches both the name and the
		// parameter count (zero or one) is used.
		MethodInfo method = types[0].GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
		if (method == null) throw new ArgumentException(typeName + " has no method " + methodName + (arg == null ? " without" : " with one") + " argument");
		// The text is converted to the parameter's type with the invariant culture, so "3" becomes
		// the int 3 for an int parameter.
		object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		// An exception thrown inside the method arrives wrapped in a TargetInvocationException;
		// Program prints its InnerException.
		method.Invoke(component, args);
	}

	/// <summary>A finger down at one point, moved in steps to another, and lifted there.</summary>
	static void Drag(Vector2 from, Vector2 to, int steps)
	{
		Engine.InputFrames.Enqueue(() => Input.SetTouch(TouchPhase.Began, from, Vector2.zero));
		for (int i = 1; i <= steps; i++)
		{
			// p is declared inside the loop, so each queued lambda captures its own point. d is
			// the same per-step delta for every move.
			Vector2 p = from + (to - from) * ((float)i / steps), d = (to - from) / steps;
			Engine.InputFrames.Enqueue(() => Input.SetTouch(TouchPhase.Moved, p, d));
		}
		Engine.InputFrames.Enqueue(() => Input.SetTouch(TouchPhase.Ended, to, Vector2.zero));
		// The queue receives steps + 2 entries (Began, the moves, Ended), and the same number of
		// frames is run: with 6 steps, 8 entries and 8 frames.
		for (int i = 0; i < steps + 2; i++) Engine.Frame();
	}

	static void Band(string[] w)
	{
		// named is the word after "swing", or the third word of "power on X" / "power off X". Pose
		// and button never name a band, so they pass null.
		string named = w[0] == "swing" && w.Length > 1 ? w[1] : w[0] == "power" && w.Length > 2 ? w[2] : null;
		// "power on" picks the named band, or else the one BandLibrary.PoweredOff returns. Every
		// other command, "power off" included, asks Connected(named).
		string uuid = w[0] == "power" && w[1] == "on" ? named ?? BandLibrary.PoweredOff() : BandLibrary.Connected(named);
		// When no band is found, a line is printed and the command ends; the switch below is not
		// reached.
		if (uuid == null) { Engine.Print("[band] no band " + (w[0] == "power" && w[1] == "on" ? "is off" : "connected")); return; }
		switch (w[0])
		{
			case "swing": BandLibrary.Swing(uuid); break;
			// Pose needs two more words after "pose"; a shorter line throws
			// IndexOutOfRangeException.
			case "pose": BandLibrary.Pose(uuid, w[1], w[2]); break;
			case "button": BandLibrary.Button(uuid); break;
			case "power": BandLibrary.Power(uuid, w[1] == "on"); break;
			default: throw new ArgumentException("unknown band command: " + w[0]);
		}
	}

	/// <summary>Prints the scene's active objects with their texts, sprites, positions and animator parameters.</summary>
	public static void Show()
	{
		// Objects are printed in the order Engine.AllObjects yields them, each one indented by its
		// count of ancestors.
		foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
		{
			int depth = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
			List<string> parts = new List<string> { go.name + " " + go.transform.position };
			Quaternion q = go.transform.localRotation;
			// The identity rotation has x, y and z all zero, so only rotated objects report a
			// rotation.
			if (q.x != 0 || q.y != 0 || q.z != 0) parts.Add("rotation " + q);
			foreach (Component c in go.GetComponents<Component>())
			{
				switch (c)
				{
					case Text t: parts.Add("text \"" + t.text + "\""); break;
					// Newlines are escaped so that each object stays on a single output line.
					case TextMesh t: parts.Add("text \"" + t.text.Replace("\n", "\\n") + "\""); break;
					case InputField f: parts.Add("input \"" + f.text + "\""); break;
					case Image i: parts.Add("image " + (i.sprite != null ? i.sprite.name + " " : "") + i.color); break;
					case Renderer r: parts.Add("material " + r.sharedMaterial.name + " " + r.sharedMaterial.color + (r.sharedMaterial.mainTexture != null ? " texture " + r.sharedMaterial.mainTexture.name : "")); break;
					case Animator a: if (a.Parameters.Any()) parts.Add("animator " + string.Join(", ", a.Parameters.Select(p => p.Key + "=" + p.Value))); break;
					case MovieClipBehaviour m: parts.Add("clip frame " + m.movieClip.getCurrentFrame() + "/" + m.movieClip.getTotalFrames() + (m.movieClip.isPlaying ? " playing" : "")); break;
					case Camera cam: parts.Add("orthographicSize " + cam.orthographicSize); break;
					// Only sources that are playing are listed. A playing source with no clip is
					// reported as a one-shot.
					case AudioSource s: if (s.isPlaying) parts.Add("playing " + (s.clip != null ? s.clip.name : "a one-shot")); break;
					case VELVATIX.Trampoline.LocalizationData l:
						if (l.hasFinishedPopulatingData) parts.Add(l.country + " " + l.state + " " + l.zipcode + " stations " + string.Join(", ", l.stations.Select(st => st.callLetters + " " + st.imageURL)));
						break;
					case VELVATIX.Trampoline.MoreAppsData m:
						// The block list is printed as soon as viewBlocks exists and is marked
						// "unfinished" until hasFinishedPopulatingData is true.
						if (m.viewBlocks != null) parts.Add((m.hasFinishedPopulatingData ? "" : "unfinished ") + "blocks " + string.Join(", ", m.viewBlocks.Select(b => b.index + ":" + b.type
							+ (b.appList != null ? " [" + string.Join("; ", b.appList.Select(app => app.name)) + "]" : ""))));
						break;
				}
			}
			Engine.Print(new string(' ', depth * 2) + string.Join(" | ", parts));
		}
	}
}
