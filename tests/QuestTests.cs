/*
 * Checks quests: the quest list, clearing Aries 1, the settings actions, hint-use totals, star
 * totals and each package's level 20. Prefs seeds data set A with package 0 level 0 open and extra
 * gameData fields or records. The tests then drive the game and compare banner lines on the screen
 * with QuestManager.Quests states, hint counts and skin records in the shared data root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using PriveLio.Quest;
using UnityEngine;
using Xunit;

namespace GameTests;

public class QuestTests
{
	static Data.Root D => DataContainer<Data.Root>.Data;
	static Quest Q(string id) => QuestManager.Quests.Single(q => q.ID == id);
	static string Banner(string id) => "banner: titleText=\"" + Q(id).Title.Replace("\n", " ") + "\"";

	static string Prefs(string game, params string[] kv)
	{
		// Records are written with single quotes, which are swapped for double quotes before
		// serializing. game is appended inside gameData's braces, so it must start with a comma,
		// and kv pairs add keys or replace these defaults.
		var d = new Dictionary<string, string> { ["dataSet"] = "A", ["package0"] = "{'isOpened':true}", ["package0_level0"] = "{'isOpened':true}",
			["gameData"] = "{'lastUpdateVersion':'1.2.0','dailyItemIndex':5,'lastTutorialIndex':9999" + game + "}" };
		for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
		return JsonSerializer.Serialize(d.ToDictionary(p => p.Key, p => p.Value.Replace('\'', '"')));
	}

	[Fact]
	public void QuestListShowsAllQuestsInOrderWithTrophies()
	{
		using var game = new Game(Prefs(",'usedHintCount':10,'isRateGame':true", "package0_level0", "{'isOpened':true,'earnedStar':2}", "skin1", "{'state':1}"));
		// Quests are ordered by group, then by index, and numbered from 1; an achieved one shows a
		// trophy and no mask.
		var expected = QuestManager.Quests.OrderBy(q => q.GroupIndex).ThenBy(q => q.Index).Select((q, i) => $"  {i + 1} QuestItem: iconSprite[{(q.State == STATE.ACHIEVED ? "icn_trophy" : "icn_leaderboard")}] titleText=\"{q.Title.Replace("\n", " ")}\" rewardText=\"{q.Description}\"{(q.State == STATE.ACHIEVED ? "" : " mask")}").ToArray();
		Assert.Equal(18, expected.Length);
		Assert.Equal(4, expected.Count(l => l.Contains("trophy")));
		Assert.Equal(expected, game.Do("touch", "tap quest").Split('\n').Where(l => l.Contains("QuestItem")).ToArray());
	}

	[Fact]
	public void ClearingAries1AchievesItsQuestUnlocksSkin1AndShowsTheBanner()
	{
		using var game = new Game();
		var screen = game.Do("touch", "tap exit", "joy up", "joy left", "joy left", "joy down");
		Assert.Contains("ClearPopup", screen);
		Assert.Contains(Banner("ClearAries1Level"), screen);
		Assert.Equal(STATE.ACHIEVED, Q("ClearAries1Level").State);
		Assert.Equal(1, D.skinData[1].record.state);
		Assert.Equal(-6.3f, GameObject.Find("Main").GetComponentInChildren<QuestBanner>().transform.localPosition.y, 3);
		Assert.DoesNotContain("banner:", game.Do("wait 2"));
	}

	[Fact]
	public void SettingsQuestsGrantOneHintOnce()
	{
		using var game = new Game(Prefs(""));
		// Restarting without quitting must leave the private static OnAchievedQuest with a single
		// handler, or a quest would pay out once per registration.
		Engine.Reset(); // the world is torn down without the game's quit, then the game starts again
		game.Start();
		var handlers = (System.Delegate)typeof(QuestManager).GetField("OnAchievedQuest", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.Single(handlers.GetInvocationList());
		game.Do("touch", "tap setting");
		int hints = D.gameData.record.hintCount;
		foreach (var (first, again, id) in new[] { ("finger", "joystick", "ChangeControlType"), ("support", "support", "SendFeedback"), ("rate", "rate", "RateGame") })
		{
			Assert.Contains(Banner(id), game.Do("tap " + first));
			Assert.Equal(STATE.ACHIEVED, Q(id).State);
			Assert.DoesNotContain("banner:", game.Do("tap " + again));
		}
		// Each settings quest added one hint, and after a restart the same taps add none.
		Assert.Equal(hints + 3, D.gameData.record.hintCount);
		game.Start();
		game.Do("touch", "tap setting", "tap joystick", "tap support", "tap rate");
		Assert.Equal(hints + 3, D.gameData.record.hintCount);
	}

	[Fact]
	public void HintQuestsGrantOneHintOnce()
	{
		// Each used count is one short of a total of 1, 10 or 50, and the flags mark the lower
		// quests done. The first hint use is paid back by the quest, leaving the count unchanged,
		// and the second use lowers it by one.
		foreach (var (used, flags, id) in new[] { (0, "", "UseFirstHint"), (9, ",'isUseFirstHint':true", "UseTotal10Hints"), (49, ",'isUseFirstHint':true,'isUseTotal10Hints':true", "UseTotal50Hints") })
		{
			using var game = new Game(Prefs($",'usedHintCount':{used}{flags}"));
			int hints = D.gameData.record.hintCount;
			Assert.Contains(Banner(id), game.Do("touch", "pick 1", "pick 1", "tap hint", "tap right"));
			Assert.Equal(hints, D.gameData.record.hintCount);
			Assert.Equal(STATE.ACHIEVED, Q(id).State);
			game.Do("tap next", "tap hint", "tap right");
			Assert.Equal(hints - 1, D.gameData.record.hintCount);
		}
	}

	[Fact]
	public void StarTotalsUnlockSkins11To13AtTheirThresholds()
	{
		var needs = new[] { 50, 150, 300 };
		for (int k = 0; k < 3; k++)
		{
			int seeded = needs[k] - 3;
			// seeded = need - 3 stars are spread 3 per level from package 1 on. For 50, that is 47
			// stars: levels 0 to 14 get 3 each and level 15 gets the remaining 2. A 6-move clear
			// of Aries 1 earns 2 stars, making 49; the 4-move retry earns 3, making 50.
			using var game = new Game(Prefs("", Enumerable.Range(0, (seeded + 2) / 3).SelectMany(i => new[] { $"package{1 + i / 20}_level{i % 20}", $"{{'earnedStar':{System.Math.Min(3, seeded - 3 * i)}}}" }).ToArray()));
			game.Do("touch", "pick 1", "pick 1", "joy up", "joy down", "joy up", "joy left", "joy left", "joy down");
			Assert.Equal(needs[k] - 1, D.TotalStarCount);
			Assert.Equal(0, D.skinData[11 + k].record.state);
			var screen = game.Do("tap retry", "joy up", "joy left", "joy left", "joy down");
			Assert.Contains(Banner($"Collect{needs[k]}Stars"), screen);
			// The retry does not banner the Aries 1 quest again, because the first clear achieved
			// it.
			Assert.DoesNotContain(Banner("ClearAries1Level"), screen);
			Assert.Equal(needs[k], D.TotalStarCount);
			Assert.Equal(new[] { 1, k > 0 ? 1 : 0, k > 1 ? 1 : 0 }, D.skinData.Skip(11).Take(3).Select(s => s.record.state));
		}
	}

	[Fact]
	public void Level20OfEachPackageUnlocksItsSkin()
	{
		// Level 20 of every package is open, and 99 hints with the first-hint flag keep each
		// replay free of quest payouts.
		using var game = new Game(Prefs(",'hintCount':99,'isUseFirstHint':true", Enumerable.Range(0, 8).SelectMany(p => new[] { $"package{p}_level19", "{'isOpened':true}" }).ToArray()));
		game.Do("touch", "pick 1", "pick 20");
		for (int p = 0; p < 8; p++)
		{
			var name = D.packageData[p].display;
			game.Do("tap hint", "tap right", "wait 11");
			Assert.Equal(STATE.ACHIEVED, Q("Clear" + name + "20Level").State);
			Assert.Equal(1, D.skinData.Single(s => s.name == name).record.state);
			// From the next package's first level, Back and its left button return to the level
			// list, and pick 20 enters that package's last level.
			if (p < 7) game.Do("tap next", "tap back", "tap left", "pick 20");
		}
	}
}
