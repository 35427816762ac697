namespace RacingCar.Game
{
    /// <summary>
    /// The game's helpers that CheckUpdateRes calls by their namespace.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The device's network type (ENetworkType) as the channel SDK reports it; 1 before an SDK
        /// is chosen, as the SDK itself answers without its Java side.
        /// </summary>
        public static int getNetworkType()
        {
            AltaRix.PlatformSDK platform = Singleton<PlatformManager>.Instance.platform;
            if (platform == null)
            {
                return 1;
            }
            return platform.GetNetworkType();
        }
    }
}
