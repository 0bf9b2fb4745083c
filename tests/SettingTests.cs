/*
 * Tests for the settings popup, the daily reward, push rewards, pause reminders, start-up consent
 * and terms by culture, and the rate prompt. Later builds a game whose saved version matches
 * Application.version, and Out and In temporarily redirect the console or switch the culture
 * around an action. Several tests write "none" or yesterday's date into PlayerPrefs keys such as
 * RateTime and LastDailyPopupTime to get past once-a-day checks, and then call Scene.ChangeTo
 * directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace GameTests;

public class SettingTests
{
	static Data.GameRecord G => DataContainer<Data.Root>.Data.gameData.record;

	/// <summary>
	/// gameData is a JSON string inside JSON, so its quotes are escaped twice, and the single
	/// quotes in fields become escaped double quotes. For example, Later(",'dailyItemIndex':5")
	/// stores {"lastUpdateVersion":"&lt;version&gt;","dailyItemIndex":5}.
	/// </summary>
	static Game Later(string fields = "") => new Game("{\"gameData\":\"{\\\"lastUpdateVersion\\\":\\\"" + Application.version + "\\\"" + fields.Replace("'", "\\\"") + "}\"}");

	static string Out(Action action)
	{
		// The old writer is restored in finally, so a failing assertion inside the action doesn't
		// leave the console redirected for later tests.
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	static void In(string culture, Action action)
	{
		// The previous culture is restored even if the action throws.
		var old = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try { action(); } finally { CultureInfo.CurrentCulture = old; }
	}

	[Fact]
	public void SettingsToggleWithChecksPrintServicesAndAreSaved()
	{
		using var game = Later(",'dailyItemIndex':5");
		// Turning music off must also stop the playing BGM.
		var s = game.Do("touch", "tap setting", "tap music");
		Assert.Contains("SettingPopup: musicOff joystickOn", s);
		Assert.Null(BMSoundHelper.CurrentBGM);
		s = game.Do("tap sound", "tap notification", "tap finger");
		Assert.Contains("SettingPopup: musicOff soundOff notificationOff fingerOn\n", s);
		Assert.False(BMSoundHelper.EnableSFX);
		// Support and rate print what they would open instead of opening mail or a store.
		var log = Out(() => game.Do("tap support", "tap rate", "tap exit"));
		Assert.Contains("mail: would open", log);
		Assert.Contains("store: would open this game's review page", log);

		// After a restart the toggles come back from saved data, and turning music on plays the
		// current screen's BGM.
		game.Start();
		s = game.Do("touch", "tap setting");
		Assert.Contains("music: off", s);
		Assert.Contains("SettingPopup: musicOff soundOff notificationOff fingerOn\n", s);
		Assert.Contains("music: BGM_Levelscene", game.Do("tap music"));
		Assert.Contains("SettingPopup: soundOff notificationOff fingerOn\n", game.Screen);
	}

	[Fact]
	public void ControlChoiceShowsJoystickInPlayAndMusicOnPlaysTheScreensMusic()
	{
		// Unlike Later, this gameData has no lastUpdateVersion.
		using var game = new Game("{\"gameData\":\"{\\\"dailyItemIndex\\\":5}\"}");
		Assert.Contains("retry hint up right down left", game.Do("touch", "tap exit"));
		// Finger control removes the joystick arrows, and a swipe then counts as a move.
		var s = game.Do("tap setting", "tap finger", "tap exit");
		Assert.DoesNotContain(" up ", s);
		Assert.Contains("\"Move : 1\"", game.Do("swipe up"));
		// Toggling music off and on again restarts the BGM of the scene that is showing.
		Assert.Contains("music: BGM_Playscene", game.Do("tap setting", "tap music", "tap music"));
		Assert.Contains(" up ", game.Do("tap joystick", "tap exit"));
		s = game.Do("tap back", "tap left", "tap setting", "tap music", "tap music");
		Assert.Contains("== LevelScene > SettingPopup\nmusic: BGM_Levelscene", s);
	}

	[Fact]
	public void DailyClaimChecksTodayAddsHintsAndWaitsForTomorrow()
	{
		// Without dailyItemIndex the first touch opens the daily reward popup.
		using var game = Later();
		int hints = G.hintCount;
		Assert.Contains("DailyPopup", game.Do("touch"));
		// Queuing a back key press before the claim tap checks that the claim still adds only one
		// hint.
		Input.PressKey(KeyCode.Escape); // the back key right after the tap claims once more
		var s = game.Do("tap claim");
		Assert.Contains("1 DailyItem: dayText=\"1 DAY\" countText=\"x1\" check\n", s);
		Assert.Contains("CommonPopup: title=\"Reward\" message=\"You get Hint\"", s);
		game.Do("tap ok");
		Assert.Empty(Scene.Popups);
		Assert.Equal(hints + 1, G.hintCount);

		// A restart on the same day shows no daily popup.
		game.Start();
		game.Do("touch");
		Assert.Equal("PackageScene", Scene.Current);
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void DayFiveUnlocksSkinTwentyAndEndsTheRewards()
	{
		using var game = Later(",'dailyItemIndex':4");
		int hints = G.hintCount;
		// Dating the last popup to yesterday makes it show again.
		PlayerPrefs.SetString("LastDailyPopupTime", DateTime.Today.AddDays(-1).ToString());
		game.Do("touch");
		// The fifth reward unlocks skin 20 and adds no hint.
		Assert.Contains("You get Block Skin", game.Do("tap claim"));
		game.Do("tap ok");
		Assert.Equal(1, DataContainer<Data.Root>.Data.skinData[20].record.state);
		Assert.Equal(hints, G.hintCount);

		// Even with the date cleared, no daily popup comes back once the rewards have ended.
		PlayerPrefs.SetString("LastDailyPopupTime", "none");
		Scene.ChangeTo("LevelScene", 0);
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void PushHintShowsRewardAndOkAddsOneHint()
	{
		using var game = new Game();
		int hints = G.hintCount;
		// A coin push shows nothing.
		game.Do("push coin");
		Assert.Empty(Scene.Popups);
		Assert.Contains("message=\"You get Hint\"", game.Do("push hint"));
		// A hint push only adds the hint when OK is tapped.
		Assert.Equal(hints, G.hintCount);
		game.Do("tap ok");
		Assert.Equal(hints + 1, G.hintCount);
	}

	[Fact]
	public void PauseSchedulesTomorrowsReminderOnlyWithNotificationsOn()
	{
		using var game = Later(",'dailyItemIndex':5");
		game.Do("touch", "pause");
		// Exactly one reminder is scheduled, at 18:00 tomorrow.
		Assert.Equal(DateTime.Today.AddDays(1).AddHours(18), Alarm.Scheduled.Values.Single());
		game.Do("resume");
		Assert.Empty(Alarm.Scheduled);
		// With notifications turned off, pausing schedules nothing.
		game.Do("tap setting", "tap notification", "tap exit", "pause");
		Assert.Empty(Alarm.Scheduled);
	}

	[Fact]
	public void EuStartAsksConsentOnceBeforeMainAndLogsPushToken() => In("de-DE", () =>
	{
		Game game = null;
		// The game is built inside Out so that its start-up output is captured, and it is disposed
		// by the using block below.
		var log = Out(() => game = new Game());
		using (game)
		{
			// IndexOf gives -1 when consent is missing, which fails the range, and the range also
			// fails if consent is logged after the token.
			Assert.InRange(log.IndexOf("consent:"), 0, log.IndexOf("devicetoken"));
			Assert.Equal("MainScene", Scene.Current);
			var token = Regex.Match(log, "analytics: event devicetoken (\\w+)").Groups[1].Value;
			Assert.NotEmpty(token);
			Assert.Contains("uninstall token " + token, log);
			Assert.DoesNotContain("terms:", log);
			// Consent is asked only on the first start.
			Assert.DoesNotContain("consent:", Out(game.Start));
		}
	});

	[Fact]
	public void KoreanStartShowsTermsUntilAgreed() => In("ko-KR", () =>
	{
		Game game = null;
		var log = Out(() => game = new Game());
		using (game)
		{
			Assert.Contains("terms:", log);
			Assert.DoesNotContain("consent:", log);
			// Once the terms are agreed, a restart doesn't show them again.
			Assert.DoesNotContain("terms:", Out(game.Start));
		}
	});

	[Fact]
	public void RateAnsweredSureOpensStoreAndIsNotAskedAgain()
	{
		using var game = Later(",'dailyItemIndex':5");
		Scene.ChangeTo("PackageScene", true);
		Assert.Contains("title=\"Rate Us!\"", game.Do("tap right"));
		Assert.Contains("store: would open this game's review page", Out(() => game.Do("tap right")));
		// Clearing RateTime does not bring the prompt back after it has been answered with the
		// right button.
		PlayerPrefs.SetString("RateTime", "none");
		Scene.ChangeTo("PackageScene", true);
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void RateDeclinedAsksOncePerDayUntilFeedbackIsSent()
	{
		using var game = Later(",'dailyItemIndex':5");
		Scene.ChangeTo("PackageScene", true);
		// Declining with the left button hides the prompt for the same day.
		game.Do("tap right", "tap left");
		Scene.ChangeTo("PackageScene", true);
		Assert.Empty(Scene.Popups);

		PlayerPrefs.SetString("RateTime", "none");
		Scene.ChangeTo("PackageScene", true);
		// After a decline, the next prompt's left button leads to the feedback popup, whose right
		// button opens mail and ends the prompts.
		Assert.Contains("title=\"Give Us Feedback\"", game.Do("tap left"));
		Assert.Contains("mail: would open", Out(() => game.Do("tap right")));
		PlayerPrefs.SetString("RateTime", "none");
		Scene.ChangeTo("PackageScene", true);
		Assert.Empty(Scene.Popups);
	}
}
