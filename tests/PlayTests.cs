/*
 * Plays levels through the text player and checks the screen it prints. It covers board building,
 * joystick and swipe input, falling, switch, teleport, moving and scale tiles, star scoring and
 * saving, package progress, hints, help pages and the back popup. New seeds prefs for data set A
 * at the current version, Play enters a saved level, and Map builds a custom board and opens
 * PlayScene on it. At, Stars and MoveCount read single values back out of the screen text, so
 * every check depends on that printed format.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace GameTests;

public class PlayTests
{
	/// <summary>
	/// The index is the direction number used in level hints, so (d + 2) % 4 is the opposite roll.
	/// </summary>
	static readonly string[] Dirs = { "up", "right", "down", "left" };
	static Data.Root R => DataContainer<Data.Root>.Data;

	/// <summary>
	/// Doubled braces are literal braces in the interpolated gameData, and more is inserted just
	/// before the closing one, so it must begin with a comma.
	/// </summary>
	static Game New(string more = "", bool playing = true, int pkg = 0, int lvl = 0) =>
		new(JsonSerializer.Serialize(new Dictionary<string, string> { ["dataSet"] = "A", ["gameData"] =
			$"{{\"lastUpdateVersion\":\"{Application.version}\",\"isPlaying\":{(playing ? "true" : "false")},\"lastPlayedPackageNum\":{pkg},\"lastPlayedLevelIndex\":{lvl},\"lastTutorialIndex\":9999,\"dailyItemIndex\":5{more}}}" }));

	static Game Play(int pkg, int lvl, string more = "")
	{
		var game = New(more, true, pkg, lvl);
		game.Do("touch", "tap right");
		return game;
	}

	// rows from y=0; effects {tx, ty, ex, ey...}
	static Game Map(string[] rows, params int[][] fx)
	{
		var game = New(playing: false);
		// The board is 150 cells, 15 columns by 10 rows, indexed y * 15 + x. Each effect array
		// splits into a target point (its first two numbers) and effect points (the rest), so {2,
		// 0, 5, 5} ties (2, 0) to (5, 5).
		var level = new Data.LevelData { tileType = new int[150], hint = new int[0], cubeType = 2,
			tileEffectInfo = fx.Select(f => new Data.TileEffectInfo { targetPoint = f[..2], effectPoint = f[2..] }).ToArray() };
		for (int y = 0; y < rows.Length; y++)
			for (int x = 0; x < rows[y].Length; x++) level.tileType[y * 15 + x] = " #SGoxhwTt>%".IndexOf(rows[y][x]);
		Scene.ChangeTo("PlayScene", 0, 0, level);
		game.Do("wait 3");
		return game;
	}

	static char At(Game g, int x, int y) => g.Screen.Split('\n').Where(l => l.StartsWith("  |")).ElementAt(9 - y)[3 + x];

	static string Moves(Game g, params int[] dirs) => g.Do(dirs.Select(d => "joy " + Dirs[d]).ToArray());

	[Fact]
	public void BoardIsBuiltAndJoystickOrSwipeRollsTheBlockByTheSetting()
	{
		using var game = Play(0, 0);
		var level = R.packageData[0].levels[0];
		// The start cell's index gives its point as (s % 15, s / 15); for example, 32 is (2, 2).
		int s = System.Array.IndexOf(level.tileType, 2);
		Assert.Contains("levelText=\"Aries 1\"", game.Screen);
		Assert.Contains($"NORMAL standing at ({s % 15}, {s / 15})", game.Screen);
		// Both empty cells and type 6 print as '.', and every other type prints as its legend
		// character.
		for (int i = 0; i < 150; i++)
			if (i != s) Assert.Equal(level.tileType[i] == 6 ? '.' : ".#SGoxhwTt>%"[level.tileType[i]], At(game, i % 15, i / 15));

		int d = level.hint[0];
		// While joystick input is set, a swipe leaves the count at 0.
		Assert.Contains("Move : 0", game.Do("swipe " + Dirs[d]));
		Assert.Contains("Move : 1", Moves(game, d));
		Assert.Contains("lying", game.Screen);
		game.Do("tap setting", "tap finger", "tap exit");
		Assert.True(R.gameData.record.isInputFinger);
		Assert.DoesNotContain("left", game.Screen.Split('\n').First(l => l.Contains("buttons:")));
		// With finger input the joystick has no buttons and the move is refused. The reversed
		// direction later rolls the block back to standing on the start.
		Assert.StartsWith($"! no joystick button {Dirs[(d + 2) % 4]}\n", Moves(game, (d + 2) % 4));
		Assert.Contains("Move : 2", game.Do("swipe " + Dirs[(d + 2) % 4]));
		Assert.Contains($"NORMAL standing at ({s % 15}, {s / 15})", game.Screen);
	}

	[Fact]
	public void OffTheEdgeOntoNothingOrStandingOnAWeakTileTheBlockFallsAndTheLevelRestarts()
	{
		// Right lies on (1, 0) and (2, 0), and right again stands on the weak tile at (3, 0),
		// which resets to the start with 0 moves. Left and up from (0, 0) roll off the board the
		// same way.
		using var game = Map(new[] { "S#ww" });
		Assert.Contains("Move : 1", Moves(game, 1));
		Assert.Contains("lying at (1, 0) (2, 0)", game.Screen);
		Assert.Contains("Move : 0", Moves(game, 1));
		Assert.Contains("standing at (0, 0)", game.Screen);
		foreach (int d in new[] { 3, 0 })
		{
			Assert.Contains("Move : 0", Moves(game, d));
			Assert.Contains("standing at (0, 0)", game.Screen);
		}
	}

	[Fact]
	public void SoftSwitchesWithAnyPartHardSwitchesOnlyStandingShowAndHideTheirTiles()
	{
		// The soft switch at (2, 0) toggles (5, 5), and the hard switches at (0, 2) and (0, 3)
		// both toggle (6, 5). Lying across (0, 1) and (0, 2) leaves (6, 5) hidden. Standing on (0,
		// 3) shows it, and standing there again hides it. Finally, lying on (1, 0) and (2, 0)
		// touches the soft switch again and hides (5, 5).
		using var game = Map(new[] { "S#o", "#", "x", "x", "", "     hh" }, new[] { 2, 0, 5, 5 }, new[] { 0, 2, 6, 5 }, new[] { 0, 3, 6, 5 });
		Assert.Equal('.', At(game, 5, 5));
		Moves(game, 1);
		Assert.Equal('h', At(game, 5, 5));
		Moves(game, 3, 0);
		Assert.Equal('.', At(game, 6, 5));
		Moves(game, 0);
		Assert.Equal('h', At(game, 6, 5));
		Moves(game, 2);
		Assert.Equal('h', At(game, 6, 5));
		Moves(game, 0);
		Assert.Equal('.', At(game, 6, 5));
		Moves(game, 2, 2, 1);
		Assert.Equal('.', At(game, 5, 5));
	}

	[Fact]
	public void TeleportMovingAndScaleTilesActOnAStandingBlockAndAShortBlockDoesNotFinish()
	{
		// Standing on T at (3, 0) teleports the block to (0, 5), and the moving tile at (3, 5)
		// carries it to (4, 5). The first '%' makes it SHORT, so the goal at (8, 5) brings up no
		// popup, and the second '%' restores NORMAL after 8 moves.
		using var game = Map(new[] { "S##T", "", "", "", "", "t##>###%G%" }, new[] { 3, 0, 0, 5 }, new[] { 3, 5, 4, 5 });
		Moves(game, 1, 1);
		Assert.Contains("NORMAL standing at (0, 5)", game.Screen);
		Moves(game, 1, 1);
		Assert.Contains("NORMAL standing at (4, 5)", game.Screen);
		Moves(game, 1, 1);
		Assert.Contains("SHORT standing at (7, 5)", game.Screen);
		Moves(game, 1);
		Assert.Contains("SHORT standing at (8, 5)", game.Do("wait 2"));
		Assert.Empty(Scene.Popups);
		Moves(game, 1);
		Assert.Contains("NORMAL standing at (9, 5) (9, 5)", game.Screen);
		Assert.Contains("Move : 8", game.Screen);
	}

	/// <summary>
	/// Counts the " starN" marks on the ClearPopup line.
	/// </summary>
	static int Stars(Game g) => Regex.Matches(g.Screen.Split('\n').First(l => l.StartsWith("ClearPopup:")), @" star\d").Count;
	static int MoveCount(Game g) => int.Parse(Regex.Match(g.Screen, @"Move : (\d+)").Groups[1].Value);

	[Fact]
	public void StandingOnTheGoalClearsWithStarsByMovesSavesTheBestAndOpensTheNextLevel()
	{
		using var game = Play(0, 0);
		var level = R.packageData[0].levels[0];
		int[] h = level.hint;
		Moves(game, h);
		Assert.Equal(3, Stars(game));
		Assert.Contains($"currMoveText=\"{h.Length}\"", game.Screen);
		Assert.Contains($"\"earnedStar\":3,\"bestMove\":{h.Length}", PlayerPrefs.GetString("package0_level0"));
		Assert.True(R.packageData[0].levels[1].record.isOpened);
		foreach (int stars in new[] { 2, 1 })
		{
			Assert.Contains("Move : 0", game.Do("tap retry"));
			Assert.Empty(Scene.Popups);
			// Each move-and-back pair adds 2 moves to the solution: 2 stars takes h.Length + 2
			// moves and 1 star takes h.Length + 4, while the saved best stays h.Length.
			Moves(game, [.. Enumerable.Repeat(new[] { h[0], (h[0] + 2) % 4 }, 3 - stars).SelectMany(m => m), .. h]);
			Assert.Equal(stars, Stars(game));
		}
		Assert.Contains($"\"earnedStar\":3,\"bestMove\":{h.Length}", PlayerPrefs.GetString("package0_level0"));
		Assert.Contains("levelText=\"Aries 2\"", game.Do("tap next"));
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void ClearingLevel20OpensTheNextPackageAndTheLastOneLeadsToThePackagesWithTheRatePopup()
	{
		using (var game = Play(0, 19))
		{
			Moves(game, R.packageData[0].levels[19].hint);
			Assert.True(R.packageData[0].record.isCleared && R.packageData[1].record.isOpened && R.packageData[1].levels[0].record.isOpened);
			Assert.Contains("levelText=\"Taurus 1\"", game.Do("tap next"));
		}
		using var last = Play(7, 19);
		Moves(last, R.packageData[7].levels[19].hint);
		last.Do("tap next");
		Assert.Equal("PackageScene", Scene.Current);
		Assert.Contains("title=\"Having Fun?\"", last.Screen);
		Assert.True(R.packageData[7].record.isCleared);
	}

	[Fact]
	public void AHintRestartsIfMovedUsesOneHintAndPlaysTheSolutionAtNormalOrDoubleSpeed()
	{
		// With one hint and isUseFirstHint already set, using the hint drops the count to 0 and
		// brings no quest hint back.
		using var game = Play(0, 19, ",\"hintCount\":1,\"isUseFirstHint\":true");
		var level = R.packageData[0].levels[19];
		Moves(game, level.hint[0]);
		Assert.Contains("title=\"Hint for Solution?\"", game.Do("tap hint"));
		game.Do("tap right");
		Assert.Contains("hint[icn_hint_use]", game.Screen);
		Assert.Contains("hintCountText=\"0\"", game.Screen);
		Assert.True(level.record.isUsedHint);
		Assert.Equal(0, R.gameData.record.hintCount);
		int before = MoveCount(game);
		Assert.Contains("fast[icn_play_2x]", game.Do("tap fast"));
		Assert.True(MoveCount(game) - before >= 9);
		game.Do("wait 10");
		Assert.Contains($"currMoveText=\"{level.designMove}\"", game.Screen);
		game.Do("tap next", "tap hint");
		Assert.Equal(new[] { "StorePopup" }, Scene.Popups);
	}

	[Fact]
	public void HelpPagesShowOnceAtTheTutorialLevels()
	{
		using var game = new Game();
		Assert.Contains("pageText=\"1/2\"", game.Do("touch", "tap left"));
		Assert.Contains("nameText=\"How to play 2\"", game.Do("tap right", "tap right"));
		Assert.Contains("pageText=\"2/2\"", game.Screen);
		game.Do("tap exit", "tap retry");
		Assert.Empty(Scene.Popups);
		Moves(game, R.packageData[0].levels[0].hint);
		Assert.Contains("nameText=\"Change Block\"", game.Do("tap next"));
		// i is package * 1000 + level, so 1010 opens package 1, level 10; each of these levels
		// shows its own help page.
		foreach (var (i, title) in new[] { (2, "Control Type"), (10, "Soft Switch Tile"), (1000, "Hard Switch Tile"), (1010, "Weak Tile"), (2000, "Teleport Tile"), (3000, "Conversion Tile"), (4000, "Moving Tile") })
		{
			game.Do("tap exit");
			Scene.ChangeTo("PlayScene", i / 1000, i % 1000);
			Assert.Contains($"nameText=\"{title}\"", game.Do("wait 3"));
		}
		// Retrying shows no page again, so each one appears only once.
		game.Do("tap exit", "tap retry");
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void HowToPlayInTheSettingsPagesThroughAllTenPages()
	{
		using var game = Play(0, 0);
		Assert.Contains("pageText=\"1/10\"", game.Do("tap setting", "tap howToPlay", "tap left"));
		for (int i = 2; i <= 10; i++) Assert.Contains($"pageText=\"{i}/10\"", game.Do("tap right"));
		Assert.Contains("nameText=\"Moving Tile\"", game.Do("tap right"));
		Assert.Contains("pageText=\"10/10\"", game.Screen);
	}

	[Fact]
	public void BackAsksThenGoesBackToTheLevelsOrPlaysOn()
	{
		using var game = Play(0, 19);
		Assert.Contains("title=\"Back to Level\"", game.Do("tap back"));
		game.Do("tap right");
		Assert.Equal(("PlayScene", 0), (Scene.Current, Scene.Popups.Count()));
		game.Do("tap hint", "tap right", "tap back");
		int moves = MoveCount(game);
		game.Do("wait 3.1"); // so Play On comes between two steps of the paused replay
		Assert.Equal(moves, MoveCount(game));
		game.Do("tap right");
		// Play On resumes the paused replay, which adds at least one move and no more than seven
		// before this read.
		Assert.InRange(MoveCount(game) - moves, 1, 7);
		game.Do("wait 10");
		Assert.Contains("ClearPopup", game.Screen);
		game.Do("tap retry", "tap back", "tap left");
		Assert.Equal("LevelScene", Scene.Current);
		Assert.False(R.gameData.record.isPlaying);
	}
}
