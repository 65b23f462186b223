/*
 * Overlay conduit that draws, for each connection in the static data list, a blue arrow along its
 * normal and a label of name, type and dimension. Because data is static, each new instance
 * replaces what every instance draws.
 */
using GarvaVan.Logic.Objects;
using Rhino.Display;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;

namespace GarvaVan.Logic.Handlers
{
    internal class csEntryDirectionConduit : DisplayConduit
    {
        public static bool exists;
        public static List<csEquipmentConnectionConduitData> data;
        public csEntryDirectionConduit(List<csEquipmentConnectionConduitData> _data)
        {
            exists = false;
            data = _data;
        }
        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (data == null) return;
            if (e.Display.InterruptDrawing()) return;
            foreach (var item in data)
            {
                // Inlet arrows start 40 units back along the normal and end at the point; outlet
                // arrows start at the point and point outward. Labels sit 70 back or 95 out.
                Point3d loc = item.isIn ? item.point + item.normal * -40 : item.point;
                Point3d text = item.isIn ? item.point + item.normal * -70 : item.point + item.normal * 95;
                e.Display.Viewport.GetWorldToScreenScale(item.point, out double scale);

                e.Display.DrawArrow(new Line(loc, loc + item.normal * 40), Color.DodgerBlue, 16 * scale, 25);
                e.Display.Draw2dText($"{item.name}\n{item.type}\n{item.dimension}", Color.DodgerBlue, text, true, System.Convert.ToInt32(9 * scale), "Arial");
            }
        }
    }
}
