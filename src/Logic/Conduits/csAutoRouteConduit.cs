/*
 * Draws one brep as a half-transparent dark blue shaded body in the overlay pass of each viewport;
 * a null brep leaves the conduit with nothing to draw.
 */
using Rhino.Display;
using Rhino.Geometry;
using System.Drawing;

namespace GarvaVan.Logic.Conduits
{
#pragma warning disable CS0618 // Type or member is obsolete
    internal class csAutoRouteConduit : DisplayConduit
#pragma warning restore CS0618 // Type or member is obsolete
    {
        private readonly Brep m_pipeBrep;

        public csAutoRouteConduit(Brep pipeBrep)
        {
            
            m_pipeBrep = null;
            if (null == pipeBrep)
                return;

            this.m_pipeBrep = pipeBrep;
            
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            
            if (null == m_pipeBrep)
                return;

            // Returns early when Rhino asks the display pipeline to abandon the current frame.
            if (e.Display.InterruptDrawing())
                return;

            e.Display.DrawBrepShaded(m_pipeBrep, new DisplayMaterial(Color.DarkBlue, 0.5));

        }
    }
}
