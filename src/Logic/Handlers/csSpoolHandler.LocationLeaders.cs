/*
 * Places text leaders in a Rhino document at marked point objects. Each leader is first pointed
 * outward toward the nearest edge of the points' padded bounding rectangle, then rotated and
 * lengthened until its collision shapes miss those of leaders already placed. Collision shapes are
 * made by adding a temporary leader, exploding it with the Explode command to get its text, boxing
 * that text, and deleting the temporaries. The partial also draws bevel alignment lines, rounds
 * doubles to five decimals and joins moved spool curves.
 */
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Objects;
using System.Globalization;
using Rhino.DocObjects;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        #region Spool Creation

        /// <summary>
        /// Draws three short lines from the end of bevel1 nearer to segment's start, each running
        /// along bevel2Tangent to the first intersection with segment. The lines' ids are appended
        /// to bevelDetailGuids.
        /// </summary>
        internal static void AddBevelAlignmentLines(
            ref List<Guid> bevelDetailGuids, Curve segment, Curve bevel1, Vector3d bevel2Tangent,
            RhinoDoc doc)
        {

            Point3d btPt1 = bevel1.PointAtNormalizedLength(0.07);
            Point3d btPt2 = bevel1.PointAtNormalizedLength(0.13);
            Point3d btPt3 = bevel1.PointAtNormalizedLength(0.19);

            Point3d btPt4 = bevel1.PointAtNormalizedLength(0.9299999999999999);
            Point3d btPt5 = bevel1.PointAtNormalizedLength(0.87);
            Point3d btPt6 = bevel1.PointAtNormalizedLength(0.81);


            Point3d chosenPt1, chosenPt2, chosenPt3;
            // Picks whichever end of bevel1 lies closer to segment.PointAtStart, judged by the
            // outermost sample of each end.
            if (btPt1.DistanceTo(segment.PointAtStart) < btPt4.DistanceTo(segment.PointAtStart))
            {
                chosenPt1 = btPt1;
                chosenPt2 = btPt2;
                chosenPt3 = btPt3;
            }
            else
            {
                chosenPt1 = btPt4;
                chosenPt2 = btPt5;
                chosenPt3 = btPt6;
            }

            Line bevelTan1 = new Line(chosenPt1, bevel2Tangent);
            Line bevelTan2 = new Line(chosenPt2, bevel2Tangent);
            Line bevelTan3 = new Line(chosenPt3, bevel2Tangent);

            CurveIntersections bevelIntersecPt1 = Intersection.CurveLine(segment, bevelTan1, 0.1, 0.1);
            CurveIntersections bevelIntersecPt2 = Intersection.CurveLine(segment, bevelTan2, 0.1, 0.1);
            CurveIntersections bevelIntersecPt3 = Intersection.CurveLine(segment, bevelTan3, 0.1, 0.1);

            // PointA is the hit on segment, the first curve passed to CurveLine; only the first
            // intersection found is used.
            bevelDetailGuids.Add(doc.Objects.AddCurve(new Line(chosenPt1, bevelIntersecPt1[0].PointA).ToNurbsCurve()));
            bevelDetailGuids.Add(doc.Objects.AddCurve(new Line(chosenPt2, bevelIntersecPt2[0].PointA).ToNurbsCurve()));
            bevelDetailGuids.Add(doc.Objects.AddCurve(new Line(chosenPt3, bevelIntersecPt3[0].PointA).ToNurbsCurve()));

        }

        /// <summary>
        /// Rounds by formatting with "F5" and parsing back, e.g. 1.234567 becomes "1.23457" and
        /// then 1.23457. The invariant culture keeps the decimal separator the same for both steps.
        /// </summary>
        internal static double ConvertTo5Decimal(double v)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            string str = v.ToString("F5", invariantCulture);
            return double.Parse(str, invariantCulture);
        }

        /// <summary>
        /// Returns the ids of the added leaders and deletes every input point object, including any
        /// whose leader was skipped. When fromIso is set, leaders lie in a plane with normal
        /// (1,1,-1) instead of world XY.
        /// </summary>
        internal static List<Guid> PlaceLocationLeaders(
            List<RhinoObject> leaderPtObjs, RhinoDoc doc, List<Guid> mainPipeGuids, bool fromIso = false)
        {
            BoundingBox bbox = BoundingBox.Empty;
            List<Point3d> orgPts =
                (from r in leaderPtObjs
                 select (r as PointObject).PointGeometry.Location).ToList();
            foreach (Point3d pt in orgPts)
                bbox.Union(pt);
            bbox.Inflate(100.0);

            Point3d center = bbox.Center;
            Plane plane = new Plane(center, new Vector3d(1.0, 1.0, -1.0));

            // Closed rectangle at z = 0 around the padded box; the closest point on it sets each
            // leader's starting outward direction.
            Curve boundary = new Polyline(new Point3d[5]
            {
                    new Point3d(bbox.Min.X, bbox.Min.Y, 0.0),
                    new Point3d(bbox.Min.X, bbox.Max.Y, 0.0),
                    new Point3d(bbox.Max.X, bbox.Max.Y, 0.0),
                    new Point3d(bbox.Max.X, bbox.Min.Y, 0.0),
                    new Point3d(bbox.Min.X, bbox.Min.Y, 0.0)
            }).ToNurbsCurve();

            Vector3d xAx = Vector3d.XAxis;
            Vector3d yAx = Vector3d.YAxis;
            if (fromIso)
            {
                xAx = plane.XAxis;
                yAx = plane.YAxis;
            }
            List<Guid> result = new List<Guid>();
            double leaderLen = 125.0;
            List<string> infoList = new List<string>();
            List<Brep> placedBreps = new List<Brep>();
            foreach (RhinoObject ldrLocPt in leaderPtObjs)
            {
                string info = ldrLocPt.Attributes.GetUserString("NPLocationInfo");
                Point3d pt = (ldrLocPt as PointObject).PointGeometry.Location;
                bool isSpoolLeader = ldrLocPt.Attributes.GetUserString("NPIsSpoolLeaderPt") == "true";
                bool isSpoolSplitLeader = (ldrLocPt.Attributes.GetUserString("NPIsSpoolSplitLeaderPt") == "true");
                // Overrides the initial 125: spool leaders are 240 long, all others 310.
                leaderLen = isSpoolLeader ? 240.0 : 310.0;
                boundary.ClosestPoint(pt, out double t);
                // The point is flattened to z = 0 so the direction stays in XY and points toward
                // the nearest rectangle edge.
                Vector3d direction = boundary.PointAt(t) - new Point3d(pt.X, pt.Y, 0.0);
                direction.Unitize();
                List<Brep> currentBreps = GetBBoxBreps(info, pt, xAx, yAx, direction, leaderLen, isSpoolLeader, isSpoolSplitLeader);
                int tryCount = 0;
                Vector3d firstDirection = new Vector3d(direction);
                double leaderLenStore = leaderLen;
                // Each try rotates the direction 15° (π/12) about Z. At tries 21 and 42 the length
                // also grows by a factor of 1 + 1/1.7. For a spool leader that gives 240 → about
                // 381.2 → about 605.4.
                while (LeaderLocNotValid(placedBreps, currentBreps) && tryCount < 63)
                {
                    if (tryCount == 21 || tryCount == 42) leaderLen += leaderLen / 1.7;
                    direction.Rotate(0.2617993877991494, Vector3d.ZAxis);
                    currentBreps = GetBBoxBreps(info, pt, xAx, yAx, direction, leaderLen, isSpoolLeader, isSpoolSplitLeader);
                    ++tryCount;
                }
                // If the loop reaches 63 tries, the first direction and length are restored and
                // the leader is placed there, even if it collides.
                if (tryCount == 63)
                {
                    direction = firstDirection;
                    leaderLen = leaderLenStore;
                }
                // A leader lying along a main pipe curve is turned one more 15° step. This step is
                // not checked again for collisions.
                if (IsOverlappingWithPipeLines(pt, direction, mainPipeGuids, leaderLen)) direction.Rotate(0.2617993877991494, Vector3d.ZAxis);
                

                // Leaders whose text starts with "FR" are placed only once per text. Later
                // duplicates are dropped after their search has run.
                if (info.StartsWith("FR") && infoList.Contains(info)) continue;

                // The 2D points are in the plane's own coordinates, with (0,0) at the point and
                // the tip at direction × length along xAx and yAx.
                Guid id = doc.Objects.AddLeader(info, new Plane(pt, xAx, yAx),
                    new Point2d[2]
                    {
                    new Point2d(0.0, 0.0),
                    new Point2d(direction.X * leaderLen, direction.Y * leaderLen)
                    });
                result.Add(id);
                RhinoObject rObj = new ObjRef(id).Object();
                (rObj as LeaderObject).LeaderGeometry.TextHeight = 2.0;
                (rObj as LeaderObject).LeaderGeometry.DimensionScale = 25.0;
                (rObj as LeaderObject).LeaderGeometry.LeaderArrowType =
                    isSpoolLeader ? DimensionStyle.ArrowType.SolidTriangle : DimensionStyle.ArrowType.None;
                (rObj as LeaderObject).LeaderGeometry.LeaderArrowType =
                    isSpoolSplitLeader ? DimensionStyle.ArrowType.Dot : (rObj as LeaderObject).LeaderGeometry.LeaderArrowType;
                (rObj as LeaderObject).LeaderGeometry.LeaderArrowSize = 1.0;

                // Commit applies the text, scale and arrow settings. A split-leader dot replaces
                // the triangle or no-arrow choice made just above.
                rObj.CommitChanges();
                infoList.Add(info);

                // Collision shapes are rebuilt for the final direction and length, since the reset
                // or the pipe rotation may have changed them since the loop.
                List<Brep> brepList = GetBBoxBreps(info, pt, xAx, yAx, direction, leaderLen, isSpoolLeader, isSpoolSplitLeader);
                placedBreps.AddRange(brepList);

            }
            foreach (RhinoObject rObj in leaderPtObjs)
                doc.Objects.Delete(rObj, true, true);
            return result;

        }

        /// <summary>
        /// Returns true only when some pipe curve overlaps the leader line along a stretch; a
        /// simple crossing does not count. The line is built in world coordinates from pt along
        /// dirVec. Pipes that can't be read as curves, or that throw, are passed over.
        /// </summary>
        private static bool IsOverlappingWithPipeLines(Point3d pt, Vector3d dirVec, List<Guid> mainPipeGuids, double leaderLen)
        {
            Line ldrLn = new Line(pt, dirVec ,leaderLen);
            Curve ldrCurve = ldrLn.ToNurbsCurve();
            foreach (Guid pGuid in mainPipeGuids)
            {
                try
                {
                    Curve pCurve = new ObjRef(pGuid).Curve();
                    if (pCurve == null) continue;
                    CurveIntersections curveIntersections = Intersection.CurveCurve(pCurve, ldrCurve, 0.1, 0.1);
                    if (curveIntersections == null) continue;
                    if (curveIntersections.Count == 0) continue;
                    if (curveIntersections.Where(r => r.IsOverlap).FirstOrDefault() != null)
                        return true;
                }
                catch { }
                
            }
            return false;
        }

        /// <summary>
        /// True as soon as any current shape and any placed shape meet in intersection curves;
        /// point-only contact is ignored. With nothing placed yet, the first leader is always
        /// accepted.
        /// </summary>
        private static bool LeaderLocNotValid(List<Brep> placedBreps, List<Brep> currentBreps)
        {
            if (placedBreps.Count == 0) return false;
            foreach (Brep cb in currentBreps)
                foreach (Brep pb in placedBreps)
                {
                    Curve[] overlapCurves;
                    Point3d[] points;
                    Intersection.BrepBrep(cb, pb, 0.1, out overlapCurves, out points);
                    if (overlapCurves == null) continue;
                    if (overlapCurves.Count() == 0) continue;
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Builds two collision shapes for a leader with these settings: a box around its text and
        /// a thin tube along its line. Both are built from a temporary styled leader that is added,
        /// exploded and deleted again.
        /// </summary>
        private static List<Brep> GetBBoxBreps(string info, Point3d pt, Vector3d xAx, Vector3d yAx, Vector3d dirVec, double leaderLen,bool isSpoolLeader, bool isSpoolSplitLeader)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Guid leadId = doc.Objects.AddLeader(info, new Plane(pt, xAx, yAx),
                    new Point2d[2]
                    {
                    new Point2d(0.0, 0.0),
                    new Point2d(dirVec.X * leaderLen, dirVec.Y * leaderLen)
                    });
            RhinoObject rInfo = new ObjRef(leadId).Object();
            (rInfo as LeaderObject).LeaderGeometry.TextHeight = 2.0;
            (rInfo as LeaderObject).LeaderGeometry.DimensionScale = 25.0;
            (rInfo as LeaderObject).LeaderGeometry.LeaderArrowType =
                    isSpoolLeader ? DimensionStyle.ArrowType.SolidTriangle : DimensionStyle.ArrowType.None;
            (rInfo as LeaderObject).LeaderGeometry.LeaderArrowType =
                    isSpoolSplitLeader ? DimensionStyle.ArrowType.Dot : (rInfo as LeaderObject).LeaderGeometry.LeaderArrowType;
            (rInfo as LeaderObject).LeaderGeometry.LeaderArrowSize = 1.0;
            rInfo.CommitChanges();

            List<RhinoObject> rObjs = UseExplodeCmd(rInfo);
            RhinoObject textObj = rObjs.Where(r => r is TextObject).FirstOrDefault();
            BoundingBox bbox =  textObj.Geometry.GetBoundingBox(true);
            // Stretching the text box 2000 up and down makes it a tall slab, so boxes from leaders
            // at different heights can still intersect. Inflate(2) adds a small margin.
            bbox.Union(bbox.Center + new Point3d(0, 0, 2000));
            bbox.Union(bbox.Center + new Point3d(0, 0, -2000));
            bbox.Inflate(2);
            List<Brep> breps = new List<Brep>();
            breps.Add(bbox.ToBrep());
            Plane ldrLnPlane = new Plane(pt, xAx, yAx);
            // The tube starts 10 units out from the point, so leaders sharing a start point don't
            // collide there. The line is drawn in world XY and then mapped into the leader plane.
            Curve ldrLn = new Line(new Point3d(10.0 * dirVec.X, 10.0 * dirVec.Y, 0), new Point3d(dirVec.X * leaderLen, dirVec.Y * leaderLen,0)).ToNurbsCurve();
            ldrLn.Transform(Transform.PlaneToPlane(Plane.WorldXY, ldrLnPlane));
            breps.Add(Brep.CreateThickPipe(ldrLn, 1,3,true, PipeCapMode.Flat, true, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians)[0]);
            // The temporary leader is deleted along with its exploded pieces; a failed delete is
            // ignored.
            rObjs.Add(rInfo);
            foreach (RhinoObject r in rObjs)
            {
                try
                {
                    doc.Objects.Delete(r, true, true);
                }
                catch { }
            }
                
            return breps;
        }

        /// <summary>
        /// Finds the objects made by exploding inputObj. It takes the runtime serial counter before
        /// and after the scripted Explode and collects every object still found with a serial in
        /// between. The object is made the only selection first, so the command acts on it alone.
        /// </summary>
        internal static List<RhinoObject> UseExplodeCmd(RhinoObject inputObj)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            doc.Objects.Select(inputObj.Id, true, true);
            uint nextRuntimeSerialNumber1 = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-Explode _enter", false);
            uint nextRuntimeSerialNumber2 = RhinoObject.NextRuntimeSerialNumber;
            List<RhinoObject> result = new List<RhinoObject>();
            for (uint id = nextRuntimeSerialNumber1; id < nextRuntimeSerialNumber2; ++id)
            {
                RhinoObject rObj = doc.Objects.Find(id);
                if (rObj != null)
                    result.Add(rObj);
            }
            return result;
        }
        
        /// <summary>
        /// Flattens all spool curves, translates each one in place by the vector from the origin to
        /// destiationPt, and joins them with tolerance 0.1.
        /// </summary>
        internal static Curve[] GetMainCurve(List<csSpool> spools, Point3d destiationPt)
        {
            List<Curve> curveList = spools.Select(r => r.Curves).SelectMany(c => c).ToList();
            curveList.ForEach(r => r.Translate(new Vector3d(destiationPt)));
            return Curve.JoinCurves(curveList,0.1);
        }

        #endregion
    }
}
