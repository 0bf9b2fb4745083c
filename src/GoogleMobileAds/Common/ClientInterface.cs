using System;
using System.Collections.Generic;
using UnityEngine;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines a native ad loader implemented by Google Mobile Ads Unity Plugin.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// An event for receiving notifications when an ad has definitively failed to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads the ad with the specified request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// An event for receiving notification when a custom native template ad has been received.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }

    /// <summary>
    /// Google Mobile Ads application methods implemented by Google Mobile Ads Unity Plugin.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google Mobile Ads SDK with the App ID from the Google AdMob App.
        /// </summary>
        /// <param name="appId">App identifier.</param>
        void Initialize(string appId);

        /// <summary>
        /// Sets the volume for the currently active app. Useful for controlling the volume of video ads.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets the muted state for the currently active app. Useful for controlling sound ads.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether the currently active iOS app pauses when entering the background.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }

    /// <summary>
    /// Custom native template ad client interface.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the identifier for this native template ad.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the raw image bytes of a native template ad's resource.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Lists all asset names in this native template ad.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns a string representation of a native template ad's resource.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click action for a specified asset.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression of this ad.
        /// </summary>
        void RecordImpression();
    }
}
