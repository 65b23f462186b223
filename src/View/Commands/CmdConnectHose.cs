/*
 * Joins two selected curves, each an open hose path or a closed connection circle, with a
 * curvature-continuous blend. A shared point in the gap between the two selections decides which
 * end of each curve is used, and each end becomes a short straight helper line for the blend to
 * start from. If no selected object carries a HosePLK user string, the blend is added as a new
 * curve and turned into a hose from the specs picked in FormSelectHose. Otherwise the blend and
 * the tagged hose paths are joined into the first path, and the hose is rebuilt from that path's
 * stored attributes through CmdMakeHose.makeHose.
 */
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


namespace GarvaVan.View.Commands {

    public class CmdConnectHose : Command {
        public CmdConnectHose() { Instance = this; }

        public static CmdConnectHose Instance { get; private set; }

        public override string EnglishName => "npConnectHose";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) {

            // The blend uses only the first two selected curves, but the hose lookup and the merge
            // below look at every selected object.
            Result ret = RhinoGet.GetMultipleObjects("Select 2 hose curves or connection circles", true, ObjectType.Curve, out var connRefs);
            if (ret != Result.Success) return ret;
            if (connRefs.Count() < 2) {
                csLogger.msgBox("Please select 2 curves");
                return Result.Cancel;
            }

            Point3d midRefPt = GetMidRefPt(connRefs);
            Curve blendCrv1 = GetToBlendCurve(connRefs[0], midRefPt);
            Curve blendCrv2 = GetToBlendCurve(connRefs[1], midRefPt);

            // Each helper curve starts at the hose end or circle center, so the parameter closest
            // to its start point marks where the blend attaches.
            blendCrv1.ClosestPoint(blendCrv1.PointAtStart, out var param1);
            blendCrv2.ClosestPoint(blendCrv2.PointAtStart, out var param2);

            Curve blendCrv = Curve.CreateBlendCurve(blendCrv1, param1, true, BlendContinuity.Curvature, blendCrv2, param2, true, BlendContinuity.Curvature);

            // A result of -1 means no selection carries a HosePLK tag, so a new hose is made from
            // the blend instead of extending one.
            int layerIndex = GetHoseLayerIndex(connRefs);
            if (layerIndex == -1) {
                // The blend is added to the document first so that its layer's full path can be
                // passed to the form.
                var guid = doc.Objects.AddCurve(blendCrv);
                var objRef = new ObjRef(guid);

                FormSelectHose formSelectHose = new FormSelectHose(doc.Layers[objRef.Object().Attributes.LayerIndex].FullPath);
                formSelectHose.BringToFront();
                formSelectHose.ShowDialog();

                // The form reports its result through static fields; if Select was not clicked,
                // the command ends with Nothing.
                if (!FormSelectHose.selectClicked) return Result.Nothing;
                int layerIdx = GarvaVan.View.Forms.FormSelectHose.layerIndex;
                string selSpecName = GarvaVan.View.Forms.FormSelectHose.hoseType;
                string capVar = GarvaVan.View.Forms.FormSelectHose.cap;
                double bendRadius = GarvaVan.View.Forms.FormSelectHose.bendRad;
                double kgWeight = GarvaVan.View.Forms.FormSelectHose.weightKgM;

                CmdMakeHose.makeHose(new RhinoObject[] { objRef.Object() }, layerIdx, GarvaVan.View.Forms.FormSelectHose.extDia, doc, selSpecName, capVar, bendRadius, kgWeight);
            } else {
                try {
                    // Any exception from the merge, including a malformed HosePLK or a missing
                    // stored attribute, is shown to the user as a failure.
                    MergeBlendCrv(connRefs, blendCrv, layerIndex);
                } catch (Exception ex) {
                    doc.Views.Redraw();
                    csLogger.msgBox("Hose connection failed: " + ex.Message);
                    return Result.Failure;
                }
            }

            doc.Views.Redraw();
            csLogger.log("Hose connected.");
            return Result.Success;
        }

