// Stand-in for the sign-in, push-token, attribution and analytics services (not rebuilt): each
// call is printed; the push token is made on this machine, once per process.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInit)
		{
			IsInitialized = true;
			Debug.Log("social: initialized");
			onInit?.Invoke();
		}

		public static void ActivateApp() => Debug.Log("social: app activated");
	}
}

namespace Firebase
{
	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
		public void Dispose() => Debug.Log("app services: disposed");
	}
}

namespace Firebase.Messaging
{
	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; internal set; }
	}

	public static class FirebaseMessaging
	{
		static readonly string token = Guid.NewGuid().ToString("N");

		/// <summary>Each new subscriber gets the token right away.</summary>
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add { value?.Invoke(null, new TokenReceivedEventArgs { Token = token }); }
			remove { }
		}
	}
}

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void SetUserProperty(string name, string value) => Debug.Log("analytics: user property " + name + " = " + value);
	}
}

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Log(string message) => Debug.Log(message);
	}
}

public static class AppsFlyer
{
	public static void updateServerUninstallToken(string token) => Debug.Log("attribution: uninstall token " + token);
}

public class DWATTHelper
{
	public static void logEvent(string name, params object[] args) => Debug.Log("analytics: event " + name + " " + string.Join(", ", args));
	public static void startStageEvent(string stage) => Debug.Log("analytics: stage start " + stage);
	public static void endStageEvent(bool isClear, int levelScore = 0) => Debug.Log("analytics: stage end clear=" + isClear + " score=" + levelScore);
}

public class FlurryHelper { }
public class AppsFlyerManager { }
public class PlatformContext { }
public class SocialPlatformContext { }
