// Stand-in for the mobile ads and game-services SDKs (not rebuilt): empty types that only the SDK
// interface files in src/ name.
using System;

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<T> { }
	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}

namespace GoogleMobileAds.Api
{
	public class AdRequest { }
	public class AdFailedToLoadEventArgs : EventArgs { }
	public class CustomNativeEventArgs : EventArgs { }
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration { }
	public enum CommonStatusCodes { }
	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}