        /// <summary>
        /// Finds a reference point in the gap between the two curves: a closed curve stands in by
        /// its bounding-box center, and two open curves use the midpoint of their closest pair of
        /// ends, e.g. c1 ending at (0,0,0) and c2 starting at (10,0,0) gives es = 10, the minimum,
        /// and returns (5,0,0).
        /// </summary>
        private Point3d GetMidRefPt(ObjRef[] connRefs) {
            var c1 = connRefs[0].Curve();
            var c2 = connRefs[1].Curve();
            if (c1.IsClosed && c2.IsClosed) {
                return (c1.GetBoundingBox(true).Center + c2.GetBoundingBox(true).Center) / 2;
            } else if (c1.IsClosed) {
                // With one closed curve, the open curve's closest point to the circle center is
                // paired with that center.
                c2.ClosestPoint(c1.GetBoundingBox(true).Center, out var t);
                return (c2.PointAt(t) + c1.GetBoundingBox(true).Center) / 2;
            } else if (c2.IsClosed) {
                c1.ClosestPoint(c2.GetBoundingBox(true).Center, out var t);
                return (c1.PointAt(t) + c2.GetBoundingBox(true).Center) / 2;
            } else {
                double ss = c1.PointAtStart.DistanceTo(c2.PointAtStart);
                double se = c1.PointAtStart.DistanceTo(c2.PointAtEnd);
                double es = c1.PointAtEnd.DistanceTo(c2.PointAtStart);
                double ee = c1.PointAtEnd.DistanceTo(c2.PointAtEnd);
                double min = new[] { ss, se, es, ee }.Min();
                // On equal distances the checks prefer start-start, then start-end, then
                // end-start.
                if (ss == min) return (c1.PointAtStart + c2.PointAtStart) / 2;
                else if (se == min) return (c1.PointAtStart + c2.PointAtEnd) / 2;
                else if (es == min) return (c1.PointAtEnd + c2.PointAtStart) / 2;
                else return (c1.PointAtEnd + c2.PointAtEnd) / 2;
            }
        }

        private void MergeBlendCrv(ObjRef[] connRefs, Curve blendCrv, int hoseLayerIndex) {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<Guid> hoseGuids = connRefs.Where(r => r.Object().Attributes.LayerIndex == hoseLayerIndex).Select(r => r.ObjectId).ToList();
            // Each selected object is swapped for the curve its HosePLK guid refers to; a missing
            // or malformed string throws, and the command reports the failure.
            hoseGuids = hoseGuids.Select(r => new Guid(new ObjRef(r).Object().Attributes.GetUserString("HosePLK"))).ToList();
            // The delete and replace handlers are detached while geometry is swapped so these
            // edits do not trigger them, and the finally block reattaches them even when a step
            // throws.
            RhinoDoc.DeleteRhinoObject -= csEventHandler.onDelete;
            RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
            try {
                // The first tagged path is the master that grows: the blend is joined onto it
                // first, then each later path is joined to it and deleted, and only the first
                // curve returned by JoinCurves at 0.1 tolerance is kept each time.
                Guid masterHoseGuid = hoseGuids[0];
                for (int i = 0; i < hoseGuids.Count; i++) {
                    if (i == 0) {
                        Curve crv1 = Curve.JoinCurves(new Curve[] {
                            new ObjRef(hoseGuids[i]).Curve(),
                            blendCrv
                        }, 0.1)[0];
                        doc.Objects.Replace(masterHoseGuid, crv1, true);
                    } else {
                        Curve crv1 = Curve.JoinCurves(new Curve[] {
                            new ObjRef(hoseGuids[i]).Curve(),
                            new ObjRef(hoseGuids[0]).Curve()
                        }, 0.1)[0];
                        doc.Objects.Replace(masterHoseGuid, crv1, true);
                        doc.Objects.Delete(new ObjRef(hoseGuids[i]), true, true);

                    }
                }
                RhinoObject masterRhObj = new ObjRef(masterHoseGuid).Object();
                // cleanHose runs for every PLK guid, including those just deleted, before the
                // master's stored hose attributes are read back.
                foreach (var plkGuid in hoseGuids) csEventHandler.cleanHose(plkGuid.ToString(), doc);
                string sizeVal = masterRhObj.Attributes.GetUserString("NPDimension");
                string layerVal = masterRhObj.Attributes.GetUserString("NPHoseType");
                string od = masterRhObj.Attributes.GetUserString("NPOuterDiameter");
                string bendRadius = masterRhObj.Attributes.GetUserString("NPBendRadius");
                string kgWeight = masterRhObj.Attributes.GetUserString("NPWeightKgm");
                // An "Unknown" weight, as makeHose stores -1, becomes -1 again so it parses.
                kgWeight = kgWeight == "Unknown" ? "-1" : kgWeight;
                // Stored numbers are parsed with the invariant culture; a missing attribute gives
                // a null string, and double.Parse throws on null.
                double odVal = double.Parse(od, CultureInfo.InvariantCulture);
                double bendRad = double.Parse(bendRadius, CultureInfo.InvariantCulture);
                double kgM = double.Parse(kgWeight, CultureInfo.InvariantCulture);

                CmdMakeHose.makeHose(new[] { masterRhObj }, masterRhObj.Attributes.LayerIndex, odVal, doc, layerVal, sizeVal, bendRad, kgM);
            } finally {
                RhinoDoc.DeleteRhinoObject += csEventHandler.onDelete;
                RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
            }

        }

