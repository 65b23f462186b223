// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Input.Custom GetPoint, GetLine, GetCircle, GetOption and GetString.
using System;
using Rhino.Commands;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    /// <summary>Gets a point typed as "x,y,z" (or "x,y" on z = 0), optionally constrained to a curve or face.</summary>
    public class GetPoint : GetBaseClass
    {
        Curve curve;
        BrepFace face;
        bool offObject;

        /// <summary>Typed points are moved onto the curve (kept as typed when picking off it is allowed).</summary>
        public bool Constrain(Curve curve, bool allowPickingPointOffObject)
        {
            this.curve = curve; face = null; offObject = allowPickingPointOffObject;
            return curve != null;
        }

        /// <summary>Typed points are moved onto the face (kept as typed when picking off it is allowed).</summary>
        public bool Constrain(BrepFace face, bool allowPickingPointOffObject)
        {
            this.face = face; curve = null; offObject = allowPickingPointOffObject;
            return face != null;
        }

        public GetResult Get()
        {
            point = Point3d.Unset;
            return Run(line =>
            {
                if (!acceptPoint || !TryPoint(line, out Point3d p)) return null;
                point = offObject ? p : OnConstraint(p);
                return GetResult.Point;
            });
        }

        Point3d OnConstraint(Point3d p)
        {
            if (curve != null && curve.ClosestPoint(p, out double t)) return curve.PointAt(t);
            if (face != null && face.ClosestPoint(p, out double u, out double v)) return face.PointAt(u, v);
            return p;
        }
    }

    /// <summary>Gets a line from two points (the first may be given).</summary>
    public class GetLine : IDisposable
    {
        Point3d first = Point3d.Unset;

        public bool AcceptZeroLengthLine { get; set; }

        public void SetFirstPoint(Point3d point) => first = point;

        public Result Get(out Line line)
        {
            line = Line.Unset;
            Point3d a = first;
            if (a == Point3d.Unset)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt("Start of line");
                if (gp.Get() != GetResult.Point) return gp.CommandResult();
                a = gp.Point();
            }
            while (true)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt("End of line");
                if (gp.Get() != GetResult.Point) return gp.CommandResult();
                if (gp.Point() == a && !AcceptZeroLengthLine) { RhinoApp.WriteLine("The line has no length."); continue; }
                line = new Line(a, gp.Point());
                return Result.Success;
            }
        }

        public void Dispose() { }
    }

    /// <summary>Gets a circle in a world-XY-parallel plane from its centre and a radius (a number or a point on it), or
    /// with the option 3Point the circle through three points (a circular edge in any plane).</summary>
    public class GetCircle : IDisposable
    {
        public Result Get(out Circle circle)
        {
            circle = default(Circle);
            var gp = new GetPoint();
            gp.SetCommandPrompt("Center of circle");
            gp.AddOption("3Point");
            var first = gp.Get();
            if (first == GetResult.Option) return GetThreePoint(out circle);
            if (first != GetResult.Point) return gp.CommandResult();
            Point3d center = gp.Point();
            while (true)
            {
                var gr = new GetPoint();
                gr.SetCommandPrompt("Radius");
                gr.AcceptString(true);
                var r = gr.Get();
                double radius;
                if (r == GetResult.Point) radius = gr.Point().DistanceTo(center);
                else if (r == GetResult.String) { if (!GetBaseClass.TryNumber(gr.StringResult(), out radius)) radius = -1; }
                else return gr.CommandResult();
                if (radius <= 0) { RhinoApp.WriteLine("The radius must be a positive number."); continue; }
                circle = new Circle(new Plane(center, new Vector3d(0, 0, 1)), radius);
                return Result.Success;
            }
        }

        static Result GetThreePoint(out Circle circle)
        {
            circle = default(Circle);
            var points = new Point3d[3];
            for (int i = 0; i < 3; i++)
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt(new[] { "First", "Second", "Third" }[i] + " point on circle");
                if (gp.Get() != GetResult.Point) return gp.CommandResult();
                points[i] = gp.Point();
            }
            var arc = new Arc(points[0], points[1], points[2]);
            if (!arc.IsValid) { RhinoApp.WriteLine("The points are on a line."); return Result.Failure; }
            circle = new Circle(arc.Plane, arc.Radius);
            return Result.Success;
        }

        public void Dispose() { }
    }

    /// <summary>Gets one of its options.</summary>
    public class GetOption : GetBaseClass
    {
        public GetResult Get() => Run(line => null);
    }

    /// <summary>Gets the whole typed line as text.</summary>
    public class GetString : GetBaseClass
    {
        public GetString() { AcceptString(true); }

        public GetResult Get() => Run(line => null);
    }
}
