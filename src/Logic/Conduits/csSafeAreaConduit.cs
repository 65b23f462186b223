/*
 * Draws each brep of a list as a half-transparent green shaded body in the overlay pass; a null
 * list draws nothing.
 */
using Rhino.Display;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace GarvaVan.Logic.Conduits
{
#pragma warning disable CS0618 // Type or member is obsolete
    internal class csSafeAreaConduit : DisplayConduit
#pragma warning restore CS0618 // Type or member is obsolete
    {
        /// <summary>
        /// The caller's list is held by reference, so later changes to it show on the next redraw.
        /// </summary>
        private readonly List<Brep> m_breps;

        public csSafeAreaConduit(List<Brep> breps)
        {
            
            m_breps = null;
            if (null == breps)
                return;

            this.m_breps = breps;
            
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            
            if (null == m_breps)
                return;

            if (e.Display.InterruptDrawing())
                return;

            for (int i = 0; i < m_breps.Count; i++)
            {
                // Null entries are skipped one at a time, so a list with gaps still draws its
                // other breps.
                if (null == m_breps[i])
                    continue;
                e.Display.DrawBrepShaded(m_breps[i], new DisplayMaterial(Color.Green, 0.5));
            }
        }
    }
}
