/*
 * Plain fields for one item csEntryDirectionConduit draws: point, normal, isIn side and three
 * label lines.
 */
using Rhino.Geometry;

namespace GarvaVan.Logic.Objects
{
    internal class csEquipmentConnectionConduitData
    {
        internal Point3d point;
        internal Vector3d normal;
        internal bool isIn;
        internal string name;
        internal string type;
        internal string dimension;
    }
}
