/*
 * Keeps one csCoGConduit at a time. UpdateConduit disables the current one, builds a new one from
 * the three coordinate strings, enables it and redraws.
 */
using GarvaVan.Logic.Conduits;
using Rhino;

namespace GarvaVan.Logic.Handlers
{
    internal class csCoGConduitHandler
    {
        private static csCoGConduit Conduit = new csCoGConduit(null!,null!,null!);

        internal static void DisableConduit()
        {
            Conduit.Enabled = false;
        }

        internal static void UpdateConduit(string x, string y, string z)
        {
            if(Conduit.Enabled) Conduit.Enabled = false;
            Conduit = new csCoGConduit(x, y, z);
            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
