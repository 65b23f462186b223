// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the Line and Interval structs.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    /// <summary>A finite line segment From -> To.</summary>
    [Serializable]
    public struct Line : IEquatable<Line>
    {
        private Point3d m_from, m_to;

        public Line(Point3d from, Point3d to) { m_from = from; m_to = to; }
        public Line(Point3d start, Vector3d span) { m_from = start; m_to = start + span; }

        /// <summary>Line from start along direction (unitized) with the given length.</summary>
        public Line(Point3d start, Vector3d direction, double length)
        {
            var d = direction;
            if (!d.Unitize()) d = Vector3d.Zero;
            m_from = start; m_to = start + d * length;
        }

        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);

        /// <summary>
        /// These setters are internal here, while RhinoCommon's Line.From and Line.To can be set by
        /// any caller.
        /// </summary>
        public Point3d From { get => m_from; internal set => m_from = value; }
        public Point3d To { get => m_to; internal set => m_to = value; }
        public Vector3d Direction => m_to - m_from;
        public double Length => m_from.DistanceTo(m_to);

        /// <summary>True when both ends are valid and distinct.</summary>
        public bool IsValid => m_from.IsValid && m_to.IsValid && m_from != m_to;

        /// <summary>Point at normalized parameter t (0 = From, 1 = To).</summary>
        public Point3d PointAt(double t)
        {
            double s = 1 - t;
            return new Point3d(s * m_from.X + t * m_to.X, s * m_from.Y + t * m_to.Y, s * m_from.Z + t * m_to.Z);
        }

        /// <summary>Parameter of the point on the infinite line closest to p.</summary>
        internal double ClosestParameter(Point3d p)
        {
            var d = Direction;
            double l2 = d * d;
            return l2 > 0 ? ((p - m_from) * d) / l2 : 0;
        }

        /// <summary>
        /// ClosestParameter and this ClosestPoint are internal here, whereas RhinoCommon's Line
        /// exposes both publicly.
        /// </summary>
        internal Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(p);
            if (limitToFiniteSegment) t = RhinoMath.Clamp(t, 0, 1);
            return PointAt(t);
        }

        public NurbsCurve ToNurbsCurve() => IsValid ? Curve.FromLine(this) : null;

        public bool Transform(Transform xform)
        {
            m_from = xform.Apply(m_from);
            m_to = xform.Apply(m_to);
            return true;
        }

        public bool Equals(Line other) => m_from == other.m_from && m_to == other.m_to;
        public override bool Equals(object obj) => obj is Line l && Equals(l);
        public override int GetHashCode() => m_from.GetHashCode() ^ (m_to.GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_from, m_to);
    }

    /// <summary>A numeric interval [T0, T1] (may be decreasing).</summary>
    [Serializable]
    public struct Interval : IEquatable<Interval>
    {
        private double m_t0, m_t1;

        /// <summary>
        /// This constructor and Length, IsIncreasing, NormalizedParameterAt and IncludesParameter
        /// are internal here, while RhinoCommon makes all of them public on Interval.
        /// </summary>
        internal Interval(double t0, double t1) { m_t0 = t0; m_t1 = t1; }

        public double T0 => m_t0;
        public double T1 => m_t1;
        public double Min => Math.Min(m_t0, m_t1);
        public double Max => Math.Max(m_t0, m_t1);
        public double Mid => m_t0 == m_t1 ? m_t0 : 0.5 * (m_t0 + m_t1);
        internal double Length => m_t1 - m_t0;
        internal bool IsIncreasing => m_t0 < m_t1;

        /// <summary>Value at normalized parameter (0 = T0, 1 = T1).</summary>
        public double ParameterAt(double normalizedParameter) =>
            (1 - normalizedParameter) * m_t0 + normalizedParameter * m_t1;

        internal double NormalizedParameterAt(double value) => m_t1 != m_t0 ? (value - m_t0) / (m_t1 - m_t0) : 0;
        internal bool IncludesParameter(double t) => t >= Min && t <= Max;

        public bool Equals(Interval other) => m_t0 == other.m_t0 && m_t1 == other.m_t1;
        public override bool Equals(object obj) => obj is Interval i && Equals(i);
        public override int GetHashCode() => m_t0.GetHashCode() ^ (m_t1.GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_t0, m_t1);
    }
}
