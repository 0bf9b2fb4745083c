using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A value specifying the position of a <see cref="BannerView"/> or <see cref="InterstitialAd"/>.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top center.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom center.
        /// </summary>
        Bottom,

        /// <summary>
        /// Top left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right corner.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Center, both vertically and horizontally.
        /// </summary>
        Center
    }
}
