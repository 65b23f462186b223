/*
 * Holds one safe-area conduit that Update replaces with a fresh, enabled one for the new breps,
 * while Disable switches it off; both then redraw the active document's views.
 */
using GarvaVan.Logic.Conduits;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;

namespace GarvaVan.Logic.Handlers
{
    internal class csSafeAreaConduitHandler
    {
        private static csSafeAreaConduit Conduit = new csSafeAreaConduit(null);

        internal static void Disable()
        {
            Conduit.Enabled = false;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        internal static void Update(List<Brep> safeAreaBreps)
        {
            if (Conduit.Enabled)
                Conduit.Enabled = false;
            Conduit = new csSafeAreaConduit(safeAreaBreps);
            Conduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
