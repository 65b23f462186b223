// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the internal curve model (a curve is a chain of line and arc segments).
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    /// <summary>Plain 3d vector used inside the kernel.</summary>
    [Serializable]
    internal struct V3
    {
        public double X, Y, Z;
        public V3(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static V3 Of(Point3d p) => new V3(p.X, p.Y, p.Z);
        public static V3 Of(Vector3d v) => new V3(v.X, v.Y, v.Z);
        public Point3d P => new Point3d(X, Y, Z);
        public Vector3d V => new Vector3d(X, Y, Z);
        public static readonly V3 Zero = new V3(0, 0, 0);
        public static V3 operator +(V3 a, V3 b) => new V3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static V3 operator -(V3 a, V3 b) => new V3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static V3 operator -(V3 a) => new V3(-a.X, -a.Y, -a.Z);
        public static V3 operator *(V3 a, double s) => new V3(a.X * s, a.Y * s, a.Z * s);
        public static V3 operator *(double s, V3 a) => new V3(a.X * s, a.Y * s, a.Z * s);
        public static V3 operator /(V3 a, double s) => new V3(a.X / s, a.Y / s, a.Z / s);
        public static double Dot(V3 a, V3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static V3 Cross(V3 a, V3 b) => new V3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public double Len => Math.Sqrt(X * X + Y * Y + Z * Z);
        public V3 Unit { get { var l = Len; return l > 0 ? this / l : this; } }
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public static double Dist(V3 a, V3 b) => (a - b).Len;
        /// <summary>A unit vector perpendicular to this one.</summary>
        public V3 Perp
        {
            get
            {
                var u = Unit;
                var a = Math.Abs(u.X) <= Math.Abs(u.Y) && Math.Abs(u.X) <= Math.Abs(u.Z) ? new V3(1, 0, 0)
                      : Math.Abs(u.Y) <= Math.Abs(u.Z) ? new V3(0, 1, 0) : new V3(0, 0, 1);
                return Cross(u, a).Unit;
            }
        }
        public V3 Xf(Transform t) { var p = P; p.Transform(t); return Of(p); }
        public static V3 Lerp(V3 a, V3 b, double s) => a + (b - a) * s;
        public override string ToString() => $"{X},{Y},{Z}";
    }

    /// <summary>Axis-aligned box accumulator.</summary>
    internal struct BB
    {
        public V3 Min, Max; public bool Ok;
        public void Add(V3 p)
        {
            if (!Ok) { Min = Max = p; Ok = true; return; }
            Min = new V3(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new V3(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Add(BB b) { if (b.Ok) { Add(b.Min); Add(b.Max); } }
        public BoundingBox ToBox() => Ok ? new BoundingBox(new[] { Min.P, Max.P }) : BoundingBox.Empty;
    }

    /// <summary>One line or circular-arc segment; arcs run from angle 0 to Ang about C in the (X, Y) frame.</summary>
    [Serializable]
    internal struct Seg
    {
        public bool IsArc;
        public V3 A, B, C, X, Y;
        public double R, Ang;

        public static Seg Line(V3 a, V3 b) => new Seg { A = a, B = b };

        public static Seg Arc(V3 c, V3 x, V3 y, double r, double ang)
        {
            var s = new Seg { IsArc = true, C = c, X = x.Unit, Y = y.Unit, R = r, Ang = ang };
            s.A = s.AtAngle(0); s.B = ang >= 2 * Math.PI - 1e-12 ? s.A : s.AtAngle(ang);
            return s;
        }

        /// <summary>Arc through three points (start, interior, end); a line if they are collinear.</summary>
        public static bool Arc3(V3 p0, V3 pm, V3 p1, out Seg s)
        {
            s = Line(p0, p1);
            var a = p0 - pm; var b = p1 - pm;
            var axb = V3.Cross(a, b);
            var d = 2 * V3.Dot(axb, axb);
            if (d < 1e-24 * Math.Max(1, V3.Dot(a, a) * V3.Dot(b, b))) return false;
            var c = pm + V3.Cross(V3.Dot(a, a) * b - V3.Dot(b, b) * a, axb) / d;
            var n = V3.Cross(pm - p0, p1 - pm).Unit;
            var r = V3.Dist(c, p0);
            var x = (p0 - c).Unit; var y = V3.Cross(n, x);
            var e = p1 - c;
            var ang = Math.Atan2(V3.Dot(e, y), V3.Dot(e, x));
            if (ang <= 1e-12) ang += 2 * Math.PI;
            s = Arc(c, x, y, r, ang);
            s.B = p1;
            return true;
        }

        public V3 N => V3.Cross(X, Y);
        public double Len => IsArc ? R * Ang : V3.Dist(A, B);
        public bool IsCircle => IsArc && Ang >= 2 * Math.PI - 1e-12;
        public V3 AtAngle(double th) => C + X * (R * Math.Cos(th)) + Y * (R * Math.Sin(th));

        public V3 At(double s)
        {
            var l = Len;
            if (IsArc) return s >= l && !IsCircle ? B : AtAngle(s / R);
            return l > 0 ? V3.Lerp(A, B, s / l) : A;
        }

        public V3 Tan(double s)
        {
            if (!IsArc) return (B - A).Unit;
            var th = s / R;
            return (X * -Math.Sin(th) + Y * Math.Cos(th)).Unit;
        }

        public V3 Mid => At(Len / 2);

        public Seg Sub(double s0, double s1)
        {
            if (!IsArc) return Line(At(s0), At(s1));
            var a0 = s0 / R; var a1 = s1 / R;
            var x = X * Math.Cos(a0) + Y * Math.Sin(a0);
            var y = V3.Cross(N, x);
            var r = Arc(C, x, y, R, a1 - a0);
            return r;
        }

        public Seg Reversed()
        {
            if (!IsArc) return Line(B, A);
            var x = X * Math.Cos(Ang) + Y * Math.Sin(Ang);
            var r = Arc(C, x, -V3.Cross(N, x), R, Ang);
            r.A = B; r.B = A;
            return r;
        }

        /// <summary>Arc-length position of the point of this segment closest to p.</summary>
        public double Closest(V3 p)
        {
            if (!IsArc)
            {
                var d = B - A; var l2 = V3.Dot(d, d);
                if (l2 <= 0) return 0;
                var u = Math.Max(0, Math.Min(1, V3.Dot(p - A, d) / l2));
                return u * Math.Sqrt(l2);
            }
            var q = p - C;
            var th = Math.Atan2(V3.Dot(q, Y), V3.Dot(q, X));
            if (th < 0) th += 2 * Math.PI;
            if (th <= Ang) return th * R;
            return V3.Dist(p, A) <= V3.Dist(p, B) ? 0 : Len;
        }

        /// <summary>
        /// Arcs and circles are rebuilt through three transformed points, so they stay circular
        /// under non-uniform scaling or shear, where Rhino turns an arc into an elliptical NURBS
        /// curve.
        /// </summary>
        public Seg Xf(Transform t)
        {
            if (!IsArc) return Line(A.Xf(t), B.Xf(t));
            if (IsCircle)
            {
                var p0 = AtAngle(0).Xf(t); var p1 = AtAngle(2 * Math.PI / 3).Xf(t); var p2 = AtAngle(4 * Math.PI / 3).Xf(t);
                Arc3(p0, p1, p2, out var a);
                var c = a.C; var x = (p0 - c).Unit; var n = V3.Cross(p1 - p0, p2 - p1).Unit;
                return Arc(c, x, V3.Cross(n, x), V3.Dist(c, p0), 2 * Math.PI);
            }
            Arc3(A.Xf(t), Mid.Xf(t), B.Xf(t), out var s);
            return s;
        }

        public BB Box()
        {
            var b = new BB(); b.Add(A); b.Add(B);
            if (IsArc)
                for (int k = 0; k < 3; k++)
                {
                    var th = Math.Atan2(Y[k], X[k]);
                    for (int j = 0; j < 2; j++)
                    {
                        var t = th + j * Math.PI;
                        while (t < 0) t += 2 * Math.PI;
                        while (t > 2 * Math.PI) t -= 2 * Math.PI;
                        if (t <= Ang) b.Add(AtAngle(t));
                    }
                }
            return b;
        }
    }

    /// <summary>Kernel helpers shared by curves, breps and intersections.</summary>
    internal static class K
    {
        public const double Eps = 1e-9;

        public static List<Seg> Copy(List<Seg> s) => new List<Seg>(s);

        public static double Length(List<Seg> s) { double l = 0; foreach (var g in s) l += g.Len; return l; }

        /// <summary>Segment index and local arc length of global arc length t.</summary>
        public static int Locate(List<Seg> s, double t, out double local)
        {
            local = 0;
            if (s.Count == 0) return -1;
            if (t <= 0) { local = 0; return 0; }
            double acc = 0;
            for (int i = 0; i < s.Count; i++)
            {
                var l = s[i].Len;
                if (t < acc + l || i == s.Count - 1) { local = Math.Min(Math.Max(t - acc, 0), l); return i; }
                acc += l;
            }
            return s.Count - 1;
        }

        public static double StartOf(List<Seg> s, int i) { double a = 0; for (int k = 0; k < i; k++) a += s[k].Len; return a; }

        public static V3 At(List<Seg> s, double t) { var i = Locate(s, t, out var l); return i < 0 ? V3.Zero : s[i].At(l); }
        public static V3 Tan(List<Seg> s, double t) { var i = Locate(s, t, out var l); return i < 0 ? V3.Zero : s[i].Tan(l); }

        public static double Closest(List<Seg> s, V3 p, out V3 q, out int seg)
        {
            double best = double.MaxValue, bt = 0, acc = 0; q = V3.Zero; seg = -1;
            for (int i = 0; i < s.Count; i++)
            {
                var l = s[i].Closest(p); var pt = s[i].At(l); var d = V3.Dist(p, pt);
                if (d < best - 1e-12) { best = d; bt = acc + l; q = pt; seg = i; }
                acc += s[i].Len;
            }
            return bt;
        }

        /// <summary>Piece of the chain between arc lengths t0 &lt; t1.</summary>
        public static List<Seg> Sub(List<Seg> s, double t0, double t1)
        {
            var r = new List<Seg>();
            double acc = 0;
            for (int i = 0; i < s.Count; i++)
            {
                var l = s[i].Len; var a = Math.Max(t0 - acc, 0); var b = Math.Min(t1 - acc, l);
                if (b - a > 1e-10 || (l == 0 && t0 <= acc && acc <= t1 && r.Count == 0 && s.Count == 1))
                    r.Add(a <= 1e-12 && b >= l - 1e-12 ? s[i] : s[i].Sub(a, b));
                acc += l;
            }
            return r;
        }

        public static List<Seg> Reverse(List<Seg> s)
        {
            var r = new List<Seg>();
            for (int i = s.Count - 1; i >= 0; i--) r.Add(s[i].Reversed());
            return r;
        }

        public static List<Seg> Xf(List<Seg> s, Transform t)
        {
            var r = new List<Seg>();
            foreach (var g in s) r.Add(g.Xf(t));
            return r;
        }

        public static BB Box(List<Seg> s) { var b = new BB(); foreach (var g in s) b.Add(g.Box()); return b; }

        /// <summary>Points sampled along the chain (line ends exact, arcs split in steps of at most maxAng).</summary>
        public static List<V3> Sample(List<Seg> s, double maxAng = Math.PI / 32)
        {
            var r = new List<V3>();
            foreach (var g in s)
            {
                if (r.Count == 0) r.Add(g.A);
                if (g.IsArc)
                {
                    int n = Math.Max(2, (int)Math.Ceiling(g.Ang / maxAng));
                    for (int k = 1; k < n; k++) r.Add(g.AtAngle(g.Ang * k / n));
                }
                r.Add(g.B);
            }
            return r;
        }

        /// <summary>Best-fit plane normal of points (Newell's method); zero vector when degenerate.</summary>
        public static V3 Normal(List<V3> p, out V3 centroid)
        {
            centroid = V3.Zero;
            if (p.Count == 0) return V3.Zero;
            foreach (var q in p) centroid += q;
            centroid /= p.Count;
            var n = V3.Zero;
            for (int i = 0; i < p.Count; i++)
            {
                var a = p[i] - centroid; var b = p[(i + 1) % p.Count] - centroid;
                n += V3.Cross(a, b);
            }
            if (n.Len < 1e-12)
            {
                // Collinear or symmetric: try the largest cross product of spread vectors.
                V3 best = V3.Zero;
                for (int i = 1; i < p.Count; i++)
                    for (int j = i + 1; j < p.Count; j++)
                    {
                        var c = V3.Cross(p[i] - p[0], p[j] - p[0]);
                        if (c.Len > best.Len) best = c;
                    }
                n = best;
            }
            return n.Len < 1e-12 ? V3.Zero : n.Unit;
        }

        /// <summary>Plane of the chain if all of it lies within tol of one plane.</summary>
        public static bool PlaneOf(List<Seg> s, double tol, out V3 o, out V3 n)
        {
            n = V3.Zero; o = V3.Zero;
            foreach (var g in s) if (g.IsArc) { n = g.N; o = g.C; break; }
            var pts = Sample(s, Math.PI / 8);
            if (n.Len == 0) { n = Normal(pts, out o); if (n.Len == 0) return false; }
            foreach (var p in pts) if (Math.Abs(V3.Dot(p - o, n)) > tol) return false;
            foreach (var g in s) if (g.IsArc && V3.Cross(g.N, n).Len > 1e-6) return false;
            return true;
        }

        /// <summary>Frame (x, y) for a plane with normal n.</summary>
        public static void Frame(V3 n, out V3 x, out V3 y) { x = n.Perp; y = V3.Cross(n, x); }

        public static Plane ToPlane(V3 o, V3 x, V3 y) => new Plane(o.P, x.V, y.V);
        public static V3 O(Plane p) => V3.Of(p.Origin);
        public static V3 Xa(Plane p) => V3.Of(p.XAxis);
        public static V3 Ya(Plane p) => V3.Of(p.YAxis);
        public static V3 Za(Plane p) => V3.Of(p.ZAxis);

        /// <summary>Uniform scale factor of a transform (mean of the three axis scalings).</summary>
        public static double ScaleOf(Transform t)
        {
            var o = V3.Zero.Xf(t);
            return ((new V3(1, 0, 0).Xf(t) - o).Len + (new V3(0, 1, 0).Xf(t) - o).Len + (new V3(0, 0, 1).Xf(t) - o).Len) / 3;
        }

        /// <summary>Sign of the linear part's determinant (negative for mirrors).</summary>
        public static double Det(Transform t)
        {
            var o = V3.Zero.Xf(t);
            var x = new V3(1, 0, 0).Xf(t) - o; var y = new V3(0, 1, 0).Xf(t) - o; var z = new V3(0, 0, 1).Xf(t) - o;
            return V3.Dot(V3.Cross(x, y), z);
        }

        /// <summary>Closest parameters of two infinite lines; false if parallel.</summary>
        public static bool LineLine(V3 a0, V3 a1, V3 b0, V3 b1, out double ta, out double tb)
        {
            var u = a1 - a0; var v = b1 - b0; var w = a0 - b0;
            double a = V3.Dot(u, u), b = V3.Dot(u, v), c = V3.Dot(v, v), d = V3.Dot(u, w), e = V3.Dot(v, w);
            var den = a * c - b * b;
            ta = tb = 0;
            if (a <= 0 || c <= 0 || den <= 1e-14 * a * c) return false;
            ta = (b * e - c * d) / den; tb = (a * e - b * d) / den;
            return true;
        }

        /// <summary>Merges collinear line neighbours and co-circular arc neighbours.</summary>
        public static List<Seg> Simplify(List<Seg> s, double tol, bool closed)
        {
            var r = new List<Seg>();
            foreach (var g0 in s)
            {
                var g = g0;
                if (g.Len <= 1e-12 && s.Count > 1) continue;
                if (r.Count > 0 && TryMerge(r[r.Count - 1], g, tol, out var m)) { r[r.Count - 1] = m; continue; }
                r.Add(g);
            }
            if (closed && r.Count > 2 && TryMerge(r[r.Count - 1], r[0], tol, out var m2)) { r[0] = m2; r.RemoveAt(r.Count - 1); }
            return r;
        }

        static bool TryMerge(Seg a, Seg b, double tol, out Seg m)
        {
            m = a;
            if (!a.IsArc && !b.IsArc)
            {
                var d = b.B - a.A; var l = d.Len;
                if (l < 1e-12) return false;
                var u = d / l;
                if (V3.Cross(a.B - a.A, u).Len > tol || V3.Dot(a.B - a.A, u) < 0 || V3.Dot(b.B - b.A, u) < 0) return false;
                m = Seg.Line(a.A, b.B); return true;
            }
            if (a.IsArc && b.IsArc && V3.Dist(a.C, b.C) <= tol && Math.Abs(a.R - b.R) <= tol && V3.Dot(a.N, b.N) > 1 - Eps
                && a.Ang + b.Ang < 2 * Math.PI - Eps)
            {
                m = Seg.Arc(a.C, a.X, a.Y, a.R, a.Ang + b.Ang); m.A = a.A; m.B = b.B; return true;
            }
            return false;
        }
    }
}
