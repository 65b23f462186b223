// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the point structs Point3d, Point2d and Vector2d.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    /// <summary>A point in 3-D space.</summary>
    [Serializable]
    public struct Point3d : IEquatable<Point3d>
    {
        private double m_x, m_y, m_z;

        public Point3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
        public Point3d(Point3d point) { m_x = point.m_x; m_y = point.m_y; m_z = point.m_z; }
        public Point3d(Vector3d vector) { m_x = vector.X; m_y = vector.Y; m_z = vector.Z; }

        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public double X { get => m_x; set => m_x = value; }
        public double Y { get => m_y; set => m_y = value; }
        public double Z { get => m_z; set => m_z = value; }

        /// <summary>
        /// IsValid is internal here, while RhinoCommon's Point3d.IsValid is public.
        /// </summary>
        internal bool IsValid => RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y) && RhinoMath.IsValidDouble(m_z);

        public static Vector3d Subtract(Point3d a, Point3d b) => new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z);

        public double DistanceTo(Point3d other) => Math.Sqrt(DistanceToSquared(other));

        public double DistanceToSquared(Point3d other)
        {
            double dx = other.m_x - m_x, dy = other.m_y - m_y, dz = other.m_z - m_z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>Applies a 4x4 transformation (with homogeneous division).</summary>
        public void Transform(Transform xform) { this = xform.Apply(this); }

        public static Point3d operator +(Point3d a, Point3d b) => new Point3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z);
        public static Point3d operator +(Point3d a, Vector3d v) => new Point3d(a.m_x + v.X, a.m_y + v.Y, a.m_z + v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z);
        public static Point3d operator -(Point3d a, Vector3d v) => new Point3d(a.m_x - v.X, a.m_y - v.Y, a.m_z - v.Z);
        public static Point3d operator *(Point3d a, double t) => new Point3d(a.m_x * t, a.m_y * t, a.m_z * t);
        public static Point3d operator /(Point3d a, double t) => new Point3d(a.m_x / t, a.m_y / t, a.m_z / t);
        public static bool operator ==(Point3d a, Point3d b) => a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public static explicit operator Point3d(Vector3d v) => new Point3d(v.X, v.Y, v.Z);

        public bool Equals(Point3d other) => this == other;
        public override bool Equals(object obj) => obj is Point3d p && this == p;
        public override int GetHashCode() => m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z);
    }

    /// <summary>A point in 2-D space.</summary>
    [Serializable]
    public struct Point2d : IEquatable<Point2d>
    {
        private double m_x, m_y;

        public Point2d(double x, double y) { m_x = x; m_y = y; }
        public Point2d(Point2d point) { m_x = point.m_x; m_y = point.m_y; }

        public double X { get => m_x; set => m_x = value; }
        public double Y { get => m_y; set => m_y = value; }

        /// <summary>Transforms the point as (X, Y, 0) and keeps X and Y.</summary>
        public void Transform(Transform xform)
        {
            var p = xform.Apply(new Point3d(m_x, m_y, 0));
            m_x = p.X; m_y = p.Y;
        }

        public static Point2d operator +(Point2d a, Point2d b) => new Point2d(a.m_x + b.m_x, a.m_y + b.m_y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.m_x - b.m_x, a.m_y - b.m_y);
        public static bool operator ==(Point2d a, Point2d b) => a.m_x == b.m_x && a.m_y == b.m_y;
        public static bool operator !=(Point2d a, Point2d b) => !(a == b);

        public bool Equals(Point2d other) => this == other;
        public override bool Equals(object obj) => obj is Point2d p && this == p;
        public override int GetHashCode() => m_x.GetHashCode() ^ (m_y.GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y);
    }

    /// <summary>A vector in 2-D space.</summary>
    [Serializable]
    public struct Vector2d
    {
        private double m_x, m_y;

        /// <summary>
        /// The constructor is internal and X and Y are read-only here, unlike RhinoCommon's
        /// Vector2d, which has a public constructor and settable X and Y.
        /// </summary>
        internal Vector2d(double x, double y) { m_x = x; m_y = y; }

        public double X => m_x;
        public double Y => m_y;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y);
    }
}
