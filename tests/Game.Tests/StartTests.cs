// The start (BeginScene's story to the tutorial's loading page or the main menu), the save,
// the data tables, the internet time, the daily tasks and the achievements.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NetTime;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through the helpers of Play (Start, RunUntil, Errors, Restart, ResetSingletons)
/// and the StandIn screen, whose recorded draw lines are searched for text while taps at 480, 320
/// move the start along. The tests read the game's singletons (PlayerStoreData, StaticGameData,
/// TaskModule, CheckNetwork) directly, and most of them end by requiring Errors() to be empty.
/// SkipStory is the shared path past the story. The first-play tests and the unreadable-save test
/// depend on what save file exists when Start runs.
/// </summary>
public class StartTests : Play
{
	/// <summary>
	/// The text is wrapped in double quotes before the search, so looking for "ab" does not match a
	/// line that draws "abc".
	/// </summary>
	static bool Shows(string text)
	{
		return StandIn.Drawn.Exists(l => l.Contains("\"" + text + "\""));
	}

	// the story: its lines from the text assets, a tap to the pictures, a tap to what comes next
	static void SkipStory()
	{
		TextScript story = StaticGameScripts.GetSceneScript("Story");
		// Both the Begin11 and Begin16 lines must be drawn within 10 before the first tap is made.
		Assert.True(RunUntil(() => Shows(story.GetScript("Begin11")) && Shows(story.GetScript("Begin16")), 10));
		StandIn.Tap(480, 320);
		StandIn.Frames(2);
		// Two frames after the first tap, a texture named story0 must appear among the draw lines.
		Assert.Contains(StandIn.Drawn, l => l.StartsWith("texture [story0]"));
		StandIn.Tap(480, 320);
		StandIn.Frame();
	}

