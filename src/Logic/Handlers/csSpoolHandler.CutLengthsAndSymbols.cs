/*
 * Adds drawing annotations for a pipe spool to a Rhino document. It places numbered cut-length
 * labels on straight segments, with elbow take-outs subtracted, and filled marker circles at both
 * sides of each elbow. It also builds an offset 3D copy of the spool's pipes, free end points and
 * components, and places 2D symbols for the spool's fittings. Each method adds objects to the
 * document and hands back a dictionary or list of the new objects for the caller to keep.
 * PlaceCutLengthLabels continues numbering from the keys already in the dictionary it is given, so
 * passing the same dictionary across calls numbers labels consecutively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.FileIO;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Collections;
using Rhino.Display;
using System.Drawing;
using Rhino.Geometry.Intersect;
using GarvaVan.Logic.Objects;

namespace GarvaVan.Logic.Handlers
{
    partial class csSpoolHandler
    {
        /// <summary>
        /// Place cut length symbol as well as cut length numbers
        /// </summary>
        static Dictionary<int, double> PlaceCutLengthLabels(Curve[] segments, double elbowRadius, RhinoDoc doc, Curve mainCurve, Dictionary<int, double> cutLengthPairs)
        {
            // Numbering starts at 1 for an empty dictionary, otherwise one past the largest key.
            // For example, existing keys {1, 2, 3} give a first new label of <4>.
            int startKey = cutLengthPairs.Count == 0 ? 1 : cutLengthPairs.OrderByDescending(r => r.Key).First().Key + 1;

            // For each segment the label is added to the document first, and the cut length is
            // worked out afterwards. The cut length starts from the full segment length, and the
            // elbow allowance is subtracted at each end that meets a neighbouring segment.
            for (int i = 0; i < segments.Length; i++)
            {
                // get current normal vertor
                Vector3d normal = GetDimensionNormal(segments, i);

                // get center point of pipe
                Rhino.Geometry.Point3d pipeCenter = segments[i].PointAtNormalizedLength(0.7);

                // create plane
                Plane pipeCenterPlane = new Plane(pipeCenter, segments[i].TangentAtEnd, normal);
                // The plane is invalid when the end tangent and the normal are parallel or zero.
                // The label then falls back to a world XY orientation at the same point, 70% along
                // the segment.
                if (!pipeCenterPlane.IsValid)
                    pipeCenterPlane = new Plane(pipeCenter, Vector3d.XAxis, Vector3d.YAxis);

                // add label text
                Guid text = doc.Objects.AddText("<" + startKey + ">", pipeCenterPlane, 2, "Arial", false, true, Rhino.Geometry.TextJustification.Center | Rhino.Geometry.TextJustification.Top, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Black, PlotColorSource = ObjectPlotColorSource.PlotColorFromObject, PlotColor = Color.Black });
                // The text geometry is fetched back from the document so its dimension scale can
                // be raised to 20. CommitChanges is needed for that edit to be stored on the
                // document object.
                RhinoObject textRs = new Rhino.DocObjects.ObjRef(text).Object();
                (textRs as TextObject).TextGeometry.DimensionScale = 20;
                textRs.CommitChanges();

                // calculate cut lengths
                double cLen = segments[i].GetLength();
                // A lone segment has no elbows, so its cut length is simply its full curve length.
                if (segments.Length > 1)
                {
                    // This is the end of segment i shared with segment i+1. The first intersection
                    // point of the two neighbours is taken as their corner point.
                    if (i < segments.Length - 1)
                    {
                        Curve seg0 = segments[i];
                        Curve seg1 = i < segments.Length - 1 ? segments[i + 1] : segments[i - 1];
                        var isecPoint0 = Intersection.CurveCurve(seg0, seg1, 0.1, 0.1)[0].PointA;

                        // The main curve is rebuilt as a vertex list. A PolylineCurve is used
                        // directly. A PolyCurve contributes the start and end of every
                        // sub-segment, so inner corners appear twice. Any other curve becomes a
                        // two-point line.
                        Polyline plLn = null;
                        var pl = mainCurve as PolylineCurve;
                        var mpl = mainCurve as PolyCurve;
                        var ln = mainCurve;
                        if (pl != null) { plLn = pl.ToPolyline().Duplicate(); }
                        else if (mpl != null) { List<Point3d> pts = new List<Point3d>(); for (int j = 0; j < mpl.SegmentCount; j++) { var c = mpl.SegmentCurve(j); pts.Add(c.PointAtStart); pts.Add(c.PointAtEnd); } plLn = new Polyline(pts); }
                        else if (ln != null) { plLn = new Polyline(new Point3d[] { ln.PointAtStart, ln.PointAtEnd }); }

                        // Vertex i is expected to lie on segment i. If it is more than 0.1 away,
                        // the segments run against the polyline's direction, and the index is
                        // mirrored to Count minus i.
                        int pointInd0 = i;
                        double t0; segments[i].ClosestPoint(plLn[pointInd0], out t0);
                        if (segments[i].PointAt(t0).DistanceTo(plLn[pointInd0]) > 0.1) pointInd0 = plLn.Count - pointInd0;

                        // Only the two lines returned around the chosen vertex are used here; the
                        // angle and index are discarded.
                        var segmentData0 = CmdMakePipe.getSegLinesAndAngle(plLn, pointInd0);
                        Line seg0Line, seg1Line;
                        double angle0; int pointInd;
                        (seg0Line, seg1Line, angle0, pointInd) = segmentData0;

                        // The fillet arc of elbowRadius between the two straight lines starts
                        // where the elbow meets the first line. Its distance to the corner is the
                        // take-out. For a 90° bend this equals the radius, so a 1000 long middle
                        // segment with radius 150 at both ends gives 1000 − 150 − 150 = 700.
                        Arc arc00 = Curve.CreateFillet(seg0Line.ToNurbsCurve(), seg1Line.ToNurbsCurve(), elbowRadius, 10, 10);
                        var newSep00Curve = arc00.ToNurbsCurve();
                        // When no fillet can be made, a warning dot is placed between the two
                        // lines and the loop moves to the next segment. No pair is stored for this
                        // segment on that path.
                        if (newSep00Curve == null)
                        {
                            AddWarningTextDot(seg0Line, seg1Line, "Failed to extract cut length!");
                            continue;
                        }
                        double offsetEval0 = newSep00Curve.PointAtStart.DistanceTo(isecPoint0);

                        cLen -= offsetEval0;
                    }

                    // This is the start of segment i, shared with segment i−1. The steps are the
                    // same, but the vertex index is i−1, and when it is off the segment it is
                    // mirrored to Count − 1 − (i−1) − 2.
                    if (i > 0)
                    {
                        Curve seg0 = segments[i];
                        Curve seg1 = i > 0 ? segments[i - 1] : segments[i + 1];
                        var isecPoint1 = Intersection.CurveCurve(seg0, seg1, 0.1, 0.1)[0].PointA;

                        Polyline plLn = null;
                        var pl = mainCurve as PolylineCurve;
                        var mpl = mainCurve as PolyCurve;
                        var ln = mainCurve;
                        if (pl != null) { plLn = pl.ToPolyline().Duplicate(); }
                        else if (mpl != null) { List<Point3d> pts = new List<Point3d>(); for (int j = 0; j < mpl.SegmentCount; j++) { var c = mpl.SegmentCurve(j); pts.Add(c.PointAtStart); pts.Add(c.PointAtEnd); } plLn = new Polyline(pts); }
                        else if (ln != null) { plLn = new Polyline(new Point3d[] { ln.PointAtStart, ln.PointAtEnd }); }

                        int pointInd0 = i - 1;
                        double t1; segments[i - 1].ClosestPoint(plLn[pointInd0], out t1);
                        if (segments[i - 1].PointAt(t1).DistanceTo(plLn[pointInd0]) > 0.1) pointInd0 = plLn.Count - 1 - pointInd0 - 2;

                        var segmentData2 = CmdMakePipe.getSegLinesAndAngle(plLn, pointInd0);
                        Line seg0Line, seg1Line;
                        double angle0; int pointInd;
                        (seg0Line, seg1Line, angle0, pointInd) = segmentData2;

                        Arc arc01 = Curve.CreateFillet(seg0Line.ToNurbsCurve(), seg1Line.ToNurbsCurve(), elbowRadius, 10, 10);
                        var newSep01Curve = arc01.ToNurbsCurve();
                        if (newSep01Curve == null)
                        {
                            AddWarningTextDot(seg0Line, seg1Line, "Failed to extract cut length!");
                            continue;
                        }
                        double offsetEval0 = newSep01Curve.PointAtStart.DistanceTo(isecPoint1);

                        cLen -= offsetEval0;
                    }
                }

                // add pair
                cutLengthPairs.Add(startKey, cLen);

                // increment start key
                startKey++;
            }

            // The dictionary passed in is filled in place and returned, holding both the old
            // entries and the new ones.
            return cutLengthPairs;
        }

        /// <summary>
        /// Places the warning at the centre of the bounding box of all four line endpoints. It
        /// always uses RhinoDoc.ActiveDoc rather than a passed document.
        /// </summary>
        static void AddWarningTextDot(Line l1, Line l2, string text)
        {
            BoundingBox lineBox0 = new BoundingBox(new Point3d[] { l1.From, l1.To, l2.From, l2.To });

            RhinoDoc.ActiveDoc.Objects.AddTextDot(text, lineBox0.Center, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.DarkBlue });
        }

        /// <summary>
        /// Collects corner points where main pipe curves meet, after moving copies of the curves to
        /// the destination. Every ordered pair is tested, and only the first intersection of each
        /// pair is considered. A point within 0.1 of one already in the list is skipped, so a pair
        /// visited in both orders adds its point at most once.
        /// </summary>
        static void AddSpoolCurveInts(csSpool spool, ref List<Point3d> compCenters, Point3d destiationPt)
        {
            foreach (Guid g0 in spool.MainPipeGuids)
            {
                foreach (Guid g1 in spool.MainPipeGuids)
                {
                    if (g0 == g1) continue;

                    // The curves are duplicated, so translating them leaves the document's curves
                    // where they are. The translation vector runs from the world origin to
                    // destiationPt.
                    Curve curve0 = new ObjRef(g0).Curve().DuplicateCurve();
                    Curve curve1 = new ObjRef(g1).Curve().DuplicateCurve();
                    curve0.Translate(new Vector3d(destiationPt));
                    curve1.Translate(new Vector3d(destiationPt));

                    CurveIntersections crvInts = Intersection.CurveCurve(curve0, curve1, 0.1, 0.1);
                    if (crvInts.Count == 0) continue;

                    // initilte min
                    if (compCenters.Count == 0) compCenters.Add(crvInts[0].PointA);
                    // only add if not contained
                    double mindist = compCenters.Select(r => r.DistanceTo(crvInts[0].PointA)).Min();
                    if (mindist < 0.1) continue;
                    compCenters.Add(crvInts[0].PointA);
                }
            }
        }

        /// <summary>
        /// For each pair of adjacent segments, this adds two solid hatched circles of radius 9. One
        /// sits on segment i near its end and one on segment i+1 near its start, and both hatch ids
        /// are returned. A single segment yields an empty list.
        /// </summary>
        internal static List<Guid> PlaceElbowEndPoints(Curve[] segments, RhinoDoc doc)
        {
            List<Guid> circleGs = new List<Guid>();

            for (int i = 0; i < segments.Length; i++)
            {
                if (i + 1 < segments.Length)
                {
                    // get current normal vertor
                    Vector3d normal0 = GetDimensionNormal(segments, i);
                    Vector3d normal1 = GetDimensionNormal(segments, i + 1);

                    // create the marker circle
                    Rhino.Geometry.Circle c = new Rhino.Geometry.Circle(Plane.WorldXY, Point3d.Origin, 9);
                    Curve circle = c.ToNurbsCurve();

                    // get the center points of the pipe at the corresponding distance
                    double maxDist1Half = Math.Min(segments[i].GetLength(), segments[i + 1].GetLength());
                    double maxDist1 = maxDist1Half < 40 ? maxDist1Half : 40;
                    Point3d ipt10 = segments[i].PointAtNormalizedLength(maxDist1 / segments[i].GetLength());
                    Point3d ipt11 = segments[i].PointAtNormalizedLength((segments[i].GetLength() - maxDist1) / segments[i].GetLength());
                    Point3d finalPt1 = ipt10.DistanceTo(segments[i].PointAtEnd) < ipt11.DistanceTo(segments[i].PointAtEnd) ? ipt10 : ipt11;

                    // create plane
                    Plane plane0 = new Plane(finalPt1, segments[i].TangentAtEnd, normal0);
                    if (!plane0.IsValid)
                        plane0 = new Plane(finalPt1, Vector3d.XAxis, Vector3d.YAxis);

                    // move circle onto plane
                    Curve c10 = circle.DuplicateCurve();
                    // The circle is drawn once at the world origin on the XY plane, and a copy is
                    // mapped onto each target plane.
                    c10.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane0));

                    // Create hatch
                    int wantedPattern = 0;
                    // Looks up the pattern named "Solid". If none is found, the exception is
                    // swallowed and pattern index 0 is used.
                    try { wantedPattern = doc.HatchPatterns.Where(r => r.Name == "Solid").First().Index; } catch { }
                    // Only the first hatch created from the circle boundary is added.
                    var hatch = Hatch.Create(c10, wantedPattern, 0.0, 1.0)[0];
                    Guid g0 = doc.Objects.AddHatch(hatch, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Black, PlotColorSource = ObjectPlotColorSource.PlotColorFromObject, PlotColor = Color.Black });
                    circleGs.Add(g0);

                    // get the center points of the pipe at the corresponding distance
                    Point3d ipt01 = segments[i + 1].PointAtNormalizedLength(maxDist1 / segments[i + 1].GetLength());
                    Point3d ipt21 = segments[i + 1].PointAtNormalizedLength((segments[i + 1].GetLength() - maxDist1) / segments[i + 1].GetLength());
                    Point3d finalPt11 = ipt01.DistanceTo(segments[i + 1].PointAtStart) < ipt21.DistanceTo(segments[i + 1].PointAtStart) ? ipt01 : ipt21;

                    // create plane
                    Plane plane1 = new Plane(finalPt11, segments[i + 1].TangentAtStart, normal0);
                    if (!plane1.IsValid)
                        plane1 = new Plane(finalPt11, Vector3d.XAxis, Vector3d.YAxis);

                    // move circle onto plane
                    Curve c11 = circle.DuplicateCurve();
                    c11.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane1));

                    // Create hatch
                    hatch = Hatch.Create(c11, wantedPattern, 0.0, 1.0)[0];
                    Guid g1 = doc.Objects.AddHatch(hatch, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Black, PlotColorSource = ObjectPlotColorSource.PlotColorFromObject, PlotColor = Color.Black });
                    circleGs.Add(g1);
                }
            }
            return circleGs;
        }

        /// <summary>
        /// Builds a blue 3D copy of the spool at destiationPt shifted by (−25000, −2500, 1300) and
        /// returns the copied objects. It copies pipe Breps, location leaders for free pipe ends,
        /// and component geometry.
        /// </summary>
        internal static List<RhinoObject> GetSpool3DObjs(csSpool spool, RhinoDoc doc, Point3d destiationPt)
        {
            // Pipe Breps are matched to the spool through the "NPCurveGuid" user string holding a
            // main pipe curve's id.
            List<RhinoObject> mainPipes = doc.Objects.FindByObjectType(ObjectType.Brep).Where(r => spool.MainPipeGuids.Select(g => g.ToString()).Contains(r.Attributes.GetUserString("NPCurveGuid"))).ToList();
            List<Guid> spoolObjs = new List<Guid>();
            Vector3d contourTransform = new Vector3d(destiationPt + new Point3d(-25000, -2500, 1300));

            foreach (RhinoObject mp in mainPipes)
            {
                // Make sure it lies on the spool curves
                Point3d boffMid = mp.Geometry.GetBoundingBox(true).Center;
                List<double> distsToMids = new List<double>();
                foreach (var sc in spool.Curves)
                {
                    double offParam;
                    sc.ClosestPoint(boffMid, out offParam);
                    double offDist = sc.PointAt(offParam).DistanceTo(boffMid);
                    distsToMids.Add(offDist);
                }
                if (distsToMids.Min() > 0.1) continue;


                spoolObjs.Add(doc.Objects.AddBrep(((mp.Geometry as Brep).DuplicateBrep()), new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Blue }));
            }

            List<Guid> ptGs = new List<Guid>();
            foreach (Guid gd in spool.MainPipeGuids)
            {
                Curve c = new ObjRef(gd).Curve().DuplicateCurve();
                Point3d srt = c.PointAtStart;
                Point3d end = c.PointAtEnd;

                bool isAdjS = false;
                bool isAdjE = false;
                foreach (Guid gdt in spool.MainPipeGuids)
                {
                    if (gd == gdt) continue;
                    Curve ct = new ObjRef(gdt).Curve();
                    double offC;
                    ct.ClosestPoint(srt, out offC);
                    double offCE;
                    ct.ClosestPoint(end, out offCE);
                    // An end counts as joined if it lies within 0.1 of any other main pipe curve.
                    // Only free ends get a point.
                    if (ct.PointAt(offC).DistanceTo(srt) < 0.1) isAdjS = true;
                    if (ct.PointAt(offCE).DistanceTo(end) < 0.1) isAdjE = true;
                }

                if (!isAdjS)
                {
                    Guid ptG = doc.Objects.AddPoint(srt);
                    var rsPt = new ObjRef(ptG).Object();
                    // The location string is computed from the untranslated point with a zero
                    // offset, before anything is moved.
                    rsPt.Attributes.SetUserString("NPLocationInfo", getLocationString(srt, new Vector3d(0, 0, 0)));
                    rsPt.CommitChanges();
                    ptGs.Add(ptG);
                }
                if (!isAdjE)
                {
                    Guid ptG = doc.Objects.AddPoint(end);
                    var rsPt = new ObjRef(ptG).Object();
                    rsPt.Attributes.SetUserString("NPLocationInfo", getLocationString(end, new Vector3d(0, 0, 0)));
                    rsPt.CommitChanges();
                    ptGs.Add(ptG);
                }
            }
            // Only the objects returned by PlaceLocationLeaders join the moved set; the added
            // point objects are not in spoolObjs.
            spoolObjs.AddRange(PlaceLocationLeaders(ptGs.Select(r => new ObjRef(r).Object()).ToList(), doc, spool.MainPipeGuids, false));

            foreach (RhinoObject ro in spool.Components)
            {
                if (ro is InstanceObject)
                {
                    // Block instances are exploded one level. Nested instances among the
                    // sub-objects are left out, and the rest are added as plain blue geometry.
                    var insObjs = (ro as InstanceObject).GetSubObjects().Where(r => (r as InstanceObject) == null).ToList();
                    foreach (var io in insObjs)
                        spoolObjs.Add(doc.Objects.Add(io.Geometry, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Blue }));
                }
                else spoolObjs.Add(doc.Objects.Add(ro.Geometry, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Blue }));
            }

            // Every collected object is moved by the same offset, and the transform call is told
            // to delete the original.
            foreach (var go in spoolObjs)
                doc.Objects.Transform(go, Transform.Translation(contourTransform), true);


            List<RhinoObject> ros = spoolObjs.Select(r => new ObjRef(r).Object()).ToList();
            return ros;
        }

        /// <summary>
        /// Sorts components by their "NPType" user string into sleeves (exact match), flanges,
        /// reducers and tees (substring matches), and valves (any "NPValveType" set). It places
        /// symbols in that order and returns all their ids. Valves and the penetration objects get
        /// symbols only when fromIso is true. A component matching several filters gets one symbol
        /// for each.
        /// </summary>
        internal static List<Guid> Place2DSymbols(Curve[] segments, List<RhinoObject> spoolComponents, List<RhinoObject> penObjs, Guid mainPipeGuid, Point3d destiationPt, RhinoDoc doc, bool fromIso = false)
        {
            // Sleeves
            List<RhinoObject> sleeves = spoolComponents.Where(r => r.Attributes.GetUserString("NPType") == "Sleeve").ToList();
            List<RhinoObject> flanges = spoolComponents.Where(r => r.Attributes.GetUserString("NPType").Contains("Flange, ")).ToList();
            List<RhinoObject> reducers = spoolComponents.Where(r => r.Attributes.GetUserString("NPType").Contains("Reducer")).ToList();
            List<RhinoObject> tees = spoolComponents.Where(r => r.Attributes.GetUserString("NPType").Contains("TEE")).ToList();
            List<RhinoObject> valves = spoolComponents.Where(r => r.Attributes.GetUserString("NPValveType") != null).ToList();
            List<Guid> components2Ds = new List<Guid>();

            // Place symbols and labels
            foreach (var snr in sleeves)
            {
                Add2DSymbol(snr, "Sleeve", ref components2Ds, destiationPt, doc, segments);
            }
            foreach (var fln in flanges)
            {
                Add2DSymbol(fln, "Flange", ref components2Ds, destiationPt, doc, segments);
            }
            foreach (var rdr in reducers)
            {
                Add2DSymbol(rdr, "Reducer", ref components2Ds, destiationPt, doc, segments);
            }
            if (fromIso)
            {
                foreach (var vlv in valves)
                {
                    Add2DSymbol(vlv, "Valve", ref components2Ds, destiationPt, doc, segments);
                }
                foreach (var penObj in penObjs)
                {
                    Add2DSymbol(penObj, "Penetration", ref components2Ds, destiationPt, doc, segments);
                }
            }
            foreach (var tee in tees)
            {
                // Tees use the welded symbol when the main pipe object's "NPConnType" is "Welded".
                // This lookup is repeated for each tee and gives the same answer every time.
                string teeType = new ObjRef(mainPipeGuid).Object().Attributes.GetUserString("NPConnType") == "Welded" ? "TEE-Welded" : "TEE";
                Add2DSymbol(tee, teeType, ref components2Ds, destiationPt, doc, segments);
            }

            return components2Ds;
        }


    }
}
