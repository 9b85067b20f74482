// Stand-in for the MoPub Unity SDK (5.x): MoPubBase, the SDK's shared types. Only the members the
// game uses are here.
using System.Collections.Generic;

public class MoPubBase
{
    /// <summary>
    /// Latitude and longitude that mean "no location" in an ad request.
    /// </summary>
    public const double LatLongSentinel = 99999.0;

    public enum AdPosition
    {
        TopCenter,
        BottomCenter
    }

    public enum LogLevel
    {
        MPLogLevelDebug = 20
    }

    /// <summary>
    /// What the game passes to MoPubAndroid.InitializeSdk.
    /// </summary>
    public struct SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
        public MediatedNetwork[] MediatedNetworks;
    }

    /// <summary>
    /// A network whose ads MoPub mediates.
    /// </summary>
    public class MediatedNetwork
    {
    }

    /// <summary>
    /// The mediated networks MoPub supports out of the box.
    /// </summary>
    public class SupportedNetwork : MediatedNetwork
    {
        public class AdMob : SupportedNetwork
        {
        }

        public class Facebook : SupportedNetwork
        {
        }

        public class AppLovin : SupportedNetwork
        {
        }

        public class IronSource : SupportedNetwork
        {
        }
    }

    /// <summary>
    /// Per-request settings for a mediated network (name to value).
    /// </summary>
    public class LocalMediationSetting : Dictionary<string, object>
    {
    }
}
