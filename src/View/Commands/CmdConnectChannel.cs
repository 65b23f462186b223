/*
 * Builds a connector solid between two channel curves and inserts it as a block instance. For each
 * picked curve, the end nearest the pick is found and a closed section is cut there from the brep
 * segments tagged with that curve's id. The two sections are lofted twice, once with the first
 * section reversed, and the loft with the larger cross-section halfway between them is kept. The
 * result becomes a new block definition named from the first curve's material and both curves'
 * dimensions, made unique with a _NUM suffix. Its instance takes the first curve's layer.
 */
using System;
using System.Linq;
using GarvaVan.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace GarvaVan.View.Commands
{
    public class CmdConnectChannel : Command
    {
        public CmdConnectChannel()
        {   Instance = this;}

        public static CmdConnectChannel Instance { get; private set; }

        public override string EnglishName => "npConnectChannel";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Any result other than a picked object, including cancel, ends the command with
            // Failure.
            var go = new GetObject();
            go.SetCommandPrompt("Select first channel curve");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            var get = go.Get();
            if (get != GetResult.Object)
                return Result.Failure;

            var firstObjRef = go.Object(0);
            // Clears the first pick so it does not stay selected during the second prompt.
            doc.Objects.UnselectAll();

            go = new GetObject();
            go.SetCommandPrompt("Select second channel curve");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            get = go.Get();
            if (get != GetResult.Object)
                return Result.Failure;

            var secondObjRef = go.Object(0);

            // The geometry must exist before the definition is added, and the instance id returned
            // here is what SetAttributes looks up.
            var channelConnectorBrep = BuildChannelConnectionGeometry(doc, firstObjRef, secondObjRef);
            var guid = AddInstanceObject(doc, channelConnectorBrep, firstObjRef, secondObjRef);
            SetAttributes(guid, firstObjRef);

            return Result.Success;
        }

        private void SetAttributes(Guid guid, ObjRef firstObjRef)
        {
            // The instance uses the first curve's layer and its colour follows that layer;
            // CommitChanges writes the edited attributes back to the document.
            var instanceObj = new ObjRef(guid).Object();
            instanceObj.Attributes.LayerIndex = firstObjRef.Object().Attributes.LayerIndex;
            instanceObj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
            instanceObj.CommitChanges();
        }

        private Guid AddInstanceObject(RhinoDoc doc, Brep channelConnectorBrep, ObjRef firstObjRef,
            ObjRef secondObjRef)
        {
            var thicFirst = firstObjRef.Object().Attributes.GetUserString("NPMaterial");

            var crvFirstDim = firstObjRef.Object().Attributes.GetUserString("NPDimension");
            var crvSecDim = secondObjRef.Object().Attributes.GetUserString("NPDimension");

            var originName = "CH_CONN_" + thicFirst + "_" + crvFirstDim + "_" + crvSecDim;

            var defName = originName;
            // Each clash bumps the suffix. If the base name exists it becomes name_NUM2; if that
            // exists too, the number after the last _NUM is read and raised to 3, and so on until
            // no definition has the name.
            while (doc.InstanceDefinitions.Find(defName) != null)
                if (defName.Contains("_NUM"))
                {

                    var num = GarvaVan.Logic.Extensions.StringExtensions.ToInt(defName.Split(new[] {"_NUM"}, StringSplitOptions.None).Last());
                    defName = defName.Replace("_NUM" + GarvaVan.Logic.Extensions.IntegerExtensions.ToStr(num),
                        "_NUM" + GarvaVan.Logic.Extensions.IntegerExtensions.ToStr(num + 1));
                }
                else
                {
                    defName += "_NUM2";
                }

            // The base point is the world origin and the instance is placed with a zero
            // translation, so the connector appears exactly where its geometry was built.
            var defIndex = doc.InstanceDefinitions.Add(defName, "GarvaVan Channel Connection", Point3d.Origin,
                channelConnectorBrep, new ObjectAttributes
                {
                    ColorSource = ObjectColorSource.ColorFromParent
                });
            var xform = Transform.Translation(Vector3d.Zero);
            return doc.Objects.AddInstanceObject(defIndex, xform);
        }

        private Brep BuildChannelConnectionGeometry(RhinoDoc doc, ObjRef firstObjRef, ObjRef secondObjRef)
        {
            var firstCrv = GetClosedCurveSection(doc, firstObjRef);
            var secCrv = GetClosedCurveSection(doc, secondObjRef);

            // Moving each seam to the point nearest the shared bounding box's max corner puts both
            // sections' starts on the same side, so the loft begins from matching points.
            var worldBb = firstCrv.GetBoundingBox(true);
            worldBb.Union(secCrv.GetBoundingBox(true));

            firstCrv.ClosestPoint(worldBb.Max, out var tFirst);
            secCrv.ClosestPoint(worldBb.Max, out var tSec);

            firstCrv.ChangeClosedCurveSeam(tFirst);
            secCrv.ChangeClosedCurveSeam(tSec);

            // Only the first surface returned by each loft is kept.
            var brep1 = Brep.CreateFromLoft(new[] {firstCrv, secCrv}, Point3d.Unset, Point3d.Unset,
                LoftType.Tight, false)[0];

            // Reversing the first section gives a second candidate matched in the opposite
            // direction, because the two sections' orientations are not known to agree.
            firstCrv.Reverse();

            var brep2 = Brep.CreateFromLoft(new[] {firstCrv, secCrv}, Point3d.Unset, Point3d.Unset,
                LoftType.Tight, false)[0];

            // The summed edge lengths are only logged; the choice between candidates is made by
            // SelectValidResult.
            var brep1TotalLength =
                brep1.DuplicateEdgeCurves().Select(r => r.GetLength()).Sum();
            var brep2TotalLength =
                brep2.DuplicateEdgeCurves().Select(r => r.GetLength()).Sum();

            csLogger.log(brep1TotalLength.ToString() + " - " + brep2TotalLength.ToString());

            // firstCrv is closed, so its start point is still the seam after Reverse, and the line
            // joins the two seams.
            var result = SelectValidResult(brep1, brep2, new Line(firstCrv.PointAtStart, secCrv.PointAtStart).ToNurbsCurve());
            return result;
        }

        private Brep SelectValidResult(Brep brep1, Brep brep2, Curve lineCurve)
        {
            // The cut plane sits halfway along the line and is perpendicular to it, so it slices
            // each candidate across its middle.
            var mid = lineCurve.PointAtNormalizedLength(0.5);
            lineCurve.ClosestPoint(mid, out var t);
            var tangent = lineCurve.TangentAt(t);

            var pl = new Plane(mid, tangent);

            // The cutter is a 2000 by 2000 square centred on the plane origin, so parts of a
            // candidate more than 1000 units from the midpoint within the plane are not cut.
            var planarBrep = Brep.CreatePlanarBreps(new Polyline(new[]
            {
                new Point3d(-1000, -1000, 0), new Point3d(1000, -1000, 0), new Point3d(1000, 1000, 0),
                new Point3d(-1000, 1000, 0), new Point3d(-1000, -1000, 0)
            }).ToNurbsCurve(), 0.1)[0];
            planarBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, pl));

            Intersection.BrepBrep(planarBrep, brep1, 0.1, out var crv1, out _);
            Intersection.BrepBrep(planarBrep, brep2, 0.1, out var crv2, out _);

            var pc1 = Curve.JoinCurves(crv1, 0.1);
            var pc2 = Curve.JoinCurves(crv2, 0.1);

            // Only the first joined curve of each cut is measured; the candidate with the larger
            // area wins, and a tie returns brep2. If a cut gives no planar region, indexing the
            // result throws.
            if (AreaMassProperties.Compute(Brep.CreatePlanarBreps(pc1, 0.1)[0], true, false, false, false).Area >
                AreaMassProperties.Compute(Brep.CreatePlanarBreps(pc2, 0.1)[0], true, false, false, false).Area)
                return brep1;
            return brep2;
        }

        private Curve GetClosedCurveSection(RhinoDoc doc, ObjRef objRef)
        {
            var selPt = objRef.SelectionPoint();
            var section = objRef.Curve();

            // The pick point is replaced by whichever curve end it is nearer, so the section is
            // taken at an end and not where the user clicked.
            selPt = selPt.DistanceTo(section.PointAtStart) < selPt.DistanceTo(section.PointAtEnd)
                ? section.PointAtStart
                : section.PointAtEnd;
            var planeBrep = GetClosestSegmentBrep(doc, selPt, objRef);

            section.ClosestPoint(selPt, out var t);
            // The perpendicular frame at that end orients the cutting square across the curve.
            section.PerpendicularFrameAt(t, out var plane);

            var planarBrep = Brep.CreatePlanarBreps(new Polyline(new[]
            {
                new Point3d(-1000, -1000, 0), new Point3d(1000, -1000, 0), new Point3d(1000, 1000, 0),
                new Point3d(-1000, 1000, 0), new Point3d(-1000, -1000, 0)
            }).ToNurbsCurve(), 0.1)[0];
            planarBrep.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
            Intersection.BrepBrep(planarBrep, planeBrep, 0.1, out var intersections, out _);

            // Only the first joined loop is returned.
            return Curve.JoinCurves(intersections, 0.1)[0];
        }

        private Brep GetClosestSegmentBrep(RhinoDoc doc, Point3d selPt, ObjRef objRef)
        {
            // Segments are the breps whose NPCurveGuid user string holds this curve's id; objects
            // of other geometry types are dropped.
            var segments = doc.Objects.FindByUserString("NPCurveGuid", objRef.ObjectId.ToString(), false)
                .Select(r => r.Geometry as Brep)
                .Where(r => r != null)
                .ToList();

            var closestSegments = new System.Collections.Generic.List<(Brep brep, double distance)>();

            foreach (var segment in segments)
            {
                var crvClosestPt = segment.ClosestPoint(selPt);
                var distance = selPt.DistanceTo(crvClosestPt);

                // Segments closer than 0.1 to the end point are skipped, so the result is the
                // nearest among those at least 0.1 away.
                if (distance < 0.1)
                    continue;

                closestSegments.Add((segment, distance));
            }

            // If no segment qualifies, First throws InvalidOperationException.
            var closestBrep = closestSegments.OrderBy(r => r.distance).First().brep;
            return closestBrep;
        }
    }
}
