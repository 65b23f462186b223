/*
 * Keeps one static preview conduit: Update swaps in a new one built for the given Brep and enables
 * it, Disable turns it off; both redraw the active document's views.
 */
using GarvaVan.Logic.Conduits;
using Rhino;
using Rhino.Geometry;

namespace GarvaVan.Logic.Handlers
{
    internal class csAutoRouteConduitHandler
    {
        private static csAutoRouteConduit Conduit = new csAutoRouteConduit(null);
        internal static void Disable()
        {
            Conduit.Enabled = false;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
        internal static void Update(Brep pipeBrep)
        {
            // The old conduit is switched off before the field drops it, or it would keep drawing
            // with no reference left to stop it.
            if (Conduit.Enabled) Conduit.Enabled = false;
            Conduit = new csAutoRouteConduit(pipeBrep);
            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
