/*
 * Xunit tests that drive the game through the Game harness, sending it commands such as "touch",
 * "tap …", "pick n", "escape" and "joy …" and matching the text dump of the screen that each
 * command returns. Most tests seed saved preferences with Prefs, where gameData holds a nested
 * JSON string that starts with Later. The tests then check the start-up scene chain, the Continue
 * offer, package and level listings, how popups stack and close, and how BMPool reuses items.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class SceneTests
	{
		/// <summary>
		/// An unclosed JSON object, so callers must append "}" or further fields followed by "}" to
		/// complete it.
		/// </summary>
		const string Later = """{"lastUpdateVersion":"1.2.0","lastTutorialIndex":9999,"dailyItemIndex":5""";
		/// <summary>
		/// Pairs the arguments as key then value, so Prefs("dataSet","A") gives {"dataSet":"A"}.
		/// kv.Length / 2 truncates, which drops an odd trailing argument, and ToDictionary throws
		/// on a duplicate key.
		/// </summary>
		static string Prefs(params string[] kv) => JsonSerializer.Serialize(Enumerable.Range(0, kv.Length / 2).ToDictionary(i => kv[2 * i], i => kv[2 * i + 1]));

		[Fact]
		public void StartGoesFromLogoThroughMainToTheTitle()
		{
			// The constructor runs the start-up itself, so by the time it returns the logo object
			// is already gone.
			using var game = new Game();
			Assert.Null(GameObject.Find("Logo"));
			Assert.Same(Director.Instance, GameObject.Find("Main").GetComponent<Director>());
			Assert.StartsWith("== MainScene\n", game.Screen);
			Assert.Contains("touchScreen=\"Touch to start\"\n  buttons: touch", game.Screen);
		}

		[Fact]
		public void TouchPlaysAries1FirstThenOffersContinueOrThePackages()
		{
			// A game with no saved preferences sends the first touch straight into Aries 1 with
			// its help popup.
			using (var first = new Game())
				Assert.Matches("== PlayScene > HelpPopup\n(.|\n)*levelText=\"Aries 1\"(.|\n)*nameText=\"How to play 1\"", first.Do("touch"));
			// Package index 2 and level index 3 give "Gemini 4", the third package name with a
			// one-based level number.
			using var game = new Game(Prefs("dataSet", "A", "gameData", Later + ""","isPlaying":true,"lastPlayedPackageNum":2,"lastPlayedLevelIndex":3}"""));
			Assert.Contains("title=\"Continue?\"", game.Do("touch"));
			Assert.Matches("== PlayScene\n(.|\n)*levelText=\"Gemini 4\"", game.Do("tap right"));
			// Start restarts with the preferences persisted so far, so the Continue popup comes
			// back and "tap left" declines it.
			game.Start();
			Assert.StartsWith("== PackageScene\n", game.Do("touch", "tap left"));
			// After that decline, the next start goes to the packages without asking.
			game.Start();
			Assert.StartsWith("== PackageScene\n", game.Do("touch"));
		}

		[Fact]
		public void PackagesShowStarsAndLocksAndOpenTheirLevels()
		{
			// Stars 3 + 2 on package 0 give the "5 / 60" total checked below.
			using var game = new Game(Prefs("dataSet", "A", "gameData", Later + "}", "package0", """{"isOpened":true}""",
				"package0_level0", """{"isOpened":true,"earnedStar":3,"bestMove":4}""", "package0_level1", """{"isOpened":true,"earnedStar":2,"bestMove":9}"""));
			var screen = game.Do("touch");
			Assert.Matches("1 PackageItem: .*\"Aries\".*starCount=\"5 / 60\"", screen);
			Assert.Matches("2 PackageItem: lock .*\"Taurus\".*starCount=\"0 / 60\"", screen);
			// Picking a locked item returns a message instead of changing the screen.
			Assert.Contains("item 2 is locked", game.Do("pick 2"));
			screen = game.Do("pick 1");
			Assert.Matches("1 LevelItem: open .*\"Level 1\" star1 star2 star3 bestMoveText=\"4\"", screen);
			Assert.Matches("2 LevelItem: open .*\"Level 2\" star1 star2 bestMoveText=\"9\"", screen);
			Assert.Matches("3 LevelItem: lock .*\"Level 3\" bestMoveText=\"0\"", screen);
			Assert.StartsWith("== PackageScene\n", game.Do("tap back"));
			// Escape on the package screen asks to quit, and its left button sets Player.Quitted.
			Assert.Contains("title=\"Quit the Game?\"", game.Do("escape"));
			game.Do("tap left");
			Assert.True(game.Player.Quitted);
		}

		[Fact]
		public void PopupsCloseAndPlayGoesOn()
		{
			using var game = new Game();
			game.Do("touch", "tap exit");
			// Every popup is closed once with its exit button and once with the back key.
			foreach (var close in new[] { "tap exit", "escape" })
				foreach (var (button, popup) in new[] { ("quest", "QuestPopup"), ("shop", "StorePopup"), ("setting", "SettingPopup") })
				{
					Assert.StartsWith("== PlayScene > " + popup + "\n", game.Do("tap " + button));
					Assert.StartsWith("== PlayScene\n", game.Do(close));
				}
			// The first hint entry of the first level indexes this direction table, so moving that
			// way must count as exactly one move.
			var move = new[] { "up", "right", "down", "left" }[DataContainer<Data.Root>.Data.packageData[0].levels[0].hint[0]];
			Assert.Contains("moveCountText=\"Move : 1\"", game.Do("joy " + move));
		}

		[Fact]
		public void APopupClosedOverTheSamePopupLeavesTheOneBeneathWorking()
		{
			using var game = new Game(Prefs("dataSet", "A", "gameData", Later + "}"));
			// Here "tap exit" opens the quit CommonPopup, and "push hint" then stacks a second
			// CommonPopup on top of it.
			game.Do("touch", "tap exit");
			int hints = DataContainer<Data.Root>.Data.gameData.record.hintCount;
			Assert.Contains("message=\"You get Hint\"", game.Do("push hint"));
			// Closing the reward popup must leave the quit popup beneath it with both of its
			// buttons still live.
			Assert.Matches("== PackageScene > CommonPopup\n(.|\n)*CommonPopup: .*rightLabel=\"Play On\" title=\"Quit the Game\\?\".*\n  buttons: left right", game.Do("tap ok"));
			// The hint is counted only when OK is tapped.
			Assert.Equal(hints + 1, DataContainer<Data.Root>.Data.gameData.record.hintCount);
			Assert.StartsWith("== PackageScene\n", game.Do("tap right"));
			Assert.Empty(Scene.Popups);
		}

		[Fact]
		public void AnAbandonedItemIsReusedUnderItsNewParent()
		{
			using var game = new Game();
			Transform a = new GameObject("a").transform, b = new GameObject("b").transform;
			// GetItem takes an item name and a parent. Abandon hides the item but leaves it under
			// its old parent.
			var item = BMPool.GetItem("LevelItem", a);
			BMPool.Abandon(item);
			Assert.False(item.activeSelf);
			Assert.Same(a, item.transform.parent);
			// A different name never hands out the abandoned item.
			Assert.NotSame(item, BMPool.GetItem("PackageItem", b));
			Assert.Same(item, BMPool.GetItem("LevelItem", b));
			Assert.True(item.activeSelf);
			// a lost the reused item, and b now holds both the PackageItem and the reused
			// LevelItem.
			Assert.Equal((0, 2), (a.childCount, b.childCount));
			// The reused item is in use again, so the next request gets a fresh one.
			Assert.NotSame(item, BMPool.GetItem("LevelItem", b));
		}
	}
}
