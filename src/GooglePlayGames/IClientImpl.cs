/*
 * Declares the native client operations: building a platform configuration from client settings,
 * fetching player stats with a status code through a callback, creating a token client, and
 * setting popup gravity.
 */
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.Native;


namespace GooglePlayGames
{
    /// <summary>
    /// Interface implemented by the actual implementation of the client.
    /// </summary>
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration
            CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        void GetPlayerStats(IntPtr apiClientPtr,
            System.Action<CommonStatusCodes, PlayerStats> callback);

        TokenClient CreateTokenClient(bool reset);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
