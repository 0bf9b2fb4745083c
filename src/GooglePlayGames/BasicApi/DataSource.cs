namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source.
    /// </summary>
    public enum DataSource
    {
        /// <summary> If connected, read from server or read from cache.  Otherwise read from cache.</summary>
        ReadCacheOrNetwork = 0,

        /// <summary> read from server only. </summary>
        ReadNetworkOnly = 1,
    }
}
