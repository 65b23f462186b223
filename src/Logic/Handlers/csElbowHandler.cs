/*
 * Builds a Rhino block definition for a pipe elbow from the elbow's two leg lines and its fillet
 * curve. buildElbowBlock first chooses the elbow plane. It then sweeps a solid: a plain pipe along
 * the fillet, a widened pipe with straight legs added for type 2, type 3 and insulated bends, or a
 * plain pipe with stepped collars for type 3. A zero turn radius gives a sharp two-segment pipe
 * instead. The result is moved to world XY and added under the elbow's name, and the passed elbow
 * is changed on the way: TypeCode is reset when insulated and Plane is set. The remaining methods
 * supply corner points, leg lengths, the leg overlap test and a standalone plane setter.
 */
using GarvaVan.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csElbowHandler
    {

        /// <summary>
        /// This method builds the rhino geometric block for the given elbow
        /// </summary>
        internal static Plane buildElbowBlock(ref csElbow elbow)
        {
            // Insulated elbows are forced to TypeCode 1, so the type 3 collar step further down
            // never runs for them. The flag remembers that a type 2 or 3 bend was insulated, so it
            // still gets the widened pipe, with legs as long as the insulation thickness.
            bool isInsulatedBend = false;
            if (elbow.InsulationThickness != 0)
            {
                if (elbow.TypeCode == 2 || elbow.TypeCode == 3) isInsulatedBend = true;
                elbow.TypeCode = 1;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double tol = 0.1;
            double rad = elbow.PipeOuterDiameter / 2;
            Curve filletCurve = elbow.MainFillet;
            Line l1 = elbow.l1;
            Line l2 = elbow.l2;
            Curve[] joinedCurves = { filletCurve };
            // The arc is rebuilt through the fillet's start, middle and end points so its center
            // and plane can be read. A degenerate fillet gives an invalid arc, which sends the
            // plane choice below to the sharp-corner points.
            Arc mainFillet = new Arc(filletCurve.PointAtStart, filletCurve.PointAtNormalizedLength(.5), filletCurve.PointAtEnd);
            Curve curve1 = l1.ToNurbsCurve();
            Curve curve2 = l2.ToNurbsCurve();
            Point3d centerToStart = new Point3d(mainFillet.Center - mainFillet.StartPoint);
            Point3d centerToEnd = new Point3d(mainFillet.Center - mainFillet.EndPoint);
            // axisPoint works out to the arc start, and vectorToAxis to Start + End - Center. For
            // a quarter arc centered at (0,0,0) from (10,0,0) to (0,10,0) that is (10,10,0), the
            // corner where the two legs meet.
            Point3d axisPoint = new Point3d(mainFillet.Center - centerToStart);
            Point3d vectorToAxis = new Point3d(axisPoint - centerToEnd);

            // Indexing [0] requires the two leg curves to cross within tolerance. This crossing is
            // used later to aim the collar offsets along each leg.
            Point3d intPoint = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve1, curve2, tol, tol)[0].PointA;
            Plane plane;
            // The plane's origin is the arc center, with X toward the arc end and Y toward the arc
            // start, because vectorToAxis minus Start equals End minus Center.
            if (mainFillet.IsValid)
                plane = new Plane(mainFillet.Center, vectorToAxis - mainFillet.StartPoint, vectorToAxis - mainFillet.EndPoint);
            else
            {
                // Without a valid arc, the plane sits at the corner of the legs, with its axes
                // pointing along them toward the fillet's start and end sides.
                var (pt1, pt2, pt3) = getSharpElbowPts(elbow);
                plane = new Plane(pt1, pt2 - pt1, pt3 - pt1);
            }
            elbow.Plane = plane;
            Vector3d extVec = new Vector3d();
            Vector3d extVec2 = new Vector3d();
            Point3d extPtTrimmed1From = new Point3d();
            Point3d extPtTrimmed2From = new Point3d();
            Line trimmed1 = new Line();
            Line trimmed2 = new Line();
            Brep[] b3dms;

            // Widened elbows are swept at 1.4 times the pipe radius: an outer diameter of 20 gives
            // a radius of 10 and an inflated radius of 14.
            var inflatedPipeRadius = rad + rad / 2.5;

            if ((elbow.TypeCode == 2 || elbow.TypeCode == 3) || isInsulatedBend)
            {
                // Insulated bends, now TypeCode 1, use the insulation thickness as the leg length.
                // Types 2 and 3 derive the leg length from the calculated turn radius.
                double extLineLength = elbow.TypeCode == 1 ? elbow.InsulationThickness : getExtLineLength(elbow.TypeCode, elbow.CalculatedTurnRadius);

                if (elbow.Is45)
                {

                    // 45-degree insulated bends get twice the insulation thickness on each leg.
                    extLineLength = elbow.TypeCode == 1 ? extLineLength * 2 : extLineLength;

                    double iX;
                    double iY;
                    // Here the corner comes from intersecting the infinite leg lines, because
                    // Start + End - Center lands on the corner only for a quarter arc.
                    Intersection.LineLine(l1, l2, out iX, out iY);
                    Point3d elbowPtraw = l1.PointAt(iX);
                    (Point3d extPt1, Point3d pt3) = ArrangeLineLength(elbowPtraw, mainFillet.EndPoint, extLineLength);
                    (Point3d extPt2, Point3d ptErrr) = ArrangeLineLength(elbowPtraw, mainFillet.StartPoint, extLineLength);
                    trimmed1 = new Line(extPt1, pt3);
                    trimmed2 = new Line(extPt2, ptErrr);
                    extPtTrimmed1From = new Point3d(extPt1);
                    extPtTrimmed2From = new Point3d(extPt2);
                    // Mirroring across the plane through each arc end (normal pointing away from
                    // the corner), then shifting the line so To meets the arc end, leaves each leg
                    // running from extLineLength beyond the arc end back to it. Example with
                    // corner (0,0,0), end (10,0,0) and length 5: the line (10,0,0)→(15,0,0)
                    // mirrors to (10,0,0)→(5,0,0), then shifts to (15,0,0)→(10,0,0).
                    Transform mir = Transform.Mirror(mainFillet.EndPoint, mainFillet.EndPoint - elbowPtraw);
                    Transform mir2 = Transform.Mirror(mainFillet.StartPoint, mainFillet.StartPoint - elbowPtraw);
                    trimmed1.Transform(mir);
                    trimmed2.Transform(mir2);
                    trimmed1.Transform(Transform.Translation(mainFillet.EndPoint - trimmed1.To));
                    trimmed2.Transform(Transform.Translation(mainFillet.StartPoint - trimmed2.To));

                    // The fillet and both legs are joined into one path, and only the first joined
                    // curve is swept below.
                    joinedCurves = Curve.JoinCurves(new List<Curve>() { filletCurve, trimmed1.ToNurbsCurve(), trimmed2.ToNurbsCurve() });

                }
                else
                {
                    (Point3d extPt1, Point3d pt3) = ArrangeLineLength(vectorToAxis, mainFillet.EndPoint, extLineLength);
                    (Point3d extPt2, Point3d ptErrr) = ArrangeLineLength(vectorToAxis, mainFillet.StartPoint, extLineLength);
                    trimmed1 = new Line(extPt1, pt3);
                    trimmed2 = new Line(extPt2, ptErrr);
                    extPtTrimmed1From = new Point3d(extPt1);
                    extPtTrimmed2From = new Point3d(extPt2);
                    // Same mirror-and-shift as in the 45-degree branch, but with the corner taken
                    // as Start + End - Center.
                    Transform mir = Transform.Mirror(mainFillet.EndPoint, mainFillet.EndPoint - vectorToAxis);
                    Transform mir2 = Transform.Mirror(mainFillet.StartPoint, mainFillet.StartPoint - vectorToAxis);
                    trimmed1.Transform(mir);
                    trimmed2.Transform(mir2);
                    trimmed1.Transform(Transform.Translation(mainFillet.EndPoint - trimmed1.To));
                    trimmed2.Transform(Transform.Translation(mainFillet.StartPoint - trimmed2.To));

                    // While the end discs of the two legs overlap, each pass lengthens both legs
                    // by 20 percent and rebuilds them. extLineLength keeps growing through the ref
                    // argument.
                    while (ElbowEndCirclesIntersect(trimmed1, trimmed2, inflatedPipeRadius))
                        (trimmed1, trimmed2) = IncreaseAndApplyExtLineLength(ref extLineLength, trimmed1, trimmed2, vectorToAxis, mainFillet);
                    joinedCurves = Curve.JoinCurves(new List<Curve>() { filletCurve, trimmed1.ToNurbsCurve(), trimmed2.ToNurbsCurve() });

                }
                // Widened elbows are swept with the inflated radius and flat caps.
                b3dms = Brep.CreatePipe(joinedCurves[0], inflatedPipeRadius, true, PipeCapMode.Flat, true, tol, doc.ModelAngleToleranceRadians);
            }
            else
            {
                // Plain elbows sweep only the fillet curve, at half the outer diameter.
                b3dms = Brep.CreatePipe(joinedCurves[0], rad, true, PipeCapMode.Flat, true, tol, doc.ModelAngleToleranceRadians);

            }
            // Type 3 elbows replace the widened sweep with a plain-radius pipe plus a stepped
            // collar revolved around each leg.
            if (elbow.TypeCode == 3)
            {
                var ints1 = Intersection.CurveCurve(joinedCurves[0], curve1, tol, tol);
                var ints2 = Intersection.CurveCurve(joinedCurves[0], curve2, tol, tol);
                Point3d gCntr1;
                if (ints1[0].PointA.DistanceTo(joinedCurves[0].PointAtStart) < tol ||
                    ints1[0].PointA.DistanceTo(joinedCurves[0].PointAtEnd) < tol)
                {
                    gCntr1 = ints1[0].PointA;
                }
                else
                {
                    gCntr1 = ints1[0].PointA2;
                }
                Point3d gCntr2;
                if (ints2[0].PointA.DistanceTo(joinedCurves[0].PointAtStart) < tol ||
                    ints2[0].PointA.DistanceTo(joinedCurves[0].PointAtEnd) < tol)
                {
                    gCntr2 = ints2[0].PointA;
                }
                else
                {
                    gCntr2 = ints2[0].PointA2;
                }

                curve1.ClosestPoint(extPtTrimmed1From, out var curveT1);
                curve1.PerpendicularFrameAt(curveT1, out var curveTplaneP1);
                var extendP1 = new Circle(curveTplaneP1, extPtTrimmed1From, rad);

                curve2.ClosestPoint(extPtTrimmed2From, out var curveT2);
                curve2.PerpendicularFrameAt(curveT2, out var curveTplaneP2);
                var extendP2 = new Circle(curveTplaneP2, extPtTrimmed2From, rad);




                // The points where the fillet touches each leg are the collar starts. The circles
                // of pipe radius there lie in frames perpendicular to each leg.
                var ints3 = Intersection.CurveCurve(filletCurve, curve1, tol, tol);
                var ints4 = Intersection.CurveCurve(filletCurve, curve2, tol, tol);
                Point3d pCntr1 = ints3[0].PointA;
                Point3d pCntr2 = ints4[0].PointA;

                curve1.ClosestPoint(pCntr1, out var curveT21);
                curve1.PerpendicularFrameAt(curveT21, out var curveTplaneP3);
                var extendP3 = new Circle(curveTplaneP3, pCntr1, rad);


                curve2.ClosestPoint(pCntr2, out var curveT22);
                curve2.PerpendicularFrameAt(curveT22, out var curveTplaneP4);
                var extendP4 = new Circle(curveTplaneP4, pCntr2, rad);


                // The collar base circles are set to these contact circles, so each profile starts
                // on the pipe surface at the fillet end.
                extendP1 = new Circle(curveTplaneP3, pCntr1, rad);
                extendP2 = new Circle(curveTplaneP4, pCntr2, rad);

                (Vector3d vecTemp1, Vector3d vecTemp2) = getUnitMoveVectors(curve1, curve2, intPoint, tol);
                extVec = vecTemp1;
                extVec2 = vecTemp2;
                extVec *= trimmed1.Length;
                extVec2 *= trimmed2.Length;

                Point3d extPtTrimmed1From3 = new Point3d(pCntr1);
                Point3d extPtTrimmed2From3 = new Point3d(pCntr2);
                // The collar stations along each leg, measured from the contact point, are: 10
                // percent at 1.1 times the radius, 85 percent at 1.1 then 1.2 times, and 100
                // percent at 1.2 times and then back to the plain radius.
                extPtTrimmed1From3.Transform(Transform.Translation(extVec * 0.10));
                extPtTrimmed2From3.Transform(Transform.Translation(extVec2 * 0.10));

                curve1.ClosestPoint(extPtTrimmed1From3, out var curveTAfar1);
                curve1.PerpendicularFrameAt(curveTAfar1, out var curveTplaneAfar1);
                var extendPAfar1 = new Circle(curveTplaneAfar1, extPtTrimmed1From3, rad + rad / 10);

                curve2.ClosestPoint(extPtTrimmed2From3, out var curveTAfar2);
                curve2.PerpendicularFrameAt(curveTAfar2, out var curveTplaneAfar2);
                var extendPAfar2 = new Circle(curveTplaneAfar2, extPtTrimmed2From3, rad + rad / 10);



                Point3d extPtTrimmed1From2 = new Point3d(pCntr1);
                Point3d extPtTrimmed2From2 = new Point3d(pCntr2);
                extPtTrimmed1From2.Transform(Transform.Translation(extVec * 0.85));
                extPtTrimmed2From2.Transform(Transform.Translation(extVec2 * 0.85));

                curve1.ClosestPoint(extPtTrimmed1From2, out var curveTNear1);
                curve1.PerpendicularFrameAt(curveTNear1, out var curveTplaneNear1);
                var extendPNear1 = new Circle(curveTplaneNear1, extPtTrimmed1From2, rad + rad / 10);

                curve2.ClosestPoint(extPtTrimmed2From2, out var curveTNear2);
                curve2.PerpendicularFrameAt(curveTNear2, out var curveTplaneNear2);
                var extendPNear2 = new Circle(curveTplaneNear2, extPtTrimmed2From2, rad + rad / 10);


                Point3d extPtTrimmed1From4 = new Point3d(pCntr1);
                Point3d extPtTrimmed2From4 = new Point3d(pCntr2);
                extPtTrimmed1From4.Transform(Transform.Translation(extVec * 0.85));
                extPtTrimmed2From4.Transform(Transform.Translation(extVec2 * 0.85));

                curve1.ClosestPoint(extPtTrimmed1From4, out var curveTNear14);
                curve1.PerpendicularFrameAt(curveTNear14, out var curveTplaneNear14);
                var extendPNear14 = new Circle(curveTplaneNear14, extPtTrimmed1From4, rad + rad / 5);

                curve2.ClosestPoint(extPtTrimmed2From4, out var curveTNear24);
                curve2.PerpendicularFrameAt(curveTNear24, out var curveTplaneNear24);
                var extendPNear24 = new Circle(curveTplaneNear24, extPtTrimmed2From4, rad + rad / 5);


                Point3d extPtTrimmed1From5 = new Point3d(pCntr1);
                Point3d extPtTrimmed2From5 = new Point3d(pCntr2);
                extPtTrimmed1From5.Transform(Transform.Translation(extVec));
                extPtTrimmed2From5.Transform(Transform.Translation(extVec2));

                curve1.ClosestPoint(extPtTrimmed1From5, out var curveTFar1);
                curve1.PerpendicularFrameAt(curveTFar1, out var curveTplaneFar1);
                var extendPFar1 = new Circle(curveTplaneFar1, extPtTrimmed1From5, rad + rad / 5);

                curve2.ClosestPoint(extPtTrimmed2From5, out var curveTFar2);
                curve2.PerpendicularFrameAt(curveTFar2, out var curveTplaneFar2);
                var extendPFar2 = new Circle(curveTplaneFar2, extPtTrimmed2From5, rad + rad / 5);

                extendP3 = new Circle(curveTplaneFar1, extPtTrimmed1From5, rad);
                extendP4 = new Circle(curveTplaneFar2, extPtTrimmed2From5, rad);


                // Each outline takes, on every station circle, the point nearest the base circle's
                // start point, which gives a stepped profile. With rad 10 and a leg length of 20,
                // the radii run 10, 11, 11, 12, 12, 10 at distances 0, 2, 17, 17, 20, 20.
                Polyline pl1 = new Polyline(new[] { extendP1.PointAt(0), extendPAfar1.ClosestPoint(extendP1.PointAt(0)), extendPNear1.ClosestPoint(extendP1.PointAt(0)), extendPNear14.ClosestPoint(extendP1.PointAt(0)), extendPFar1.ClosestPoint(extendP1.PointAt(0)), extendP3.ClosestPoint(extendP1.PointAt(0)) });
                Polyline pl2 = new Polyline(new[] { extendP2.PointAt(0), extendPAfar2.ClosestPoint(extendP2.PointAt(0)), extendPNear2.ClosestPoint(extendP2.PointAt(0)), extendPNear24.ClosestPoint(extendP2.PointAt(0)), extendPFar2.ClosestPoint(extendP2.PointAt(0)), extendP4.ClosestPoint(extendP2.PointAt(0)) });

                // Revolving each outline along its base circle about its leg line produces the
                // collar surface.
                var surfaceP1 = NurbsSurface.CreateRailRevolvedSurface(pl1.ToNurbsCurve(), extendP1.ToNurbsCurve(), l1, true);
                var surfaceP2 = NurbsSurface.CreateRailRevolvedSurface(pl2.ToNurbsCurve(), extendP2.ToNurbsCurve(), l2, true);

                b3dms = Brep.CreatePipe(joinedCurves[0], rad, true, PipeCapMode.Flat, true, tol, doc.ModelAngleToleranceRadians);
                // The two collar surfaces are added to the plain pipe breps.
                b3dms = b3dms.Union(new[] { surfaceP1.ToBrep(), surfaceP2.ToBrep() }).ToArray();



            }
            // A zero record turn radius discards everything built above and uses the sharp
            // two-segment elbow instead.
            if (elbow.RecordTurnRadius == 0) b3dms = getSharpElbow(elbow);
            // The breps are moved from the elbow plane to world XY, so the block geometry is
            // stored in the elbow's local frame. That frame was saved in elbow.Plane above.
            foreach (Brep brep in b3dms)
                brep.Transform(Transform.PlaneToPlane(plane, Plane.WorldXY));
            // For each brep, the loop creates attributes on the PIPING MODEL layer with color
            // taken from the parent.
            ObjectAttributes[] attributes = new ObjectAttributes[0];
            foreach (Brep brep in b3dms)
                attributes = attributes.Union(new[] { new ObjectAttributes() {

                    ColorSource = ObjectColorSource.ColorFromParent,
                    WireDensity = -1,
                    LayerIndex = Handlers.csLayerHandler.getLayerIndex("PIPING MODEL")
                } }).ToArray();
            // InstanceDefinitions.Add returns -1 when it fails, for example when the name is
            // already taken. The existing definition is then looked up by name.
            int index = doc.InstanceDefinitions.Add(elbow.Name, "", Point3d.Origin, b3dms, attributes);

            if (index == -1) index = doc.InstanceDefinitions.Find(elbow.Name).Index;
            // Returns the arc's own plane, which can differ from the elbow plane stored above.
            return mainFillet.Plane;
        }

        /// <summary>
        /// Reports whether discs of the inflated radius at the outer ends of two legs overlap. Each
        /// line's outer end is the endpoint farther from the average of both midpoints, and each
        /// disc lies perpendicular to its line. Invalid lines count as not overlapping.
        /// </summary>
        internal static bool ElbowEndCirclesIntersect(Line l1, Line l2, double inflatedPipeRadius)
        {
            if (!l1.IsValid || !l2.IsValid) return false;
            Point3d mid = (l1.ToNurbsCurve().PointAtNormalizedLength(0.5) + l2.ToNurbsCurve().PointAtNormalizedLength(0.5)) / 2;
            Point3d from1 = l1.To.DistanceTo(mid) > l1.From.DistanceTo(mid) ? l1.To : l1.From;
            Point3d from2 = l2.To.DistanceTo(mid) > l2.From.DistanceTo(mid) ? l2.To : l2.From;

            Plane pl1 = new Plane(from1, l1.Direction);
            Plane pl2 = new Plane(from2, l2.Direction);
            Curve circle1 = new Circle(pl1, pl1.Origin, inflatedPipeRadius).ToNurbsCurve();
            Curve circle2 = new Circle(pl2, pl2.Origin, inflatedPipeRadius).ToNurbsCurve();
            Brep planar1 = Brep.CreatePlanarBreps(circle1)[0];
            Brep planar2 = Brep.CreatePlanarBreps(circle2)[0];
            // Any intersection curve between the two planar discs means they overlap.
            Intersection.BrepBrep(planar1, planar2, 0.1, out var x, out var y);
            if (x == null) return false;
            if(x.Count() == 0) return false;
            return true;
        }

        /// <summary>
        /// Lengthens the legs by 20 percent (10 becomes 12, then 14.4) and rebuilds both with the
        /// same mirror-and-shift used in buildElbowBlock, around the given corner point. The new
        /// length is written back through ref.
        /// </summary>
        internal static (Line, Line) IncreaseAndApplyExtLineLength(ref double extLineLength, Line trimmed1, Line trimmed2, Point3d elbowPtraw2, Arc mainFillet)
        {
            extLineLength = extLineLength + extLineLength * .2;

            (Point3d extVec, Point3d pt3) = ArrangeLineLength(elbowPtraw2, mainFillet.EndPoint, extLineLength);
            (Point3d extVec2, Point3d ptErrr) = ArrangeLineLength(elbowPtraw2, mainFillet.StartPoint, extLineLength);
            trimmed1 = new Line(extVec, pt3);
            trimmed2 = new Line(extVec2, ptErrr);
            Point3d extPtTrimmed1From = new Point3d(extVec);
            Point3d extPtTrimmed2From = new Point3d(extVec2);
            Transform mir = Transform.Mirror(mainFillet.EndPoint, mainFillet.EndPoint - elbowPtraw2);
            Transform mir2 = Transform.Mirror(mainFillet.StartPoint, mainFillet.StartPoint - elbowPtraw2);
            trimmed1.Transform(mir);
            trimmed2.Transform(mir2);
            trimmed1.Transform(Transform.Translation(mainFillet.EndPoint - trimmed1.To));
            trimmed2.Transform(Transform.Translation(mainFillet.StartPoint - trimmed2.To));
            return (trimmed1, trimmed2);
        }

        /// <summary>
        /// Builds a zero-radius elbow as a pipe of half the outer diameter along two straight
        /// segments that meet at the leg corner. The polyline is simplified at 0.1 tolerance before
        /// sweeping.
        /// </summary>
        private static Brep[] getSharpElbow(csElbow elbow)
        {
            var (CirC, PKesGen, PByBParcasi) = getSharpElbowPts(elbow);
            Polyline polyline = new Polyline(new List<Point3d>() { PKesGen, CirC, PByBParcasi });
            Curve pl1 = polyline.ToNurbsCurve();
            pl1 = pl1.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
             return Brep.CreatePipe(pl1, elbow.PipeOuterDiameter / 2, true, PipeCapMode.Flat, true, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians).ToArray();
        }

        /// <summary>
        /// Finds the leg corner from the intersection of the infinite lines. It returns that
        /// corner, then a point one outer diameter from it toward the fillet start, then one toward
        /// the fillet end; with an outer diameter of 50, both points lie 50 from the corner.
        /// Callers name the last two values differently, but the order is corner, start side, end
        /// side.
        /// </summary>
        internal static (Point3d, Point3d, Point3d) getSharpElbowPts(csElbow elbow)
        {
            double iX;
            double iY;
            Intersection.LineLine(elbow.l1, elbow.l2, out iX, out iY);
            Point3d CirC = elbow.l1.PointAt(iX);
            Point3d PByBParcasi = new Point3d(CirC);
            Point3d PKesGen = new Point3d(CirC);
            Vector3d v1 = elbow.MainFillet.PointAtStart - CirC;
            Vector3d v2 = elbow.MainFillet.PointAtEnd - CirC;
            v1.Unitize();
            v2.Unitize();
            PByBParcasi.Transform(Transform.Translation(v1 * elbow.PipeOuterDiameter));
            PKesGen.Transform(Transform.Translation(v2 * elbow.PipeOuterDiameter));
            return (CirC, PByBParcasi, PKesGen);
        }

        /// <summary>
        /// For each leg, takes the endpoint that is not at the crossing (if the start lies within
        /// tol of it, the end is used) and returns the unit vector from the crossing toward that
        /// endpoint.
        /// </summary>
        private static (Vector3d, Vector3d) getUnitMoveVectors(Curve l1, Curve l2, Point3d linesIntPt, double tol)
        {
            Vector3d extVec;
            if (l1.PointAtStart.DistanceTo(linesIntPt) <= tol) extVec = l1.PointAtEnd - linesIntPt; else extVec = l1.PointAtStart - linesIntPt;
            Vector3d extVec2;
            if (l2.PointAtStart.DistanceTo(linesIntPt) <= tol) extVec2 = l2.PointAtEnd - linesIntPt; else extVec2 = l2.PointAtStart - linesIntPt;
            extVec /= extVec.Length;
            extVec2 /= extVec2.Length;
            return (extVec, extVec2);
        }

        /// <summary>
        /// Returns toPt unchanged and a point length beyond it on the ray from fromPt through toPt.
        /// fromPt and toPt must differ, since the scale divides by their distance. From (0,0,0) to
        /// (10,0,0) with length 5 gives (10,0,0) and (15,0,0).
        /// </summary>
        internal static (Point3d, Point3d) ArrangeLineLength(Point3d fromPt, Point3d toPt, double length)
        {
            Line line = new Line(fromPt, toPt);
            double scaleFactor = length / line.Length;
            Point3d perpendicularPoint = new Point3d(toPt);
            perpendicularPoint.Transform(Transform.Translation((toPt - fromPt) * scaleFactor));
            return (toPt, perpendicularPoint);
        }

        /// <summary>
        /// Gives the leg length as a quadratic in the turn radius, one per elbow type; any other
        /// type gives 0. For a radius of 100, type 3 gives 182.014 and type 2 gives 35.649.
        /// </summary>
        internal static double getExtLineLength(int elbowType, double arcRad)
        {
            //filletlerde doğru olan hesap y=ax²+bx+c (x:radius, y:yalıtım boru boyu) 
            return elbowType switch
            {
                3 => 0.0117*arcRad*arcRad + 0.5079*arcRad + 14.224,
                2 => (-0.0008)*arcRad*arcRad + 0.3618 * arcRad + 7.469,
                _ => 0
            };
        }

        /// <summary>
        /// Sets the elbow plane without building any geometry. With a zero record radius the plane
        /// sits at the leg corner, with axes toward the start and end sides; otherwise it is the
        /// fillet curve's plane, found within 0.1 tolerance.
        /// </summary>
        internal static void setElbowPlane(ref csElbow elbow)
        {
            if (elbow.RecordTurnRadius ==0)
            {
                var (CirC, PKesGen, PByBParcasi) = getSharpElbowPts(elbow);
                elbow.Plane = new Plane(CirC, PKesGen - CirC, PByBParcasi - CirC);
            }
            else
            {
                elbow.MainFillet.TryGetPlane(out var plane, 0.1);
                elbow.Plane = plane;
            }
		}
	}
}
