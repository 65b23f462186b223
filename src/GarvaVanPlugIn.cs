using Rhino.PlugIns;

namespace GarvaVan
{
    /// <summary>
    /// The plug-in Rhino loads. At load the catalogue connections are set, the version check runs, the shared LAN
    /// database is created when its folder is new, and the document events are answered by csEventHandler.
    /// </summary>
    public class GarvaVanPlugIn : PlugIn
    {
        /// <summary>
        /// Newer release and its notes, set by the version check when the server has another version.
        /// </summary>
        internal static string version = "";
        internal static string versionInfo = "";
        internal static string remainingDays = "";
        internal static string licenseType = "";

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            csAppConfig.setConnStr();
            csAppConfig.ControlVersion();
            csDbConfig.createLANDatabase();
            csEventHandler.AddHandlers();
            return LoadReturnCode.Success;
        }
    }
}
