/*
 * Draws a list of curves as dark blue lines two pixels wide over the viewport; a null list leaves
 * nothing to draw.
 */
using Rhino.Display;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace GarvaVan.Logic.Conduits
{
#pragma warning disable CS0618 // Type or member is obsolete
    internal class csEdgeLineConduit : DisplayConduit
#pragma warning restore CS0618 // Type or member is obsolete
    {
        /// <summary>
        /// The caller's list is held by reference, so curves added to it or removed from it later
        /// show on the next redraw.
        /// </summary>
        private readonly List<Curve> m_crvs;

        public csEdgeLineConduit(List<Curve> crvs)
        {
            
            m_crvs = null;
            if (null == crvs)
                return;

            this.m_crvs = crvs;
            
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            
            if (null == m_crvs)
                return;

            if (e.Display.InterruptDrawing())
                return;

            foreach (var crv in m_crvs)
                e.Display.DrawCurve(crv, Color.DarkBlue, 2);
            
        }
    }
}
