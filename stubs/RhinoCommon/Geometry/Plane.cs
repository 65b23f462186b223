// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the Plane struct (origin and orthonormal frame).
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    /// <summary>A plane: origin plus right-handed orthonormal X, Y and Z axes.</summary>
    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        private Point3d m_origin;
        private Vector3d m_x, m_y, m_z;

        /// <summary>Plane through origin spanned by xDirection and yDirection (Y is made perpendicular to X).</summary>
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            m_origin = origin;
            m_x = xDirection; m_x.Unitize();
            m_z = Vector3d.CrossProduct(xDirection, yDirection);
            if (!m_z.Unitize()) { this = Unset; return; }
            m_y = Vector3d.CrossProduct(m_z, m_x); m_y.Unitize();
        }

        /// <summary>Plane through origin with the given normal; X axis chosen perpendicular to it.</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            m_origin = origin;
            m_z = normal;
            if (!m_z.Unitize()) { this = Unset; return; }
            m_x = PerpendicularTo(m_z);
            m_y = Vector3d.CrossProduct(m_z, m_x); m_y.Unitize();
        }

        /// <summary>Plane with origin at a, X axis toward b, and c on the positive Y side.</summary>
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        public Plane(Plane other) { this = other; }

        // World Z for normals along Z, else the horizontal direction Z x N (so a vertical plane keeps Y up).
        internal static Vector3d PerpendicularTo(Vector3d n)
        {
            Vector3d x;
            if (Math.Abs(n.X) <= RhinoMath.SqrtEpsilon && Math.Abs(n.Y) <= RhinoMath.SqrtEpsilon) x = Vector3d.XAxis;
            else x = Vector3d.CrossProduct(Vector3d.ZAxis, n);
            x = x - (x * n) * n;
            x.Unitize();
            return x;
        }

        public static Plane Unset => new Plane { m_origin = Point3d.Unset, m_x = Vector3d.Unset, m_y = Vector3d.Unset, m_z = Vector3d.Unset };
        public static Plane WorldXY => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.XAxis, m_y = Vector3d.YAxis, m_z = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.YAxis, m_y = Vector3d.ZAxis, m_z = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { m_origin = Point3d.Origin, m_x = Vector3d.ZAxis, m_y = Vector3d.XAxis, m_z = Vector3d.YAxis };

        /// <summary>True when the origin is valid and the axes are unit length, mutually perpendicular and right-handed.</summary>
        public bool IsValid
        {
            get
            {
                if (!m_origin.IsValid || !m_x.IsValid || !m_y.IsValid || !m_z.IsValid) return false;
                const double tol = 1e-8;
                if (Math.Abs(m_x.Length - 1) > tol || Math.Abs(m_y.Length - 1) > tol || Math.Abs(m_z.Length - 1) > tol) return false;
                if (Math.Abs(m_x * m_y) > tol || Math.Abs(m_y * m_z) > tol || Math.Abs(m_z * m_x) > tol) return false;
                return Vector3d.CrossProduct(m_x, m_y) * m_z > 1 - 1e-6;
            }
        }

        public Point3d Origin { get => m_origin; internal set => m_origin = value; }
        public Vector3d XAxis { get => m_x; internal set => m_x = value; }
        public Vector3d YAxis { get => m_y; set => m_y = value; }
        public Vector3d ZAxis { get => m_z; internal set => m_z = value; }
        public Vector3d Normal => m_z;

        public Point3d ClosestPoint(Point3d point) => point - ((point - m_origin) * m_z) * m_z;

        /// <summary>Signed distance from the plane (positive on the Z side).</summary>
        public double DistanceTo(Point3d point) => (point - m_origin) * m_z;

        internal Point3d PointAt(double u, double v) => m_origin + u * m_x + v * m_y;
        internal Point3d PointAt(double u, double v, double w) => m_origin + u * m_x + v * m_y + w * m_z;

        /// <summary>Plane coordinates (u, v, w) of a point.</summary>
        internal Point3d RemapToPlaneSpace(Point3d p)
        {
            var d = p - m_origin;
            return new Point3d(d * m_x, d * m_y, d * m_z);
        }

        /// <summary>Swaps X and Y and reverses Z.</summary>
        public void Flip()
        {
            var t = m_x; m_x = m_y; m_y = t; m_z = -m_z;
        }

        /// <summary>Rotates the axes about an axis through the origin, angle in radians.</summary>
        public bool Rotate(double angle, Vector3d axis) => Transform(Geometry.Transform.Rotation(angle, axis, m_origin));

        public bool Translate(Vector3d delta)
        {
            if (!delta.IsValid) return false;
            m_origin = m_origin + delta;
            return true;
        }

        /// <summary>Transforms origin and axes, then re-orthonormalizes.</summary>
        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            var o = xform.Apply(m_origin);
            var x = xform.Apply(m_origin + m_x) - o;
            var y = xform.Apply(m_origin + m_y) - o;
            var p = new Plane(o, x, y);
            if (!p.IsValid) return false;
            this = p;
            return true;
        }

        public static bool operator ==(Plane a, Plane b) => a.m_origin == b.m_origin && a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z;
        public static bool operator !=(Plane a, Plane b) => !(a == b);

        public bool Equals(Plane other) => this == other;
        public override bool Equals(object obj) => obj is Plane p && this == p;
        public override int GetHashCode() => m_origin.GetHashCode() ^ (m_x.GetHashCode() * 397) ^ (m_y.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Origin={0} XAxis={1}, YAxis={2}, ZAxis={3}", m_origin, m_x, m_y, m_z);
    }
}
