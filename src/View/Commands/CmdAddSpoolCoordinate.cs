/*
 * Rhino command that labels points on a picked curve with leaders holding location text. The
 * curve's movement user strings are read once, then doubled and negated into an offset that goes
 * to csSpoolHandler.getLocationString with each point. A rectangle drawn around the curve's
 * enlarged bounding box decides which way each leader points. Points are picked in a loop that
 * adds one leader per point and stops when the user gives anything other than a point.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using GarvaVan.Logic.Handlers;
using System.Globalization;

namespace GarvaVan.View.Commands
{
    public class CmdAddSpoolCoordinate : Rhino.Commands.Command
    {
        public CmdAddSpoolCoordinate()
        {
            Instance = this;
        }
        public static CmdAddSpoolCoordinate Instance { get; private set; }
        public override string EnglishName => "npAddSpoolCoordinate";

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            var result = Rhino.Input.RhinoGet.GetOneObject("Select an isometry spool curve", false, Rhino.DocObjects.ObjectType.Curve, out ObjRef objRef);
            if (result != Rhino.Commands.Result.Success)
                return result;

            // A blank or missing X movement string ends the command with Failure before any
            // parsing; the strings are parsed with the invariant culture, so they must use a dot
            // as the decimal separator.
            if (string.IsNullOrWhiteSpace(objRef.Object().Attributes.GetUserString("NPXMovement")))
                return Rhino.Commands.Result.Failure;
            // Example: an X movement of "7.5" gives x = 15, so the offset sent with every point
            // has an X of -15.
            double x = 2 * double.Parse(objRef.Object().Attributes.GetUserString("NPXMovement"), CultureInfo.InvariantCulture);
            double y = 2 * double.Parse(objRef.Object().Attributes.GetUserString("NPYMovement"), CultureInfo.InvariantCulture);
            double z = 2 * double.Parse(objRef.Object().Attributes.GetUserString("NPZMovement"), CultureInfo.InvariantCulture);

            double refLineLength = 125;
            BoundingBox bbox = objRef.Geometry().GetBoundingBox(true); bbox.Inflate(200);
            Plane plane = new Plane(bbox.Center, new Vector3d(1, 1, -1));
            // Closed rectangle at Z = 0 around the bounding box, which has been enlarged by 200 on
            // every side; each leader runs toward the nearest spot on this rectangle, so labels
            // point outward, past the curve.
            Curve refCurve = new Polyline(new[] {
                new Point3d(bbox.Min.X, bbox.Min.Y, 0),
                new Point3d(bbox.Min.X, bbox.Max.Y, 0),
                new Point3d(bbox.Max.X, bbox.Max.Y, 0),
                new Point3d(bbox.Max.X, bbox.Min.Y, 0),
                new Point3d(bbox.Min.X, bbox.Min.Y, 0)
            }).ToNurbsCurve();

            while (true)
            {
                GetPoint gp = new GetPoint();
                gp.SetCommandPrompt("Select point");
                gp.AcceptNothing(false);
                gp.Constrain(objRef.Curve(), false);
                GetResult get = gp.Get();

                if (get == GetResult.Point)
                {
                    Point3d point = gp.Point();

                    string text = csSpoolHandler.getLocationString(point, new Vector3d(-x, -y, -z));
                    // The nearest rectangle point is compared with the pick point flattened to Z =
                    // 0. The unit vector times 125 gives the leader's end in a plane whose axes
                    // are world X and Y. For example, a nearest side straight in -X gives an end
                    // at (-125, 0).
                    refCurve.ClosestPoint(point, out double t); Vector3d v = refCurve.PointAt(t) - new Point3d(point.X, point.Y, 0); v.Unitize();

                    Guid leaderID = doc.Objects.AddLeader(text, plane: new Plane(point, Vector3d.XAxis, Vector3d.YAxis),
                      new Point2d[] { new Point2d(0, 0), new Point2d(v.X * refLineLength, v.Y * refLineLength) });

                    // Styling is applied to the added leader's geometry and then CommitChanges
                    // writes it back: text height 2, scale 25, and no arrowhead.
                    Rhino.DocObjects.RhinoObject ro = new Rhino.DocObjects.ObjRef(leaderID).Object();
                    (ro as LeaderObject).LeaderGeometry.TextHeight = 2;
                    (ro as LeaderObject).LeaderGeometry.DimensionScale = 25;
                    ((ro as LeaderObject).LeaderGeometry).LeaderArrowType = Rhino.DocObjects.DimensionStyle.ArrowType.None;
                    ((ro as LeaderObject).LeaderGeometry).LeaderArrowSize = 1;
                    ro.CommitChanges();
                }
                else
                {
                    break;
                }
            }
            return Rhino.Commands.Result.Success;
        }
    }
}