        /// <summary>
        /// Returns the layer of the first selected object with a non-blank HosePLK user string, or
        /// -1 when none has one.
        /// </summary>
        private int GetHoseLayerIndex(ObjRef[] connRefs) {
            var obj2Works = connRefs.Where(r => !string.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("HosePLK"))).FirstOrDefault();
            if (obj2Works == null) return -1;
            return obj2Works.Object().Attributes.LayerIndex;
        }

        /// <summary>
        /// Builds a 50-unit helper line at the connection point of a curve, aligned with the hose
        /// axis there, to serve as one side of the blend.
        /// </summary>
        private Curve GetToBlendCurve(ObjRef objRef, Point3d midRefPt) {
            Curve crv = objRef.Curve();

            Plane posPlane;
            if (crv.IsClosed) {
                var bbox = crv.GetBoundingBox(true);
                Point3d center = bbox.Center;
                // For a closed curve, the curve's own plane gives the axis as its normal, and the
                // plane origin is moved to the bounding-box center.
                crv.TryGetPlane(out posPlane);
                posPlane.Translate(center - posPlane.Origin);
            } else {
                // For an open curve, the end nearer to midRefPt is used, with the tangent at that
                // end as the plane normal.
                Point3d plPt = crv.PointAtStart.DistanceTo(midRefPt) < crv.PointAtEnd.DistanceTo(midRefPt) ? crv.PointAtStart : crv.PointAtEnd;
                Vector3d plVect = crv.PointAtStart.DistanceTo(midRefPt) < crv.PointAtEnd.DistanceTo(midRefPt) ? crv.TangentAtStart : crv.TangentAtEnd;
                posPlane = new Plane(plPt, plVect);
            }

            // Two lines run along the plane's Z axis, one each way; the one whose midpoint lies
            // farther from midRefPt is returned, and both start at the plane origin.
            Curve crvA = new Line(Point3d.Origin, new Point3d(0, 0, 50)).ToNurbsCurve();
            Curve crvB = new Line(Point3d.Origin, new Point3d(0, 0, -50)).ToNurbsCurve();
            crvA.Transform(Transform.PlaneToPlane(Plane.WorldXY, posPlane));
            crvB.Transform(Transform.PlaneToPlane(Plane.WorldXY, posPlane));
            return crvA.PointAtNormalizedLength(0.5).DistanceTo(midRefPt) > crvB.PointAtNormalizedLength(0.5).DistanceTo(midRefPt) ?
                crvA : crvB;
        }
    }
}
