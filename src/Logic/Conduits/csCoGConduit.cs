/*
 * Marks a centre-of-gravity point in the viewport. The constructor parses the three coordinate
 * strings once. Each overlay pass then draws a labelled dot, a translucent green sphere and three
 * red axis lines around the point. If any coordinate is null or whitespace, the point stays Unset
 * and nothing is drawn.
 */
using Rhino.Display;
using Rhino.Geometry;
using System.Drawing;
using System.Globalization;

namespace GarvaVan.Logic.Conduits
{
#pragma warning disable CS0618 // Type or member is obsolete
    internal class csCoGConduit : DisplayConduit
#pragma warning restore CS0618 // Type or member is obsolete
    {
        private readonly Point3d pt;
        
        public csCoGConduit(string x, string y, string z)
        {
            pt = Point3d.Unset;
            // Invariant culture expects a decimal point, not a comma; text that double.Parse
            // cannot read throws from the constructor.
            if (!string.IsNullOrWhiteSpace(x) &&
               !string.IsNullOrWhiteSpace(y) &&
               !string.IsNullOrWhiteSpace(z))
            {
                pt = new Point3d(double.Parse(x, CultureInfo.InvariantCulture),
                                    double.Parse(y, CultureInfo.InvariantCulture),
                                    double.Parse(z, CultureInfo.InvariantCulture));
            }
        }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (pt == Point3d.Unset)
                return;

            if (e.Display.InterruptDrawing())
                return;

            // Fixed sizes in model units: sphere radius 75 and axis half-length 100, so each axis
            // line spans 200 and the dot sits 150 below the point, e.g. a point at z=1000 gets its
            // label at z=850.
            double radius = 75;
            double length = 100;
            
            e.Display.DrawDot(pt + new Point3d(0, 0, -length * 1.5), "CoG", Color.Black, Color.White);
            e.Display.DrawBrepShaded(new Sphere(pt, radius).ToBrep(), new DisplayMaterial(Color.LightGreen, 0.5));
            e.Display.DrawCurve(new Line(new Point3d(pt.X - length, pt.Y, pt.Z), new Point3d(pt.X + length, pt.Y, pt.Z)).ToNurbsCurve(), Color.DarkRed);
            e.Display.DrawCurve(new Line(new Point3d(pt.X, pt.Y - length, pt.Z), new Point3d(pt.X, pt.Y + length, pt.Z)).ToNurbsCurve(), Color.DarkRed);
            e.Display.DrawCurve(new Line(new Point3d(pt.X, pt.Y, pt.Z - length), new Point3d(pt.X, pt.Y, pt.Z + length)).ToNurbsCurve(), Color.DarkRed);

        }
    }
}
