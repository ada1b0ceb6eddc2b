// The start: runs the game from its title screen, driven by a command script (file or standard input), printing a plain screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Counts the EngineHost events already printed, kept across Run calls so each event is printed
	/// exactly once.
	/// </summary>
	static int seen;

	public static int Main(string[] args)
	{
		// A script path given as the first argument is read; with no arguments, commands come from
		// standard input.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		// Setup runs through Run, so its exceptions and events print the same way as a command's.
		Run(() => GameSetup.Start());
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank and # lines are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Run(() => Command(line));
			// A Quit event ends the loop, so any later script lines are not read.
			if (EngineHost.Events.Contains("Quit")) break;
		}
		// Prefs are saved on every exit from the loop, Quit included.
		PlayerPrefs.Save();
		return 0;
	}

	static void Run(Action a)
	{
		try { a(); }
		catch (Exception e)
		{
			// Press calls methods by reflection, which wraps their exceptions; unwrapping reports
			// the game's own exception.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Only the first stack-frame line is printed.
			Console.WriteLine("  ! " + e.GetType().Name + ": " + e.Message + " @ " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}
		// This runs after the try, so events raised before an exception are still printed.
		for (; seen < EngineHost.Events.Count; seen++) Console.WriteLine("  | " + EngineHost.Events[seen]);
	}

	public static void Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest keeps the inner spaces of the text after the command word, which type needs.
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "frames": EngineHost.Frames(int.Parse(w[1])); break;
			// Seconds become frames at 60 per second: sleep 0.5 runs 30 frames.
			case "sleep": EngineHost.Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60)); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); EngineHost.Frame(); break;
			case "press": Press(w[1], w.Skip(2).ToArray()); EngineHost.Frame(); break;
			case "type": Press("NameInputDialog.SetInputText", new[] { rest }); EngineHost.Frame(); break;
			case "drag":
				float[] p = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				Vector3 a = new Vector3(p[0], p[1], 0), b = new Vector3(p[2], p[3], 0);
				Input.SetMouse(a, true); EngineHost.Frame();
				// A drag takes 12 frames: press at a, ten evenly spaced held steps ending at b,
				// and a release at b; drag 0 0 100 0 moves through x = 10, 20 … 100.
				for (int i = 1; i <= 10; i++) { Input.SetMouse(Vector3.Lerp(a, b, i / 10f), true); EngineHost.Frame(); }
				Input.SetMouse(b, false); EngineHost.Frame();
				break;
			case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]); EngineHost.Frame(); break;
			case "screen": Console.Write(ScreenText()); break;
			default: Console.WriteLine("  ? unknown command"); break;
		}
	}

	static IEnumerable<GameObject> Live(GameObject go)
	{
		// An inactive object hides its whole subtree, even children that are active themselves.
		if (!go.activeSelf) yield break;
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject c in Live(go.transform.GetChild(i).gameObject)) yield return c;
	}

	/// <summary>
	/// The root list is copied first, so roots added or removed while the lazy walk runs do not
	/// disturb it.
	/// </summary>
	static IEnumerable<GameObject> All() { return EngineHost.Roots.ToList().SelectMany(Live); }

	// press [Object/]Class.Method [args]: what a tapped button sends to its target.
	static void Press(string spec, string[] args)
	{
		string obj = null;
		int slash = spec.LastIndexOf('/');
		// The spec needs a dot; HUD/SceneMain.Pause yields object HUD, class SceneMain and method
		// Pause.
		if (slash >= 0) { obj = spec.Substring(0, slash); spec = spec.Substring(slash + 1); }
		int dot = spec.LastIndexOf('.');
		string cls = spec.Substring(0, dot), name = spec.Substring(dot + 1);
		// The first match in depth-first order is used; the class is matched by simple type name,
		// and disabled Behaviours are passed over.
		Component target = All().Where(g => obj == null || g.name == obj)
			.SelectMany(g => g.GetComponents<Component>())
			.FirstOrDefault(c => c != null && c.GetType().Name == cls && (!(c is Behaviour be) || be.enabled));
		if (target == null) throw new Exception("no live " + cls + (obj != null ? " on " + obj : ""));
		MethodInfo m = null;
		// The search starts at the concrete type and moves up; the first method with that name
		// that takes at least as many parameters as given, with every extra one optional, is
		// chosen.
		for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
			m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length >= args.Length
					&& x.GetParameters().Skip(args.Length).All(q => q.IsOptional));
		if (m == null) throw new Exception("no method " + cls + "." + name + " for " + args.Length + " argument(s)");
		ParameterInfo[] ps = m.GetParameters();
		object[] vals = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			vals[i] = i < args.Length ? Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture) : ps[i].DefaultValue;
		m.Invoke(target, vals);
	}

	public static string ScreenText()
	{
		var text = new System.Text.StringBuilder("  [" + EngineHost.SceneName + "]\n");
		string last = null; int count = 0;
		// The appended null flushes the last run of lines.
		foreach (string s in All().SelectMany(Shows).Append(null))
		{
			// Identical neighbouring lines merge: three "sprite: 0" lines print once as "sprite: 0
			// x3".
			if (s == last) { count++; continue; }
			if (last != null) text.Append("  " + last + (count > 1 ? " x" + count : "") + "\n");
			last = s; count = 1;
		}
		return text.ToString();
	}

	static IEnumerable<string> Shows(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Behaviour be && !be.enabled) continue;
			string s = null;
			// Text under a dialog manager is skipped, because the dialog line already shows it.
			if (c is TextMesh tm && go.GetComponentInParent<Tk2dDialogManager>() == null) s = "text: " + tm.text;
			else if (c is UnityEngine.UI.Text ut) s = "text: " + ut.text;
			else if (c is tk2dBaseSprite sp && sp.CurrentSprite != null) s = "sprite: " + sp.CurrentSprite.name;
			else if (c is SpriteRenderer sr && sr.color == Color.black) s = "dark: " + go.name;
			else if (c is Animator an && an.CurrentState != null) s = "pose: " + go.name + " " + an.CurrentState;
			else if (c is Tk2dDialogManager d && d.IsOpenDialog()) s = "dialog: " + d.Message + " [" + string.Join(" | ", d.Labels ?? new string[0]) + "]";
			// Lines with an empty value (ending in ": ") are dropped, and newlines are flattened
			// so each item stays on one line.
			if (s != null && !s.EndsWith(": ")) yield return s.Replace(Environment.NewLine, " ").Replace("\n", " ");
		}
	}
}
