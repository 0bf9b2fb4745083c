/*
 * Checks how level data and saved progress load across runs. The first run picks a data set and
 * opens only the start, and a stored set is loaded on later runs. A cleared level reads back after
 * a restart, an older saved version reopens packages only once, and every level's hint reaches the
 * clear popup. Each test drives a Game on its own prefs file, restarts it with Start, and reads
 * the shared DataContainer root, which holds whatever the latest run loaded.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace GameTests
{
	public class DataTests
	{
		static Data.Root Data => DataContainer<Data.Root>.Data;
		/// <summary>
		/// Parses the untouched Data/Root_&lt;set&gt; file from the Resources folder, the reference
		/// that each loaded level is compared against.
		/// </summary>
		static Data.Root File(string set) => JsonUtility.FromJson<Data.Root>(((TextAsset)Resources.Load("Data/Root_" + set)).text);
		/// <summary>
		/// Pairs the arguments into one JSON object, so ("dataSet", "A", "package0", "{...}") gives
		/// {"dataSet":"A","package0":"{...}"}, with nested records kept as JSON strings.
		/// </summary>
		static string Prefs(params string[] kv) => JsonSerializer.Serialize(Enumerable.Range(0, kv.Length / 2).ToDictionary(i => kv[2 * i], i => kv[2 * i + 1]));

		[Fact]
		public void FirstRunOpensTheStartAndLaterRunsLoadTheStoredSet()
		{
			using var game = new Game();
			string set = PlayerPrefs.GetString("dataSet");
			Assert.Equal(File(set).packageData[0].levels[0].tileType, Data.packageData[0].levels[0].tileType);
			Assert.Equal(new[] { true, false, false }, Data.packageData.Take(3).Select(p => p.record.isOpened));
			Assert.All(Data.packageData, p => Assert.Equal(new[] { true, false }, p.levels.Take(2).Select(l => l.record.isOpened)));
			Assert.Equal(new[] { 2, 0 }, Data.skinData.Take(2).Select(s => s.record.state));
			game.Do("touch");
			foreach (var stored in new[] { "B", "A" })
			{
				PlayerPrefs.SetString("dataSet", stored);
				game.Start();
				Assert.Equal(File(stored).packageData[0].levels[0].hint, Data.packageData[0].levels[0].hint);
				Assert.Equal(File(stored).packageData[5].levels[9].tileType, Data.packageData[5].levels[9].tileType);
				Assert.True(Data.packageData[0].record.isOpened);
			}
		}

		[Fact]
		public void ClearedLevelIsAsSavedOnTheNextRun()
		{
			using var game = new Game();
			game.Do("touch", "tap exit");
			var level = Data.packageData[0].levels[0];
			Assert.Contains("ClearPopup", game.Do(level.hint.Select(d => "joy " + new[] { "up", "right", "down", "left" }[d]).ToArray()));
			game.Start();
			level = Data.packageData[0].levels[0];
			Assert.Equal((3, level.designMove), (level.record.earnedStar, level.record.bestMove));
			Assert.Equal(new[] { true, true, false }, Data.packageData[0].levels.Take(3).Select(l => l.record.isOpened));
		}

		[Fact]
		public void AnOlderVersionReopensPackagesOnce()
		{
			const string starred = """{"isOpened":true,"earnedStar":1,"bestMove":9,"isUsedHint":false}""";
			// The saved version 1.0.0 is not Application.version, and packages 0 and 1 have level
			// 19 starred; this run turns that into packages 0 to 2 opened and packages 0 and 1
			// cleared.
			using var game = new Game(Prefs("dataSet", "A", "gameData", """{"lastUpdateVersion":"1.0.0"}""", "package0", """{"isOpened":true}""",
				"package0_level19", starred, "package1_level19", starred));
			Assert.Equal(Application.version, Data.gameData.record.lastUpdateVersion);
			Assert.Equal(new[] { true, true, true, false }, Data.packageData.Take(4).Select(p => p.record.isOpened));
			Assert.Equal(new[] { true, true, false }, Data.packageData.Take(3).Select(p => p.record.isCleared));
			Assert.All(Data.packageData.Skip(1), p => Assert.True(p.levels[0].record.isOpened));
			// A fresh record saved on package 2's last level and then a restart: with the stored
			// version now current, package 3 stays closed.
			Data.packageData[2].levels[19].record.earnedStar = 1;
			Data.packageData[2].levels[19].SaveContext();
			game.Start();
			Assert.False(Data.packageData[3].record.isOpened);
			Assert.True(Data.packageData[1].record.isOpened);
		}

		[Theory]
		[InlineData("A")]
		[InlineData("B")]
		public void EveryLevelIsSolvedByItsHint(string set)
		{
			using var game = new Game(Prefs("dataSet", set, "gameData", """{"lastUpdateVersion":"1.2.0","hintCount":999,"lastTutorialIndex":9999,"dailyItemIndex":5}"""));
			Scene.ChangeTo("PlayScene", 0, 0);
			game.Player.Run(2);
			// Eight packages of twenty levels, 160 in all; up to sixty half-second steps give each
			// hint replay thirty seconds to bring up the clear popup.
			for (int p = 0; p < 8; p++)
				for (int l = 0; l < 20; l++)
				{
					if (p + l > 0) game.Do("tap next");
					game.Do("tap hint", "tap right");
					for (int t = 0; t < 60 && !Scene.Popups.Contains("ClearPopup"); t++) game.Player.Run(0.5f);
					Assert.True(Scene.Popups.Contains("ClearPopup"), set + " " + p + "/" + l + "\n" + game.Player.Screen());
					Assert.Equal(3, Data.packageData[p].levels[l].record.earnedStar);
				}
		}
	}
}
