/*
 * Draws bevel detail geometry for one straight segment into a Rhino document: dashed legs that
 * form a right triangle with the segment as hypotenuse, plus point objects that carry label text
 * and a justification name as user strings. AddBevelObjsForSegment first tries to build the
 * triangle in the supplied plane. It casts long rays from the segment's ends along plane axes
 * picked by the nearest diagonal and intersects them. If the rays do not meet, it hands off to
 * AddBevelObjsForSegmentOnCustomPlane, which builds a rise triangle in a vertical plane and a plan
 * triangle in world XY. Each created object's Guid goes into the caller's ref list, and with
 * fromSpoolLayout some label points are swapped for text outline curves.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;


using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;


namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Fallback for when the legs do not meet in the given plane. The pln argument is
        /// overwritten before it is read, so its incoming value has no effect. Works in world
        /// coordinates: the segment splits into a horizontal run at the start's height and a
        /// vertical rise, and the run splits again into world X and Y legs.
        /// </summary>
        private static void AddBevelObjsForSegmentOnCustomPlane(Curve segment, Plane pln, ref List<Guid> bevelDetailGuids, RhinoDoc doc, bool fromSpoolLayout)
        {
            // Horizontal run from the segment start to the end point dropped to the start's Z.
            // Example: start (0,0,0) and end (30,40,50) give a run to (30,40,0) that is 50 long.
            Curve nlc = new Line(segment.PointAtStart, new Point3d(segment.PointAtEnd.X, segment.PointAtEnd.Y, segment.PointAtStart.Z)).ToNurbsCurve();
            // Vertical rise from the dropped point up to the real end; in the example it is 50
            // long.
            Curve nc = new Line(new Point3d(segment.PointAtEnd.X, segment.PointAtEnd.Y, segment.PointAtStart.Z), segment.PointAtEnd).ToNurbsCurve();
            
            // World X leg of the plan triangle, from the start to (end.X, start.Y, start.Z); in
            // the example it is 30 long.
            Curve nlc1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtEnd.X, segment.PointAtStart.Y, segment.PointAtStart.Z)).ToNurbsCurve();
            // Vertical plane holding the segment, with X along the run and Y along the rise. The
            // end's X/Y must differ from the start's, or the run has zero length and no tangent.
            pln = new Plane(nlc.PointAtStart, nlc.TangentAtEnd, nc.TangentAtEnd);
            Vector3d segmentVec = segment.PointAtEnd - segment.PointAtStart;
            // The four diagonals between the plane axes; the one closest to the segment direction
            // picks the label planes and justifications below.
            Vector3d xOutVec = pln.XAxis + -pln.YAxis;
            Vector3d xInVec = pln.XAxis + pln.YAxis;
            Vector3d yOutVec = -pln.XAxis + pln.YAxis;
            Vector3d yInVec = -pln.XAxis - pln.YAxis;

            // Slope of the segment over the run, as a plane angle. VectorAngle with a plane
            // returns 0 to 2π, which is why the degrees are folded below.
            double angle = Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * pln.XAxis, pln));
            // Plan angle between the run and world X in the XY plane. In the example the raw value
            // is 53.13° or 306.87°, depending on the measuring direction.
            double angle2 = Math.Abs(Vector3d.VectorAngle(nlc.TangentAtEnd, nlc1.TangentAtEnd, Plane.WorldXY));
            double angleforBevel = angle * 180 / Math.PI;
            double angleforBevel2 = angle2 * 180 / Math.PI;
            // Readings of 90° or more become 360 minus the value, so 306.87 turns into 53.13;
            // values below 90 pass unchanged.
            angleforBevel = angleforBevel < 90 ? angleforBevel : 360 - angleforBevel;
            angleforBevel2 = angleforBevel2 < 90 ? angleforBevel2 : 360 - angleforBevel2;

            // 2π goes through the same ConvertTo5Decimal as the angles, so the subtraction
            // compares like with like.
            double twpo5Dege = ConvertTo5Decimal(2 * Math.PI);
            // Each diagonal angle is the smaller of the raw plane angle and its distance from 2π,
            // so readings just under 2π count as small. For example, 6.2 rad gives |6.2 − 6.28319|
            // ≈ 0.08319.
            double ang1 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xOutVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xOutVec, pln))));
            double ang2 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xInVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xInVec, pln))));
            double ang3 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yOutVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yOutVec, pln))));
            double ang4 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yInVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yInVec, pln))));
            // Math.Min returns one of its inputs, so the equality tests below match exactly one
            // branch. On a tie the earlier branch wins.
            double minAng = Math.Min(Math.Min(ang1, ang2), Math.Min(ang3, ang4));

            Curve el1; 
            Curve el2; 
            Plane pln1; 
            Plane pln2; 
            TextJustification textJustification;
            TextJustification textJustification1;

            // pln1 always lies along the plane axes, and pln2 is turned a quarter-turn for labels
            // on the other leg. Top justification later moves outline text down by one text
            // height.
            if (minAng == ang1)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Bottom;
                pln2 = new Plane(pln.Origin, -pln.YAxis, pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }
            else if (minAng == ang2)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * -pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Top;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Top;
            }
            else if (minAng == ang3)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * -pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * -pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Top;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }
            else
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * -pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Bottom;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }

            // Run and rise are drawn dashed. The lookup expects a linetype named Dashed in the
            // active document, and its index is applied to objects in doc.
            bevelDetailGuids.Add(doc.Objects.AddCurve(nlc, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
            bevelDetailGuids.Add(doc.Objects.AddCurve(nc, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
            // AddBevelAlignmentLines may append more Guids. The Last() call below reads whatever
            // it appended last, or the rise if it appended nothing; that object must be a curve
            // for Curve() to give a point.
            AddBevelAlignmentLines(ref bevelDetailGuids, segment, nlc, nc.TangentAtEnd, doc);

            // Anchor for the slope label: the midpoint of that last curve.
            Point3d bevLenMidPt = new ObjRef(bevelDetailGuids.Last()).Curve().PointAtNormalizedLength(0.5);

            // World Y leg of the plan triangle, from the X leg's end to the dropped end point. In
            // the example it is 40 long, which closes the 30-40-50 plan triangle.
            Curve nlc2 = new Line
            (new Point3d(segment.PointAtEnd.X, segment.PointAtStart.Y, segment.PointAtStart.Z), new Point3d(segment.PointAtEnd.X, segment.PointAtEnd.Y, segment.PointAtStart.Z)).ToNurbsCurve();

            bevelDetailGuids.Add(doc.Objects.AddCurve(nlc1, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
            bevelDetailGuids.Add(doc.Objects.AddCurve(nlc2, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
            // Second alignment call, aimed at the plan triangle: the run as reference, the X leg,
            // and the Y leg's direction.
            AddBevelAlignmentLines(ref bevelDetailGuids, nlc, nlc1, nlc2.TangentAtEnd, doc);

            // Anchor for the plan-angle label, again taken from the list's last Guid.
            Point3d bevAngMidPt = new ObjRef(bevelDetailGuids.Last()).Curve().PointAtNormalizedLength(0.5);

            // Each label is a point whose user strings hold the text and the TextJustification
            // name; CommitChanges writes the edited attributes back to the document object.
            // Convert.ToInt32 rounds half to even, so 152.5 reads 152 and 153.5 reads 154.
            Guid lc1 = doc.Objects.AddPoint(nlc.PointAtNormalizedLength(0.5));
            bevelDetailGuids.Add(lc1);
            ObjRef lc1obj = new ObjRef(lc1);
            var lc1Obj = lc1obj.Object();
            lc1Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nlc.GetLength()).ToString());
            lc1Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification.ToString());
            lc1Obj.CommitChanges();

            Guid lc2 = doc.Objects.AddPoint(bevLenMidPt);
            bevelDetailGuids.Add(lc2);
            ObjRef lc2obj = new ObjRef(lc2);
            var lc2Obj = lc2obj.Object();
            // Slope label from the folded angle, with a degree sign added.
            lc2Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(angleforBevel).ToString() + "°");
            lc2Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification.ToString());
            lc2Obj.CommitChanges();

            Guid lc3 = doc.Objects.AddPoint(bevAngMidPt);
            bevelDetailGuids.Add(lc3);
            ObjRef lc3obj = new ObjRef(lc3);
            var lc3Obj = lc3obj.Object();
            // Plan-angle label, which reads 53° in the example.
            lc3Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(angleforBevel2).ToString() + "°");
            lc3Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification.ToString());
            lc3Obj.CommitChanges();

            // The rise and both plan legs use the second justification.
            Guid lc4 = doc.Objects.AddPoint(nc.PointAtNormalizedLength(0.5));
            bevelDetailGuids.Add(lc4);
            ObjRef lc4obj = new ObjRef(lc4);
            var lc4Obj = lc4obj.Object();
            lc4Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nc.GetLength()).ToString());
            lc4Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification1.ToString());
            lc4Obj.CommitChanges();

            Guid lc5 = doc.Objects.AddPoint(nlc1.PointAtNormalizedLength(0.5));
            bevelDetailGuids.Add(lc5);
            ObjRef lc5obj = new ObjRef(lc5);
            var lc5Obj = lc5obj.Object();
            lc5Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nlc1.GetLength()).ToString());
            lc5Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification1.ToString());
            lc5Obj.CommitChanges();

            Guid lc6 = doc.Objects.AddPoint(nlc2.PointAtNormalizedLength(0.5));
            bevelDetailGuids.Add(lc6);
            ObjRef lc6obj = new ObjRef(lc6);
            var lc6Obj = lc6obj.Object();
            lc6Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nlc2.GetLength()).ToString());
            lc6Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification1.ToString());
            lc6Obj.CommitChanges();

            // For spool layouts, the run, rise and slope points are removed from the list and
            // deleted from doc, then replaced by outline curves. The plan-angle and X/Y leg points
            // stay. Reassigning the ref list hands the caller the filtered list.
            if (fromSpoolLayout)
            {
                bevelDetailGuids = bevelDetailGuids.Except(new Guid[] { lc1, lc4, lc2 }).ToList();
                foreach (Guid arc in new Guid[] { lc1, lc4, lc2 })
                    doc.Objects.Delete(new ObjRef(arc), true, true);

                // Outlines are 32 units high. With Top justification they move down one text
                // height along the label plane's Y axis, so they sit below the anchor.
                var crvs = Curve.CreateTextOutlines(
                                Convert.ToInt32(nlc.GetLength()).ToString(), "Arial", 32,
                                1, true, new Plane(nlc.PointAtNormalizedLength(0.5), pln1.XAxis, pln1.YAxis), 1, 0.1);
                if (textJustification == (TextJustification.Center | TextJustification.Top))
                {
                    foreach (Curve crv in crvs)
                        crv.Translate(-32 * pln1.YAxis);
                }

                // The slope text is placed at the run's start, not at bevLenMidPt.
                var crvs1 = Curve.CreateTextOutlines(
                                Convert.ToInt32(angleforBevel).ToString() + "°", "Arial", 32,
                                1, true, new Plane(nlc.PointAtStart, pln1.XAxis, pln1.YAxis), 1, 0.1);
                if (textJustification == (TextJustification.Center | TextJustification.Top))
                {
                    foreach (Curve crv in crvs1)
                        crv.Translate(-32 * pln1.YAxis);
                }

                // Rise text uses pln2 so that it runs along the vertical leg.
                var crv1s1 = Curve.CreateTextOutlines(
                                Convert.ToInt32(nc.GetLength()).ToString(), "Arial", 32,
                                1, true, new Plane(nc.PointAtNormalizedLength(0.5), pln2.XAxis, pln2.YAxis), 1, 0.1);
                if (textJustification1 == (TextJustification.Center | TextJustification.Top))
                {
                    foreach (Curve crvt in crv1s1)
                        crvt.Translate(-32 * pln2.YAxis);
                }

                // Outline curves get plot weight 0.5, and their Guids are appended in the order
                // run, rise, slope.
                bevelDetailGuids.AddRange(crvs.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
                bevelDetailGuids.AddRange(crv1s1.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
                bevelDetailGuids.AddRange(crvs1.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
            }
        }

        /// <summary>
        /// Draws the detail inside the supplied plane when the axis-aligned legs from the segment's
        /// ends meet there. Otherwise it delegates to the custom-plane variant with the same list
        /// and flag.
        /// </summary>
        internal static void AddBevelObjsForSegment(Curve segment, Plane pln, ref List<Guid> bevelDetailGuids, RhinoDoc doc, bool fromSpoolLayout = false)
        {
            Vector3d segmentVec = segment.PointAtEnd - segment.PointAtStart;
            Vector3d xOutVec = pln.XAxis + -pln.YAxis;
            Vector3d xInVec = pln.XAxis + pln.YAxis;
            Vector3d yOutVec = -pln.XAxis + pln.YAxis;
            Vector3d yInVec = -pln.XAxis - pln.YAxis;

            // Smallest of the four plane angles from segmentVec to ±X and ±Y, in degrees. This
            // value, not the diagonal test, is what the angle label shows.
            double minAngleDegrees =
                Math.Min(
                    Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * pln.XAxis, pln)),
                             Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * -pln.XAxis, pln))),
                    Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * pln.YAxis, pln)),
                             Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * -pln.YAxis, pln)))
                ) * 180 / Math.PI;

            // Same diagonal test as in the custom-plane variant; it only picks a branch.
            double twpo5Dege = ConvertTo5Decimal(2 * Math.PI);
            double ang1 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xOutVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xOutVec, pln))));
            double ang2 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xInVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * xInVec, pln))));
            double ang3 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yOutVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yOutVec, pln))));
            double ang4 = ConvertTo5Decimal(Math.Min(Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yInVec, pln) - twpo5Dege), Math.Abs(Vector3d.VectorAngle(segmentVec, segmentVec.Length * yInVec, pln))));
            double minAng = Math.Min(Math.Min(ang1, ang2), Math.Min(ang3, ang4));

            Curve el1;
            Curve el2;
            Plane pln1;
            Plane pln2;
            TextJustification textJustification;
            TextJustification textJustification1;

            // The chosen diagonal sets both ray directions: el1 runs from the start along ±X and
            // el2 from the end along ±Y. At 100000 units each, they reach the corner as long as
            // the segment's extent along each axis is shorter than that.
            if (minAng == ang1)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Bottom;
                pln2 = new Plane(pln.Origin, -pln.YAxis, pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }
            else if (minAng == ang2)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * -pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Top;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Top;
            }
            else if (minAng == ang3)
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * -pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * -pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Top;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }
            else
            {
                el1 = new Line(segment.PointAtStart, new Point3d(segment.PointAtStart + 100000 * -pln.XAxis)).ToNurbsCurve();
                el2 = new Line(segment.PointAtEnd, new Point3d(segment.PointAtEnd + 100000 * pln.YAxis)).ToNurbsCurve();
                pln1 = new Plane(pln.Origin, pln.XAxis, pln.YAxis);
                textJustification = TextJustification.Center | TextJustification.Bottom;
                pln2 = new Plane(pln.Origin, pln.YAxis, -pln.XAxis);
                textJustification1 = TextJustification.Center | TextJustification.Bottom;
            }

            // Both tolerances are 0.1. No hit means the rays miss in 3D, for example when the
            // segment leaves pln or the rays point away from each other, and then the custom-plane
            // variant takes over.
            CurveIntersections ms = Intersection.CurveCurve(el1, el2, 0.1, 0.1);
            if (ms.Count == 0)
            {
                AddBevelObjsForSegmentOnCustomPlane(segment, pln, ref bevelDetailGuids, doc, fromSpoolLayout);
            }
            else
            {
                double el1t;
                double el2t;
                // Both rays are split at the corner, using parameters found from the first
                // intersection's point on el1.
                el1.ClosestPoint(ms[0].PointA, out el1t);
                el2.ClosestPoint(ms[0].PointA, out el2t);

                // Splitting gives the near leg and a far remainder whose midpoint lies tens of
                // thousands of units away, so the piece nearest the start is the short leg. For
                // el2 the near piece also wins, because the far remainder is just as distant. If
                // no piece is left, the whole ray is kept.
                Curve nlc = el1.Split(el1t).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(segment.PointAtStart)).FirstOrDefault() ?? el1;
                Curve nc = el2.Split(el2t).Where(r => r != null).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(segment.PointAtStart)).FirstOrDefault() ?? el2;

                // Legs are drawn dashed, with the same Dashed linetype lookup as in the
                // custom-plane variant.
                bevelDetailGuids.Add(doc.Objects.AddCurve(nlc, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
                bevelDetailGuids.Add(doc.Objects.AddCurve(nc, new ObjectAttributes() { LinetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Dashed").LinetypeIndex, LinetypeSource = ObjectLinetypeSource.LinetypeByObject }));
                // Alignment lines for this triangle, from the segment, the X leg and the Y leg's
                // direction.
                AddBevelAlignmentLines(ref bevelDetailGuids, segment, nlc, nc.TangentAtEnd, doc);

                // Length label at the X leg's midpoint, rounded as in the custom-plane variant.
                Guid lc1 = doc.Objects.AddPoint(nlc.PointAtNormalizedLength(0.5));
                bevelDetailGuids.Add(lc1);
                ObjRef lc1obj = new ObjRef(lc1);
                var lc1Obj = lc1obj.Object();
                lc1Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nlc.GetLength()).ToString());
                lc1Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification.ToString());
                lc1Obj.CommitChanges();

                // The angle label sits at the segment start, where the X leg begins.
                Guid lc2 = doc.Objects.AddPoint(nlc.PointAtStart);
                bevelDetailGuids.Add(lc2);
                ObjRef lc2obj = new ObjRef(lc2);
                var lc2Obj = lc2obj.Object();
                lc2Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(minAngleDegrees).ToString() + "°");
                lc2Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification.ToString());
                lc2Obj.CommitChanges();

                // Y leg length label, using the second justification.
                Guid lc4 = doc.Objects.AddPoint(nc.PointAtNormalizedLength(0.5));
                bevelDetailGuids.Add(lc4);
                ObjRef lc4obj = new ObjRef(lc4);
                var lc4Obj = lc4obj.Object();
                lc4Obj.Attributes.SetUserString("NPBevelDetailText", Convert.ToInt32(nc.GetLength()).ToString());
                lc4Obj.Attributes.SetUserString("NPBevelDetailTextJustification", textJustification1.ToString());
                lc4Obj.CommitChanges();

                // The spool layout swaps all three label points for outline curves, so no label
                // points stay in the list or in doc.
                if (fromSpoolLayout)
                {
                    bevelDetailGuids = bevelDetailGuids.Except(new Guid[] { lc1, lc4, lc2 }).ToList();
                    foreach (Guid arc in new Guid[] { lc1, lc4, lc2 })
                        doc.Objects.Delete(new ObjRef(arc), true, true);

                    // Length text sits on pln1 at the X leg's midpoint and shifts down 32 units
                    // for Top justification.
                    var crvs = Curve.CreateTextOutlines(
                                    Convert.ToInt32(nlc.GetLength()).ToString(), "Arial", 32,
                                    1, true, new Plane(nlc.PointAtNormalizedLength(0.5), pln1.XAxis, pln1.YAxis), 1, 0.1);
                    if (textJustification == (TextJustification.Center | TextJustification.Top))
                    {
                        foreach (Curve crv in crvs)
                            crv.Translate(-32 * pln1.YAxis);
                    }

                    var crvs1 = Curve.CreateTextOutlines(
                                    Convert.ToInt32(minAngleDegrees).ToString() + "°", "Arial", 32,
                                    1, true, new Plane(nlc.PointAtStart, pln1.XAxis, pln1.YAxis), 1, 0.1);
                    if (textJustification == (TextJustification.Center | TextJustification.Top))
                    {
                        foreach (Curve crv in crvs1)
                            crv.Translate(-32 * pln1.YAxis);
                    }

                    // Y leg text uses the quarter-turned pln2 and shifts along pln2's Y axis.
                    var crv1s1 = Curve.CreateTextOutlines(
                                    Convert.ToInt32(nc.GetLength()).ToString(), "Arial", 32,
                                    1, true, new Plane(nc.PointAtNormalizedLength(0.5), pln2.XAxis, pln2.YAxis), 1, 0.1);
                    if (textJustification1 == (TextJustification.Center | TextJustification.Top))
                    {
                        foreach (Curve crvt in crv1s1)
                            crvt.Translate(-32 * pln2.YAxis);
                    }

                    // Guids are appended in the order X leg text, Y leg text, angle text.
                    bevelDetailGuids.AddRange(crvs.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
                    bevelDetailGuids.AddRange(crv1s1.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
                    bevelDetailGuids.AddRange(crvs1.Select(r => doc.Objects.AddCurve(r, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 })).ToList());
                }
            }
        }
    }
}
