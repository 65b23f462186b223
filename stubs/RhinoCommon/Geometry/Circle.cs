// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the Circle, Arc and Rectangle3d structs.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    /// <summary>A circle in a plane, centered on the plane origin; parameter t is the angle from the plane's X axis.</summary>
    [Serializable]
    public struct Circle
    {
        private Plane m_plane;
        private double m_radius;

        /// <summary>Circle of the given radius, parallel to plane, centered at center.</summary>
        public Circle(Plane plane, Point3d center, double radius)
        {
            m_plane = plane; m_plane.Origin = center; m_radius = radius;
        }

        public Circle(Plane plane, double radius) { m_plane = plane; m_radius = radius; }

        /// <summary>Circle in the world XY plane centered at the origin.</summary>
        public Circle(double radius) : this(Plane.WorldXY, radius) { }

        public Point3d Center => m_plane.Origin;
        internal Plane Plane => m_plane;
        internal double Radius => m_radius;
        internal bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0;
        internal double Circumference => 2 * Math.PI * Math.Abs(m_radius);

        public Point3d PointAt(double t) { RhinoMath.CosSin(t, out double c, out double s); return m_plane.PointAt(m_radius * c, m_radius * s); }
        internal Vector3d TangentAt(double t) { var v = -Math.Sin(t) * m_plane.XAxis + Math.Cos(t) * m_plane.YAxis; v.Unitize(); return v; }

        /// <summary>Angle parameter of the circle point closest to p (0 when p projects to the center).</summary>
        internal double ClosestParameter(Point3d p)
        {
            var d = p - m_plane.Origin;
            double u = d * m_plane.XAxis, v = d * m_plane.YAxis;
            if (u == 0 && v == 0) return 0;
            double t = Math.Atan2(v, u);
            return t < 0 ? t + 2 * Math.PI : t;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            if (!IsValid) return Point3d.Unset;
            return PointAt(ClosestParameter(testPoint));
        }

        public NurbsCurve ToNurbsCurve() => IsValid ? Curve.FromCircle(this) : null;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Circle {0} r={1}", Center, m_radius);
    }

    /// <summary>A circular arc: a plane (origin at the center), radius and angle interval in radians from the plane's X axis.</summary>
    [Serializable]
    public struct Arc
    {
        private Plane m_plane;
        private double m_radius;
        private Interval m_angle;

        /// <summary>The arc through three points: starts at startPoint, passes pointOnInterior, ends at endPoint.</summary>
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            m_plane = Plane.Unset; m_radius = 0; m_angle = new Interval(0, 0);
            Vector3d a = startPoint - endPoint, b = pointOnInterior - endPoint;
            Vector3d axb = Vector3d.CrossProduct(a, b);
            double l2 = axb * axb;
            double scale = Math.Max(a * a, b * b);
            if (!(l2 > 1e-24 * scale * scale) || scale == 0) return; // collinear or coincident points
            // Circumcenter of the triangle.
            Vector3d num = Vector3d.CrossProduct((a * a) * b - (b * b) * a, axb);
            Point3d center = endPoint + num / (2 * l2);
            Vector3d x = startPoint - center;
            Vector3d z = Vector3d.CrossProduct(pointOnInterior - startPoint, endPoint - pointOnInterior);
            if (!z.Unitize()) return;
            m_radius = x.Length;
            if (!x.Unitize()) return;
            var y = Vector3d.CrossProduct(z, x); y.Unitize();
            m_plane = new Plane(center, x, y);
            var e = endPoint - center;
            double ang = Math.Atan2(e * m_plane.YAxis, e * m_plane.XAxis);
            if (ang <= 0) ang += 2 * Math.PI;
            m_angle = new Interval(0, ang);
        }

        internal Arc(Plane plane, double radius, Interval angleIntervalRadians) { m_plane = plane; m_radius = radius; m_angle = angleIntervalRadians; }
        /// <summary>Unset arc (failure value); its Circumference is infinite.</summary>
        internal static Arc Unset => new Arc(Plane.Unset, RhinoMath.UnsetValue, new Interval(0, 0));
        internal Arc(Circle circle, double angleRadians) : this(circle.Plane, circle.Radius, new Interval(0, angleRadians)) { }

        public Plane Plane => m_plane;
        public Point3d Center => m_plane.Origin;
        internal double Radius => m_radius;
        internal Interval AngleDomain => m_angle;
        internal double Angle => m_angle.Length;
        internal double Length => Math.Abs(Angle * m_radius);

        /// <summary>Circumference of the whole circle the arc lies on.</summary>
        public double Circumference => 2 * Math.PI * Math.Abs(m_radius);

        public Point3d StartPoint => PointAt(m_angle.T0);
        public Point3d EndPoint => PointAt(m_angle.T1);
        internal Point3d MidPoint => PointAt(m_angle.Mid);

        /// <summary>True for a valid plane, positive radius and an angle in (0, 2pi].</summary>
        public bool IsValid =>
            m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > RhinoMath.ZeroTolerance
            && Angle > RhinoMath.ZeroTolerance && Angle <= 2 * Math.PI + RhinoMath.ZeroTolerance;

        internal Point3d PointAt(double t) { RhinoMath.CosSin(t, out double c, out double s); return m_plane.PointAt(m_radius * c, m_radius * s); }
        internal Vector3d TangentAt(double t) { var v = -Math.Sin(t) * m_plane.XAxis + Math.Cos(t) * m_plane.YAxis; v.Unitize(); return v; }

        public NurbsCurve ToNurbsCurve() => IsValid ? Curve.FromArc(this) : null;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Arc {0} r={1} angle={2}", Center, m_radius, m_angle);
    }

    /// <summary>A rectangle in a plane, given by X and Y intervals in plane coordinates.</summary>
    [Serializable]
    public struct Rectangle3d
    {
        private Plane m_plane;
        private Interval m_x, m_y;

        /// <summary>Rectangle in plane with opposite corners at the projections of cornerA and cornerB.</summary>
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            m_plane = plane;
            var a = plane.RemapToPlaneSpace(cornerA);
            var b = plane.RemapToPlaneSpace(cornerB);
            m_x = new Interval(a.X, b.X);
            m_y = new Interval(a.Y, b.Y);
        }

        internal Plane Plane => m_plane;
        internal bool IsValid => m_plane.IsValid && m_x.T0 != m_x.T1 && m_y.T0 != m_y.T1;

        /// <summary>Corner i (0..3) counter-clockwise from (X.T0, Y.T0) when both intervals increase.</summary>
        internal Point3d Corner(int i)
        {
            switch (i)
            {
                case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
                case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
                case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
                default: return m_plane.PointAt(m_x.T0, m_y.T1);
            }
        }

        /// <summary>The closed outline as a degree-1 NURBS curve (4 segments).</summary>
        public NurbsCurve ToNurbsCurve()
        {
            if (!IsValid) return null;
            return Curve.FromPolyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });
        }
    }
}
