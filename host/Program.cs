// The start: does the engine's part of running the game. Sets the data folder, fills the scene and
// prefab tables, loads the first scene, runs the frames (30 a second) and reads typed input lines:
//   tap X Y      a touch at (X, Y) in GUI coordinates (origin top-left), as `screen` prints them
//   click NAME   NGUI's OnClick on the active object of that name
//   key NAME     a key for one frame (e.g. Escape)
//   type NAME TEXT  TEXT typed into the input field NAME (the label under it); `type NAME` empties it
//   wait SECONDS let the game run before the next line is read
//   screen       what the last frame drew (GUI labels and buttons, the active NGUI labels)
//   quit
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "zombie-data");
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		StandIn.Logged += Console.WriteLine;
		Scenes.Register();
		Application.LoadLevel(Scenes.First);

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		int waitFrames = 0;
		while (true)
		{
			string line = null;
			if (waitFrames > 0)
				waitFrames--;
			else if (!lines.TryTake(out line) && lines.IsCompleted)
				break;
			if (line != null && !Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries), ref waitFrames))
				break;
			StandIn.Frame();
			Thread.Sleep(33);
		}
		StandIn.Quit();
	}

	static bool Command(string[] w, ref int waitFrames)
	{
		if (w.Length == 0)
			return true;
		switch (w[0])
		{
		case "tap": StandIn.Tap(float.Parse(w[1]), float.Parse(w[2])); break;
		case "click": if (!StandIn.Click(w[1])) Console.WriteLine("no active object named " + w[1]); break;
		case "key": StandIn.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
		case "type": Type(w[1], string.Join(" ", w, 2, w.Length - 2)); break;
		case "wait": waitFrames = (int)(float.Parse(w[1]) * 30); break;
		case "screen": Screen(); break;
		case "quit": return false;
		default: Console.WriteLine("tap X Y | click NAME | key NAME | type NAME TEXT | wait SECONDS | screen | quit"); break;
		}
		return true;
	}

	public static void Type(string name, string text)
	{
		GameObject g = GameObject.Find(name);
		if (g == null)
			Console.WriteLine("no active object named " + name);
		else
			g.GetComponentInChildren<UILabel>().text = text;
	}

	static void Screen()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (string d in StandIn.Drawn)
			Console.WriteLine("  " + d);
		foreach (GameObject g in StandIn.Objects())
			if (g.activeInHierarchy && g.GetComponent<UILabel>() != null)
				Console.WriteLine("  ngui " + g.name + " \"" + g.GetComponent<UILabel>().text + "\"");
	}
}
