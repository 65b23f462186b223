/*
 * Keeps one shared edge-line conduit for the active document. Update swaps in a conduit built from
 * new curves, Disable switches it off, and both redraw the views.
 */
using GarvaVan.Logic.Conduits;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;

namespace GarvaVan.Logic.Handlers
{
    internal class csEdgeLineConduitHandler
    {
        private static csEdgeLineConduit Conduit = new csEdgeLineConduit(null);
        internal static void Disable()
        {
            csEdgeLineConduitHandler.Conduit.Enabled = false;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        internal static void Update(List<Curve> crvs)
        {
            // The old conduit is switched off before the field is replaced, because once replaced
            // it can no longer be reached to disable it.
            if (csEdgeLineConduitHandler.Conduit.Enabled) csEdgeLineConduitHandler.Conduit.Enabled = false;
            csEdgeLineConduitHandler.Conduit = new csEdgeLineConduit(crvs);
            csEdgeLineConduitHandler.Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

    }
}
