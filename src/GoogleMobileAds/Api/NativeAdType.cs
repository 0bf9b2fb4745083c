namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of native ads that can be requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// This is the only member and it is 0, so it is also the default.
        /// </summary>
        CustomTemplate = 0
    }
}
