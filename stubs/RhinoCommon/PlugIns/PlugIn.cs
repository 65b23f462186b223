// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.PlugIns (PlugIn, LoadReturnCode, PlugInLoadTime).
namespace Rhino.PlugIns
{
    /// <summary>What a plug-in's OnLoad returns.</summary>
    public enum LoadReturnCode { ErrorNoDialog = -1, ErrorShowDialog = 0, Success = 1 }

    /// <summary>When the host loads a plug-in.</summary>
    public enum PlugInLoadTime { WhenNeeded = 0, AtStartup = 1 }

    /// <summary>The base of the class a plug-in assembly gives the host to load.</summary>
    public abstract class PlugIn
    {
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        /// <summary>Stand-in only: the host loads the plug-in (runs OnLoad); a failure's message is written to the command line.</summary>
        public LoadReturnCode Load()
        {
            string errorMessage = "";
            var rc = OnLoad(ref errorMessage);
            if (rc != LoadReturnCode.Success && !string.IsNullOrEmpty(errorMessage)) RhinoApp.WriteLine(errorMessage);
            return rc;
        }
    }
}
