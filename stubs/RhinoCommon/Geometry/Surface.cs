// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Surface, SurfaceProxy, NurbsSurface and the internal surface kinds (plane, pipe pieces, sphere, revolution, ruled, sweep) they evaluate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>Internal parametric surface: point and normal over [U0,U1] x [V0,V1].</summary>
    [Serializable]
    internal abstract class Srf
    {
        public double U0, U1, V0, V1;
        public abstract V3 Pt(double u, double v);
        public abstract Srf Xf(Transform t);
        public virtual bool Planar => false;
        /// <summary>Tessellation density (u, v).</summary>
        public virtual int NU => 32;
        public virtual int NV => 8;

        public virtual V3 Nrm(double u, double v)
        {
            double hu = (U1 - U0) * 1e-6, hv = (V1 - V0) * 1e-6;
            double ua = Math.Max(U0, u - hu), ub = Math.Min(U1, u + hu), va = Math.Max(V0, v - hv), vb = Math.Min(V1, v + hv);
            var du = Pt(ub, v) - Pt(ua, v); var dv = Pt(u, vb) - Pt(u, va);
            var n = V3.Cross(du, dv);
            if (n.Len < 1e-20)
            {
                // Singular point (pole): step inwards a little.
                var uc = (U0 + U1) / 2; var vc = (V0 + V1) / 2;
                return Nrm(u + (uc - u) * 1e-3, v + (vc - v) * 1e-3);
            }
            return n.Unit;
        }

        public double UAt(int i, int n) => U0 + (U1 - U0) * i / n;
        public double VAt(int j, int n) => V0 + (V1 - V0) * j / n;

        public virtual BB Box()
        {
            var b = new BB(); int nu = NU * 4, nv = NV * 4;
            for (int i = 0; i <= nu; i++) for (int j = 0; j <= nv; j++) b.Add(Pt(UAt(i, nu), VAt(j, nv)));
            return b;
        }

        /// <summary>Closest surface parameters: grid search, then projected Newton steps.</summary>
        public virtual void Closest(V3 p, out double u, out double v)
        {
            int nu = NU * 2, nv = NV * 2; double best = double.MaxValue; u = U0; v = V0;
            for (int i = 0; i <= nu; i++)
                for (int j = 0; j <= nv; j++)
                {
                    double uu = UAt(i, nu), vv = VAt(j, nv); var d = V3.Dist(Pt(uu, vv), p);
                    if (d < best) { best = d; u = uu; v = vv; }
                }
            double su = (U1 - U0) / nu, sv = (V1 - V0) / nv;
            for (int it = 0; it < 60 && (su > (U1 - U0) * 1e-13 || sv > (V1 - V0) * 1e-13); it++)
            {
                bool moved = false;
                foreach (var (a, b) in new[] { (su, 0.0), (-su, 0.0), (0.0, sv), (0.0, -sv) })
                {
                    double uu = Math.Max(U0, Math.Min(U1, u + a)), vv = Math.Max(V0, Math.Min(V1, v + b));
                    var d = V3.Dist(Pt(uu, vv), p);
                    if (d < best - 1e-15) { best = d; u = uu; v = vv; moved = true; }
                }
                if (!moved) { su /= 2; sv /= 2; }
            }
        }

        /// <summary>Triangles of a grid tessellation.</summary>
        public List<V3[]> Triangles(int fu = 1, int fv = 1)
        {
            int nu = NU * fu, nv = NV * fv; var r = new List<V3[]>();
            var g = new V3[nu + 1, nv + 1];
            for (int i = 0; i <= nu; i++) for (int j = 0; j <= nv; j++) g[i, j] = Pt(UAt(i, nu), VAt(j, nv));
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                {
                    r.Add(new[] { g[i, j], g[i + 1, j], g[i + 1, j + 1] });
                    r.Add(new[] { g[i, j], g[i + 1, j + 1], g[i, j + 1] });
                }
            return r;
        }

        /// <summary>Boundary iso-curves that are real edges (not collapsed, not seams).</summary>
        public virtual List<List<Seg>> Boundary()
        {
            var r = new List<List<Seg>>();
            foreach (var iso in new[] { IsoV(V0), IsoU(U1), IsoV(V1), IsoU(U0) })
                if (K.Length(iso) > K.Eps) r.Add(iso);
            return r;
        }

        protected List<Seg> IsoU(double u, int n = 64) { var s = new List<Seg>(); for (int j = 0; j < n; j++) s.Add(Seg.Line(Pt(u, VAt(j, n)), Pt(u, VAt(j + 1, n)))); return Clean(s); }
        protected List<Seg> IsoV(double v, int n = 64) { var s = new List<Seg>(); for (int i = 0; i < n; i++) s.Add(Seg.Line(Pt(UAt(i, n), v), Pt(UAt(i + 1, n), v))); return Clean(s); }
        static List<Seg> Clean(List<Seg> s) => K.Simplify(s.Where(g => g.Len > 1e-12).ToList(), K.Eps, false);

        protected static V3 Dir(V3 p, V3 d, Transform t) => (p + d).Xf(t) - p.Xf(t);
    }

    /// <summary>Plane O + u X + v Y.</summary>
    [Serializable]
    internal class PlaneSrf : Srf
    {
        public V3 O, X, Y;
        public PlaneSrf(V3 o, V3 x, V3 y, double u0, double u1, double v0, double v1) { O = o; X = x.Unit; Y = y.Unit; U0 = u0; U1 = u1; V0 = v0; V1 = v1; }
        public override bool Planar => true;
        public override int NU => 1;
        public override int NV => 1;
        public V3 N => V3.Cross(X, Y).Unit;
        public override V3 Pt(double u, double v) => O + X * u + Y * v;
        public override V3 Nrm(double u, double v) => N;
        public override void Closest(V3 p, out double u, out double v)
        {
            u = Math.Max(U0, Math.Min(U1, V3.Dot(p - O, X))); v = Math.Max(V0, Math.Min(V1, V3.Dot(p - O, Y)));
        }
        public override BB Box() { var b = new BB(); b.Add(Pt(U0, V0)); b.Add(Pt(U1, V0)); b.Add(Pt(U0, V1)); b.Add(Pt(U1, V1)); return b; }
        public override Srf Xf(Transform t)
        {
            var o = O.Xf(t); var x = Dir(O, X, t); var y = Dir(O, Y, t); var sx = x.Len; var sy = y.Len;
            return new PlaneSrf(o, x, y, U0 * sx, U1 * sx, V0 * sy, V1 * sy);
        }
    }

    /// <summary>Straight pipe piece: circle of radius R about axis A + D s, ends cut by planes with normals M0, M1 (mitres).</summary>
    [Serializable]
    internal class CylSrf : Srf
    {
        public V3 A, D, X, Y, M0, M1; public double Lz, R;
        public CylSrf(V3 a, V3 b, double r, V3 m0, V3 m1, V3 x)
        {
            A = a; D = (b - a).Unit; Lz = V3.Dist(a, b); R = r; M0 = m0.Unit; M1 = m1.Unit;
            X = (x - D * V3.Dot(x, D)).Unit; Y = V3.Cross(D, X);
            U0 = 0; U1 = 2 * Math.PI; V0 = 0; V1 = 1;
        }
        public override int NU => 48;
        public override int NV => 2;
        V3 W(double u) => X * (R * Math.Cos(u)) + Y * (R * Math.Sin(u));
        public override V3 Pt(double u, double v)
        {
            var w = W(u);
            var s0 = -V3.Dot(w, M0) / V3.Dot(D, M0); var s1 = Lz - V3.Dot(w, M1) / V3.Dot(D, M1);
            return A + w + D * (s0 + v * (s1 - s0));
        }
        public override V3 Nrm(double u, double v) => W(u).Unit;
        /// <summary>End curve (exact circle when the cut is square, else a fine polyline of the ellipse).</summary>
        public List<Seg> End(bool atEnd)
        {
            var m = atEnd ? M1 : M0;
            if (V3.Cross(m, D).Len < K.Eps) return new List<Seg> { Seg.Arc(atEnd ? A + D * Lz : A, X, Y, R, 2 * Math.PI) };
            var s = new List<Seg>(); int n = 128;
            for (int i = 0; i < n; i++) s.Add(Seg.Line(Pt(UAt(i, n), atEnd ? 1 : 0), Pt(UAt(i + 1, n), atEnd ? 1 : 0)));
            return s;
        }
        public override List<List<Seg>> Boundary() => new List<List<Seg>> { End(false), End(true) };
        public override BB Box()
        {
            var b = new BB();
            foreach (var e in new[] { End(false), End(true) }) b.Add(K.Box(e));
            return b;
        }
        public override Srf Xf(Transform t)
        {
            var a = A.Xf(t); var b = (A + D * Lz).Xf(t); var sc = K.ScaleOf(t);
            return new CylSrf(a, b, R * sc, Dir(A, M0, t), Dir(A + D * Lz, M1, t), Dir(A, X, t));
        }
    }

    /// <summary>Bent pipe piece: tube of radius Rm about the arc C + Ra (cos u X + sin u Y), u in [0, Ang].</summary>
    [Serializable]
    internal class TorSrf : Srf
    {
        public V3 C, X, Y; public double Ra, Rm;
        public TorSrf(Seg arc, double r) { C = arc.C; X = arc.X; Y = arc.Y; Ra = arc.R; Rm = r; U0 = 0; U1 = arc.Ang; V0 = 0; V1 = 2 * Math.PI; }
        public override int NU => Math.Max(4, (int)Math.Ceiling((U1 - U0) / (Math.PI / 24)));
        public override int NV => 48;
        V3 N => V3.Cross(X, Y);
        V3 E(double u) => X * Math.Cos(u) + Y * Math.Sin(u);
        public override V3 Pt(double u, double v) => C + E(u) * (Ra + Rm * Math.Cos(v)) + N * (Rm * Math.Sin(v));
        public override V3 Nrm(double u, double v) => E(u) * Math.Cos(v) + N * Math.Sin(v);
        public Seg Rail => Seg.Arc(C, X, Y, Ra, U1);
        public Seg EndCircle(double u) { return Seg.Arc(C + E(u) * Ra, E(u), N, Rm, 2 * Math.PI); }
        public override List<List<Seg>> Boundary() => new List<List<Seg>> { new List<Seg> { EndCircle(U0) }, new List<Seg> { EndCircle(U1) } };
        public override void Closest(V3 p, out double u, out double v)
        {
            var q = p - C; var n = N;
            u = Math.Atan2(V3.Dot(q, Y), V3.Dot(q, X)); if (u < 0) u += 2 * Math.PI;
            if (u > U1) u = Math.Abs(u - U1) < Math.Abs(2 * Math.PI - u) ? U1 : 0;
            var c = C + E(u) * Ra; var w = p - c;
            v = Math.Atan2(V3.Dot(w, n), V3.Dot(w, E(u))); if (v < 0) v += 2 * Math.PI;
        }
        public override BB Box()
        {
            var b = new BB(); int n = Math.Max(8, (int)Math.Ceiling(U1 / (Math.PI / 360)));
            for (int i = 0; i <= n; i++) b.Add(K.Box(new List<Seg> { EndCircle(UAt(i, n)) }));
            return b;
        }
        public override Srf Xf(Transform t)
        {
            var rail = Rail.Xf(t); return new TorSrf(rail, Rm * K.ScaleOf(t));
        }
    }

    /// <summary>Sphere of radius R about C, u longitude, v latitude.</summary>
    [Serializable]
    internal class SphSrf : Srf
    {
        public V3 C, X, Y, Z; public double R;
        public SphSrf(V3 c, double r, V3 x, V3 y) { C = c; R = r; X = x.Unit; Y = y.Unit; Z = V3.Cross(X, Y); U0 = 0; U1 = 2 * Math.PI; V0 = -Math.PI / 2; V1 = Math.PI / 2; }
        public override int NU => 48;
        public override int NV => 24;
        public override V3 Pt(double u, double v) => C + (X * (Math.Cos(v) * Math.Cos(u)) + Y * (Math.Cos(v) * Math.Sin(u)) + Z * Math.Sin(v)) * R;
        public override V3 Nrm(double u, double v) => (Pt(u, v) - C).Unit;
        public override void Closest(V3 p, out double u, out double v)
        {
            var q = p - C;
            u = Math.Atan2(V3.Dot(q, Y), V3.Dot(q, X)); if (u < 0) u += 2 * Math.PI;
            v = Math.Atan2(V3.Dot(q, Z), Math.Sqrt(Math.Pow(V3.Dot(q, X), 2) + Math.Pow(V3.Dot(q, Y), 2)));
        }
        public override BB Box() { var b = new BB(); b.Add(C - new V3(R, R, R)); b.Add(C + new V3(R, R, R)); return b; }
        public override List<List<Seg>> Boundary() => new List<List<Seg>> { new List<Seg> { Seg.Arc(C, -Z, X, R, Math.PI) } };
        public override Srf Xf(Transform t) => new SphSrf(C.Xf(t), R * K.ScaleOf(t), Dir(C, X, t), Dir(C, Y, t));
    }

    /// <summary>Profile revolved a full turn about the axis O + s Z; u = angle, v = profile arc length.</summary>
    [Serializable]
    internal class RevSrf : Srf
    {
        public List<Seg> P; public V3 O, Z;
        public RevSrf(List<Seg> profile, V3 o, V3 z) { P = profile; O = o; Z = z.Unit; U0 = 0; U1 = 2 * Math.PI; V0 = 0; V1 = K.Length(profile); }
        public override int NU => 48;
        public override int NV => Math.Max(8, P.Count * 4);
        public static V3 Rot(V3 p, V3 o, V3 z, double a)
        {
            var q = p - o; var c = Math.Cos(a); var s = Math.Sin(a);
            return o + q * c + V3.Cross(z, q) * s + z * (V3.Dot(z, q) * (1 - c));
        }
        public override V3 Pt(double u, double v) => Rot(K.At(P, v), O, Z, u);
        /// <summary>Radius and height of a point about the axis.</summary>
        public void RH(V3 p, out double r, out double h) { var q = p - O; h = V3.Dot(q, Z); r = (q - Z * h).Len; }
        public override void Closest(V3 p, out double u, out double v)
        {
            RH(p, out var r, out var h);
            var ref0 = K.At(P, 0) - O; ref0 = ref0 - Z * V3.Dot(ref0, Z);
            var x = ref0.Len > 1e-12 ? ref0.Unit : Z.Perp;
            foreach (var g in P) { var w = g.Mid - O; w = w - Z * V3.Dot(w, Z); if (w.Len > K.Eps) { x = w.Unit; break; } }
            var y = V3.Cross(Z, x); var q = p - O;
            u = Math.Atan2(V3.Dot(q, y), V3.Dot(q, x)); if (u < 0) u += 2 * Math.PI;
            v = K.Closest(P, RotBack(p, x), out _, out _);
        }
        V3 RotBack(V3 p, V3 x) { RH(p, out var r, out var h); return O + x * r + Z * h; }
        public override BB Box()
        {
            var b = new BB();
            foreach (var q in K.Sample(P, Math.PI / 64))
            {
                RH(q, out var r, out var h); var c = O + Z * h;
                // circle of radius r about Z through c: extent per axis r*sqrt(1 - Z_k^2)
                var e = new V3(r * Math.Sqrt(Math.Max(0, 1 - Z.X * Z.X)), r * Math.Sqrt(Math.Max(0, 1 - Z.Y * Z.Y)), r * Math.Sqrt(Math.Max(0, 1 - Z.Z * Z.Z)));
                b.Add(c - e); b.Add(c + e);
            }
            return b;
        }
        public override List<List<Seg>> Boundary()
        {
            var r = new List<List<Seg>> { K.Copy(P) };
            foreach (var e in new[] { P[0].A, P[P.Count - 1].B })
            {
                RH(e, out var rr, out var h);
                if (rr > K.Eps) { var x = (e - (O + Z * h)).Unit; r.Add(new List<Seg> { Seg.Arc(O + Z * h, x, V3.Cross(Z, x), rr, 2 * Math.PI) }); }
            }
            return r;
        }
        public override Srf Xf(Transform t) => new RevSrf(K.Xf(P, t), O.Xf(t), Dir(O, Z, t));
    }

    /// <summary>Ruled surface between two curves at equal normalized length u; v from C0 to C1.</summary>
    [Serializable]
    internal class RuledSrf : Srf
    {
        public List<Seg> C0, C1;
        public RuledSrf(List<Seg> c0, List<Seg> c1) { C0 = c0; C1 = c1; U0 = 0; U1 = 1; V0 = 0; V1 = 1; }
        public override int NU => Math.Max(4, 4 * Math.Max(C0.Count, C1.Count) + (C0.Any(g => g.IsArc) || C1.Any(g => g.IsArc) ? 32 : 0));
        public override int NV => 1;
        public override V3 Pt(double u, double v) => V3.Lerp(K.At(C0, u * K.Length(C0)), K.At(C1, u * K.Length(C1)), v);
        public override BB Box() { var b = K.Box(C0); b.Add(K.Box(C1)); return b; }
        public override List<List<Seg>> Boundary()
        {
            var r = new List<List<Seg>> { K.Copy(C0), K.Copy(C1) };
            foreach (var u in new[] { 0.0, 1.0 })
            {
                var a = Pt(u, 0); var b = Pt(u, 1);
                if (V3.Dist(a, b) > K.Eps && !(u == 1 && V3.Dist(Pt(0, 0), a) < K.Eps && V3.Dist(Pt(0, 1), b) < K.Eps)) r.Add(new List<Seg> { Seg.Line(a, b) });
            }
            return r;
        }
        public override Srf Xf(Transform t) => new RuledSrf(K.Xf(C0, t), K.Xf(C1, t));
    }

    /// <summary>Profile swept along a rail with a rotation-minimizing frame; u = profile length, v = rail length.</summary>
    [Serializable]
    internal class SweepSrf : Srf
    {
        public List<Seg> Rail, Prof; // Prof in the rail's start frame coordinates
        public V3 X0;
        public SweepSrf(List<Seg> rail, List<Seg> profWorld)
        {
            Rail = rail; X0 = rail[0].Tan(0).Perp;
            var f = Frame(0);
            Prof = profWorld.Select(g => g.Xf(Transform.PlaneToPlane(f, Plane.WorldXY))).ToList();
            U0 = 0; U1 = K.Length(Prof); V0 = 0; V1 = K.Length(Rail);
        }
        public override int NU => Math.Max(4, Prof.Count * 4 + (Prof.Any(g => g.IsArc) ? 32 : 0));
        public override int NV => Math.Max(1, Rail.Count * (Rail.Any(g => g.IsArc) ? 16 : 1));
        Plane Frame(double v) { new NurbsCurve(Rail).Frame(v, X0, out var o, out var x, out var y); return K.ToPlane(o, x, y); }
        public override V3 Pt(double u, double v)
        {
            new NurbsCurve(Rail).Frame(v, X0, out var o, out var x, out var y); var q = K.At(Prof, u);
            return o + x * q.X + y * q.Y + V3.Cross(x, y) * q.Z;
        }
        public override Srf Xf(Transform t)
        {
            var s = (SweepSrf)MemberwiseClone(); s.X0 = Dir(Rail[0].A, X0, t).Unit; s.Rail = K.Xf(Rail, t); return s;
        }
    }

    /// <summary>A parametric surface.</summary>
    [Serializable]
    public class Surface : GeometryBase
    {
        internal Srf G;
        internal Surface() { }
        internal Surface(Srf g) { G = g; }

        public bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            u = v = 0;
            if (G == null) return false;
            G.Closest(V3.Of(testPoint), out u, out v);
            return true;
        }

        public Interval Domain(int direction) => G == null ? new Interval(0, 0) : direction == 0 ? new Interval(G.U0, G.U1) : new Interval(G.V0, G.V1);

        public bool IsPlanar() => G != null && G.Planar;

        public Vector3d NormalAt(double u, double v) => G == null ? Vector3d.Unset : G.Nrm(u, v).V;

        public Point3d PointAt(double u, double v) => G == null ? Point3d.Unset : G.Pt(u, v).P;

        public virtual Brep ToBrep() => G == null ? null : Brep.FromFaces(new List<BrepFace> { new BrepFace(G, false, null) }, Brep.Kind.Faces);

        public override BoundingBox GetBoundingBox(bool accurate) => G == null ? BoundingBox.Empty : G.Box().ToBox();

        public override bool Transform(Transform xform) { if (G == null) return false; G = G.Xf(xform); return true; }
    }

    /// <summary>A surface standing for another one (base of BrepFace).</summary>
    [Serializable]
    public abstract class SurfaceProxy : Surface
    {
        internal SurfaceProxy(Srf g) : base(g) { }
    }

    /// <summary>A free-form surface; here made by CreateRailRevolvedSurface.</summary>
    [Serializable]
    public class NurbsSurface : Surface
    {
        internal NurbsSurface(Srf g) : base(g) { }

        /// <summary>Revolves the profile a full turn about the axis; the rail is taken as a circle about that axis that the profile meets.</summary>
        public static NurbsSurface CreateRailRevolvedSurface(Curve profile, Curve rail, Line axis, bool scaleHeight)
        {
            if (profile == null || profile.S.Count == 0 || !axis.IsValid || axis.Length <= 0) return null;
            var o = V3.Of(axis.From); var z = (V3.Of(axis.To) - o).Unit;
            var p = K.Copy(profile.S);
            return new NurbsSurface(new RevSrf(p, o, z));
        }

        public override Brep ToBrep() => G == null ? null : Brep.FromFaces(new List<BrepFace> { new BrepFace(G, false, null) }, G is RevSrf r && Brep.RevClosed(r) ? Brep.Kind.Revolve : Brep.Kind.Faces);
    }
}
