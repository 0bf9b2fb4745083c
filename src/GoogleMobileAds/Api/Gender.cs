namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender of the user used for ad targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0 and therefore the default value.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
