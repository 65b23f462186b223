/*
 * Tests whether two vectors are parallel, counting opposite directions as a match, by unitizing
 * by-value copies and checking that the absolute dot product is within the tolerance of 1; invalid
 * or zero vectors give false.
 */
using Rhino.Geometry;
using System;

namespace GarvaVan.Logic.Extensions
{
    internal static class Vector3dExtensions
    {
        public static bool IsSameDirection(this Vector3d v1, Vector3d v2, double angleTolerance = 1e-6)
        {
            if (!v1.IsValid || !v2.IsValid) return false;
            if (v1.IsZero || v2.IsZero) return false;

            v1.Unitize();
            v2.Unitize();

            var dot = v1 * v2;
            return Math.Abs(Math.Abs(dot) - 1.0) < angleTolerance;
        }
    }
}
