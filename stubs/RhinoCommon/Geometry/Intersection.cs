// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Geometry.Intersect, intersections computed on the line/arc curve model and the brep model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    /// <summary>How a line meets a sphere.</summary>
    public enum LineSphereIntersection { None = 0, Single = 1, Multiple = 2 }

    /// <summary>One curve intersection: a point or an overlap.</summary>
    public class IntersectionEvent
    {
        internal bool Overlap; internal double T0, T1; internal V3 P0, P1;

        public bool IsOverlap => Overlap;
        public bool IsPoint => !Overlap;
        /// <summary>
        /// Only the curve-A side exists in this stub. RhinoCommon's IntersectionEvent also exposes
        /// the curve-B side (ParameterB, PointB, PointB2) and the overlap intervals OverlapA and
        /// OverlapB.
        /// </summary>
        public double ParameterA => T0;
        public Point3d PointA => P0.P;
        public Point3d PointA2 => P1.P;
    }

    /// <summary>The events of a curve intersection.</summary>
    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        readonly List<IntersectionEvent> ev;
        internal CurveIntersections(List<IntersectionEvent> e) { ev = e; }
        public int Count => ev.Count;
        public IntersectionEvent this[int index] => ev[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => ev.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Intersections of curves, lines, planes, spheres and breps.</summary>
    public static class Intersection
    {
        // ---------- curves ----------
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            if (curveA == null || curveB == null) return new CurveIntersections(new List<IntersectionEvent>());
            // overlapTolerance is ignored here, so tolerance alone decides both point hits and
            // overlaps. RhinoCommon uses overlapTolerance when it decides overlaps.
            return new CurveIntersections(SegsSegs(curveA.S, curveB.S, Math.Max(tolerance, K.Eps)));
        }

        /// <summary>Curve against the infinite line through the given line.</summary>
        public static CurveIntersections CurveLine(Curve curve, Line line, double tolerance, double overlapTolerance)
        {
            if (curve == null) return new CurveIntersections(new List<IntersectionEvent>());
            var a = V3.Of(line.From); var d = (V3.Of(line.To) - a).Unit;
            var bb = K.Box(curve.S);
            var big = (bb.Max - bb.Min).Len + (V3.Dist(a, bb.Min) + V3.Dist(a, bb.Max)) + 1;
            var l = new List<Seg> { Seg.Line(a - d * big, a + d * big) };
            // As in CurveCurve, overlapTolerance is ignored here, unlike RhinoCommon.
            return new CurveIntersections(SegsSegs(curve.S, l, Math.Max(tolerance, K.Eps)));
        }

        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            if (curve == null) return null;
            var o = K.O(plane); var n = K.Za(plane).Unit; var tol = Math.Max(tolerance, K.Eps);
            var ev = new List<IntersectionEvent>(); double acc = 0;
            foreach (var g in curve.S)
            {
                if (!g.IsArc)
                {
                    double da = V3.Dot(g.A - o, n), db = V3.Dot(g.B - o, n);
                    if (Math.Abs(da) <= tol && Math.Abs(db) <= tol) ev.Add(new IntersectionEvent { Overlap = true, T0 = acc, T1 = acc + g.Len, P0 = g.A, P1 = g.B });
                    else if ((da <= tol && db >= -tol) || (da >= -tol && db <= tol))
                    {
                        var s = Math.Abs(db - da) < 1e-300 ? 0 : Math.Max(0, Math.Min(1, da / (da - db)));
                        Add(ev, acc + s * g.Len, V3.Lerp(g.A, g.B, s), tol);
                    }
                }
                else
                {
                    if (V3.Cross(g.N, n).Len < K.Eps && Math.Abs(V3.Dot(g.C - o, n)) <= tol) { ev.Add(new IntersectionEvent { Overlap = true, T0 = acc, T1 = acc + g.Len, P0 = g.A, P1 = g.B }); }
                    else
                    {
                        // d(th) = a + b cos th + c sin th = 0
                        double a = V3.Dot(g.C - o, n), b = g.R * V3.Dot(g.X, n), c = g.R * V3.Dot(g.Y, n);
                        double m = Math.Sqrt(b * b + c * c);
                        if (m > 1e-300 && Math.Abs(a) <= m + tol)
                        {
                            var phi = Math.Atan2(c, b); var x = Math.Acos(Math.Max(-1, Math.Min(1, -a / m)));
                            foreach (var th0 in new[] { phi + x, phi - x })
                            {
                                var th = th0; while (th < 0) th += 2 * Math.PI; while (th >= 2 * Math.PI) th -= 2 * Math.PI;
                                if (th <= g.Ang + 1e-12) Add(ev, acc + th * g.R, g.AtAngle(th), tol);
                            }
                        }
                    }
                }
                acc += g.Len;
            }
            if (ev.Count == 0) return null;
            return new CurveIntersections(ev.OrderBy(e => e.T0).ToList());
        }

        static void Add(List<IntersectionEvent> ev, double t, V3 p, double tol)
        {
            if (ev.Any(e => V3.Dist(e.P0, p) <= tol || (e.Overlap && V3.Dist(e.P1, p) <= tol))) return;
            ev.Add(new IntersectionEvent { T0 = t, T1 = t, P0 = p, P1 = p });
        }

        internal static List<IntersectionEvent> SegsSegs(List<Seg> a, List<Seg> b, double tol)
        {
            var ev = new List<IntersectionEvent>(); double acc = 0;
            foreach (var ga in a)
            {
                foreach (var gb in b)
                    foreach (var (s0, s1) in SegSeg(ga, gb, tol))
                    {
                        if (s1 - s0 > tol) ev.Add(new IntersectionEvent { Overlap = true, T0 = acc + s0, T1 = acc + s1, P0 = ga.At(s0), P1 = ga.At(s1) });
                        else Add(ev, acc + (s0 + s1) / 2, ga.At((s0 + s1) / 2), tol);
                    }
                acc += ga.Len;
            }
            // Merge overlaps that continue across segment joints; drop points lying on an overlap.
            ev = ev.OrderBy(e => e.T0).ToList();
            var r = new List<IntersectionEvent>();
            foreach (var e in ev)
            {
                var last = r.Count > 0 ? r[r.Count - 1] : null;
                if (last != null && last.Overlap && e.Overlap && Math.Abs(e.T0 - last.T1) <= tol) { last.T1 = e.T1; last.P1 = e.P1; continue; }
                if (!e.Overlap && r.Any(o => o.Overlap && e.T0 >= o.T0 - tol && e.T0 <= o.T1 + tol)) continue;
                if (e.Overlap) r.RemoveAll(o => !o.Overlap && o.T0 >= e.T0 - tol && o.T0 <= e.T1 + tol);
                r.Add(e);
            }
            return r;
        }

        /// <summary>Intersections of two segments as arc-length intervals on the first (s0 == s1 for points).</summary>
        static List<(double, double)> SegSeg(Seg a, Seg b, double tol)
        {
            var r = new List<(double, double)>();
            if (!a.IsArc && !b.IsArc)
            {
                double la = a.Len, lb = b.Len;
                if (la < 1e-12 || lb < 1e-12) return r;
                var da = (a.B - a.A) / la;
                if (V3.Cross(da, (b.B - b.A) / lb).Len < K.Eps)
                {
                    if (V3.Cross(b.A - a.A, da).Len > tol) return r;
                    double p = V3.Dot(b.A - a.A, da), q = V3.Dot(b.B - a.A, da);
                    double lo = Math.Max(0, Math.Min(p, q)), hi = Math.Min(la, Math.Max(p, q));
                    if (hi >= lo - tol) r.Add((Math.Max(0, Math.Min(lo, la)), Math.Max(0, Math.Min(hi, la))));
                    return r;
                }
                if (!K.LineLine(a.A, a.B, b.A, b.B, out var ta, out var tb)) return r;
                double ea = tol / la, eb = tol / lb;
                if (ta < -ea || ta > 1 + ea || tb < -eb || tb > 1 + eb) return r;
                ta = Math.Max(0, Math.Min(1, ta)); tb = Math.Max(0, Math.Min(1, tb));
                if (V3.Dist(V3.Lerp(a.A, a.B, ta), V3.Lerp(b.A, b.B, tb)) <= tol) r.Add((ta * la, ta * la));
                return r;
            }
            if (a.IsArc && b.IsArc && V3.Dist(a.C, b.C) <= tol && Math.Abs(a.R - b.R) <= tol && V3.Cross(a.N, b.N).Len < K.Eps)
            {
                // Co-circular: overlap of the angle ranges of b's points on a.
                var sa = a.Closest(b.A); var sb = a.Closest(b.B); var sm = a.Closest(b.Mid);
                bool onA(V3 p, double s) => V3.Dist(a.At(s), p) <= tol;
                var ins = new List<double>();
                if (onA(b.A, sa)) ins.Add(sa);
                if (onA(b.B, sb)) ins.Add(sb);
                foreach (var s in new[] { 0.0, a.Len }) if (V3.Dist(b.At(b.Closest(a.At(s))), a.At(s)) <= tol) ins.Add(s);
                if (ins.Count >= 2) { r.Add((ins.Min(), ins.Max())); return r; }
                if (ins.Count == 1) { r.Add((ins[0], ins[0])); return r; }
                return r;
            }
            // Line/arc and arc/arc: roots of the distance to b along a, found on a fine sampling and refined.
            int n = a.IsArc ? Math.Max(64, (int)(a.Ang / (Math.PI / 180))) : 64;
            if (!a.IsArc && b.IsArc) return LineArc(a, b, tol);
            double Dist(double s) { var p = a.At(s); return V3.Dist(b.At(b.Closest(p)), p); }
            double L = a.Len; double prev = Dist(0), cur = Dist(L / n);
            var found = new List<double>();
            if (prev <= tol) found.Add(0);
            for (int i = 1; i <= n; i++)
            {
                double next = i < n ? Dist(L * (i + 1) / n) : double.MaxValue;
                if (cur <= prev && cur <= next)
                {
                    double lo = L * (i - 1) / n, hi = Math.Min(L, L * (i + 1) / n);
                    for (int k = 0; k < 100; k++) { double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3; if (Dist(m1) < Dist(m2)) hi = m2; else lo = m1; }
                    var s = (lo + hi) / 2;
                    if (Dist(s) <= tol && !found.Any(f => Math.Abs(f - s) <= tol)) found.Add(s);
                }
                prev = cur; cur = next;
            }
            foreach (var s in found) r.Add((s, s));
            return r;
        }

        /// <summary>Line segment against an arc, analytic in the arc's plane.</summary>
        static List<(double, double)> LineArc(Seg l, Seg c, double tol)
        {
            var r = new List<(double, double)>();
            var L = l.Len; if (L < 1e-12) return r;
            var d = (l.B - l.A) / L; var n = c.N;
            var cand = new List<double>();
            double dn = V3.Dot(d, n), an = V3.Dot(l.A - c.C, n);
            if (Math.Abs(dn) * L <= tol || (Math.Abs(an) <= tol && Math.Abs(an + dn * L) <= tol))
            {
                // In (or parallel to) the arc plane: |A + d s - C|^2 = R^2 in the plane.
                var w = l.A - c.C; w = w - n * V3.Dot(w, n); var dp = d - n * dn;
                double qa = V3.Dot(dp, dp), qb = 2 * V3.Dot(w, dp), qc = V3.Dot(w, w) - c.R * c.R;
                var disc = qb * qb - 4 * qa * qc;
                if (qa > 1e-300)
                {
                    if (disc < 0)
                    {
                        // Near-tangent within tolerance.
                        var s = -qb / (2 * qa); var p = l.A + d * s;
                        if (V3.Dist(c.At(c.Closest(p)), p) <= tol) cand.Add(s);
                    }
                    else { var sq = Math.Sqrt(disc); cand.Add((-qb - sq) / (2 * qa)); cand.Add((-qb + sq) / (2 * qa)); }
                }
            }
            else cand.Add(-an / dn);
            foreach (var s0 in cand)
            {
                if (s0 < -tol || s0 > L + tol) continue;
                var s = Math.Max(0, Math.Min(L, s0)); var p = l.At(s);
                if (V3.Dist(c.At(c.Closest(p)), p) <= tol && !r.Any(x => Math.Abs(x.Item1 - s) <= tol)) r.Add((s, s));
            }
            return r;
        }

        // ---------- lines ----------
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
            => K.LineLine(V3.Of(lineA.From), V3.Of(lineA.To), V3.Of(lineB.From), V3.Of(lineB.To), out a, out b);

        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            lineParameter = 0;
            var n = K.Za(plane).Unit; var a = V3.Of(line.From); var d = V3.Of(line.To) - a;
            var dn = V3.Dot(d, n);
            if (Math.Abs(dn) < 1e-12 * Math.Max(1, d.Len)) return false;
            lineParameter = V3.Dot(K.O(plane) - a, n) / dn;
            return true;
        }

        public static LineSphereIntersection LineSphere(Line line, Sphere sphere, out Point3d intersectionPoint1, out Point3d intersectionPoint2)
        {
            intersectionPoint1 = intersectionPoint2 = Point3d.Unset;
            var a = V3.Of(line.From); var d = V3.Of(line.To) - a; var c = V3.Of(sphere.Center); var r = sphere.Radius;
            double qa = V3.Dot(d, d), qb = 2 * V3.Dot(a - c, d), qc = V3.Dot(a - c, a - c) - r * r;
            if (qa <= 0) return LineSphereIntersection.None;
            var disc = qb * qb - 4 * qa * qc;
            if (disc < -1e-12 * qa * r * r)
            {
                // Report the closest point of the line, as Rhino does when it misses.
                var t = -qb / (2 * qa); intersectionPoint1 = intersectionPoint2 = (a + d * t).P;
                return LineSphereIntersection.None;
            }
            if (disc <= 1e-12 * qa * r * r) { var t = -qb / (2 * qa); intersectionPoint1 = intersectionPoint2 = (a + d * t).P; return LineSphereIntersection.Single; }
            var sq = Math.Sqrt(disc);
            intersectionPoint1 = (a + d * ((-qb - sq) / (2 * qa))).P; intersectionPoint2 = (a + d * ((-qb + sq) / (2 * qa))).P;
            return LineSphereIntersection.Multiple;
        }

        // ---------- breps ----------
        public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            intersectionCurves = new Curve[0]; intersectionPoints = new Point3d[0];
            if (brepA == null || brepB == null) return false;
            var tol = Math.Max(tolerance, 1e-6);
            var bba = brepA.GetBoundingBox(true); var bbb = brepB.GetBoundingBox(true);
            var pieces = new List<List<Seg>>();
            if (Overlap(bba, bbb, tol))
                foreach (var fa in brepA.F)
                    foreach (var fb in brepB.F)
                    {
                        if (!Overlap(fa.Box().ToBox(), fb.Box().ToBox(), tol)) continue;
                        pieces.AddRange(FaceFace(fa, fb, tol));
                    }
            // intersectionPoints always stays empty in this stub, so isolated touching points are
            // never reported. RhinoCommon returns such points.
            intersectionCurves = Finish(pieces, tol);
            return true;
        }

        public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            intersectionCurves = new Curve[0]; intersectionPoints = new Point3d[0];
            if (brep == null) return false;
            var tol = Math.Max(tolerance, 1e-6);
            var o = K.O(plane); var n = K.Za(plane).Unit;
            var pieces = new List<List<Seg>>();
            foreach (var f in brep.F) pieces.AddRange(FacePlane(f, o, n, tol));
            // As in BrepBrep, intersectionPoints is never filled here, unlike RhinoCommon.
            intersectionCurves = Finish(pieces, tol);
            return true;
        }

        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            overlapCurves = new Curve[0]; intersectionPoints = new Point3d[0];
            if (curve == null || brep == null) return false;
            var tol = Math.Max(tolerance, 1e-6);
            var pts = new List<(double t, V3 p)>(); var over = new List<List<Seg>>();
            foreach (var f in brep.F)
            {
                if (f.G is PlaneSrf ps)
                {
                    var reg = f.Trim ?? Brep.RectRegion(ps);
                    var ev = CurvePlane(curve, K.ToPlane(reg.O, reg.X, reg.Y), tol);
                    if (ev == null) continue;
                    foreach (var e in ev)
                    {
                        if (e.Overlap) over.AddRange(Clip(K.Sub(curve.S, e.T0, e.T1), reg, tol));
                        else if (reg.Contains(e.P0) || reg.EdgeDist(e.P0) <= tol) pts.Add((e.T0, e.P0));
                    }
                }
                else foreach (var x in CurveSurface(curve, f, tol)) pts.Add(x);
            }
            var uniq = new List<(double t, V3 p)>();
            foreach (var x in pts.OrderBy(x => x.t))
                if (!uniq.Any(u => V3.Dist(u.p, x.p) <= tol) && !over.Any(o => { K.Closest(o, x.p, out var q, out _); return V3.Dist(q, x.p) <= tol; })) uniq.Add(x);
            intersectionPoints = uniq.Select(x => x.p.P).ToArray();
            overlapCurves = over.Count == 0 ? new Curve[0] : Curve.JoinCurves(over.Select(o => (Curve)new NurbsCurve(o)), tol);
            return true;
        }

        static bool Overlap(BoundingBox a, BoundingBox b, double tol) =>
            a.IsValid && b.IsValid && a.Min.X <= b.Max.X + tol && b.Min.X <= a.Max.X + tol && a.Min.Y <= b.Max.Y + tol && b.Min.Y <= a.Max.Y + tol
            && a.Min.Z <= b.Max.Z + tol && b.Min.Z <= a.Max.Z + tol;

        /// <summary>Joins pieces into curves; closed near-circular polylines become exact circles.</summary>
        static Curve[] Finish(List<List<Seg>> pieces, double tol)
        {
            var curves = pieces.Where(p => p.Count > 0 && K.Length(p) > tol * 1e-3).Select(p => (Curve)new NurbsCurve(p)).ToList();
            if (curves.Count == 0) return new Curve[0];
            var joined = Curve.JoinCurves(curves, tol);
            return joined.Select(c => AsCircle(c) ?? c).ToArray();
        }

        static Curve AsCircle(Curve c)
        {
            if (!c.IsClosed || c.S.Count < 8 || c.S.Any(g => g.IsArc)) return null;
            var pts = c.S.Select(g => g.A).ToList();
            if (!Seg.Arc3(pts[0], pts[pts.Count / 3], pts[2 * pts.Count / 3], out var fit)) return null;
            var cen = fit.C; var n = fit.N; var r = fit.R;
            if (pts.Any(p => Math.Abs(V3.Dist(p, cen) - r) > 1e-6 * Math.Max(1, r) || Math.Abs(V3.Dot(p - cen, n)) > 1e-6 * Math.Max(1, r))) return null;
            var x = (pts[0] - cen).Unit;
            return new NurbsCurve(new List<Seg> { Seg.Arc(cen, x, V3.Cross(n, x), r, 2 * Math.PI) });
        }

        static Region RegionOf(BrepFace f) => f.G is PlaneSrf ps ? (f.Trim ?? Brep.RectRegion(ps)) : null;

        static List<List<Seg>> FaceFace(BrepFace a, BrepFace b, double tol)
        {
            var ra = RegionOf(a); var rb = RegionOf(b);
            if (ra != null && rb != null)
            {
                var n1 = ra.N; var n2 = rb.N; var dir = V3.Cross(n1, n2);
                if (dir.Len < K.Eps) return new List<List<Seg>>();
                // A point on both planes.
                double d1 = V3.Dot(n1, ra.O), d2 = V3.Dot(n2, rb.O), dd = V3.Dot(dir, dir);
                var p = (V3.Cross(n2, dir) * d1 + V3.Cross(dir, n1) * d2) / dd;
                var u = dir.Unit;
                var bb = ra.Box(); var big = (bb.Max - bb.Min).Len + V3.Dist(p, bb.Min) + 1;
                var line = new List<Seg> { Seg.Line(p - u * big, p + u * big) };
                return Clip(line, ra, tol).SelectMany(s => Clip(s, rb, tol)).ToList();
            }
            if (ra != null) return FacePlane(b, ra.O, ra.N, tol).SelectMany(s => Clip(s, ra, tol)).ToList();
            if (rb != null) return FacePlane(a, rb.O, rb.N, tol).SelectMany(s => Clip(s, rb, tol)).ToList();
            return MeshMesh(a, b, tol);
        }

        /// <summary>Section of a face by a plane (clipped to the face's region when planar).</summary>
        static List<List<Seg>> FacePlane(BrepFace f, V3 o, V3 n, double tol)
        {
            var reg = RegionOf(f);
            var r = new List<List<Seg>>();
            if (reg != null)
            {
                var dir = V3.Cross(reg.N, n);
                if (dir.Len < K.Eps) return r;
                double d1 = V3.Dot(reg.N, reg.O), d2 = V3.Dot(n, o), dd = V3.Dot(dir, dir);
                var p = (V3.Cross(n, dir) * d1 + V3.Cross(dir, reg.N) * d2) / dd;
                var u = dir.Unit; var bb = reg.Box(); var big = (bb.Max - bb.Min).Len + V3.Dist(p, bb.Min) + 1;
                return Clip(new List<Seg> { Seg.Line(p - u * big, p + u * big) }, reg, tol);
            }
            // Marching squares on the signed distance over the parameter grid, refined by bisection.
            var g = f.G; int nu = g.NU * 4, nv = g.NV * 4;
            double F(double uu, double vv) => V3.Dot(g.Pt(uu, vv) - o, n);
            var val = new double[nu + 1, nv + 1];
            for (int i = 0; i <= nu; i++) for (int j = 0; j <= nv; j++) val[i, j] = F(g.UAt(i, nu), g.VAt(j, nv));
            V3 Cross(double u0, double v0, double f0, double u1, double v1, double f1)
            {
                double lo = 0, hi = 1, flo = f0;
                for (int k = 0; k < 60; k++)
                {
                    var m = (lo + hi) / 2; var fm = F(u0 + (u1 - u0) * m, v0 + (v1 - v0) * m);
                    if ((fm < 0) == (flo < 0)) { lo = m; flo = fm; } else hi = m;
                }
                var t = (lo + hi) / 2; return g.Pt(u0 + (u1 - u0) * t, v0 + (v1 - v0) * t);
            }
            var segs = new List<Seg>();
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                {
                    double u0 = g.UAt(i, nu), u1 = g.UAt(i + 1, nu), v0 = g.VAt(j, nv), v1 = g.VAt(j + 1, nv);
                    var c = new[] { (u0, v0, val[i, j]), (u1, v0, val[i + 1, j]), (u1, v1, val[i + 1, j + 1]), (u0, v1, val[i, j + 1]) };
                    var hits = new List<V3>();
                    for (int k = 0; k < 4; k++)
                    {
                        var A = c[k]; var B = c[(k + 1) % 4];
                        if ((A.Item3 < 0) != (B.Item3 < 0)) hits.Add(Cross(A.Item1, A.Item2, A.Item3, B.Item1, B.Item2, B.Item3));
                    }
                    if (hits.Count == 2) { if (V3.Dist(hits[0], hits[1]) > 1e-12) segs.Add(Seg.Line(hits[0], hits[1])); }
                    else if (hits.Count == 4) { segs.Add(Seg.Line(hits[0], hits[1])); segs.Add(Seg.Line(hits[2], hits[3])); }
                }
            return Chain(segs, 1e-7);
        }

        /// <summary>Chains short line pieces end to end into polylines.</summary>
        static List<List<Seg>> Chain(List<Seg> segs, double tol)
        {
            if (segs.Count == 0) return new List<List<Seg>>();
            return Curve.JoinCurves(segs.Select(s => (Curve)new NurbsCurve(new List<Seg> { s })), tol).Select(c => c.S).ToList();
        }

        /// <summary>Parts of a chain inside a planar region (the chain is expected in or across its plane).</summary>
        static List<List<Seg>> Clip(List<Seg> chain, Region reg, double tol)
        {
            // Split at every crossing with the region boundary, then keep pieces whose middle is inside.
            var cuts = new List<double>();
            foreach (var loop in reg.Loops)
                foreach (var e in SegsSegs(chain, loop, Math.Max(tol * 1e-3, K.Eps))) { cuts.Add(e.T0); if (e.Overlap) cuts.Add(e.T1); }
            var L = K.Length(chain);
            var b = new List<double> { 0 }; b.AddRange(cuts.Where(x => x > K.Eps && x < L - K.Eps).OrderBy(x => x)); b.Add(L);
            var r = new List<List<Seg>>();
            for (int i = 0; i + 1 < b.Count; i++)
            {
                if (b[i + 1] - b[i] < K.Eps) continue;
                var mid = K.At(chain, (b[i] + b[i + 1]) / 2);
                if (Math.Abs(V3.Dot(mid - reg.O, reg.N)) > tol) continue;
                if (reg.Contains(mid) || reg.EdgeDist(mid) <= tol * 1e-3)
                {
                    var piece = K.Sub(chain, b[i], b[i + 1]);
                    if (r.Count > 0 && V3.Dist(r[r.Count - 1][r[r.Count - 1].Count - 1].B, piece[0].A) < K.Eps) r[r.Count - 1].AddRange(piece);
                    else r.Add(piece);
                }
            }
            return r;
        }

        /// <summary>Intersection of two curved faces through their tessellations (triangle pairs).</summary>
        static List<List<Seg>> MeshMesh(BrepFace a, BrepFace b, double tol)
        {
            // Curved-face pairs are intersected on a fixed tessellation here, and tol only sets
            // the joining gap. RhinoCommon computes surface–surface intersection curves to the
            // given tolerance.
            var ta = a.G.Triangles(2, 2); var tb = b.G.Triangles(2, 2);
            var boxes = tb.Select(t => { var bb = new BB(); foreach (var p in t) bb.Add(p); return bb; }).ToList();
            var segs = new List<Seg>();
            foreach (var x in ta)
            {
                var bx = new BB(); foreach (var p in x) bx.Add(p);
                for (int k = 0; k < tb.Count; k++)
                {
                    var by = boxes[k];
                    if (bx.Min.X > by.Max.X || by.Min.X > bx.Max.X || bx.Min.Y > by.Max.Y || by.Min.Y > bx.Max.Y || bx.Min.Z > by.Max.Z || by.Min.Z > bx.Max.Z) continue;
                    if (TriTri(x, tb[k], out var p0, out var p1) && V3.Dist(p0, p1) > 1e-12) segs.Add(Seg.Line(p0, p1));
                }
            }
            return Chain(segs, Math.Max(tol * 1e-3, 1e-7));
        }

        static bool TriTri(V3[] t1, V3[] t2, out V3 p0, out V3 p1)
        {
            p0 = p1 = V3.Zero;
            var pts = new List<V3>();
            void EdgesAgainst(V3[] e, V3[] t)
            {
                var n = V3.Cross(t[1] - t[0], t[2] - t[0]);
                if (n.Len < 1e-20) return;
                for (int i = 0; i < 3; i++)
                {
                    var a = e[i]; var b = e[(i + 1) % 3];
                    double da = V3.Dot(a - t[0], n), db = V3.Dot(b - t[0], n);
                    if ((da > 0) == (db > 0) || da == db) continue;
                    var p = V3.Lerp(a, b, da / (da - db));
                    if (InTri(p, t, n)) pts.Add(p);
                }
            }
            EdgesAgainst(t1, t2); EdgesAgainst(t2, t1);
            if (pts.Count < 2) return false;
            double best = -1;
            for (int i = 0; i < pts.Count; i++) for (int j = i + 1; j < pts.Count; j++) { var d = V3.Dist(pts[i], pts[j]); if (d > best) { best = d; p0 = pts[i]; p1 = pts[j]; } }
            return true;
        }

        static bool InTri(V3 p, V3[] t, V3 n)
        {
            for (int i = 0; i < 3; i++) if (V3.Dot(V3.Cross(t[(i + 1) % 3] - t[i], p - t[i]), n) < -1e-12 * V3.Dot(n, n)) return false;
            return true;
        }

        /// <summary>Crossings of a curve with a curved face: sign changes of the signed distance along the curve.</summary>
        static List<(double t, V3 p)> CurveSurface(Curve c, BrepFace f, double tol)
        {
            var r = new List<(double, V3)>();
            var g = f.G;
            double Signed(V3 p, out double dist)
            {
                g.Closest(p, out var u, out var v); var q = g.Pt(u, v); dist = V3.Dist(p, q);
                return V3.Dot(p - q, g.Nrm(u, v));
            }
            var bb = g.Box(); var lo = bb.Min - new V3(tol, tol, tol); var hi = bb.Max + new V3(tol, tol, tol);
            double acc = 0;
            foreach (var s in c.S)
            {
                var sb = s.Box();
                if (sb.Max.X < lo.X || sb.Min.X > hi.X || sb.Max.Y < lo.Y || sb.Min.Y > hi.Y || sb.Max.Z < lo.Z || sb.Min.Z > hi.Z) { acc += s.Len; continue; }
                int n = s.IsArc ? Math.Max(32, (int)(s.Ang / (Math.PI / 90))) : 64;
                double L = s.Len; double prevT = 0; double prev = Signed(s.At(0), out var pd);
                if (pd <= tol) r.Add((acc, s.At(0)));
                for (int i = 1; i <= n; i++)
                {
                    double t = L * i / n; double cur = Signed(s.At(t), out var cd);
                    if (cd <= tol * 1e-3) r.Add((acc + t, s.At(t)));
                    else if ((prev < 0) != (cur < 0))
                    {
                        double a0 = prevT, a1 = t, fa = prev;
                        for (int k = 0; k < 60; k++) { var m = (a0 + a1) / 2; var fm = Signed(s.At(m), out _); if ((fm < 0) == (fa < 0)) { a0 = m; fa = fm; } else a1 = m; }
                        var tm = (a0 + a1) / 2; Signed(s.At(tm), out var dm);
                        if (dm <= tol) r.Add((acc + tm, s.At(tm)));
                    }
                    prev = cur; prevT = t;
                }
                acc += L;
            }
            return r;
        }
    }
}
