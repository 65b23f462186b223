// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Brep, BrepFace, BrepEdge, SweepOneRail, AreaMassProperties, VolumeMassProperties, LoftType, PipeCapMode. A brep keeps what it was made from (box, sphere, pipe, planar region, slab, revolve, loft, sweep) and computes from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    /// <summary>Loft style.</summary>
    public enum LoftType { Tight = 2 }

    /// <summary>Pipe end caps.</summary>
    public enum PipeCapMode { None = 0, Flat = 1 }

    /// <summary>Planar region: loops in 3d (outer counter-clockwise about N = X x Y, holes clockwise).</summary>
    [Serializable]
    internal class Region
    {
        public V3 O, X, Y; public List<List<Seg>> Loops;
        [NonSerialized] List<List<double[]>> poly;

        public Region(V3 o, V3 x, V3 y, List<List<Seg>> loops)
        {
            O = o; X = x.Unit; Y = (y - X * V3.Dot(y, X)).Unit; Loops = new List<List<Seg>>();
            for (int i = 0; i < loops.Count; i++)
            {
                var l = loops[i]; var a = SignedArea(l);
                Loops.Add((i == 0) == (a >= 0) ? l : K.Reverse(l));
            }
        }

        public V3 N => V3.Cross(X, Y);
        public double U(V3 p) => V3.Dot(p - O, X);
        public double V(V3 p) => V3.Dot(p - O, Y);

        /// <summary>Gauss-Legendre integral of f over [a, b].</summary>
        internal static double Gauss(Func<double, double> f, double a, double b)
        {
            double[] x = { -0.9061798459386640, -0.5384693101056831, 0, 0.5384693101056831, 0.9061798459386640 };
            double[] w = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };
            double m = (a + b) / 2, h = (b - a) / 2, s = 0;
            for (int i = 0; i < 5; i++) s += w[i] * f(m + h * x[i]);
            return s * h;
        }

        /// <summary>Loop integral of g(u, v, du/ds, dv/ds) ds.</summary>
        double LoopInt(List<Seg> loop, Func<double, double, double, double, double> g)
        {
            double s = 0;
            foreach (var seg in loop)
            {
                int n = seg.IsArc ? Math.Max(1, (int)Math.Ceiling(seg.Ang / (Math.PI / 8))) : 1;
                var L = seg.Len; var sg = seg;
                for (int k = 0; k < n; k++)
                    s += Gauss(t => { var p = sg.At(t); var d = sg.Tan(t); return g(U(p), V(p), V3.Dot(d, X), V3.Dot(d, Y)); }, L * k / n, L * (k + 1) / n);
            }
            return s;
        }

        public double SignedArea(List<Seg> loop) => LoopInt(loop, (u, v, du, dv) => 0.5 * (u * dv - v * du));

        public double Area { get { double a = 0; foreach (var l in Loops) a += SignedArea(l); return a; } }

        /// <summary>Area-weighted centroid in 3d.</summary>
        public V3 Centroid
        {
            get
            {
                double a = 0, mu = 0, mv = 0;
                foreach (var l in Loops)
                {
                    a += SignedArea(l);
                    mu += LoopInt(l, (u, v, du, dv) => 0.5 * u * u * dv);
                    mv += LoopInt(l, (u, v, du, dv) => -0.5 * v * v * du);
                }
                return Math.Abs(a) < 1e-300 ? O : O + X * (mu / a) + Y * (mv / a);
            }
        }

        List<List<double[]>> Poly
        {
            get
            {
                if (poly != null) return poly;
                poly = Loops.Select(l => K.Sample(l, Math.PI / 720).Select(p => new[] { U(p), V(p) }).ToList()).ToList();
                return poly;
            }
        }

        public bool Contains2(double u, double v)
        {
            bool inside = false;
            foreach (var pl in Poly)
                for (int i = 0, j = pl.Count - 1; i < pl.Count; j = i++)
                {
                    var a = pl[i]; var b = pl[j];
                    if ((a[1] > v) != (b[1] > v) && u < (b[0] - a[0]) * (v - a[1]) / (b[1] - a[1]) + a[0]) inside = !inside;
                }
            return inside;
        }

        public bool Contains(V3 p) => Contains2(U(p), V(p));

        /// <summary>Distance from the projection of p to the boundary (for tolerance tests).</summary>
        public double EdgeDist(V3 p) { var q = p - N * V3.Dot(p - O, N); double d = double.MaxValue; foreach (var l in Loops) { K.Closest(l, q, out var c, out _); d = Math.Min(d, V3.Dist(c, q)); } return d; }

        public V3 Closest(V3 p)
        {
            var q = p - N * V3.Dot(p - O, N);
            if (Contains(q)) return q;
            V3 best = q; double bd = double.MaxValue;
            foreach (var l in Loops) { K.Closest(l, q, out var c, out _); var d = V3.Dist(c, q); if (d < bd) { bd = d; best = c; } }
            return best;
        }

        public BB Box() { var b = new BB(); foreach (var l in Loops) b.Add(K.Box(l)); return b; }

        public void Domain(out double u0, out double u1, out double v0, out double v1)
        {
            u0 = v0 = double.MaxValue; u1 = v1 = double.MinValue;
            foreach (var l in Loops)
                foreach (var p in K.Sample(l, Math.PI / 180)) { var u = U(p); var v = V(p); u0 = Math.Min(u0, u); u1 = Math.Max(u1, u); v0 = Math.Min(v0, v); v1 = Math.Max(v1, v); }
        }

        public Region Moved(V3 d) => new Region(O + d, X, Y, Loops.Select(l => l.Select(g => Shift(g, d)).ToList()).ToList());
        static Seg Shift(Seg g, V3 d) { g.A += d; g.B += d; g.C += d; return g; }
        public Region Flipped() => new Region(O, Y, X, Loops);
        public Region Xf(Transform t) => new Region(O.Xf(t), (O + X).Xf(t) - O.Xf(t), (O + Y).Xf(t) - O.Xf(t), Loops.Select(l => K.Xf(l, t)).ToList());

        public PlaneSrf Srf() { Domain(out var u0, out var u1, out var v0, out var v1); return new PlaneSrf(O, X, Y, u0, u1, v0, v1); }
    }

    /// <summary>A boundary representation solid or surface.</summary>
    [Serializable]
    public class Brep : GeometryBase
    {
        internal enum Kind { Faces, Box, Sphere, Pipe, Slab, Planar, Revolve }

        internal Kind Type;
        internal List<BrepFace> F = new List<BrepFace>();
        List<BrepEdge> edges;
        // What it was made from.
        internal V3 O, X, Y, Z; internal double A, B, C;      // box: corner and edge lengths along X, Y, Z; sphere: centre O, radius A
        internal List<Seg> Rail; internal double R, Ri; internal bool Capped; // pipe
        internal Region Reg; internal double H0, H1;          // slab: region between offsets H0 and H1 along its normal

        internal Brep() { }

        internal static Brep FromFaces(List<BrepFace> faces, Kind kind)
        {
            var b = new Brep { Type = kind };
            foreach (var f in faces) b.AddFace(f);
            return b;
        }

        internal void AddFace(BrepFace f) { f.Owner = this; f.Index = F.Count; F.Add(f); edges = null; }

        // ---- C1: constructors used by the value types ----
        internal static Brep FromBox(Box b)
        {
            var pl = b.Plane; var x = K.Xa(pl); var y = K.Ya(pl); var z = K.Za(pl);
            var o = V3.Of(b.PointAt(b.X.Min, b.Y.Min, b.Z.Min));
            return MakeBox(o, x, y, z, b.X.Max - b.X.Min, b.Y.Max - b.Y.Min, b.Z.Max - b.Z.Min);
        }

        internal static Brep MakeBox(V3 o, V3 x, V3 y, V3 z, double a, double b, double c)
        {
            var r = new Brep { Type = Kind.Box, O = o, X = x.Unit, Y = y.Unit, Z = z.Unit, A = a, B = b, C = c };
            r.BuildFaces();
            return r;
        }

        internal static Brep FromSphere(Sphere s)
        {
            var r = new Brep { Type = Kind.Sphere, O = V3.Of(s.Center), A = s.Radius, X = new V3(1, 0, 0), Y = new V3(0, 1, 0), Z = new V3(0, 0, 1) };
            r.BuildFaces();
            return r;
        }

        /// <summary>Faces from the construction data (box, sphere, pipe, slab, planar region).</summary>
        void BuildFaces()
        {
            F.Clear(); edges = null;
            switch (Type)
            {
                case Kind.Box:
                    {
                        V3 o = O, x = X, y = Y, z = Z;
                        AddFace(new BrepFace(new PlaneSrf(o, y, x, 0, B, 0, A), false, null));
                        AddFace(new BrepFace(new PlaneSrf(o + z * C, x, y, 0, A, 0, B), false, null));
                        AddFace(new BrepFace(new PlaneSrf(o, x, z, 0, A, 0, C), false, null));
                        AddFace(new BrepFace(new PlaneSrf(o + x * A, y, z, 0, B, 0, C), false, null));
                        AddFace(new BrepFace(new PlaneSrf(o + y * B, z, x, 0, C, 0, A), false, null));
                        AddFace(new BrepFace(new PlaneSrf(o, z, y, 0, C, 0, B), false, null));
                        break;
                    }
                case Kind.Sphere:
                    AddFace(new BrepFace(new SphSrf(O, A, X, Y), false, null));
                    break;
                case Kind.Planar:
                    AddFace(new BrepFace(Reg.Srf(), false, Reg));
                    break;
                case Kind.Slab:
                    {
                        var bot = Reg.Moved(Reg.N * H0).Flipped(); var top = Reg.Moved(Reg.N * H1);
                        AddFace(new BrepFace(bot.Srf(), false, bot));
                        AddFace(new BrepFace(top.Srf(), false, top));
                        var n = Reg.N; var h = H1 - H0;
                        foreach (var loop in Reg.Loops)
                            foreach (var g in loop)
                            {
                                var g0 = Shift(g, n * H0); var g1 = Shift(g, n * H1);
                                if (!g.IsArc) AddFace(new BrepFace(new PlaneSrf(g0.A, g0.B - g0.A, n, 0, g.Len, 0, h), false, null));
                                else AddFace(new BrepFace(new RuledSrf(new List<Seg> { g0 }, new List<Seg> { g1 }), false, null));
                            }
                        break;
                    }
                case Kind.Pipe:
                    PipeFaces(R, false);
                    if (Ri > 0) PipeFaces(Ri, true);
                    if (Capped && !RailClosed)
                    {
                        var t0 = Rail[0].Tan(0); var e = Rail[Rail.Count - 1]; var t1 = e.Tan(e.Len);
                        AddFace(Cap(Rail[0].A, -t0)); AddFace(Cap(e.B, t1));
                    }
                    break;
            }
        }

        static Seg Shift(Seg g, V3 d) { g.A += d; g.B += d; g.C += d; return g; }

        internal bool RailClosed => Rail != null && Rail.Count > 0 && V3.Dist(Rail[0].A, Rail[Rail.Count - 1].B) < 1e-8 && K.Length(Rail) > 1e-6;

        BrepFace Cap(V3 c, V3 n)
        {
            K.Frame(n, out var x, out var y);
            var loops = new List<List<Seg>> { new List<Seg> { Seg.Arc(c, x, y, R, 2 * Math.PI) } };
            if (Ri > 0) loops.Add(new List<Seg> { Seg.Arc(c, x, y, Ri, 2 * Math.PI) });
            var reg = new Region(c, x, y, loops);
            return new BrepFace(reg.Srf(), false, reg);
        }

        void PipeFaces(double r, bool inner)
        {
            var rail = new NurbsCurve(Rail); bool closed = RailClosed; int n = Rail.Count;
            double acc = 0;
            for (int i = 0; i < n; i++)
            {
                var g = Rail[i];
                if (g.Len < 1e-12) continue;
                if (g.IsArc) AddFace(new BrepFace(new TorSrf(g, r), inner, null));
                else
                {
                    var d = g.Tan(0);
                    V3 m0 = d, m1 = d;
                    if (i > 0 || closed) { var p = Rail[(i + n - 1) % n]; m0 = (p.Tan(p.Len) + d).Unit; }
                    if (i < n - 1 || closed) { var q = Rail[(i + 1) % n]; m1 = (d + q.Tan(0)).Unit; }
                    rail.PerpendicularFrameAt(acc + g.Len / 2, out var f);
                    AddFace(new BrepFace(new CylSrf(g.A, g.B, r, m0, m1, K.Xa(f)), inner, null));
                }
                acc += g.Len;
            }
        }

        // ---- properties ----
        public BrepFaceList Faces => new BrepFaceList(this);

        public BrepEdgeList Edges => new BrepEdgeList(this);

        /// <summary>Closed solid?</summary>
        public bool IsSolid
        {
            get
            {
                switch (Type)
                {
                    case Kind.Box: case Kind.Sphere: return true;
                    case Kind.Slab: return H1 - H0 > 0;
                    case Kind.Pipe: return Capped || RailClosed;
                    case Kind.Revolve: return F.Count == 1 && F[0].G is RevSrf r && RevClosed(r);
                    // A brep built from loose faces (a loft, a sweep or a duplicated face) is
                    // never reported solid here, even when its faces close up. RhinoCommon's
                    // IsSolid instead checks whether the brep's faces form a closed solid.
                    default: return false;
                }
            }
        }

        public override bool IsValid => F.Count > 0;

        internal static bool RevClosed(RevSrf r)
        {
            if (r.P.Count == 0) return false;
            r.RH(r.P[0].A, out var r0, out _); r.RH(r.P[r.P.Count - 1].B, out var r1, out _);
            return r0 < K.Eps && r1 < K.Eps;
        }

        internal List<BrepEdge> EdgeList
        {
            get
            {
                if (edges != null) return edges;
                edges = new List<BrepEdge>();
                foreach (var f in F)
                    foreach (var loop in f.BoundaryLoops())
                        foreach (var piece in SplitAtKinks(loop))
                        {
                            var match = edges.FirstOrDefault(e => SameCurve(e.S, piece));
                            if (match != null) { if (!match.Adj.Contains(f.Index)) match.Adj.Add(f.Index); continue; }
                            var ed = new BrepEdge(piece, this, edges.Count); ed.Adj.Add(f.Index); edges.Add(ed);
                        }
                return edges;
            }
        }

        static List<List<Seg>> SplitAtKinks(List<Seg> loop)
        {
            var r = new List<List<Seg>>(); var cur = new List<Seg>();
            for (int i = 0; i < loop.Count; i++)
            {
                if (cur.Count > 0)
                {
                    var p = cur[cur.Count - 1];
                    if (V3.Dot(p.Tan(p.Len), loop[i].Tan(0)) < 1 - 1e-6) { r.Add(cur); cur = new List<Seg>(); }
                }
                cur.Add(loop[i]);
            }
            if (cur.Count > 0) r.Add(cur);
            // A closed smooth loop cut at a kink: merge the last piece into the first.
            if (r.Count > 1 && V3.Dist(loop[0].A, loop[loop.Count - 1].B) < K.Eps)
            {
                var last = loop[loop.Count - 1]; var first = loop[0];
                if (V3.Dot(last.Tan(last.Len), first.Tan(0)) >= 1 - 1e-6) { r[r.Count - 1].AddRange(r[0]); r.RemoveAt(0); }
            }
            return r;
        }

        static bool SameCurve(List<Seg> a, List<Seg> b)
        {
            var la = K.Length(a); var lb = K.Length(b);
            if (Math.Abs(la - lb) > 1e-6 * Math.Max(1, la)) return false;
            V3 a0 = a[0].A, a1 = a[a.Count - 1].B, b0 = b[0].A, b1 = b[b.Count - 1].B;
            bool closed = V3.Dist(a0, a1) < K.Eps && V3.Dist(b0, b1) < K.Eps;
            if (!closed && !(V3.Dist(a0, b0) < 1e-6 && V3.Dist(a1, b1) < 1e-6) && !(V3.Dist(a0, b1) < 1e-6 && V3.Dist(a1, b0) < 1e-6)) return false;
            foreach (var f in new[] { 0.0, 0.3, 0.5, 0.8 })
            {
                var p = K.At(a, la * f); K.Closest(b, p, out var q, out _);
                if (V3.Dist(p, q) > 1e-6 * Math.Max(1, la)) return false;
            }
            return true;
        }

        // ---- creation ----
        /// <summary>Booleans of solids are not computed by this stand-in: null, as on failure.</summary>
        public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance) => null;

        public static Brep[] CreatePlanarBreps(Curve inputLoop) => CreatePlanarBreps(new[] { inputLoop }, 1e-6);

        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);

        /// <summary>Faces bounded by the loops, the outermost of each plane with the loops inside it as holes; curves
        /// that meet end to end within the tolerance are joined into loops first.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            if (inputLoops == null) return null;
            var tol = Math.Max(tolerance, K.Eps);
            var loops = new List<(List<Seg> s, V3 o, V3 n, double area)>();
            foreach (var c in Curve.JoinCurves(inputLoops, tol))
            {
                if (c == null || c.S.Count == 0 || !c.IsClosed) continue;
                if (!K.PlaneOf(c.S, tol, out var o, out var n)) continue;
                K.Frame(n, out var x, out var y);
                var reg = new Region(o, x, y, new List<List<Seg>> { K.Copy(c.S) });
                loops.Add((K.Copy(c.S), o, n, Math.Abs(reg.Area)));
            }
            if (loops.Count == 0) return null;
            loops = loops.OrderByDescending(l => l.area).ToList();
            var groups = new List<(V3 o, V3 n, List<List<Seg>> l)>();
            foreach (var l in loops)
            {
                (V3 o, V3 n, List<List<Seg>> l) owner = default; bool found = false;
                foreach (var g in groups)
                {
                    if (V3.Cross(g.n, l.n).Len > 1e-6 || Math.Abs(V3.Dot(l.o - g.o, g.n)) > tol) continue;
                    K.Frame(g.n, out var gx, out var gy);
                    var outer = new Region(g.o, gx, gy, new List<List<Seg>> { g.l[0] });
                    var probe = l.s[0].At(l.s[0].Len / 2);
                    if (!outer.Contains(probe)) continue;
                    bool inHole = false;
                    for (int h = 1; h < g.l.Count && !inHole; h++) inHole = new Region(g.o, gx, gy, new List<List<Seg>> { g.l[h] }).Contains(probe);
                    if (inHole) continue;
                    owner = g; found = true; break;
                }
                if (found) owner.l.Add(l.s); else groups.Add((l.o, l.n, new List<List<Seg>> { l.s }));
            }
            return groups.Select(g =>
            {
                // The face normal follows the outer loop's direction (counter-clockwise about it).
                var n = g.n;
                K.Frame(n, out var x0, out var y0);
                if (new Region(g.o, x0, y0, new List<List<Seg>>()).SignedArea(g.l[0]) < 0) n = -n;
                K.Frame(n, out var x, out var y);
                return MakePlanar(new Region(g.o, x, y, g.l));
            }).ToArray();
        }

        internal static Brep MakePlanar(Region reg) { var b = new Brep { Type = Kind.Planar, Reg = reg }; b.BuildFaces(); return b; }

        public static Brep CreateFromOffsetFace(BrepFace face, double offsetDistance, double offsetTolerance, bool bothSides, bool createSolid)
        {
            // Only faces on a plane are offset here; any other face gives null. offsetTolerance is
            // ignored. RhinoCommon offsets curved faces too.
            if (face == null || !(face.G is PlaneSrf ps)) return null;
            var reg = face.Trim ?? RectRegion(ps);
            if (face.Flip) reg = reg.Flipped();
            double h0 = bothSides ? -offsetDistance : 0, h1 = offsetDistance;
            if (h1 < h0) { var t = h0; h0 = h1; h1 = t; }
            if (!createSolid) return MakePlanar(reg.Moved(reg.N * offsetDistance));
            if (h1 - h0 <= 0) return null;
            var b = new Brep { Type = Kind.Slab, Reg = reg, H0 = h0, H1 = h1 };
            b.BuildFaces();
            return b;
        }

        internal static Region RectRegion(PlaneSrf p)
        {
            var c = new[] { p.Pt(p.U0, p.V0), p.Pt(p.U1, p.V0), p.Pt(p.U1, p.V1), p.Pt(p.U0, p.V1) };
            var loop = new List<Seg>(); for (int i = 0; i < 4; i++) loop.Add(Seg.Line(c[i], c[(i + 1) % 4]));
            return new Region(p.O, p.X, p.Y, new List<List<Seg>> { loop });
        }

        /// <summary>
        /// localBlending, fitRail and both tolerances are ignored, as they are in the other pipe
        /// overloads below. RhinoCommon uses them to shape and fit the pipe surface. Here every
        /// straight rail piece becomes a cylinder face and every arc a torus face.
        /// </summary>
        public static Brep[] CreatePipe(Curve rail, double radius, bool localBlending, PipeCapMode cap, bool fitRail,
            double absoluteTolerance, double angleToleranceRadians)
            => MakePipe(rail, radius, 0, cap);

        public static Brep[] CreatePipe(Curve rail, IEnumerable<double> railRadiiParameters, IEnumerable<double> radii, bool localBlending,
            PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians)
        {
            var rs = radii?.ToList();
            if (rs == null || rs.Count == 0) return new Brep[0];
            // A constant radius is modelled exactly; a varying one is not (empty, as on failure).
            if (rs.Any(r => Math.Abs(r - rs[0]) > K.Eps)) return new Brep[0];
            return MakePipe(rail, rs[0], 0, cap);
        }

        /// <summary>
        /// The two radii are sorted, so the larger one is always the outer wall whichever order
        /// they come in. The blending, fitting and tolerance arguments are ignored, as in
        /// CreatePipe.
        /// </summary>
        public static Brep[] CreateThickPipe(Curve rail, double radius0, double radius1, bool localBlending, PipeCapMode cap,
            bool fitRail, double absoluteTolerance, double angleToleranceRadians)
            => MakePipe(rail, Math.Max(radius0, radius1), Math.Min(radius0, radius1), cap);

        static Brep[] MakePipe(Curve rail, double r, double ri, PipeCapMode cap)
        {
            if (rail == null || rail.S.Count == 0 || r <= 0 || rail.Len <= K.Eps) return new Brep[0];
            var s = rail.S.Where(g => g.Len > 1e-12).ToList();
            // A bend tighter than the radius would fold the pipe onto itself.
            if (s.Any(g => g.IsArc && g.R < r - K.Eps)) return new Brep[0];
            var b = new Brep { Type = Kind.Pipe, Rail = s, R = r, Ri = ri > 0 ? ri : 0, Capped = cap == PipeCapMode.Flat };
            b.BuildFaces();
            return new[] { b };
        }

        /// <summary>
        /// start, end and loftType are ignored, so every loft here is ruled: each pair of
        /// neighbouring curves is joined by straight-line faces. RhinoCommon honours the loft type,
        /// and the Tight type passes a smooth surface through all the curves.
        /// </summary>
        public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed)
        {
            var cs = curves?.Where(c => c != null && c.S.Count > 0).ToList();
            if (cs == null || cs.Count < 2) return new Brep[0];
            var b = new Brep { Type = Kind.Faces };
            int n = closed ? cs.Count : cs.Count - 1;
            for (int i = 0; i < n; i++)
            {
                var a = cs[i].S; var c = cs[(i + 1) % cs.Count].S;
                if (a.Count == c.Count && a.Count > 1)
                    for (int k = 0; k < a.Count; k++) b.AddFace(new BrepFace(new RuledSrf(new List<Seg> { a[k] }, new List<Seg> { c[k] }), false, null));
                else b.AddFace(new BrepFace(new RuledSrf(K.Copy(a), K.Copy(c)), false, null));
            }
            return new[] { b };
        }

        // ---- queries ----
        public Brep DuplicateBrep() => (Brep)Duplicate();

        public Curve[] DuplicateEdgeCurves() => EdgeList.Select(e => (Curve)new NurbsCurve(K.Copy(e.S))).ToArray();

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            // The accurate flag is ignored, so both values give the same box. It is built from
            // each face's trim region or surface box. RhinoCommon may return a looser box when
            // accurate is false.
            var b = new BB();
            foreach (var f in F) b.Add(f.Box());
            return b.ToBox();
        }

        public override bool Transform(Transform xform)
        {
            var sc = K.ScaleOf(xform);
            var o = O.Xf(xform);
            V3 D(V3 v) => (O + v).Xf(xform) - o;
            bool mirror = K.Det(xform) < 0;
            switch (Type)
            {
                case Kind.Box:
                    { var x = D(X * A); var y = D(Y * B); var z = D(Z * C); O = o; X = x.Unit; Y = y.Unit; Z = z.Unit; A = x.Len; B = y.Len; C = z.Len; if (mirror) { O = O + Z * C; Z = -Z; } break; }
                case Kind.Sphere: { var x = D(X); var y = D(Y); O = o; X = x.Unit; Y = y.Unit; A *= sc; break; }
                case Kind.Pipe: Rail = K.Xf(Rail, xform); R *= sc; Ri *= sc; break;
                case Kind.Slab: case Kind.Planar:
                    Reg = Reg.Xf(xform); H0 *= sc; H1 *= sc;
                    if (mirror && Type == Kind.Slab) Reg = Reg.Flipped();
                    break;
            }
            if (Type == Kind.Faces || Type == Kind.Revolve)
            {
                foreach (var f in F) { f.G = f.G.Xf(xform); if (f.Trim != null) f.Trim = f.Trim.Xf(xform); if (mirror) f.Flip = !f.Flip; }
                edges = null;
            }
            else BuildFaces();
            return true;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            var p = V3.Of(testPoint); V3 best = p; double bd = double.MaxValue;
            foreach (var f in F) { var q = f.ClosestV(p); var d = V3.Dist(p, q); if (d < bd) { bd = d; best = q; } }
            return F.Count == 0 ? Point3d.Unset : best.P;
        }

        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (!IsSolid) return false;
            var p = V3.Of(point); var tol = strictlyIn ? -Math.Abs(tolerance) : Math.Abs(tolerance);
            switch (Type)
            {
                case Kind.Box:
                    {
                        var q = p - O; double x = V3.Dot(q, X), y = V3.Dot(q, Y), z = V3.Dot(q, Z);
                        return x >= -tol && x <= A + tol && y >= -tol && y <= B + tol && z >= -tol && z <= C + tol;
                    }
                case Kind.Sphere: return V3.Dist(p, O) <= A + tol;
                case Kind.Slab:
                    {
                        var h = V3.Dot(p - Reg.O, Reg.N);
                        if (h < H0 - tol || h > H1 + tol) return false;
                        var inReg = Reg.Contains(p); var ed = Reg.EdgeDist(p);
                        return strictlyIn ? inReg && ed > -tol : inReg || ed <= tol;
                    }
                case Kind.Pipe:
                    {
                        var t = K.Closest(Rail, p, out var q, out var si); var d = V3.Dist(p, q);
                        if (d > R + tol || (Ri > 0 && d < Ri - tol)) return false;
                        if (!RailClosed)
                        {
                            var e = Rail[Rail.Count - 1];
                            if (V3.Dot(p - Rail[0].A, Rail[0].Tan(0)) < -tol || V3.Dot(p - e.B, e.Tan(e.Len)) > tol) return false;
                        }
                        return true;
                    }
                case Kind.Revolve:
                    {
                        var r = (RevSrf)F[0].G; r.RH(p, out var rr, out var hh);
                        var poly = K.Sample(r.P, Math.PI / 720).Select(x => { r.RH(x, out var a, out var b); return new[] { a, b }; }).ToList();
                        bool inside = false;
                        for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                        {
                            var a = poly[i]; var b = poly[j];
                            if ((a[1] > hh) != (b[1] > hh) && rr < (b[0] - a[0]) * (hh - a[1]) / (b[1] - a[1]) + a[0]) inside = !inside;
                        }
                        return inside;
                    }
            }
            return false;
        }

        /// <summary>Boolean split is not computed by this stand-in: empty, as when nothing splits.</summary>
        public Brep[] Split(Brep cutter, double intersectionTolerance) => new Brep[0];

        /// <summary>Volume and centroid of a solid; false when not a solid.</summary>
        internal bool VolumeOf(out double vol, out V3 cen)
        {
            vol = 0; cen = V3.Zero;
            if (!IsSolid) return false;
            switch (Type)
            {
                case Kind.Box: vol = A * B * C; cen = O + X * (A / 2) + Y * (B / 2) + Z * (C / 2); return true;
                case Kind.Sphere: vol = 4.0 / 3 * Math.PI * A * A * A; cen = O; return true;
                case Kind.Slab: { var a = Math.Abs(Reg.Area); vol = a * (H1 - H0); cen = Reg.Centroid + Reg.N * ((H0 + H1) / 2); return true; }
                case Kind.Pipe:
                    {
                        var L = K.Length(Rail); vol = Math.PI * (R * R - Ri * Ri) * L;
                        var m = V3.Zero;
                        foreach (var g in Rail)
                        {
                            int n = g.IsArc ? Math.Max(8, (int)(g.Ang / (Math.PI / 720))) : 1;
                            for (int k = 0; k < n; k++) m += g.At(g.Len * (k + 0.5) / n) * (g.Len / n);
                        }
                        cen = L > 0 ? m / L : Rail[0].A;
                        return true;
                    }
                case Kind.Revolve:
                    {
                        // Pappus: V = 2 pi * integral of r over the meridian region.
                        var rs = (RevSrf)F[0].G; double mr = 0, mh = 0;
                        var pts = K.Sample(rs.P, Math.PI / 720).Select(x => { rs.RH(x, out var r, out var h); return new[] { r, h }; }).ToList();
                        for (int i = 0; i < pts.Count; i++)
                        {
                            var p0 = pts[i]; var p1 = pts[(i + 1) % pts.Count];
                            mr += (p0[0] * p0[0] + p0[0] * p1[0] + p1[0] * p1[0]) * (p1[1] - p0[1]) / 6;
                            mh += (p1[1] - p0[1]) * (p0[0] * p0[0] * (3 * p0[1] + p1[1]) + 2 * p0[0] * p1[0] * (p0[1] + p1[1]) + p1[0] * p1[0] * (p0[1] + 3 * p1[1])) / 24;
                        }
                        vol = Math.Abs(2 * Math.PI * mr);
                        cen = rs.O + rs.Z * (Math.Abs(mr) > 1e-300 ? mh / mr : 0);
                        return true;
                    }
            }
            return false;
        }
    }

    /// <summary>A face of a brep.</summary>
    [Serializable]
    public class BrepFace : SurfaceProxy
    {
        internal bool Flip; internal Region Trim; internal Brep Owner; internal int Index;

        internal BrepFace(Srf g, bool flip, Region trim) : base(g) { Flip = flip; Trim = trim; }

        public bool OrientationIsReversed => Flip;

        /// <summary>A brep of this face alone.</summary>
        public Brep DuplicateFace(bool duplicateMeshes)
        {
            if (Trim != null && G is PlaneSrf && !Flip) return Brep.MakePlanar(Trim);
            return Brep.FromFaces(new List<BrepFace> { new BrepFace(G, Flip, Trim) }, Brep.Kind.Faces);
        }

        public override Brep ToBrep() => DuplicateFace(false);

        internal BB Box() => Trim != null ? Trim.Box() : G.Box();

        internal V3 ClosestV(V3 p)
        {
            if (Trim != null) return Trim.Closest(p);
            G.Closest(p, out var u, out var v); return G.Pt(u, v);
        }

        internal List<List<Seg>> BoundaryLoops()
        {
            if (Trim != null) return Trim.Loops;
            if (G is PlaneSrf ps) return Brep.RectRegion(ps).Loops;
            return G.Boundary();
        }

        /// <summary>Area and area centroid (planar regions exactly, other faces by quadrature).</summary>
        internal double AreaOf(out V3 centroid)
        {
            if (Trim != null) { centroid = Trim.Centroid; return Math.Abs(Trim.Area); }
            if (G is PlaneSrf p) { centroid = p.Pt((p.U0 + p.U1) / 2, (p.V0 + p.V1) / 2); return (p.U1 - p.U0) * (p.V1 - p.V0); }
            int nu = G.NU * 2, nv = G.NV * 2; double a = 0; var m = V3.Zero;
            double du = (G.U1 - G.U0) / nu, dv = (G.V1 - G.V0) / nv;
            double[] gx = { -0.7745966692414834, 0, 0.7745966692414834 }, gw = { 5.0 / 9, 8.0 / 9, 5.0 / 9 };
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                    for (int a1 = 0; a1 < 3; a1++)
                        for (int b1 = 0; b1 < 3; b1++)
                        {
                            double u = G.U0 + du * (i + 0.5 + gx[a1] / 2), v = G.V0 + dv * (j + 0.5 + gx[b1] / 2);
                            double hu = du * 1e-4, hv = dv * 1e-4;
                            var pu = (G.Pt(u + hu, v) - G.Pt(u - hu, v)) / (2 * hu); var pv = (G.Pt(u, v + hv) - G.Pt(u, v - hv)) / (2 * hv);
                            var w = V3.Cross(pu, pv).Len * gw[a1] * gw[b1] * du * dv / 4;
                            a += w; m += G.Pt(u, v) * w;
                        }
            centroid = a > 0 ? m / a : G.Pt(G.U0, G.V0);
            return a;
        }
    }

    /// <summary>An edge of a brep.</summary>
    [Serializable]
    public class BrepEdge : CurveProxy
    {
        internal Brep Owner; internal int Index; internal List<int> Adj = new List<int>();

        internal BrepEdge(List<Seg> s, Brep owner, int index) : base(s) { Owner = owner; Index = index; }

        public Brep Brep => Owner;

        public Curve EdgeCurve => new NurbsCurve(K.Copy(S));

        public int[] AdjacentFaces() => Adj.ToArray();

        public override Curve DuplicateCurve() => new NurbsCurve(K.Copy(S));

        internal override Curve Make(List<Seg> s) => new NurbsCurve(s);
    }

    /// <summary>Sweeps section curves along a rail.</summary>
    [Serializable]
    public class SweepOneRail
    {
        public SweepOneRail() { }

        public double SweepTolerance { get; set; }

        public Brep[] PerformSweep(Curve rail, Curve crossSection) => PerformSweep(rail, new[] { crossSection });

        /// <summary>The section nearest the rail start is carried along the rail (one face per rail and section segment).</summary>
        public Brep[] PerformSweep(Curve rail, IEnumerable<Curve> crossSections)
        {
            var cs = crossSections?.Where(c => c != null && c.S.Count > 0).ToList();
            if (rail == null || rail.S.Count == 0 || cs == null || cs.Count == 0) return new Brep[0];
            var start = rail.S[0].A;
            // Any other cross sections are dropped, and SweepTolerance is never read.
            // RhinoCommon's one-rail sweep blends between all the sections it is given.
            var sec = cs.OrderBy(c => { var bb = K.Box(c.S); return V3.Dist((bb.Min + bb.Max) / 2, start); }).First();
            var b = Brep.FromFaces(new List<BrepFace>(), Brep.Kind.Faces);
            bool straight = rail.S.All(g => !g.IsArc) && rail.S.Count == 1;
            foreach (var g in sec.S)
            {
                if (straight)
                {
                    var d = rail.S[0].B - rail.S[0].A; var g1 = g; g1.A += d; g1.B += d; g1.C += d;
                    if (!g.IsArc && Math.Abs(V3.Dot((g.B - g.A).Unit, d.Unit)) < K.Eps) b.AddFace(new BrepFace(new PlaneSrf(g.A, g.B - g.A, d, 0, g.Len, 0, d.Len), false, null));
                    else b.AddFace(new BrepFace(new RuledSrf(new List<Seg> { g }, new List<Seg> { g1 }), false, null));
                }
                else b.AddFace(new BrepFace(new SweepSrf(K.Copy(rail.S), new List<Seg> { g }), false, null));
            }
            return new[] { b };
        }
    }

    /// <summary>Area and area centroid.</summary>
    public class AreaMassProperties : IDisposable
    {
        internal AreaMassProperties(double area, V3 c) { Area = area; Centroid = c.P; }

        public double Area { get; }
        public Point3d Centroid { get; }

        public static AreaMassProperties Compute(BrepFace surface)
        {
            if (surface == null) return null;
            var a = surface.AreaOf(out var c);
            return new AreaMassProperties(a, c);
        }

        public static AreaMassProperties Compute(Brep brep) => Compute(brep, true, true, false, false);

        public static AreaMassProperties Compute(Brep brep, bool area, bool firstMoments, bool secondMoments, bool productMoments)
        {
            // The four flags are ignored: only the area and the area centroid are ever computed.
            // The centroid is the area-weighted mean of the face centroids. RhinoCommon also fills
            // in second moments and product moments when they are asked for.
            if (brep == null || brep.F.Count == 0) return null;
            double a = 0; var m = V3.Zero;
            foreach (var f in brep.F) { var fa = f.AreaOf(out var c); a += fa; m += c * fa; }
            return new AreaMassProperties(a, a > 0 ? m / a : V3.Zero);
        }

        public void Dispose() { }
    }

    /// <summary>Volume centroid of a solid.</summary>
    public class VolumeMassProperties : IDisposable
    {
        /// <summary>
        /// Only the volume and the centroid are kept, and Volume is internal here. RhinoCommon
        /// exposes Volume publicly, along with moments of inertia.
        /// </summary>
        internal double Volume;
        internal VolumeMassProperties(double v, V3 c) { Volume = v; Centroid = c.P; }

        public Point3d Centroid { get; }

        /// <summary>Null when the brep is not a closed solid.</summary>
        public static VolumeMassProperties Compute(Brep brep) => brep != null && brep.VolumeOf(out var v, out var c) ? new VolumeMassProperties(v, c) : null;

        public void Dispose() { }
    }
}
