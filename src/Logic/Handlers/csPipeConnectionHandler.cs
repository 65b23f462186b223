/*
 * Builds the centreline polyline for a branch that runs from one end of a first pipe into the side
 * of a second pipe. GetNewBranchYEPlyln picks the first pipe's end nearest the pick point and
 * finds a target on the second pipe, shifted along it by the gap distance. Depending on the
 * connectPipesBranchYEType setting, it adds either a straight line or a 45° entry stub from
 * GetYEEntrySegments reached by axis-aligned legs. The pieces are then joined, converted to a
 * polyline and simplified.
 */
using GarvaVan.Properties;
using Rhino;
using Rhino.Geometry;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csPipeConnectionHandler
    {

        /// <summary>
        /// The selection point decides two things: which end of the first pipe is connected, and on
        /// which side of the foot point the branch meets the second pipe.
        /// </summary>
        internal static Polyline GetNewBranchYEPlyln(Rhino.DocObjects.ObjRef firstPipeRef, Rhino.DocObjects.ObjRef secondPipeRef, Point3d selectionPt)
        {
            Polyline polyline = new Polyline();
            // A curve with no sub-segments gives an empty array, so the whole curve stands in as
            // its single segment.
            Curve[] firstPipeSegments = firstPipeRef.Curve().DuplicateSegments();
            if (firstPipeSegments.Count() == 0)
                firstPipeSegments = new Curve[] { firstPipeRef.Curve() };

            Curve firstPipeCurve = firstPipeRef.Curve();
            Curve secondPipeCurve = secondPipeRef.Curve();

            Point3d pt1;
            if (firstPipeCurve.PointAtStart.DistanceTo(selectionPt) < firstPipeCurve.PointAtEnd.DistanceTo(selectionPt))
                pt1 = firstPipeCurve.PointAtStart;
            else
                pt1 = firstPipeCurve.PointAtEnd;

            secondPipeCurve.ClosestPoint(pt1, out double out_t);

            Vector3d tangent = secondPipeCurve.TangentAt(out_t);
            double dist = pt1.DistanceTo(secondPipeCurve.PointAt(out_t));

            Point3d plusPov = secondPipeCurve.PointAt(out_t);
            Point3d minusPov = secondPipeCurve.PointAt(out_t);

            // The foot point is shifted both ways along the unit tangent by the gap length, which
            // gives a 45° approach when pt1 lies square to the pipe. For example, pt1 (0,5,0) over
            // a pipe on the X axis gives foot (0,0,0), dist 5, and candidates (5,0,0) and
            // (-5,0,0).
            plusPov.Transform(Transform.Translation(tangent * dist));
            minusPov.Transform(Transform.Translation(-tangent * dist));

            Point3d pt2;

            // The candidate nearer the pick point wins; a pick at (3,4,0) is about 4.47 from
            // (5,0,0) and 8.94 from (-5,0,0).
            if (selectionPt.DistanceTo(plusPov) < selectionPt.DistanceTo(minusPov))
                pt2 = plusPov;
            else
                pt2 = minusPov;

            List<Curve> segments = firstPipeSegments.ToList();

            // Any other setting value adds no connecting piece, so only the first pipe's own
            // segments are joined.
            if (Settings.Default.connectPipesBranchYEType == "StraightLine")
                segments.Add(new Line(pt1, pt2).ToNurbsCurve());
            else if (Settings.Default.connectPipesBranchYEType == "With45Elbow")
            {
                double entryLength = GetYEEntryLength(firstPipeRef);
                List<Curve> entrySegments = GetYEEntrySegments(pt1, pt2, tangent, entryLength);
                segments.AddRange(entrySegments);
                // pt2 moves to the outer end of the entry stub, so the legs below end there and
                // not on the second pipe.
                pt2 = entrySegments.Last().PointAtEnd;
                // Legs run in X, then Y, then Z: from (0,0,0) to (4,3,2) they pass (4,0,0) and
                // (4,3,0); a leg has zero length where coordinates already agree.
                segments.Add(new Line(pt1, new Point3d(pt2.X, pt1.Y, pt1.Z)).ToNurbsCurve());
                segments.Add(new Line(new Point3d(pt2.X, pt1.Y, pt1.Z), new Point3d(pt2.X, pt2.Y, pt1.Z)).ToNurbsCurve());
                segments.Add(new Line(new Point3d(pt2.X, pt2.Y, pt1.Z), pt2).ToNurbsCurve());
            }

            // Joins within 0.1 and uses only the first joined curve. The conversion relies on the
            // joined result being made of straight pieces.
            Curve[] joinedCrvs = Curve.JoinCurves(segments, 0.1);
            joinedCrvs[0].TryGetPolyline(out Polyline joinedPln);
            PolylineCurve pln = new PolylineCurve(joinedPln);
            for (int i = 0; i < pln.PointCount; i++)
                polyline.Add(pln.Point(i));
            polyline.Reverse();

            // Simplifying lets collinear legs merge into single spans within 0.1 and the document
            // angle tolerance.
            Curve simplifiedCrv = polyline.ToNurbsCurve().Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
            simplifiedCrv.TryGetPolyline(out Polyline result);
            return result;
        }

        /// <summary>
        /// Strips the DN and Ø markers, keeps any part before the first x and triples it: DN100
        /// gives 300 and Ø110x4.2 gives 330. The object needs an NPDimension user string that
        /// parses with invariant culture.
        /// </summary>
        private static double GetYEEntryLength(Rhino.DocObjects.ObjRef firstPipeRef)
        {
            string dimension = firstPipeRef.Object().Attributes.GetUserString("NPDimension").Replace("DN", "").Replace("Ø", "");

            if (dimension.Contains("x"))
                return Convert.ToDouble(dimension.Split('x')[0], System.Globalization.CultureInfo.InvariantCulture) * 3;
            else
                return Convert.ToDouble(dimension, System.Globalization.CultureInfo.InvariantCulture) * 3;
        }

        /// <summary>
        /// Returns the chosen 45° stub from secondPt plus a leg of equal length from its end along
        /// its sideways offset. straightLineCrv matters only for its start, firstPt, which ranks
        /// the stubs.
        /// </summary>
        private static List<Curve> GetYEEntrySegments(Point3d firstPt, Point3d secondPt, Vector3d tangent, double YEEntryLength)
        {
            Curve straightLineCrv = new Line(firstPt, secondPt).ToNurbsCurve();

            Vector3d closestAxis = GetClosestAxis(tangent);
            var (turnAxis1, turnAxis2) = GetTurnAxes(closestAxis);

            Curve rawEntryCurve = new Line(secondPt, tangent, YEEntryLength).ToNurbsCurve();
            Dictionary<Curve, Vector3d> entryOptions = GetEntryOptionCurves(rawEntryCurve, turnAxis1, turnAxis2, secondPt, new Plane(secondPt, tangent));

            KeyValuePair<Curve, Vector3d> closestPair = GetClosestPair(entryOptions, straightLineCrv);

            return new List<Curve>
            {
                closestPair.Key,
                new Line(closestPair.Key.PointAtEnd, closestPair.Value, YEEntryLength).ToNurbsCurve()
            };
        }

        /// <summary>
        /// Ranks options by the distance from firstPt to each stub's end and returns the nearest
        /// one.
        /// </summary>
        private static KeyValuePair<Curve, Vector3d> GetClosestPair(Dictionary<Curve, Vector3d> curvesExtVecs, Curve straightLineCrv)
        {
            Dictionary<KeyValuePair<Curve, Vector3d>, double> distances = new Dictionary<KeyValuePair<Curve, Vector3d>, double>();

            foreach (KeyValuePair<Curve, Vector3d> curveExtVec in curvesExtVecs)
                distances.Add(curveExtVec, straightLineCrv.PointAtStart.DistanceTo(curveExtVec.Key.PointAtEnd));

            return distances.OrderBy(distance => distance.Value).FirstOrDefault().Key;
        }

        /// <summary>
        /// Eight stubs are built: the template turned ±45° about each turn axis, and each of those
        /// mirrored through the plane across the pipe at secondPt, which reverses their component
        /// along the tangent. Each stub maps to the vector from the nearest template point to its
        /// end. With an axis-aligned tangent, a forward stub of length L gets a sideways vector of
        /// about 0.71 L, while a mirrored stub clamps to secondPt and gets its whole length.
        /// </summary>
        private static Dictionary<Curve, Vector3d> GetEntryOptionCurves(Curve rawEntryCurve, Vector3d turnAxis1, Vector3d turnAxis2, Point3d secondPt, Plane plane)
        {
            Dictionary<Curve, Vector3d> entryOptions = new Dictionary<Curve, Vector3d>();
            List<Curve> curves = new List<Curve>();

            foreach (Vector3d turnAxis in new[] { turnAxis1, turnAxis2 })
            {
                foreach (double turnAngle in new[] { Math.PI / 4, -Math.PI / 4 })
                {
                    Curve turnedCurve = rawEntryCurve.DuplicateCurve();
                    turnedCurve.Rotate(turnAngle, turnAxis, secondPt);
                    curves.Add(turnedCurve);
                }
            }

            List<Curve> mirroredCurves = new List<Curve>();
            foreach (Curve curve in curves)
            {
                Curve mirroredCurve = curve.DuplicateCurve();
                mirroredCurve.Transform(Transform.Mirror(plane));
                mirroredCurves.Add(mirroredCurve);
            }

            curves.AddRange(mirroredCurves);

            foreach (Curve curve in curves)
            {
                rawEntryCurve.ClosestPoint(curve.PointAtEnd, out double t);
                entryOptions.Add(curve, curve.PointAtEnd - rawEntryCurve.PointAt(t));
            }

            return entryOptions;
        }

        /// <summary>
        /// Returns two world axes to turn about. The comparison is against the X and Y axes in
        /// either direction.
        /// </summary>
        private static (Vector3d, Vector3d) GetTurnAxes(Vector3d closestAxis)
        {
            // A tangent nearest X turns about Z and Y, one nearest Y about Z and X, and any other
            // about X and Y.
            if (closestAxis.IsParallelTo(Vector3d.XAxis) != 0)
                return (Vector3d.ZAxis, Vector3d.YAxis);
            else if (closestAxis.IsParallelTo(Vector3d.YAxis) != 0)
                return (Vector3d.ZAxis, Vector3d.XAxis);
            else
                return (Vector3d.XAxis, Vector3d.YAxis);
        }

        /// <summary>
        /// Takes the smallest angle to the six signed world axes. Ties go to X before Y before Z
        /// and to + before -, so (1,1,0) yields +X.
        /// </summary>
        private static Vector3d GetClosestAxis(Vector3d vector)
        {
            double xPlusAngle = Math.Abs(Vector3d.VectorAngle(vector, Vector3d.XAxis));
            double xMinusAngle = Math.Abs(Vector3d.VectorAngle(vector, -Vector3d.XAxis));
            double yPlusAngle = Math.Abs(Vector3d.VectorAngle(vector, Vector3d.YAxis));
            double yMinusAngle = Math.Abs(Vector3d.VectorAngle(vector, -Vector3d.YAxis));
            double zPlusAngle = Math.Abs(Vector3d.VectorAngle(vector, Vector3d.ZAxis));
            double zMinisAngle = Math.Abs(Vector3d.VectorAngle(vector, -Vector3d.ZAxis));

            double closestAngle = new List<double> { xPlusAngle, xMinusAngle, yPlusAngle, yMinusAngle, zPlusAngle, zMinisAngle }.Min();

            if (closestAngle == xPlusAngle)
                return Vector3d.XAxis;
            else if (closestAngle == xMinusAngle)
                return -Vector3d.XAxis;
            else if (closestAngle == yPlusAngle)
                return Vector3d.YAxis;
            else if (closestAngle == yMinusAngle)
                return -Vector3d.YAxis;
            else if (closestAngle == zPlusAngle)
                return Vector3d.ZAxis;
            else if (closestAngle == zMinisAngle)
                return -Vector3d.ZAxis;

            return Vector3d.XAxis;
        }
    }
}
