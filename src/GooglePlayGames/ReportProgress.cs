using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Progress is a double. The outcome arrives later as a bool through the callback, not as a
    /// return value.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    /// <summary>
    /// Interface to the token client provided by the native SDK. This interface allows us
    /// to request tokens that can be used to authenticate the current player.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Token client methods for getting the email
        /// </summary>
        string GetEmail();

        /// <summary>
        /// Token client methods for getting the auth code
        /// </summary>
        string GetAuthCode();

        /// <summary>
        /// Token client methods for getting the id token
        /// </summary>
        string GetIdToken();

        /// <summary>
        /// Signs out of the token client.
        /// </summary>
        void Signout();

        /// <summary>
        /// Set the flag to request an auth code and optionally whether to force a refresh
        /// </summary>
        void SetRequestAuthCode(bool flag, bool forceRefresh);

        /// <summary>
        /// Set the flag to request the email address
        /// </summary>
        void SetRequestEmail(bool flag);

        /// <summary>
        /// Set the flag to request an Id token
        /// </summary>
        void SetRequestIdToken(bool flag);

        /// <summary>
        /// Sets the optional Web Client Id.
        /// </summary>
        void SetWebClientId(string webClientId);

        /// <summary>
        /// Sets the account name used to fetch tokens.
        /// </summary>
        void SetAccountName(string accountName);

        /// <summary>
        /// Flag to hide the welcome back popups during token requests
        /// </summary>
        void SetHidePopups(bool flag);

        /// <summary>
        /// Adds additional scopes to request during the auth token request
        /// </summary>
        void AddOauthScopes(string[] scopes);

        /// <summary>
        /// Returns whether or not we need to run the token client
        /// </summary>
        bool NeedsToRun();

        /// <summary>
        /// The outcome is reported as an int through the callback, not returned, so callers must
        /// wait for it before reading the email or tokens.
        /// </summary>
        void FetchTokens(Action<int> callback);
    }
}
