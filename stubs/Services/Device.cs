// Stand-in for the device's sound, local notifications, push messages, consent and terms dialogs,
// feedback mail and quit (not rebuilt): state is kept (the sound choices in PlayerPrefs, across runs),
// nothing is played or sent, steps are printed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using UnityEngine;

public static class BMSoundHelper
{
	static BMSoundHelper() => Engine.Resetting += () => CurrentBGM = null;

	public static bool EnableBGM { get => PlayerPrefs.GetInt("EnableBGM", 1) == 1; set => PlayerPrefs.SetInt("EnableBGM", value ? 1 : 0); }
	public static bool EnableSFX { get => PlayerPrefs.GetInt("EnableSFX", 1) == 1; set => PlayerPrefs.SetInt("EnableSFX", value ? 1 : 0); }
	public static string CurrentBGM { get; private set; }

	public static void Play(string name, bool b = true) { }

	public static void PlayBGM(string name, int channel = 0, bool loop = true, bool fade = false)
	{
		if (EnableBGM) CurrentBGM = name;
	}

	public static void StopBGM(int channel, bool fade, float time = 0) => CurrentBGM = null;
	public static bool IsPlaying(string name) => name != null && name == CurrentBGM;
}

public static class Alarm
{
	static readonly Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();
	public static IReadOnlyDictionary<string, DateTime> Scheduled { get; } = new ReadOnlyDictionary<string, DateTime>(scheduled);

	static Alarm() => Engine.Resetting += scheduled.Clear;

	public static void Register(string id, string title, string message, DateTime time)
	{
		scheduled[id] = time;
		Debug.Log("notification: " + id + " at " + time + ": " + title + " - " + message);
	}

	public static void Unregister(string id)
	{
		scheduled.Remove(id);
		Debug.Log("notification: " + id + " cancelled");
	}
}

public static class ControlCenter
{
	public class Msg { public string item; }

	public static Action<Msg> OnMessageArrived;

	public static void UseMessage(Msg msg) => Debug.Log("push: message used " + msg?.item);
	public static void Push(string item) => OnMessageArrived?.Invoke(new Msg { item = item });
}

public static class BMGDPR
{
	static readonly string[] eu = "AT BE BG HR CY CZ DK EE FI FR DE GR HU IE IT LV LT LU MT NL PL PT RO SK SI ES SE".Split(' ');

	public static bool IsEU()
	{
		var culture = CultureInfo.CurrentCulture;
		if (culture.Equals(CultureInfo.InvariantCulture)) return false;
		try { return Array.IndexOf(eu, new RegionInfo(culture.Name).TwoLetterISORegionName) >= 0; }
		catch (ArgumentException) { return false; }
	}

	public static void ShowGDPR(object param, Action<bool> onResult)
	{
		Debug.Log("consent: data consent step shown, agreed");
		PriveLio.Platform.IsGDPRAgreed = true;
		onResult?.Invoke(true);
	}
}

public static class BMTerms
{
	public static bool IsTermsAgree() => PlayerPrefs.GetInt("TermsAgreed") == 1;

	public static void ShowTerms()
	{
		Debug.Log("terms: terms of service shown, agreed");
		PlayerPrefs.SetInt("TermsAgreed", 1);
	}
}

namespace SeltaVex
{
	public static class Share
	{
		public static void SendFeedback() =>
			Debug.Log("mail: would open to support@example.com, subject \"Feedback (version " + Application.version + ")\"");
	}
}

public static class NativeInterface
{
	public static void ApplicationQuit() => Application.Quit();
}
