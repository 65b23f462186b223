using Rhino.PlugIns;

namespace GarvaVan
{
    /// <summary>
    /// The plug-in Rhino loads; the version check fills version and versionInfo when a newer release exists.
    /// </summary>
    public class GarvaVanPlugIn : PlugIn
    {
        internal static string version = "";
        internal static string versionInfo = "";
        internal static string remainingDays = "";
        internal static string licenseType = "";
    }
}
