/*
 * Adds a point to a list only if every point already in it lies at least 0.1 units away, and
 * returns true when it was added.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace GarvaVan.Logic.Extensions
{
    internal static class ListPoint3dExtensions
    {
        internal static bool AddIfNotExists(this List<Point3d> list, Point3d newPt)
        {
            bool isValid = true;
            foreach (var pt in list)
            {
                if (pt.DistanceTo(newPt) < 0.1)
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid) list.Add(newPt);
            return isValid;
        }
    }
}
