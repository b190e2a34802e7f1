// The tests' start: one engine at a time (the player loop is global), a fresh save folder and
// fresh game singletons per test, the host's scene and prefab tables, the setting of the README.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	[ModuleInitializer]
	internal static void Setting()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		Application.systemLanguage = SystemLanguage.Chinese;   // the texts' first language, whatever this machine's
	}

	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "zombie-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		StandIn.Reset();
		Directory.CreateDirectory(DataDir);
		Application.persistentDataPath = DataDir;
		ResetSingletons();
		Scenes.Register();
	}

	// the game's own singletons start anew (a new run of the program); the network ones keep their sockets
	protected static void ResetSingletons()
	{
		foreach (Type t in new[] { typeof(PlayerStoreData), typeof(TaskModule), typeof(AchieveModule), typeof(GuideManager), typeof(GuideUI), typeof(CheckNetwork), typeof(GlobalPlayerInfo) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				if (f.FieldType == t && !f.IsInitOnly)
					f.SetValue(null, null);
		// and the battle counter starts outside any scene
		foreach (FieldInfo f in typeof(Counter).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
			if (!f.IsLiteral && !f.IsInitOnly)
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
	}

	// the engine starts the first scene
	protected static void Start()
	{
		Application.LoadLevel(Scenes.First);
		StandIn.Frame();
	}

	// the program quits (OnApplicationQuit saves) and starts again on the same data folder
	protected static void Restart()
	{
		StandIn.Quit();
		StandIn.Reset();
		ResetSingletons();
		Start();
	}

	// the story skipped by taps, until the main menu
	protected static void SkipToMainMenu()
	{
		int frame = 0;
		Assert.True(RunUntil(() => { if (++frame % 30 == 0) StandIn.Tap(480, 320); return Application.loadedLevelName == "MainMenu"; }, 30));
		StandIn.Frame();
	}

	// the player's way to the Lobby: the main menu's multiplayer, WLAN or Internet (`line`), the name panel
	// with the profile's name, a hero, Start
	protected static void MenusToLobby(string line, string name)
	{
		PlayerStoreData.Instance.firstPlayGame = false;
		PlayerStoreData.Instance.playerName = name;
		Start();
		SkipToMainMenu();
		Click("btnMuitGame");
		Click(line);
		Click("btnCanelNamePanel");
		WaitFor("SelectHero");
		Click("btnStart");
		WaitFor("Lobby");
	}

	// NGUI's click on the active object of that name, then a frame
	protected static void Click(string name)
	{
		Assert.True(StandIn.Click(name), "no " + name);
		StandIn.Frame();
	}

	// a tap at the rect's centre (GUI coordinates), then the frames the screen takes to answer
	protected static void TapAt(Rect r, int frames = 20)
	{
		StandIn.Tap(r.center.x, r.center.y);
		StandIn.Frames(frames);
	}

	// a tap at the middle of the first control drawn as `drawn` ("text" or [texture]), then a frame
	protected static void TapDrawn(string drawn)
	{
		string line = StandIn.Drawn.Find(l => l.Contains(drawn + " ("));
		Assert.True(line != null, "no " + drawn + " in:\n" + string.Join("\n", StandIn.Drawn));
		Match m = Regex.Match(line.Substring(line.IndexOf(drawn + " (")), @"\((-?\d+),(-?\d+),(\d+),(\d+)\)");
		Func<int, float> at = i => float.Parse(m.Groups[i].Value);
		StandIn.Tap(at(1) + at(3) / 2, at(2) + at(4) / 2);
		StandIn.Frame();
	}

	protected static void WaitFor(string scene)
	{
		Assert.True(RunUntil(() => Application.loadedLevelName == scene, 5), "still in " + Application.loadedLevelName);
		StandIn.Frame();
	}

	// runs frames until the condition holds (at most `seconds` of game time)
	protected static bool RunUntil(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			if (done())
				return true;
			StandIn.Frame();
		}
		return done();
	}

	protected static string Errors()
	{
		return string.Join("\n", StandIn.Log.FindAll(l => l.StartsWith("Exception") || l.StartsWith("Error")));
	}

	public virtual void Dispose()
	{
		StandIn.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
