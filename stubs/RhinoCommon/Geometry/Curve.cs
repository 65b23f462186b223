// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Curve, CurveProxy, NurbsCurve, PolylineCurve, PolyCurve and the curve enums, computed on the line/arc segment model (parameter = arc length from the start).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>Continuity of a blend curve end.</summary>
    public enum BlendContinuity { Curvature = 2 }

    /// <summary>Corner treatment of curve offsets.</summary>
    public enum CurveOffsetCornerStyle { None = 0 }

    /// <summary>What Curve.Simplify may do.</summary>
    [Flags]
    public enum CurveSimplifyOptions { All = 63 }

    /// <summary>A curve: a chain of line and arc segments.</summary>
    [Serializable]
    public class Curve : GeometryBase
    {
        internal List<Seg> S = new List<Seg>();

        internal Curve() { }
        internal Curve(List<Seg> s) { S = s ?? new List<Seg>(); }

        /// <summary>A curve of the same kind holding other segments.</summary>
        internal virtual Curve Make(List<Seg> s) => new NurbsCurve(s);

        internal double Len => K.Length(S);

        // ---- C1: constructors used by the value types ----
        internal static NurbsCurve FromLine(Line l) => new NurbsCurve(new List<Seg> { Seg.Line(V3.Of(l.From), V3.Of(l.To)) });

        internal static NurbsCurve FromArc(Arc a)
        {
            var c = V3.Of(a.Center);
            if (Math.Abs(a.Angle) >= 2 * Math.PI - 1e-12)
                return new NurbsCurve(new List<Seg> { Seg.Arc(c, K.Xa(a.Plane), K.Ya(a.Plane), a.Radius, 2 * Math.PI) });
            Seg.Arc3(V3.Of(a.StartPoint), V3.Of(a.MidPoint), V3.Of(a.EndPoint), out var s);
            return new NurbsCurve(new List<Seg> { s });
        }

        internal static NurbsCurve FromCircle(Circle c)
        {
            var o = V3.Of(c.Center); var x = V3.Of(c.PointAt(0)) - o; var y = V3.Of(c.PointAt(Math.PI / 2)) - o;
            return new NurbsCurve(new List<Seg> { Seg.Arc(o, x, y, x.Len, 2 * Math.PI) });
        }

        internal static NurbsCurve FromPolyline(IEnumerable<Point3d> pts) => new NurbsCurve(Chain(pts));

        internal static List<Seg> Chain(IEnumerable<Point3d> pts)
        {
            var s = new List<Seg>(); V3? prev = null;
            foreach (var p in pts) { var q = V3.Of(p); if (prev.HasValue) s.Add(Seg.Line(prev.Value, q)); prev = q; }
            return s;
        }

        // ---- properties ----
        public override bool IsValid => S.Count > 0 && Len > 1e-12;

        /// <summary>Parameter interval: [0, length].</summary>
        public Interval Domain => new Interval(0, Len);

        /// <summary>True when the ends meet.</summary>
        public bool IsClosed => S.Count > 0 && (S[0].IsCircle || (S.Count > 1 || S[0].IsArc) && V3.Dist(S[0].A, S[S.Count - 1].B) < 1e-8);

        public Point3d PointAtStart => S.Count == 0 ? Point3d.Unset : S[0].A.P;
        public Point3d PointAtEnd => S.Count == 0 ? Point3d.Unset : S[S.Count - 1].B.P;
        public Vector3d TangentAtStart => S.Count == 0 ? Vector3d.Unset : S[0].Tan(0).V;
        public Vector3d TangentAtEnd => S.Count == 0 ? Vector3d.Unset : S[S.Count - 1].Tan(S[S.Count - 1].Len).V;

        internal V3 Eval(double t)
        {
            if (S.Count == 0) return V3.Zero;
            if (t < 0) return S[0].IsCircle ? K.At(S, t) : S[0].At(t);
            var L = Len;
            if (t > L && !S[S.Count - 1].IsCircle) { var last = S[S.Count - 1]; return last.At(t - (L - last.Len)); }
            return K.At(S, t);
        }

        /// <summary>Point at a parameter (extrapolated past the ends).</summary>
        public Point3d PointAt(double t) => S.Count == 0 ? Point3d.Unset : Eval(t).P;
        /// <summary>
        /// Parameters here are arc lengths, so this just calls PointAt; in RhinoCommon a curve's
        /// domain generally differs from its length, and PointAtLength first turns the length into
        /// a parameter.
        /// </summary>
        public Point3d PointAtLength(double length) => PointAt(length);
        public Point3d PointAtNormalizedLength(double length) => PointAt(Math.Max(0, Math.Min(1, length)) * Len);
        public Vector3d TangentAt(double t) => S.Count == 0 ? Vector3d.Unset : K.Tan(S, t).V;
        public double GetLength() => Len;

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = 0;
            if (S.Count == 0) return false;
            t = K.Closest(S, V3.Of(testPoint), out _, out _);
            return true;
        }

        /// <summary>Rotation-minimizing frame with its normal along the tangent.</summary>
        public bool PerpendicularFrameAt(double t, out Plane plane)
        {
            plane = Plane.Unset;
            if (S.Count == 0) return false;
            Frame(t, S[0].Tan(0).Perp, out var o, out var x, out var y);
            plane = K.ToPlane(o, x, y);
            return true;
        }

        /// <summary>Frame at t carried from the start frame x axis x0 (rotation-minimizing).</summary>
        internal void Frame(double t, V3 x0, out V3 o, out V3 x, out V3 y)
        {
            x = x0;
            var idx = K.Locate(S, t, out var local);
            V3 prevT = S[0].Tan(0);
            for (int i = 0; i <= idx; i++)
            {
                var g = S[i];
                x = Transport(x, prevT, g.Tan(0));
                var s = i == idx ? local : g.Len;
                if (g.IsArc) x = Rot(x, g.N, s / g.R);
                prevT = g.Tan(s);
            }
            var z = K.Tan(S, t);
            x = (x - z * V3.Dot(x, z)).Unit;
            o = Eval(t); y = V3.Cross(z, x);
        }

        static V3 Rot(V3 v, V3 axis, double ang)
        {
            var k = axis.Unit; var c = Math.Cos(ang); var s = Math.Sin(ang);
            return v * c + V3.Cross(k, v) * s + k * (V3.Dot(k, v) * (1 - c));
        }

        static V3 Transport(V3 x, V3 t0, V3 t1)
        {
            var ax = V3.Cross(t0, t1);
            if (ax.Len < 1e-12) return V3.Dot(t0, t1) > 0 ? x : -x;
            return Rot(x, ax, Math.Atan2(ax.Len, V3.Dot(t0, t1)));
        }

        public bool Reverse() { if (S.Count == 0) return false; S = K.Reverse(S); return true; }

        public override GeometryBase Duplicate() => DuplicateCurve();

        public virtual Curve DuplicateCurve() => Make(K.Copy(S));

        public NurbsCurve ToNurbsCurve() => new NurbsCurve(K.Copy(S));

        public Curve[] DuplicateSegments() => S.Select(g => (Curve)new NurbsCurve(new List<Seg> { g })).ToArray();

        public override BoundingBox GetBoundingBox(bool accurate) => K.Box(S).ToBox();

        public override bool Transform(Transform xform) { S = K.Xf(S, xform); return true; }

        // ---- split / seam ----
        public Curve[] Split(double t) => Split(new[] { t });

        public Curve[] Split(IEnumerable<double> t)
        {
            if (S.Count == 0 || t == null) return new Curve[0];
            var L = Len;
            var ts = t.Where(x => x > K.Eps && x < L - K.Eps).OrderBy(x => x).ToList();
            var cuts = new List<double>();
            foreach (var x in ts) if (cuts.Count == 0 || x - cuts[cuts.Count - 1] > K.Eps) cuts.Add(x);
            if (cuts.Count == 0) return null;
            var res = new List<Curve>();
            if (IsClosed && cuts.Count > 1)
            {
                for (int i = 0; i + 1 < cuts.Count; i++) res.Add(Make(K.Sub(S, cuts[i], cuts[i + 1])));
                var wrap = K.Sub(S, cuts[cuts.Count - 1], L); wrap.AddRange(K.Sub(S, 0, cuts[0]));
                res.Add(Make(wrap));
                return res.ToArray();
            }
            var b = new List<double> { 0 }; b.AddRange(cuts); b.Add(L);
            for (int i = 0; i + 1 < b.Count; i++) res.Add(Make(K.Sub(S, b[i], b[i + 1])));
            return res.ToArray();
        }

        public bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed) return false;
            var L = Len; t = ((t % L) + L) % L;
            if (t < K.Eps || t > L - K.Eps) return true;
            var s = K.Sub(S, t, L); s.AddRange(K.Sub(S, 0, t));
            S = s; return true;
        }

        // ---- shape queries ----
        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (S.Count == 0 || S.Any(g => g.IsArc)) return false;
            polyline = new Polyline(Vertices());
            return true;
        }

        internal List<Point3d> Vertices()
        {
            var r = new List<Point3d>();
            if (S.Count == 0) return r;
            r.Add(S[0].A.P);
            foreach (var g in S) r.Add(g.B.P);
            return r;
        }

        public bool IsArc(double tolerance)
        {
            var s = K.Simplify(S, Math.Max(tolerance, K.Eps), IsClosed);
            return s.Count == 1 && s[0].IsArc;
        }

        public bool TryGetArc(out Arc arc)
        {
            arc = Arc.Unset;
            var s = K.Simplify(S, K.Eps, false);
            if (s.Count != 1 || !s[0].IsArc || s[0].IsCircle) return false;
            arc = new Arc(s[0].A.P, s[0].Mid.P, s[0].B.P);
            return true;
        }

        public bool TryGetCircle(out Circle circle)
        {
            circle = default(Circle);
            var s = K.Simplify(S, K.Eps, true);
            if (s.Count != 1 || !s[0].IsCircle) return false;
            circle = new Circle(K.ToPlane(s[0].C, s[0].X, s[0].Y), s[0].C.P, s[0].R);
            return true;
        }

        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, 1e-6);

        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            if (S.Count == 0) return false;
            if (!K.PlaneOf(S, Math.Max(tolerance, K.Eps), out var o, out var n))
            {
                // A straight curve lies in many planes: take one containing it.
                var d = (S[S.Count - 1].B - S[0].A);
                if (S.Any(g => g.IsArc) || d.Len < 1e-12) return false;
                foreach (var g in S) if (V3.Cross(g.B - S[0].A, d.Unit).Len > tolerance) return false;
                n = d.Perp; o = S[0].A;
            }
            // An arc (or circle) answers its own plane: origin at its centre, x towards its start.
            var arc = K.Simplify(S, K.Eps, IsClosed);
            if (arc.Count == 1 && arc[0].IsArc) { plane = K.ToPlane(arc[0].C, arc[0].X, arc[0].Y); return true; }
            K.Frame(n, out var x, out var y);
            if (S[0].Len > 0 && Math.Abs(V3.Dot(S[0].Tan(0), n)) < K.Eps) { x = S[0].Tan(0); y = V3.Cross(n, x); }
            plane = K.ToPlane(S[0].A, x, y);
            return true;
        }

        /// <summary>
        /// Only the distance tolerance is used here, to merge collinear lines and co-circular arcs;
        /// the options and the angle tolerance, which RhinoCommon takes into account, are ignored.
        /// </summary>
        public Curve Simplify(CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians)
        {
            if (S.Count == 0) return null;
            var s = K.Simplify(S, distanceTolerance, IsClosed);
            return Wrap(s);
        }

        /// <summary>Joined result kind: all lines give a PolylineCurve, a single segment a NurbsCurve, else a PolyCurve.</summary>
        internal static Curve Wrap(List<Seg> s)
        {
            if (s.All(g => !g.IsArc)) return new PolylineCurve(s);
            if (s.Count == 1) return new NurbsCurve(s);
            return new PolyCurve(s);
        }

        /// <summary>
        /// Of all these arguments only maxAngleRadians, tolerance and maxEdgeLength are used; the
        /// segment counts, chord and aspect ratios, minimum edge length and keepStartPoint, which
        /// RhinoCommon honours, are ignored.
        /// </summary>
        public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio,
            double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
            => Polygonize(maxAngleRadians, tolerance, maxEdgeLength);

        /// <summary>
        /// minimumLength, which RhinoCommon uses, is ignored here.
        /// </summary>
        public PolylineCurve ToPolyline(double tolerance, double angleTolerance, double minimumLength, double maximumLength)
            => Polygonize(angleTolerance, tolerance, maximumLength);

        PolylineCurve Polygonize(double maxAng, double tol, double maxLen)
        {
            if (S.Count == 0) return null;
            var pts = new List<V3> { S[0].A };
            foreach (var g in S)
            {
                int n = 1;
                if (g.IsArc)
                {
                    var step = maxAng > 0 ? maxAng : Math.PI / 36;
                    if (tol > 0 && tol < g.R) step = Math.Min(step, 2 * Math.Acos(1 - tol / g.R));
                    n = Math.Max(n, (int)Math.Ceiling(g.Ang / step - K.Eps));
                }
                if (maxLen > 0) n = Math.Max(n, (int)Math.Ceiling(g.Len / maxLen - K.Eps));
                for (int k = 1; k < n; k++) pts.Add(g.At(g.Len * k / n));
                pts.Add(g.B);
            }
            return new PolylineCurve(pts.Select(p => p.P));
        }

        // ---- offset / projection ----
        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            // The tolerance and corner style are ignored here. Gaps between offset pieces are
            // closed either by extending two lines to their intersection or by a straight bridge,
            // whereas RhinoCommon's offset uses both arguments.
            if (S.Count == 0) return null;
            // In the plane parallel to the given one through the curve's start, as Rhino offsets a curve off the plane.
            var n = K.Za(plane).Unit; var o = S[0].A;
            var src = Project(S, o, n);
            var closed = IsClosed;
            var off = new List<Seg>();
            foreach (var g in src)
            {
                if (g.Len < 1e-12) continue;
                if (!g.IsArc)
                {
                    var d = V3.Cross(g.Tan(0), n).Unit * distance;
                    off.Add(Seg.Line(g.A + d, g.B + d));
                }
                else
                {
                    var sgn = V3.Dot(g.N, n) > 0 ? 1 : -1;
                    var r = g.R + sgn * distance;
                    if (r <= K.Eps) continue;
                    off.Add(Seg.Arc(g.C, g.X, g.Y, r, g.Ang));
                }
            }
            if (off.Count == 0) return null;
            if (closed && off.Count == 1 && !off[0].IsCircle) return null;
            int cnt = off.Count;
            var bridge = new Seg?[cnt];
            for (int i = 0; i < (closed ? cnt : cnt - 1); i++)
            {
                int j = (i + 1) % cnt;
                if (i == j) break;
                var p = off[i]; var q = off[j];
                if (V3.Dist(p.B, q.A) <= K.Eps) continue;
                if (!p.IsArc && !q.IsArc && K.LineLine(p.A, p.B, q.A, q.B, out var ta, out var tb) && ta > 0 && tb < 1)
                {
                    var x = V3.Lerp(p.A, p.B, ta);
                    off[i] = Seg.Line(p.A, x); off[j] = Seg.Line(x, q.B);
                }
                else bridge[i] = Seg.Line(p.B, q.A);
            }
            var res = new List<Seg>();
            for (int i = 0; i < cnt; i++) { if (off[i].Len > 1e-12) res.Add(off[i]); if (bridge[i].HasValue) res.Add(bridge[i].Value); }
            return new[] { Make(res) };
        }

        static List<Seg> Project(List<Seg> s, V3 o, V3 n)
        {
            V3 Pr(V3 p) => p - n * V3.Dot(p - o, n);
            var r = new List<Seg>();
            foreach (var g in s)
            {
                if (!g.IsArc) { r.Add(Seg.Line(Pr(g.A), Pr(g.B))); continue; }
                if (V3.Cross(g.N, n).Len < K.Eps)
                {
                    var a = Seg.Arc(Pr(g.C), g.X, g.Y, g.R, g.Ang); a.A = Pr(g.A); if (!g.IsCircle) a.B = Pr(g.B);
                    r.Add(a); continue;
                }
                // The projection of a tilted arc is an ellipse: approximate it by a fine polyline.
                var pts = K.Sample(new List<Seg> { g }, Math.PI / 64);
                for (int i = 0; i + 1 < pts.Count; i++) r.Add(Seg.Line(Pr(pts[i]), Pr(pts[i + 1])));
            }
            return r;
        }

        public static Curve ProjectToPlane(Curve curve, Plane plane)
        {
            if (curve == null || curve.S.Count == 0) return null;
            return curve.Make(Project(curve.S, K.O(plane), K.Za(plane).Unit));
        }

        // ---- joining ----
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) => JoinCurves(inputCurves, 1e-6);

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            if (inputCurves == null) return new Curve[0];
            var pool = inputCurves.Where(c => c != null && c.S.Count > 0).ToList();
            var used = new bool[pool.Count];
            var res = new List<Curve>();
            var tol = Math.Max(joinTolerance, K.Eps);
            for (int i = 0; i < pool.Count; i++)
            {
                if (used[i]) continue;
                used[i] = true;
                var chain = K.Copy(pool[i].S); int pieces = 1;
                bool grown = true;
                while (grown && !ChainClosed(chain, tol))
                {
                    grown = false;
                    for (int j = 0; j < pool.Count; j++)
                    {
                        if (used[j] || pool[j].IsClosed) continue;
                        var s = pool[j].S;
                        var end = chain[chain.Count - 1].B; var start = chain[0].A;
                        var a = s[0].A; var b = s[s.Count - 1].B;
                        if (V3.Dist(end, a) <= tol) { Snap(chain, s, false, true); }
                        else if (V3.Dist(end, b) <= tol) { Snap(chain, K.Reverse(s), false, true); }
                        else if (V3.Dist(start, b) <= tol) { Snap(chain, s, true, false); }
                        else if (V3.Dist(start, a) <= tol) { Snap(chain, K.Reverse(s), true, false); }
                        else continue;
                        used[j] = true; pieces++; grown = true;
                        break;
                    }
                }
                if (chain.Count > 1 && ChainClosed(chain, tol))
                {
                    var last = chain[chain.Count - 1];
                    if (!last.IsArc) { last.B = chain[0].A; chain[chain.Count - 1] = last; }
                }
                res.Add(pieces == 1 ? pool[i].DuplicateCurve() : Wrap(chain));
            }
            return res.ToArray();
        }

        static bool ChainClosed(List<Seg> c, double tol) =>
            c.Count > 0 && (c[0].IsCircle || (c.Count > 1 || c[0].IsArc) && V3.Dist(c[0].A, c[c.Count - 1].B) <= tol && K.Length(c) > 2 * tol);

        static void Snap(List<Seg> chain, List<Seg> add, bool prepend, bool append)
        {
            var s = K.Copy(add);
            if (append)
            {
                var g = s[0]; if (!g.IsArc) { g.A = chain[chain.Count - 1].B; s[0] = g; }
                chain.AddRange(s);
            }
            else
            {
                var g = s[s.Count - 1]; if (!g.IsArc) { g.B = chain[0].A; s[s.Count - 1] = g; }
                chain.InsertRange(0, s);
            }
        }

        // ---- fillets and blends ----
        /// <summary>Corner of two line segments (closest-approach point), directions towards the picked sides.</summary>
        static bool Corner(Seg l0, V3 p0, Seg l1, V3 p1, double tol, out V3 x, out V3 u0, out V3 u1)
        {
            x = u0 = u1 = V3.Zero;
            if (l0.IsArc || l1.IsArc) return false;
            if (!K.LineLine(l0.A, l0.B, l1.A, l1.B, out var ta, out var tb)) return false;
            var xa = V3.Lerp(l0.A, l0.B, ta); var xb = V3.Lerp(l1.A, l1.B, tb);
            if (V3.Dist(xa, xb) > Math.Max(tol, 1e-6)) return false;
            x = (xa + xb) / 2;
            u0 = Side(l0, p0, x); u1 = Side(l1, p1, x);
            return true;
        }

        static V3 Side(Seg l, V3 p, V3 x)
        {
            var d = (l.B - l.A).Unit;
            var s = V3.Dot(p - x, d);
            if (Math.Abs(s) < K.Eps) s = Math.Abs(V3.Dot(l.A - x, d)) > Math.Abs(V3.Dot(l.B - x, d)) ? V3.Dot(l.A - x, d) : V3.Dot(l.B - x, d);
            return s >= 0 ? d : -d;
        }

        /// <summary>Arc of radius r tangent to the rays x+u0 s and x+u1 s.</summary>
        internal static bool FilletArc(V3 x, V3 u0, V3 u1, double r, out V3 t0, out V3 t1, out Seg arc)
        {
            t0 = t1 = x; arc = default(Seg);
            var phi = Math.Acos(Math.Max(-1, Math.Min(1, V3.Dot(u0, u1))));
            if (r <= 0 || phi < K.Eps || phi > Math.PI - K.Eps) return false;
            var d = r / Math.Tan(phi / 2);
            t0 = x + u0 * d; t1 = x + u1 * d;
            var b = (u0 + u1).Unit;
            var c = x + b * (r / Math.Sin(phi / 2));
            return Seg.Arc3(t0, c - b * r, t1, out arc);
        }

        static bool PickSegment(Curve c, Point3d pick, out int idx, out double tp)
        {
            tp = K.Closest(c.S, V3.Of(pick), out _, out idx);
            return idx >= 0 && !c.S[idx].IsArc;
        }

        /// <summary>The part of curve c on the picked side of a tangent point q on segment idx (extended if needed).</summary>
        static List<Seg> KeepSide(Curve c, int idx, V3 q, V3 u)
        {
            var g = c.S[idx];
            var forward = V3.Dot(g.B - g.A, u) > 0; // the picked side lies towards the segment end
            // The fillet would eat the whole picked side: no fillet.
            if (V3.Dot((forward ? g.B : g.A) - q, u) < -K.Eps) return null;
            var r = new List<Seg>();
            if (forward)
            {
                if (V3.Dist(q, g.B) > K.Eps) r.Add(Seg.Line(q, g.B));
                for (int i = idx + 1; i < c.S.Count; i++) r.Add(c.S[i]);
            }
            else
            {
                for (int i = 0; i < idx; i++) r.Add(c.S[i]);
                if (V3.Dist(g.A, q) > K.Eps) r.Add(Seg.Line(g.A, q));
            }
            return r;
        }

        /// <summary>
        /// Unlike RhinoCommon, which fillets general curves, this stub only fillets between two
        /// picked line segments. It returns an empty array when a pick lands on an arc.
        /// arcExtension and angleTolerance are ignored.
        /// </summary>
        public static Curve[] CreateFilletCurves(Curve curve0, Point3d point0, Curve curve1, Point3d point1, double radius,
            bool join, bool trim, bool arcExtension, double tolerance, double angleTolerance)
        {
            if (curve0 == null || curve1 == null || curve0.S.Count == 0 || curve1.S.Count == 0) return new Curve[0];
            if (!PickSegment(curve0, point0, out var i0, out _) || !PickSegment(curve1, point1, out var i1, out _)) return new Curve[0];
            if (!Corner(curve0.S[i0], V3.Of(point0), curve1.S[i1], V3.Of(point1), tolerance, out var x, out var u0, out var u1)) return new Curve[0];
            if (!FilletArc(x, u0, u1, radius, out var t0, out var t1, out var arc)) return new Curve[0];
            var arcCurve = new NurbsCurve(new List<Seg> { arc });
            if (!trim) return new Curve[] { arcCurve };
            var k0 = KeepSide(curve0, i0, t0, u0); var k1 = KeepSide(curve1, i1, t1, u1);
            if (k0 == null || k1 == null) return new Curve[0];
            if (join)
            {
                // piece 0 runs into t0, then the arc, then piece 1 away from t1
                var a = k0.Count > 0 && V3.Dist(k0[k0.Count - 1].B, t0) < K.Eps ? k0 : K.Reverse(k0);
                var b = k1.Count > 0 && V3.Dist(k1[0].A, t1) < K.Eps ? k1 : K.Reverse(k1);
                var all = new List<Seg>(a); all.Add(arc); all.AddRange(b);
                return new[] { Wrap(all) };
            }
            var res = new List<Curve>();
            if (k0.Count > 0) res.Add(curve0.Make(k0));
            res.Add(arcCurve);
            if (k1.Count > 0) res.Add(curve1.Make(k1));
            return res.ToArray();
        }

        /// <summary>
        /// Works only where both parameters fall on line segments and gives Arc.Unset on arcs,
        /// where RhinoCommon fillets general curves.
        /// </summary>
        public static Arc CreateFillet(Curve curve0, Curve curve1, double radius, double t0, double t1)
        {
            if (curve0 == null || curve1 == null) return Arc.Unset;
            var p0 = curve0.PointAt(t0); var p1 = curve1.PointAt(t1);
            if (!PickSegment(curve0, p0, out var i0, out _) || !PickSegment(curve1, p1, out var i1, out _)) return Arc.Unset;
            if (!Corner(curve0.S[i0], V3.Of(p0), curve1.S[i1], V3.Of(p1), 1e-6, out var x, out var u0, out var u1)) return Arc.Unset;
            if (!FilletArc(x, u0, u1, radius, out _, out _, out var arc)) return Arc.Unset;
            return new Arc(arc.A.P, arc.Mid.P, arc.B.P);
        }

        /// <summary>
        /// angleTolerance is ignored here, unlike in RhinoCommon.
        /// </summary>
        public static Curve CreateFilletCornersCurve(Curve curve, double radius, double tolerance, double angleTolerance)
        {
            if (curve == null || curve.S.Count == 0 || curve.S.Any(g => g.IsArc) || radius <= 0) return null;
            var segs = K.Simplify(curve.S, K.Eps, false).Where(g => g.Len > 1e-12).ToList();
            var closed = curve.IsClosed && segs.Count > 2;
            int n = segs.Count;
            int corners = closed ? n : n - 1;
            var cut0 = new double[n]; var cut1 = new double[n];
            var arcs = new Seg?[n];
            for (int c = 0; c < corners; c++)
            {
                var a = segs[c]; var b = segs[(c + 1) % n];
                var x = a.B; var u0 = (a.A - a.B).Unit; var u1 = (b.B - b.A).Unit;
                if (V3.Cross(u0, u1).Len < K.Eps) continue;
                if (!FilletArc(x, u0, u1, radius, out var t0, out var t1, out var arc)) continue;
                cut1[c] = V3.Dist(x, t0); cut0[(c + 1) % n] = V3.Dist(x, t1);
                arcs[c] = arc;
            }
            for (int i = 0; i < n; i++) if (cut0[i] + cut1[i] > segs[i].Len + tolerance) return null;
            var res = new List<Seg>();
            for (int i = 0; i < n; i++)
            {
                var g = segs[i]; var l = g.Len;
                if (l - cut0[i] - cut1[i] > K.Eps) res.Add(g.Sub(cut0[i], l - cut1[i]));
                if (arcs[i].HasValue) res.Add(arcs[i].Value);
            }
            return res.Count == 1 ? new NurbsCurve(res) : new PolyCurve(res);
        }

        /// <summary>
        /// Both continuity arguments are ignored. The result is a single arc when the tangent rays
        /// meet at equal distance from both ends, and otherwise a straight line. RhinoCommon
        /// instead builds a blend curve that matches the requested continuity.
        /// </summary>
        public static Curve CreateBlendCurve(Curve curveA, double t0, bool reverse0, BlendContinuity continuity0,
            Curve curveB, double t1, bool reverse1, BlendContinuity continuity1)
        {
            if (curveA == null || curveB == null) return null;
            var p0 = curveA.Eval(t0); var p1 = curveB.Eval(t1);
            var d0 = K.Tan(curveA.S, t0); var d1 = K.Tan(curveB.S, t1);
            if (reverse0) d0 = -d0;
            if (reverse1) d1 = -d1;
            // d0, d1: directions in which the blend leaves A and B. A circular arc fits when the two
            // tangent rays meet at equal distance from both ends; otherwise a straight bridge.
            if (K.LineLine(p0, p0 + d0, p1, p1 + d1, out var ta, out var tb) && ta > K.Eps && tb > K.Eps && Math.Abs(ta - tb) < 1e-6 * Math.Max(1, ta))
            {
                var x = p0 + d0 * ta;
                if (V3.Dist(x, p1 + d1 * tb) < 1e-6)
                {
                    var u0 = (p0 - x).Unit; var u1 = (p1 - x).Unit;
                    var phi = Math.Acos(Math.Max(-1, Math.Min(1, V3.Dot(u0, u1))));
                    if (FilletArc(x, u0, u1, ta * Math.Tan(phi / 2), out _, out _, out var arc)) return new NurbsCurve(new List<Seg> { arc });
                }
            }
            if (V3.Dist(p0, p1) < 1e-12) return null;
            return new NurbsCurve(new List<Seg> { Seg.Line(p0, p1) });
        }

        /// <summary>Text outlines need a font engine: not computed here (empty, as on failure).</summary>
        public static Curve[] CreateTextOutlines(string text, string font, double textHeight, int textStyle, bool closeLoops,
            Plane plane, double smallCapsScale, double tolerance) => new Curve[0];
    }

    /// <summary>A curve standing for another one (base of BrepEdge).</summary>
    [Serializable]
    public abstract class CurveProxy : Curve
    {
        internal CurveProxy() { }
        internal CurveProxy(List<Seg> s) : base(s) { }
    }

    /// <summary>A curve as Line/Arc/Circle/Polyline.ToNurbsCurve return it.</summary>
    [Serializable]
    public class NurbsCurve : Curve
    {
        internal NurbsCurve(List<Seg> s) : base(s) { }
    }

    /// <summary>A polyline curve (line segments only).</summary>
    [Serializable]
    public class PolylineCurve : Curve
    {
        internal PolylineCurve(List<Seg> s) : base(s) { }

        /// <summary>Polyline through the points.</summary>
        public PolylineCurve(IEnumerable<Point3d> points) : base(Chain(points)) { }

        internal override Curve Make(List<Seg> s) => s.All(g => !g.IsArc) ? new PolylineCurve(s) : new NurbsCurve(s);

        public int PointCount => S.Count == 0 ? 0 : S.Count + 1;

        public Point3d Point(int index) => index == 0 ? S[0].A.P : S[index - 1].B.P;

        public Polyline ToPolyline() => new Polyline(Vertices());
    }

    /// <summary>A chain of joined segments.</summary>
    [Serializable]
    public class PolyCurve : Curve
    {
        internal PolyCurve(List<Seg> s) : base(s) { }

        internal override Curve Make(List<Seg> s) => new PolyCurve(s);

        public int SegmentCount => S.Count;

        public Curve SegmentCurve(int index) => index < 0 || index >= S.Count ? null : new NurbsCurve(new List<Seg> { S[index] });
    }
}
