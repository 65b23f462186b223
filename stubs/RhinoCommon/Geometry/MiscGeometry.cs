// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): points, text dots, hatches, detail views and meshes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>A single point object's geometry.</summary>
    [Serializable]
    public class Point : GeometryBase
    {
        private Point3d location;
        /// <summary>
        /// The constructor is internal and Location has no setter here, unlike RhinoCommon's Point,
        /// which has a public constructor and a settable Location.
        /// </summary>
        internal Point(Point3d location) { this.location = location; }
        public Point3d Location => location;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { location });
        public override bool Transform(Transform xform) { location.Transform(xform); return true; }
    }

    /// <summary>A text label pinned to a point.</summary>
    [Serializable]
    public class TextDot : GeometryBase
    {
        private Point3d point;
        private readonly string text;
        /// <summary>
        /// Point and Text cannot be changed after construction here, while RhinoCommon's TextDot
        /// gives both public setters.
        /// </summary>
        public TextDot(string text, Point3d location) { this.text = text; point = location; }
        public Point3d Point => point;
        public string Text => text;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { point });
        public override bool Transform(Transform xform) { point.Transform(xform); return true; }
    }

    /// <summary>A hatch filling one closed planar boundary curve.</summary>
    [Serializable]
    public class Hatch : GeometryBase
    {
        internal Curve Boundary;
        internal Plane Plane;
        internal int PatternIndex;
        internal double PatternRotation, PatternScale;

        private Hatch() { }

        /// <summary>One hatch for a closed planar curve; an empty array otherwise.</summary>
        public static Hatch[] Create(Curve curve, int hatchPatternIndex, double rotationRadians, double scale) =>
            Make(curve, hatchPatternIndex, rotationRadians, scale, null);

        public static Hatch[] Create(Curve curve, int hatchPatternIndex, double rotationRadians, double scale, double tolerance) =>
            Make(curve, hatchPatternIndex, rotationRadians, scale, tolerance);

        private static Hatch[] Make(Curve curve, int index, double rotation, double scale, double? tolerance)
        {
            if (curve == null || !curve.IsClosed) return new Hatch[0];
            Plane pl;
            bool planar = tolerance.HasValue ? curve.TryGetPlane(out pl, tolerance.Value) : curve.TryGetPlane(out pl);
            if (!planar) return new Hatch[0];
            return new[] { new Hatch { Boundary = curve.DuplicateCurve(), Plane = pl, PatternIndex = index, PatternRotation = rotation, PatternScale = scale } };
        }

        public override BoundingBox GetBoundingBox(bool accurate) => Boundary.GetBoundingBox(accurate);
        public override bool Transform(Transform xform) => Boundary.Transform(xform) && Plane.Transform(xform);
    }

    /// <summary>The rectangle of a detail on a layout page and its model-to-page scale.</summary>
    [Serializable]
    public class DetailView : GeometryBase
    {
        private Point3d corner0, corner1;
        internal DetailView(Point2d corner0, Point2d corner1)
        {
            this.corner0 = new Point3d(corner0.X, corner0.Y, 0); this.corner1 = new Point3d(corner1.X, corner1.Y, 0);
        }

        public bool IsProjectionLocked { get; set; }
        /// <summary>Page length per model length, in the same unit; 0 until set.</summary>
        internal double PageToModelRatio { get; private set; }

        public bool SetScale(double modelLength, UnitSystem modelUnits, double pageLength, UnitSystem pageUnits)
        {
            double mu = MetersPerUnit(modelUnits), pu = MetersPerUnit(pageUnits);
            if (!(modelLength > 0) || !(pageLength > 0) || mu <= 0 || pu <= 0) return false;
            PageToModelRatio = pageLength * pu / (modelLength * mu);
            return true;
        }

        /// <summary>
        /// Only these seven unit systems get a factor here, and any other, such as Yards or Miles,
        /// gives 0, so SetScale returns false for it, whereas RhinoCommon converts between all of
        /// its unit systems.
        /// </summary>
        internal static double MetersPerUnit(UnitSystem u)
        {
            switch (u.ToString())
            {
                case "Microns": return 1e-6;
                case "Millimeters": return 1e-3;
                case "Centimeters": return 1e-2;
                case "Meters": return 1;
                case "Kilometers": return 1e3;
                case "Inches": return 0.0254;
                case "Feet": return 0.3048;
                default: return 0;
            }
        }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { corner0, corner1 });
        public override bool Transform(Transform xform) { corner0.Transform(xform); corner1.Transform(xform); return true; }
    }

    /// <summary>A polygon mesh (triangles and quads); nothing in the stand-in builds one.</summary>
    [Serializable]
    public class Mesh : GeometryBase
    {
        /// <summary>
        /// Vertices and Faces are plain internal lists here, with each face an index array of any
        /// length, instead of RhinoCommon's public MeshVertexList and MeshFaceList.
        /// </summary>
        internal readonly List<Point3d> Vertices = new List<Point3d>();
        internal readonly List<int[]> Faces = new List<int[]>();

        private IEnumerable<Point3d[]> Triangles()
        {
            foreach (var f in Faces)
                for (int k = 1; k + 1 < f.Length; k++)
                    yield return new[] { Vertices[f[0]], Vertices[f[k]], Vertices[f[k + 1]] };
        }

        /// <summary>Nearest point on the mesh; Point3d.Unset when it has no faces.</summary>
        public Point3d ClosestPoint(Point3d testPoint)
        {
            Point3d best = Point3d.Unset; double bd = double.MaxValue;
            foreach (var t in Triangles())
            {
                var c = ClosestOnTriangle(testPoint, t[0], t[1], t[2]);
                double d = c.DistanceTo(testPoint);
                if (d < bd) { bd = d; best = c; }
            }
            return best;
        }

        /// <summary>Inside by ray-crossing parity; a point within tolerance of the surface counts unless strictlyIn.</summary>
        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (Faces.Count == 0) return false;
            if (ClosestPoint(point).DistanceTo(point) <= tolerance) return !strictlyIn;
            var dir = new Vector3d(0.5773, 0.5774, 0.5775);
            int hits = 0;
            foreach (var t in Triangles())
            {
                Vector3d e1 = t[1] - t[0], e2 = t[2] - t[0], h = Vector3d.CrossProduct(dir, e2);
                double a = e1 * h;
                if (Math.Abs(a) < 1e-12) continue;
                Vector3d s = point - t[0], q = Vector3d.CrossProduct(s, e1);
                double u = (s * h) / a, v = (dir * q) / a;
                if (u < 0 || v < 0 || u + v > 1) continue;
                if ((e2 * q) / a > 0) hits++;
            }
            return hits % 2 == 1;
        }

        private static Point3d ClosestOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c)
        {
            var n = Vector3d.CrossProduct(b - a, c - a);
            if (n.Unitize())
            {
                var q = p - n * ((p - a) * n);
                if (Side(a, b, q, n) >= 0 && Side(b, c, q, n) >= 0 && Side(c, a, q, n) >= 0) return q;
            }
            return new[] { OnSegment(p, a, b), OnSegment(p, b, c), OnSegment(p, c, a) }.OrderBy(x => x.DistanceTo(p)).First();
        }

        private static double Side(Point3d a, Point3d b, Point3d q, Vector3d n) => Vector3d.CrossProduct(b - a, q - a) * n;

        private static Point3d OnSegment(Point3d p, Point3d a, Point3d b)
        {
            var d = b - a; double l2 = d * d;
            double t = l2 > 0 ? Math.Max(0, Math.Min(1, ((p - a) * d) / l2)) : 0;
            return a + d * t;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => Vertices.Count == 0 ? BoundingBox.Empty : new BoundingBox(Vertices.ToArray());
        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < Vertices.Count; i++) { var v = Vertices[i]; v.Transform(xform); Vertices[i] = v; }
            return true;
        }
    }
}
