// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the Vector3d struct.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    /// <summary>A vector in 3-D space.</summary>
    [Serializable]
    public struct Vector3d : IEquatable<Vector3d>
    {
        private double m_x, m_y, m_z;

        public Vector3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
        public Vector3d(Point3d point) { m_x = point.X; m_y = point.Y; m_z = point.Z; }
        public Vector3d(Vector3d vector) { m_x = vector.m_x; m_y = vector.m_y; m_z = vector.m_z; }

        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);

        public double X => m_x;
        public double Y => m_y;
        public double Z => m_z;

        /// <summary>True when all three components are valid numbers (not Unset, NaN or infinite).</summary>
        public bool IsValid => RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y) && RhinoMath.IsValidDouble(m_z);

        /// <summary>True when all three components are exactly zero.</summary>
        public bool IsZero => m_x == 0 && m_y == 0 && m_z == 0;

        public double Length => Hypot(m_x, m_y, m_z);

        internal double SquareLength => m_x * m_x + m_y * m_y + m_z * m_z;

        /// <summary>Largest absolute component.</summary>
        public double MaximumCoordinate => Math.Max(Math.Abs(m_x), Math.Max(Math.Abs(m_y), Math.Abs(m_z)));

        private static double Hypot(double x, double y, double z)
        {
            double ax = Math.Abs(x), ay = Math.Abs(y), az = Math.Abs(z);
            double m = Math.Max(ax, Math.Max(ay, az));
            if (m == 0 || double.IsInfinity(m)) return m;
            ax /= m; ay /= m; az /= m;
            return m * Math.Sqrt(ax * ax + ay * ay + az * az);
        }

        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.m_y * b.m_z - a.m_z * b.m_y, a.m_z * b.m_x - a.m_x * b.m_z, a.m_x * b.m_y - a.m_y * b.m_x);

        public static Vector3d Divide(Vector3d v, double t) => new Vector3d(v.m_x / t, v.m_y / t, v.m_z / t);

        /// <summary>Angle between two vectors in radians [0, pi]; Unset when either vector is zero.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
            return Math.Atan2(CrossProduct(a, b).Length, a * b);
        }

        /// <summary>Angle from a to b measured counter-clockwise about the plane normal, in radians [0, 2pi); both are projected to the plane first.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            double ax = a * plane.XAxis, ay = a * plane.YAxis, bx = b * plane.XAxis, by = b * plane.YAxis;
            if ((ax == 0 && ay == 0) || (bx == 0 && by == 0)) return RhinoMath.UnsetValue;
            double cross = ax * by - ay * bx, dot = ax * bx + ay * by;
            double angle = Math.Atan2(cross, dot);
            if (angle < 0) angle += 2 * Math.PI;
            if (angle >= 2 * Math.PI) angle = 0;
            return angle;
        }

        /// <summary>1 when parallel, -1 when anti-parallel, 0 otherwise (or when either vector is zero); tolerance in radians.</summary>
        public int IsParallelTo(Vector3d other) => IsParallelTo(other, RhinoMath.DefaultAngleTolerance);

        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            double la = Length, lb = other.Length;
            if (la <= 0 || lb <= 0) return 0;
            double cos = (this * other) / (la * lb);
            double c = Math.Cos(angleTolerance);
            if (cos >= c) return 1;
            if (cos <= -c) return -1;
            return 0;
        }

        public bool Reverse() { m_x = -m_x; m_y = -m_y; m_z = -m_z; return true; }

        /// <summary>Rotates the vector by an angle in radians about an axis (right hand rule).</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis)
        {
            if (!rotationAxis.IsValid || rotationAxis.IsZero || !RhinoMath.IsValidDouble(angleRadians)) return false;
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, Point3d.Origin));
            return true;
        }

        /// <summary>Applies the linear (3x3) part of a transformation.</summary>
        public void Transform(Transform xform) { this = xform.ApplyVector(this); }

        /// <summary>Scales to unit length; false (unchanged) for a zero or invalid vector.</summary>
        public bool Unitize()
        {
            double l = Length;
            if (!(l > 0) || !IsValid) return false;
            m_x /= l; m_y /= l; m_z /= l;
            return true;
        }

        internal static double Dot(Vector3d a, Vector3d b) => a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z;

        public static Vector3d operator *(double t, Vector3d v) => new Vector3d(v.m_x * t, v.m_y * t, v.m_z * t);
        public static Vector3d operator *(Vector3d v, double t) => new Vector3d(v.m_x * t, v.m_y * t, v.m_z * t);
        public static double operator *(Vector3d a, Vector3d b) => Dot(a, b);
        public static Vector3d operator /(Vector3d v, double t) => new Vector3d(v.m_x / t, v.m_y / t, v.m_z / t);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z);
        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.m_x, -v.m_y, -v.m_z);
        public static bool operator ==(Vector3d a, Vector3d b) => a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);

        public bool Equals(Vector3d other) => this == other;
        public override bool Equals(object obj) => obj is Vector3d v && this == v;
        public override int GetHashCode() => m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z);
    }
}
