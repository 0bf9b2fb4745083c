/*
 * Declares a loadPlayerStats request that returns a pending result, and a result interface that
 * exposes loaded PlayerStats along with its status.
 */
using Com.Google.Android.Gms.Common.Api;


namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject>
            loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1
                , bool arg_bool_2);

    }

    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();

    }
}