	[Fact]
	public void FirstPlayGoesFromTheStoryToTheTutorialsLoadingPage()
	{
		Start();
		SkipStory();
		// Errors() is the failure message, so a timeout here reports what was logged.
		Assert.True(RunUntil(() => Application.loadedLevelName == "loadingPage", 2), Errors());
		// On a first play, the tutorial is scene_1 on map 101, and firstPlayGame has already been
		// cleared by the time the loading page is up.
		Assert.Equal("scene_1", GlobalPlayerInfo.Instance.nextLevelName);
		Assert.Equal(101, GlobalPlayerInfo.Instance.currentMapID);
		Assert.NotNull(GameObject.Find("Player"));
		Assert.False(PlayerStoreData.Instance.firstPlayGame);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void NextStartGoesToTheMainMenuWithItsLabelsAndTheNetworkChecked()
	{
		// Clearing the flag and saving before ResetSingletons means the next Start reads a profile
		// that is past its first play.
		PlayerStoreData.Instance.firstPlayGame = false;
		PlayerStoreData.Instance.SaveData();
		ResetSingletons();
		Start();
		SkipStory();
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu", 2));
		StandIn.Frame();
		TextScript menu = StaticGameScripts.GetSceneScript("MainMenu");
		Assert.Equal(menu.GetScript("SingleStory"), GameObject.Find("SingleGameWord").GetComponent<UILabel>().text);
		Assert.Equal(menu.GetScript("EndlessChallenge"), GameObject.Find("ChallengeWord").GetComponent<UILabel>().text);
		Assert.NotEqual("", menu.GetScript("SingleStory"));
		// The network check runs on its own, so the test waits up to 4 for IsDone before it reads
		// Available.
		Assert.True(RunUntil(() => CheckNetwork.Instance.IsDone, 4));
		Assert.True(CheckNetwork.Instance.Available);            // the ping of 127.0.0.1
		Assert.Equal("", Errors());
	}

	[Fact]
	public void GoldAndDiamondsSurviveARestartEncrypted()
	{
		Start();
		PlayerStoreData.Instance.Gold = 12345;
		PlayerStoreData.Instance.Diamond = 678;
		// The value is held in cryptgold, which must not contain the plain number.
		Assert.DoesNotContain("12345", PlayerStoreData.Instance.cryptgold);
		Restart();
		Assert.DoesNotContain("PlayerStoreData", File.ReadAllText(PlayerStoreData.FilePath));   // all encrypted
		Assert.Equal(12345, PlayerStoreData.Instance.Gold);
		Assert.Equal(678, PlayerStoreData.Instance.Diamond);
		Assert.Equal("", Errors());
	}

	// the code makes no new profile over a save it can't read: it logs the error, has no profile,
	// the start stays in the story, and the unreadable file is left as it was
	[Fact]
	public void AnUnreadableSaveGivesNoProfileAndIsKept()
	{
		// Seed 3 makes the 500 random bytes the same on every run.
		byte[] garbage = new byte[500];
		new System.Random(3).NextBytes(garbage);
		File.WriteAllBytes(PlayerStoreData.FilePath, garbage);
		Start();
		Assert.Null(PlayerStoreData.Instance);
		Assert.Contains("PlayerStoreData.LoadData", Errors());
		// With no profile, the two taps and the run that would normally leave the story must leave
		// the level at BeginScene.
		StandIn.RunFor(5);
		StandIn.Tap(480, 320);
		StandIn.Frames(2);
		StandIn.Tap(480, 320);
		StandIn.RunFor(1);
		StandIn.Quit();
		Assert.Equal("BeginScene", Application.loadedLevelName);
		// A byte-for-byte match shows that the unreadable save was neither rewritten nor deleted.
		Assert.Equal(garbage, File.ReadAllBytes(PlayerStoreData.FilePath));
	}

	// every table loads, and the rows the code reaches by position or id are there
	[Theory]
	[InlineData("Shop"), InlineData("MonsterWave"), InlineData("Monster"), InlineData("Map"), InlineData("Exp")]
	[InlineData("Char"), InlineData("Skill"), InlineData("WeaponInfo"), InlineData("Mission"), InlineData("MapTask")]
	[InlineData("Item"), InlineData("ItemPack"), InlineData("DropItem"), InlineData("Innate"), InlineData("Achievement")]
	[InlineData("LoadingInfo"), InlineData("DailyGain"), InlineData("DailyGain1"), InlineData("MultiMap"), InlineData("TurnTable")]
	[InlineData("ChineseText"), InlineData("EnglishText")]
	public void EachDataTableLoadsWithItsLookups(string table)
	{
		// Each case checks one table through the lookups the game uses, by key, id or position.
		switch (table)
		{
		case "Shop": Assert.All(StaticGameData.GetCharacterWeaponData(1), w => Assert.NotNull(w)); break;
		case "MonsterWave": Assert.True(StaticGameData.MonsterWaves.ContainsKey(101)); break;
		case "Monster":
			foreach (MonsterWaveData wave in StaticGameData.MonsterWaves.Values)
				foreach (WaveInfo w in wave.zombieWaves)
					foreach (WaveZombie z in w.zombieList)
						Assert.True(StaticGameData.MonsterDatas.ContainsKey(z.zombieID), "monster " + z.zombieID);
			break;
		case "Map":
			Assert.Equal(101, StaticGameData.GetMapData(101).mapID);
			// The endless map id constant must resolve to the row with map id 1101.
			Assert.Equal(1101, StaticGameData.GetMapData(CsConst.ENDLESS_MAPID).mapID);
			Assert.True(StaticGameData.SceneDatas.Count >= 14);
			break;
		case "Exp": Assert.True(StaticGameData.GetLevelExp(CsConst.MaxLevel) > 0); break;
		case "Char":
			for (int c = 1; c <= 4; c++)
				Assert.NotNull(StaticGameData.GetCharacterLevelData(c, CsConst.MaxLevel));
			break;
		case "Skill": Assert.All(StaticGameData.CharSkillData[1], s => Assert.Same(s, StaticGameData.GetSkillData(s.SkillID))); break;
		case "WeaponInfo": Assert.Equal("pistol_1", StaticGameData.GetWeaponData(1).modelName); break;
		case "Mission": Assert.NotEmpty(StaticGameData.GetMission(1).ObjTarget); break;
		case "MapTask": Assert.All(StaticGameData.GetMapTask(101).m_MissionList, id => Assert.NotNull(StaticGameData.GetMission(id))); break;
		case "Item": Assert.NotNull(StaticGameData.GetItem(2001)); break;
		case "ItemPack":
			foreach (ItemPackData pack in StaticGameData.ItemPackList)
				foreach (PackElement e in pack.elements)
					Assert.True(e.elemID > 2000 ? StaticGameData.GetItem(e.elemID) != null : StaticGameData.GetWeaponData(e.elemID) != null);
			break;
		case "DropItem": Assert.NotEmpty(StaticGameData.DropItemObjMap["Zombie1"].DropItems); break;
		case "Innate": Assert.NotNull(StaticGameData.GetInnate(CsConst.INNATE_BASEID + 1, 1)); break;
		case "Achievement": Assert.NotNull(StaticGameData.GetAchievement(StaticGameData.AchievementList.Count * 10 + 1)); break;   // ids are ShowID * 10 + Level
		case "LoadingInfo": Assert.Contains(StaticGameData.LoadingInfoList, i => i.beginSceneID == 0); break;
		case "DailyGain": Assert.NotNull(StaticGameData.GetSignReward(6)); break;
		case "DailyGain1": Assert.NotEmpty(StaticGameData.SignRewardS.DailyGainS); break;
		case "MultiMap": Assert.Equal(1, StaticGameData.GetMultiDataByMapId(101).Level); break;
		case "TurnTable":
			for (int level = 1; level <= 5; level++)
				Assert.NotEmpty(new GameObject("wheel").AddComponent<ProductionBoutiques>().GetAssignLevelTempItem(level.ToString()));
			break;
		default:   // the texts read by position: each skill's name and description, the last hero's
			// Both text tables are loaded from the raw XML asset, so Chinese and English are
			// checked separately.
			List<TextScript> texts = TextScript.LoadFromXml(((TextAsset)Resources.Load(table)).text);
			TextScript skills = texts.Find(t => t.name == "SkillDescribe");
			foreach (List<SkillData> list in StaticGameData.CharSkillData.Values)
				Assert.All(list, k => { Assert.NotEmpty(skills.GetScript(k.SkillNameID)); Assert.NotEmpty(skills.GetScript(k.DescribeID)); });
			Assert.NotEmpty(texts.Find(t => t.name == "SelectCharacter").GetScript(3 + 4));
			break;
		}
	}

	[Fact]
	public void InternetTimeComesFromTheTimeServer()
	{
		// The responder is bound to NTP_PORT for the whole call, and Answered must be exactly 1,
		// so the client sends a single request.
		using (NtpResponder server = new NtpResponder(CsConst.NTP_PORT))
		{
			DateTime t = NTPTimeClient.GetInternetTime();
			Assert.Equal(1, server.Answered);
			// The returned time must lie within 2 seconds of the local clock.
			Assert.InRange((t - DateTime.Now).TotalSeconds, -2, 2);
		}
	}

	// a server that never answers: the local clock once TIME_TIMEOUT is over
	[Fact]
	public void InternetTimeWithNoAnswerIsTheLocalClockAfterTheTimeout()
	{
		// Binding a socket that never replies on NTP_PORT leaves the request unanswered. The
		// elapsed time must fall between half a second before TIME_TIMEOUT and one second after
		// it.
		using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, CsConst.NTP_PORT)))
		{
			Stopwatch w = Stopwatch.StartNew();
			DateTime t = NTPTimeClient.GetInternetTime();
			Assert.InRange(w.Elapsed.TotalSeconds, CsConst.TIME_TIMEOUT - 0.5, CsConst.TIME_TIMEOUT + 1);
			Assert.InRange((t - DateTime.Now).TotalSeconds, -2, 2);
		}
	}

	// on a new day every map's daily tasks are rolled again, the endless map's too; the same day keeps them
	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 2)]
	public void DailyTasksRollOnANewDay(int daysSinceFlush, int rolled)
	{
		PlayerStoreData p = PlayerStoreData.Instance;
		p.mapData.Add(new MapStoreData(102, 0, 0));
		p.taskData.taskData.Add(new TaskData { MapId = 101, TaskId = 1, State = TaskState.Finished });
		p.taskData.taskData.Add(new TaskData { MapId = CsConst.ENDLESS_MAPID, TaskId = 3, State = TaskState.Finished });
		// The flush time is set 3 hours ago and then moved back the given number of days. With 1,
		// it lands on the day before, which counts as a new day.
		string flushed = DateTime.Now.AddHours(-3).AddDays(-daysSinceFlush).ToString();
		p.taskData.flushTime = flushed;
		TaskModule.Instance.Init();
		foreach (int map in new[] { 101, CsConst.ENDLESS_MAPID })
			Assert.Equal(Math.Max(1, rolled), p.taskData.taskData.FindAll(t => t.MapId == map).Count);
		// Map 102 starts with no tasks, so it gets none on the same day. On a new day it gets
		// exactly rolled active tasks, all distinct and all taken from its MapTask mission list.
		TaskData[] tasks = p.taskData.taskData.FindAll(t => t.MapId == 102).ToArray();
		Assert.Equal(rolled, tasks.Length);
		Assert.All(tasks, t => Assert.Contains(t.TaskId, StaticGameData.GetMapTask(102).m_MissionList));
		Assert.All(tasks, t => Assert.Equal(TaskState.Active, t.State));
		Assert.Equal(rolled, Array.ConvertAll(tasks, t => t.TaskId).Distinct().Count());
		// flushTime changes only when a roll happened.
		Assert.Equal(rolled == 0, p.taskData.flushTime == flushed);
	}

	[Fact]
	public void AnAchievementPaysItsDiamondsOnce()
	{
		// The achievement with MainType 3 and Type 1 is treated as a gold goal whose threshold is
		// Value2.
		Achievement gold = StaticGameData.AchievementList.Find(a => a.MainType == 3 && a.Type == 1);
		PlayerStoreData p = PlayerStoreData.Instance;
		// This stops one gold short of the threshold, so no diamonds are paid yet. The check
		// assumes the profile starts with 0 diamonds.
		p.Gold += gold.Value2 - 1;
		Assert.Equal(0, p.Diamond);
		// Reaching Value2 pays GainMoney diamonds and marks the entry Finished.
		p.Gold += 1;
		Assert.Equal(gold.GainMoney, p.Diamond);
		Assert.Equal(TaskState.Finished, p.achieveData.GetAchieveData(gold.Index).State);
		// Adding a further Value2 of gold must leave the diamonds unchanged, because a finished
		// achievement does not pay again.
		p.Gold += gold.Value2;
		Assert.Equal(gold.GainMoney, p.Diamond);
	}
}
