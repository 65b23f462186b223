/*
 * Lets the user extend an existing pipe, channel or cable-tray center curve by drawing more
 * straight runs from a point on one of its end segments, optionally after inserting a pair of
 * 45-degree elbows. RunCommand resolves the picked object to its center curve, gets a start point
 * (directly or through Apply2Elbow), rebuilds the curve's vertex list trimmed back to that point,
 * then loops on GetLine, replacing the curve with a polyline and rebuilding the pipe or tray after
 * each line. getClosestEndSeg picks the first or last segment nearest a point and reports which
 * one, so vertex order can be flipped. Event handlers are switched off for the whole command and
 * switched back on at every exit path.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using System.Collections.Generic;


namespace GarvaVan
{
    /// <summary>
    /// Rhino command registered under the name npContinuePipe.
    /// </summary>
    public class CmdContinuePipe : Command
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently constructed command.
        /// </summary>
        private static CmdContinuePipe _instance;
        public CmdContinuePipe()
        {
            _instance = this;
        }

        public static CmdContinuePipe Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npContinuePipe"; }
        }
 

protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // Handlers stay off while the curve is being replaced many times, and are turned back
            // on when the drawing loop ends or the command stops early.
            csEventHandler.disableHandlers();

            // Any object type is accepted because the user may pick the generated pipe or tray
            // geometry rather than its center curve.
            var result = RhinoGet.GetOneObject("Select pipe, channel, or cabletray", false, ObjectType.AnyObject, out var objRef);
            if (result != Result.Success)
                { csEventHandler.AddHandlers(); return result; }


            // The picked object names its center curve's id in NPCurveGuid or, failing that, PLK;
            // the drawing loop stores the curve's own id in NPCurveGuid, so picking the curve
            // itself also resolves.
            var plkStr = objRef.Object().Attributes.GetUserString("NPCurveGuid")??objRef.Object().Attributes.GetUserString("PLK");    
            if (plkStr == null) { csLogger.log("PLEASE SELECT PIPE OBJECT!"); csEventHandler.AddHandlers(); return Result.Failure; }

            var curveRef = doc.Objects.FindId(new System.Guid(plkStr));

            // A curve with no separate segments is treated as one segment so getClosestEndSeg
            // always gets a non-empty array.
            var segments = (curveRef.Geometry as Curve).DuplicateSegments();
            if (segments.Count() == 0) segments = new Curve[] { curveRef.Geometry as Curve };

            var startPt = Point3d.Unset;
            var switchSeg = false;
            while (true)
            {
                var get = new GetPoint();
                get.SetCommandPrompt("Select start point");
                get.AddOption("Two45Elbow");
                // The start point must lie on whichever end segment is nearer where the object was
                // clicked.
                var (closestEndSegVerify, switchSegVerify) = getClosestEndSeg(segments, objRef.SelectionPoint());
                Curve closestEndSeg = closestEndSegVerify;
                switchSeg = switchSegVerify;
                get.Constrain(closestEndSeg, false);
                var rs = get.Get();
                if (get.CommandResult() != Result.Success)
                    { csEventHandler.AddHandlers(); return result; }
                if (rs == GetResult.Option)
                {
                    // Apply2Elbow replaces the curve and sets startPt to the elbows' end, so the
                    // curve object is fetched again below.
                    Apply2Elbow(ref segments, objRef, ref closestEndSeg, ref switchSeg, ref startPt, plkStr);
                    // A cancelled elbow prompt leaves the start point unset and the curve as it was.
                    if (startPt == Point3d.Unset)
                        { csEventHandler.AddHandlers(); return Result.Cancel; }
                    curveRef = new ObjRef(new System.Guid(plkStr)).Object();
                    break;
                }
                else
                {
                    startPt = get.Point();
                    break;
                }
            }



            var lstContuousPt = new List<Point3d>();

            var ptStart = (curveRef.Geometry as Curve).PointAtStart;
            var ptEnd = (curveRef.Geometry as Curve).PointAtEnd;

            // Segments are recomputed because the elbow option may have changed the curve.
            segments = (curveRef.Geometry as Curve).DuplicateSegments();
            if (segments.Count() == 0) segments = new Curve[] { curveRef.Geometry as Curve };

            var (closestEndSegTmp, switchSegTmp) = getClosestEndSeg(segments, startPt);
            Curve closestEndSeg2 = closestEndSegTmp;
            switchSeg = switchSegTmp;

            var startCommonPt = Point3d.Unset;

            // The curve end nearer the start point is dropped from the vertex list, which trims
            // the curve back to startPt before it is extended.
            if (startPt.DistanceTo(ptStart) < startPt.DistanceTo(ptEnd)) startCommonPt = ptStart;
            else startCommonPt = ptEnd;


            // Distance in model units under which a vertex counts as coincident with the dropped
            // end.
            var ignoreTol = 1e-1;
            if (curveRef.Geometry is PolyCurve plCurveTmp)
            {
                for (var i = 0; i < plCurveTmp.SegmentCount; i++)
                {
                    var plCv = plCurveTmp.SegmentCurve(i);
                    if (startCommonPt.DistanceTo(plCv.PointAtStart) < ignoreTol) continue;
                    if (startCommonPt.DistanceTo(plCv.PointAtStart) < ignoreTol) continue;
                    lstContuousPt.Add(plCv.PointAtStart);
                    lstContuousPt.Add(plCv.PointAtEnd);
                }

            }
            else if (curveRef.Geometry is PolylineCurve polyLineTmp)
            {
                // When the nearest end segment is the first one, startPt goes in first and the
                // list is reversed afterwards, so in both cases startPt ends up last and new lines
                // continue from it.
                if (switchSeg) lstContuousPt.Add(startPt);
                for (var i = 0; i < polyLineTmp.PointCount; i++)
                {
                    if (startCommonPt.DistanceTo(polyLineTmp.Point(i)) < ignoreTol) continue;
                    lstContuousPt.Add(polyLineTmp.Point(i));
                }
                if (!switchSeg) lstContuousPt.Add(startPt);

            }
            else
            {
                if (switchSeg) lstContuousPt.Add(startPt);
                if (startCommonPt.DistanceTo(ptStart) >= ignoreTol) lstContuousPt.Add(ptStart);
                if (startCommonPt.DistanceTo(ptEnd) >= ignoreTol) lstContuousPt.Add(ptEnd);
                if (!switchSeg) lstContuousPt.Add(startPt);
            }
            // Example: with switchSeg, [startPt, p1, p2] becomes [p2, p1, startPt].
            if (switchSeg) lstContuousPt.Reverse();

            var tmpPt = startPt;

            while (true)
            {
                var get = new GetLine();
                // Each new line starts where the previous one ended, giving a connected run.
                if (tmpPt != Point3d.Unset) get.SetFirstPoint(tmpPt);
                result = get.Get(out var ln);
                if (result != Result.Success) { break; }
                else
                {
                    // Contains compares points exactly, so only an identical point is skipped as a
                    // duplicate.
                    if (startCommonPt.DistanceTo(ln.From) >= ignoreTol) if (!lstContuousPt.Contains(ln.From)) lstContuousPt.Add(ln.From);
                    if (startCommonPt.DistanceTo(ln.To) >= ignoreTol) if (!lstContuousPt.Contains(ln.To)) lstContuousPt.Add(ln.To);
                    tmpPt = ln.To;
                    // The whole curve is replaced by a polyline through all collected points after
                    // every line, keeping the same object id.
                    doc.Objects.Replace(curveRef.Id, new Polyline(lstContuousPt));
                    curveRef = new ObjRef(curveRef.Id).Object();
                    // With fewer than two points there is no run to build pipe or tray geometry on
                    // yet.
                    if (lstContuousPt.Count < 2) continue;
                    else
                    {
                        var arc = doc.Objects.FindId(curveRef.Id);
                        // Stores the curve's own id so that selecting the curve later resolves to
                        // itself.
                        arc.Attributes.SetUserString("NPCurveGuid", Convert.ToString(curveRef.Id));
                        var attr = arc.Attributes;
                        var layerIdx = attr.LayerIndex;
                        var layerName = doc.Layers[layerIdx].Name;
                        // Existing geometry built on this curve is cleared before the pipe or tray
                        // is rebuilt on the new polyline.
                        csEventHandler.cleanPipe(curveRef.Id.ToString(), doc);
                        if (curveRef.Attributes.GetUserString("NPType") == "PIPE")
                        {
                            // Pipe dimension and material are looked up from the layer name.
                            var (nominal, mat) = CmdMakePipe.GetDimMatOfPipe(layerName);
                            arc.Attributes.SetUserString("NPDimension", nominal);
                            arc.Attributes.SetUserString("NPMaterial", mat);
                            csEventHandler.processReplace(curveRef, curveRef);
                        }
                        else
                        {
                            var materialStr = curveRef.Attributes.GetUserString("NPMaterial");
                            var channelStrIsolationStr = curveRef.Attributes.GetUserString("NPChannelIsolation");
                            var typeStr = curveRef.Attributes.GetUserString("NPType");
                            // A blank isolation value defaults to 0 so Convert.ToInt32 gets a
                            // number.
                            if (string.IsNullOrWhiteSpace(channelStrIsolationStr)) channelStrIsolationStr = "0";
                            CmdMakeCableTray.makeTray(new ObjRef(curveRef.Id), layerIdx, layerName, materialStr, typeStr == "CHANNEL", Convert.ToInt32(channelStrIsolationStr),false);
                        }
                        // Handlers are switched off again so the next Replace in this loop runs
                        // without them, whatever state the pipe or tray builders left them in.
                        csEventHandler.disableHandlers();

                    }
                }
            }
            csEventHandler.AddHandlers();


            return Result.Success;
        }
        /// <summary>
        /// Inserts two 45-degree elbows at a point the user picks on the end segment, replaces the
        /// pipe's curve with the joined result, and returns through startPt the point from which
        /// straight runs continue; on cancel startPt is left unchanged.
        /// </summary>
        void Apply2Elbow(ref Curve[] segments, ObjRef pipeRef, ref Curve closestEndSeg, ref bool switchSeg, ref Point3d startPt, string plkStr)
        {
            var getPoint = new GetPoint();
            getPoint.SetCommandPrompt("Select elbows' start point");

            var (closestEndSegFirstVerify,switchSegVerify ) = getClosestEndSeg(segments, pipeRef.SelectionPoint());

            closestEndSeg = closestEndSegFirstVerify;
            switchSeg = switchSegVerify;
            getPoint.Constrain(closestEndSeg, false);
            var getfirstEndSeg = getPoint.Get();
            if (getPoint.CommandResult() != Result.Success)
                return;

            var firstEndPt = getPoint.Point();
            // The tangent at the picked point sets the orientation of the guide circles offered
            // for the elbows' end.
            closestEndSeg.ClosestPoint(firstEndPt, out var tmpFirstPara);
            var tanVec = closestEndSeg.TangentAt(tmpFirstPara);


            var doc = Rhino.RhinoDoc.ActiveDoc;
            var currLayerName = doc.Layers[pipeRef.Object().Attributes.LayerIndex].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);
            var layerName = currLayerName.Last();
            // Pipe dimensions are cached per layer name, the last part of the layer's full path.
            if (!csCacheHandler.pipeCache.ContainsKey(layerName)) CmdMakePipe.getPipeToCache(layerName);

            var crrPipeTmp = csCacheHandler.pipeCache[layerName];

            // Radius including insulation, which sets the straight length kept beside each elbow.
            var radiusTmp = (crrPipeTmp.outerDiameter / 2) + crrPipeTmp.insThckness;
            var extLength = csElbowHandler.getExtLineLength(crrPipeTmp.elbowType, radiusTmp);
            // Chosen so the diagonal between elbows runs at 45 degrees: with extLength 10, arcRad
            // is about 28.28; the diagonal rises 28.28 along the pipe and moves 28.28 sideways,
            // length 40.
            var arcRad = extLength * 4 / Math.Sqrt(2);
            // Two circles of radius arcRad, one on each side of the pick point along the tangent,
            // at distance 2·extLength + arcRad; any point on them is a valid elbows' end.
            var option1Ar = new Circle(Plane.WorldXY, new Point3d(0, 0, extLength + arcRad + extLength), arcRad).ToNurbsCurve();
            var option2Ar = new Circle(Plane.WorldXY, new Point3d(0, 0, -(extLength + arcRad + extLength)), arcRad).ToNurbsCurve();

            var toP = new Plane(firstEndPt, tanVec);
            option1Ar.Transform(Transform.PlaneToPlane(Plane.WorldXY, toP));
            option2Ar.Transform(Transform.PlaneToPlane(Plane.WorldXY, toP));

            var intersectPoint = Point3d.Unset;
            var newLstSegments = new List<Curve>();
            // Rebuilds the segment list without the picked end segment: its intersection with
            // itself is an overlap, so it is dropped, and the point where a neighbour meets it
            // becomes intersectPoint.
            foreach (var seg in segments)
            {
                var cvInterSect = Rhino.Geometry.Intersect.Intersection.CurveCurve(seg, closestEndSeg, 0.1, 0.1);
                if (cvInterSect == null) { newLstSegments.Add(seg); continue;}
                else if (cvInterSect.Count == 0) { newLstSegments.Add(seg); continue;}
                else if (cvInterSect.FirstOrDefault(r => r.IsOverlap) != null){ continue;}
                else
                {
                    intersectPoint = cvInterSect[0].PointA;
                    newLstSegments.Add(seg);
                }
            }
            // A single straight run has no joint, so its end farther from the elbows' start stands in.
            if (intersectPoint == Point3d.Unset) intersectPoint = closestEndSeg.PointAtStart.DistanceTo(firstEndPt) > closestEndSeg.PointAtEnd.DistanceTo(firstEndPt) ? closestEndSeg.PointAtStart : closestEndSeg.PointAtEnd;

            // The circle whose center lies farther from the joint is kept, so the elbows head away
            // from the rest of the pipe.
            var option1 = option1Ar.GetBoundingBox(true).Center.DistanceTo(intersectPoint) > option2Ar.GetBoundingBox(true).Center.DistanceTo(intersectPoint) ? option1Ar : option2Ar;


            var arcId = System.Guid.Empty;
            var pt2on = Point3d.Unset;

            try
            {
                // The circle is added to the document only so the user can see it while picking;
                // the finally block removes it even on cancel.
                arcId = doc.Objects.AddCurve(option1);
                getPoint = new GetPoint();
                getPoint.SetCommandPrompt("Select elbows' end point");
                getPoint.Constrain(option1, false);
                getfirstEndSeg = getPoint.Get();
                if (getPoint.CommandResult() != Result.Success)
                    return;
                pt2on = getPoint.Point();
            }
            finally
            {
                doc.Objects.Delete(new ObjRef(arcId), true, true);
            }
            startPt = new Point3d(pt2on);
            // Moves the picked point into a frame at firstEndPt whose Z axis points away from the
            // joint, where the elbow path is built from straight local coordinates.
            pt2on.Transform(Transform.PlaneToPlane(new Plane(firstEndPt, firstEndPt - intersectPoint), Plane.WorldXY));
            // Local path: up extLength from the origin, diagonal to extLength below the picked
            // point, then up to the picked point; the three lines are mapped back into world
            // space.
            var linedown = new Line(pt2on, pt2on + new Point3d(0, 0, -extLength)).ToNurbsCurve();
            var elbow = new Line(pt2on + new Point3d(0, 0, -extLength), new Point3d(0, 0, extLength)).ToNurbsCurve();
            var lineup = new Line(new Point3d(0, 0, extLength), new Point3d(0, 0, 0)).ToNurbsCurve();



            linedown.Transform(Transform.PlaneToPlane(Plane.WorldXY, new Plane(firstEndPt, firstEndPt - intersectPoint)));
            elbow.Transform(Transform.PlaneToPlane(Plane.WorldXY, new Plane(firstEndPt, firstEndPt - intersectPoint)));
            lineup.Transform(Transform.PlaneToPlane(Plane.WorldXY, new Plane(firstEndPt, firstEndPt - intersectPoint)));

            newLstSegments.Add(new Line(intersectPoint, firstEndPt).ToNurbsCurve());
            newLstSegments.Add(linedown);
            newLstSegments.Add(elbow);
            newLstSegments.Add(lineup);
            // Joined at 0.1 tolerance; only the first joined curve is used as the new center
            // curve.
            var newpolyline = Curve.JoinCurves(newLstSegments, 0.1)[0];


            // Replaces the object named by plkStr, which is the center curve resolved in
            // RunCommand.
            doc.Objects.Replace(System.Guid.Parse(plkStr), newpolyline, true);

            // Segments and the nearest end segment are refreshed for the caller against the new
            // start point.
            segments = newLstSegments.ToArray();

            (closestEndSegFirstVerify,switchSegVerify) = getClosestEndSeg(segments, startPt);
            closestEndSeg = closestEndSegFirstVerify;
            switchSeg = switchSegVerify;

        }


        (Curve closestEndSeg,bool switchSeg) getClosestEndSeg(Curve[] segments, Point3d pt)
        {
            // A single segment is reported as the first one; otherwise whichever of the first and
            // last segments is nearer pt wins, and true means the first, whose vertices must be
            // reversed.
            if (segments.Count() == 1) return (segments[0],true);

            var closestCv1 = segments[0];
            var closestCv2 = segments.Last();
            closestCv1.ClosestPoint(pt, out var para1);
            closestCv2.ClosestPoint(pt, out var para2);
            if (closestCv1.PointAt(para1).DistanceTo(pt) < closestCv2.PointAt(para2).DistanceTo(pt))
            return (closestCv1, true);
            else return (closestCv2, false);
        }
    }
}
