/*
 * Holds static, globally reachable references to platform, billing, social, analytics, ad and
 * attribution helpers.
 */
namespace PriveLio
{
	public static class Context
	{
		public static PlatformContext BMPlatform;
		public static UncleBillContext UncleBill;
		public static SocialPlatformContext SocialPlatformBase;
		public static FlurryHelper Flurry;
		public static DWATTHelper DWATT;
		public static AdManagerV3 AdManager;
		public static AppsFlyerManager AppsFlyerHelper;
	}
}
