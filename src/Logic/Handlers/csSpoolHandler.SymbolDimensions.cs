/*
 * Draws pipe-spool annotations into a Rhino document: 2D component symbols placed on the nearest
 * spool segment, tagged leader points, and stacked linear dimensions measured from each segment's
 * start. Add2DSymbol locates a component and picks its closest segment. It builds a placement
 * plane from GetDimensionNormal and the segment tangent, then maps the WorldXY outline from
 * GetSymbolCurve onto that plane. PlaceSegmentDimensions assigns component centers to segments and
 * uses the same normal to orient its dimensions. GetDimensionNormal chains getOffsetPlane,
 * fixZNormalPlane and setNormalToPositive, so symbols and dimensions on one segment share one
 * out-of-plane direction.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Events to draw spool weld due diligence(geometry)
        /// </summary>
        /// <param name="componentObj"></param>
        /// <param name="type"></param>
        /// <param name="guids"></param>
        /// <param name="destiationPt"></param>
        /// <param name="doc"></param>
        /// <param name="segments"></param>
        internal static void Add2DSymbol(RhinoObject componentObj, string type, ref List<Guid> guids, Point3d destiationPt, RhinoDoc doc, Curve[] segments)
        {
            Plane pln;
           
            // The bounding-box center is the default anchor; valves use their block insertion
            // point instead, which requires the object to be an InstanceObject.
            var center = componentObj.Geometry.GetBoundingBox(true).Center;
            if (type == "Valve")
                center = (componentObj as InstanceObject).InsertionPoint;
            // destiationPt is used as an offset vector from the origin, so the anchor is shifted
            // into the space of the segments; e.g. center (10,0,0) with destiationPt (1000,500,0)
            // becomes (1010,500,0).
            center.Transform(Transform.Translation(new Vector3d(destiationPt)));
            // Each entry holds the segment, its closest distance to the anchor, the closest-point
            // parameter and the segment index, so later steps can re-sort without recomputing.
            var distances = new List<(Curve, double, double, int)>();
           
            for (int i = 0; i < segments.Count(); i++)
            {
                double t;
                segments[i].ClosestPoint(center, out t);
                distances.Add((segments[i], segments[i].PointAt(t).DistanceTo(center), t, i));
            }
            // The nearest segment drives placement; OrderBy is stable, so on equal distances the
            // lower index wins.
            var r = distances.OrderBy(r => r.Item2).First();
            var normal = GetDimensionNormal(segments, r.Item4);
            var tangent = r.Item1.TangentAt(r.Item3);
            var destination = r.Item1.PointAt(r.Item3);
            // Plane(origin, xDirection, yDirection) makes the symbol's local X the dimension
            // normal and its local Y run along the pipe, so outlines drawn along Y in
            // GetSymbolCurve follow the segment.
            pln = new Plane(destination, normal, tangent);

            // Matches both "TEE" and "TEE-Welded"; the tee origin is moved off the closest point
            // and its plane is rebuilt from the two legs.
            if (type.Contains("TEE"))
            {

               
                // The tee origin becomes whichever end of the nearest segment lies closer to the
                // projected point.
                if( r.Item1.PointAtEnd.DistanceTo(destination) < r.Item1.PointAtStart.DistanceTo(destination))
                {
                    destination = r.Item1.PointAtEnd;
                } else
                {
                    destination = r.Item1.PointAtStart;
                }

                (Curve, double, double, int) tuple2;

                // With a single segment there is no second curve to intersect, so a 300-unit
                // helper line is built from the segment end farther from the anchor, along that
                // end's perpendicular-frame X axis; its index field is 1 but this method never
                // reads it.
                if (distances.Count == 1)//re calculate for fork
                {
                    Point3d branchPt = segments[0].PointAtStart.DistanceTo(center) < segments[0].PointAtEnd.DistanceTo(center) ? segments[0].PointAtEnd : segments[0].PointAtStart;
                    double t;
                    segments[0].ClosestPoint(branchPt, out t);
                    Plane segPln;
                    segments[0].PerpendicularFrameAt(t, out segPln);
                    var branchVectorPt = new Point3d(branchPt);
                    //get a destination from branch line to create perpendicular line
                    branchVectorPt.Transform(Transform.Translation(300 * segPln.XAxis));
                    Curve branchLine = new Line(branchPt, branchVectorPt).ToNurbsCurve();
                    double r2t;
                    branchLine.ClosestPoint(center, out r2t);
                    distances.Add((branchLine, branchLine.PointAt(r2t).DistanceTo(center), r2t, 1));
                }

                // The second-closest curve, real or helper, is the other leg of the tee;
                // ElementAt(1) needs two entries, which the helper supplies for one-segment input.
                tuple2 = distances.OrderBy(r => r.Item2).ElementAt(1);

                // The first intersection event within 0.1 tolerance gives the junction point used
                // to tell the run from the branch.
                var intPt = Intersection.CurveCurve(r.Item1, tuple2.Item1, 0.1, 0.1)[0].PointA;

                // Whichever curve has an endpoint nearer the junction is taken as ending there,
                // i.e. the branch; e.g. if the nearest curve starts at the junction (distance 0)
                // while the other passes through it with ends 500 away, this first case runs.
                if (new double[] { intPt.DistanceTo(r.Item1.PointAtStart), intPt.DistanceTo(r.Item1.PointAtEnd) }.Min() <
                    new double[] { intPt.DistanceTo(tuple2.Item1.PointAtStart), intPt.DistanceTo(tuple2.Item1.PointAtEnd) }.Min())
                {
                    // x is the branch's far end, so the plane's X follows the other curve and its
                    // Y, made perpendicular by the constructor, points down the branch toward the
                    // stem drawn at +Y in the TEE outline.
                    var x = intPt.DistanceTo(r.Item1.PointAtStart) < intPt.DistanceTo(r.Item1.PointAtEnd) ? r.Item1.PointAtEnd : r.Item1.PointAtStart;
                    pln = new Plane(destination, tuple2.Item1.PointAtEnd - tuple2.Item1.PointAtStart, x - destination);
                }
                else
                {
                    // Mirror case: the second curve is the branch and the nearest curve supplies
                    // the run direction.
                    var x = intPt.DistanceTo(tuple2.Item1.PointAtStart) < intPt.DistanceTo(tuple2.Item1.PointAtEnd) ? tuple2.Item1.PointAtEnd : tuple2.Item1.PointAtStart;
                    pln = new Plane(destination, r.Item1.PointAtEnd - r.Item1.PointAtStart, x - destination);
                }
            }
            
            else if (type == "Reducer")
            {
                // For reducers the local Y axis is replaced by the reversed Z axis of the block
                // transform, so the outline's narrow top follows the block orientation rather than
                // the segment tangent.
                var x = Plane.WorldXY;
                x.Transform((componentObj as InstanceObject).InstanceXform);
                pln.YAxis = -x.ZAxis;
            }
                

            // Outlines come back in WorldXY; PlaneToPlane moves each curve into the placement
            // plane in place.
            var curves = GetSymbolCurve(type,componentObj);
            foreach (Curve curve in curves)
                curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, pln));

            

            // Only welded tees get filled markers: each circle is hatched in black with the
            // "Solid" pattern, and pattern index 0 is kept when no pattern has that name, since
            // First throws and the catch leaves the default.
            if (type == "TEE-Welded")
            {
               
                int hatchIndex = 0;
                try
                {
                    hatchIndex = doc.HatchPatterns.Where(r => r.Name == "Solid").First().Index;
                }
                catch { }
                foreach (Curve curve in curves)
                {
                    
                    // Arguments are pattern index, rotation 0, scale 1 and tolerance 0.1; only the
                    // first resulting hatch is added.
                    Hatch[] curveHatch = Hatch.Create(curve, hatchIndex, 0, 1, 0.1);

                    if (curveHatch.Length > 0)
                    {
                        guids.Add(doc.Objects.AddHatch(curveHatch[0],
                    attributes: new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Black, PlotColorSource = ObjectPlotColorSource.PlotColorFromObject, PlotColor = System.Drawing.Color.Black }));


                    }
                    }
            }
            

            // Outline curves are added after any hatches, and each added id is appended to the
            // caller's list.
            guids.AddRange(curves.Select(r => doc.Objects.AddCurve(r)).ToList());

        }

        /// <summary>
        /// Extract geometry (2D symbol) for each component to input into cad - form
        /// </summary>
        /// <param name="type"></param>
        /// <param name="componentObj"></param>
        /// <returns></returns>
        internal static List<Curve> GetSymbolCurve(string type, RhinoObject componentObj)
        {
            // Outlines are in local units centred on the origin, with Y as the pipe direction once
            // mapped by Add2DSymbol; e.g. Sleeve is a 70 by 100 rectangle.
            switch (type)
            {
                case "Sleeve":
                    var curve = new List<Curve>();
                    curve.Add(new Polyline(new Point3d[] { new Point3d(-35, -50, 0), new Point3d(35, -50, 0), new Point3d(35, 50, 0), new Point3d(-35, 50, 0), new Point3d(-35, -50, 0) }).ToNurbsCurve());
                    return curve;
                case "Flange":
                    // Flange height comes from the NPThickness user string, parsed with invariant
                    // culture and defaulting to 20; e.g. "30" gives a rectangle from y = -15 to
                    // 15.
                    var th = componentObj.Attributes.GetUserString("NPThickness");
                    double thickness = 20;
                    if (!string.IsNullOrWhiteSpace(th))
                        thickness = double.Parse(th, System.Globalization.CultureInfo.InvariantCulture);
                    var th2 = thickness / 2;
                    var curve1 = new List<Curve>();
                    
                    curve1.Add(new Polyline(new Point3d[] { new Point3d(-35, -th2, 0), new Point3d(35, -th2, 0), new Point3d(35, th2, 0), new Point3d(-35, th2, 0), new Point3d(-35, -th2, 0) }).ToNurbsCurve());
                    return curve1;
                case "Reducer":
                    var curve2 = new List<Curve>();
                    // Reducer is a trapezoid 70 wide at y = -35 narrowing to 40 at y = 35, with
                    // short stubs and bracket ends beyond both ends.
                    curve2.Add(new Polyline(new Point3d[] { new Point3d(-35, -35, 0), new Point3d(35, -35, 0), new Point3d(20, 35, 0), new Point3d(-20, 35, 0), new Point3d(-35, -35, 0) }).ToNurbsCurve());
                    curve2.Add(new Line(new Point3d(0, -35, 0), new Point3d(0, -45, 0)).ToNurbsCurve());
                    curve2.Add(new Line(new Point3d(0, 35, 0), new Point3d(0, 45, 0)).ToNurbsCurve());
                    curve2.Add(new Polyline(new Point3d[] { new Point3d(-35, -55, 0), new Point3d(-35, -45, 0), new Point3d(35, -45, 0), new Point3d(35, -55, 0) }).ToNurbsCurve());
                    curve2.Add(new Polyline(new Point3d[] { new Point3d(-35, 55, 0), new Point3d(-35, 45, 0), new Point3d(35, 45, 0), new Point3d(35, 55, 0) }).ToNurbsCurve());
                    return curve2;
                case "TEE":
                    // TEE is a run along X from -40 to 40 with end bars, plus a stem up to y = 40
                    // ending in a bar.
                    return new List<Curve>()
                    {
                        new Line(new Point3d(-25, 40, 0), new Point3d(25, 40, 0)).ToNurbsCurve(),
                        new Line(new Point3d(0, 40, 0), new Point3d(0,0,0)).ToNurbsCurve(),
                        new Line(new Point3d(0, 0, 0), new Point3d(40, 0, 0)).ToNurbsCurve(),
                        new Line(new Point3d(40, 25, 0), new Point3d(40, -25, 0)).ToNurbsCurve(),
                        new Line(new Point3d(0, 0, 0), new Point3d(-40, 0, 0)).ToNurbsCurve(),
                        new Line(new Point3d(-40, 25, 0), new Point3d(-40, -25, 0)).ToNurbsCurve()
                    };
                case "TEE-Welded":
                    // TEE-Welded is three radius-9 circles at the stem and run ends of the TEE
                    // outline, filled by Add2DSymbol.
                    return new List<Curve>()
                    {
                        
                        new Circle(Plane.WorldXY,new Point3d(0, 40, 0),9).ToNurbsCurve(),
                        new Circle(Plane.WorldXY,new Point3d(-40, 0, 0),9).ToNurbsCurve(),
                        new Circle(Plane.WorldXY,new Point3d(40, 0, 0),9).ToNurbsCurve()
                    };
                case "Valve":
                    var curve3 = new List<Curve>();
                    // Valve is two opposed triangles with their tips touching a radius-35 circle
                    // at y = 35 and y = -35.
                    curve3.Add(new Polyline(new Point3d[] { new Point3d(0, 35, 0), new Point3d(35, 70, 0), new Point3d(-35, 70, 0), new Point3d(0, 35, 0) }).ToNurbsCurve());
                    curve3.Add(new Polyline(new Point3d[] { new Point3d(0, -35, 0), new Point3d(35, -70, 0), new Point3d(-35, -70, 0), new Point3d(0, -35, 0) }).ToNurbsCurve());
                    curve3.Add(new Circle(Plane.WorldXY, Point3d.Origin, 35).ToNurbsCurve());
                    return curve3;
                case "Penetration":
                    // Penetration is two arcs closing a loop around y = -50, two side lines up to
                    // y = 50 and a top arc through y = 85.
                    return new List<Curve>()
                    {
                        new Arc(new Point3d(-35, -50, 0), new Point3d(0, -15, 0), new Point3d(35, -50, 0)).ToNurbsCurve(),
                        new Arc(new Point3d(-35, -50, 0), new Point3d(0, -85, 0), new Point3d(35, -50, 0)).ToNurbsCurve(),
                        new Line(new Point3d(-35, -50, 0), new Point3d(-35, 50, 0)).ToNurbsCurve(),
                        new Line(new Point3d(35, -50, 0), new Point3d(35, 50, 0)).ToNurbsCurve(),
                        new Arc(new Point3d(-35, 50, 0), new Point3d(0, 85, 0), new Point3d(35, 50, 0)).ToNurbsCurve(),
                    };
                default:
                    // Any other type string returns null rather than an empty list.
                    return null;
            }
        }

        
        /// <summary>
        /// extract leader geometry for each segment to connect a weld in cad - form
        /// </summary>
        /// <param name="locInfo"></param>
        /// <param name="point3d"></param>
        /// <param name="doc"></param>
        /// <param name="isSpoolSegment"></param>
        /// <returns></returns>
        internal static RhinoObject AddLeaderPtObj(string locInfo, Point3d point3d, RhinoDoc doc,string isSpoolSegment="false")
        {
          
            // The point is added first and re-read through ObjRef so its attributes can be edited;
            // CommitChanges writes both user strings back to the document object.
            Guid objId = doc.Objects.AddPoint(point3d);
            var spoolPt = new ObjRef(objId).Object();
            spoolPt.Attributes.SetUserString("NPLocationInfo", locInfo);
            // isSpoolSegment is stored as text, defaulting to "false", not as a bool.
            spoolPt.Attributes.SetUserString("NPIsSpoolLeaderPt", isSpoolSegment);
            spoolPt.CommitChanges();

            return spoolPt;
        }

        /// <summary>
        /// Create dimension from one end to another and "SPOOL"
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="doc"></param>
        /// <param name="compCenters"></param>
        internal static void PlaceSegmentDimensions(Curve[] segments, RhinoDoc doc, List<Point3d> compCenters)
        {
          
            // Pairs each component center with the index of the segment it will be dimensioned on.
            var distances = new List<(int, Point3d)>();
            foreach (Point3d point in compCenters)
            {
                var internalDist = new List<(int, double)>();

                for (int i = 0; i < segments.Count(); i++)
                {
                    double t;
                    segments[i].ClosestPoint(point, out t);
                    internalDist.Add(new(i, segments[i].PointAt(t).DistanceTo(point)));
                }
                var order = internalDist.OrderBy(r => r.Item2).ToList();
                var segInd = order.First().Item1;


                //Check if symbol is placed at joint between two segments
                //if so, use the longer segment for dimensioning that symbol
                //fix bug 6/14/2021 - supply dimensions for top-most (start elev) spool segment dimension that increments properly
                //instead of the shorter spool 
            
                if (order.Count > 1)
                    {
                        // A center within 0.1 of two segments sits at a joint; the longer of the
                        // two segments takes it, so it is dimensioned along that run.
                        if (order[0].Item2 < .1 && order[1].Item2 < .1)
                        {
                            segInd = segments[order[0].Item1].GetLength() > segments[order[1].Item1].GetLength()?order[0].Item1: order[1].Item1;
                        }
                    }

                    distances.Add(new(segInd, point));
                

                }
            

            // Per segment, dimensions share one plane: origin at the segment start, X toward the
            // segment end, Y along the shared normal, so 2D coordinates are (distance from start,
            // offset height).
            for (int i = 0; i < segments.Count(); i++)
            {
                Vector3d normal = GetDimensionNormal(segments, i);
                // Offset of the first dimension line; each kept dimension raises it by 80 so later
                // ones stack outward.
                int height = 100;
                var tempDist = distances.Where(r => r.Item1 == i).ToList();
                // Rounded lengths already dimensioned on this segment, used to drop duplicates.
                List<int> cachedInt = new List<int>();
                foreach (var da in tempDist)
                {
                    var p = da.Item2;
                    //Spool weld should be skipped at first because dimension overlaps with it
                    if (p.DistanceTo(segments[i].PointAtStart) < 1)
                        continue;
                    var ldPln = new Plane(segments[i].PointAtStart, segments[i].PointAtEnd - segments[i].PointAtStart, normal);
                    var ptStart = new Point2d(0, 0);
                    // Length is the straight distance from the segment start; a center 400 from
                    // the start gives a dimension from 0 to 400 with text at (200, height).
                    var ptEnd = new Point2d(p.DistanceTo(segments[i].PointAtStart), 0);
                    var ldDest = new LinearDimension(ldPln, ptStart, ptEnd, new Point2d(p.DistanceTo(segments[i].PointAtStart) / 2, height));

                    var id = doc.Objects.AddLinearDimension(ldDest);
                    var dimension = (new ObjRef(id).Object() as LinearDimensionObject);
                    // Display settings: text height 2 scaled by 25, arrow size 1, and whole-unit
                    // resolution.
                    dimension.LinearDimensionGeometry.TextHeight = 2;
                    dimension.LinearDimensionGeometry.DimensionScale = 25;
                    dimension.LinearDimensionGeometry.ArrowSize = 1;
                    dimension.LinearDimensionGeometry.LengthResolution = 1;
                    dimension.LinearDimensionGeometry.ToleranceResolution = 1;
                    // Convert.ToInt32 rounds to nearest, halves to even, and the rounded value
                    // replaces the measured text; e.g. 399.6 shows as 400.
                    int test = Convert.ToInt32(dimension.LinearDimensionGeometry.NumericValue);
                    dimension.LinearDimensionGeometry.Text = test.ToString();
                    dimension.CommitChanges();
                    //Sometimes overlapping dimensions exists that are unwanted so filter for these
                    //cacheInt holds the actual length of the symbol's neighbouring segment
                    if (cachedInt.Contains(test))
                    {
                        // A dimension with an already-used rounded length is deleted right after
                        // being added and height is not raised, so the next one reuses this slot.
                        doc.Objects.Delete(new ObjRef(id), true, true);
                        continue;
                    }
                    cachedInt.Add(test);

                    
                        height = height + 80;
                }

                // Overall segment-length dimension at the next free height; e.g. a 1200 segment
                // with centers at 400 and 1200 gets dimensions at heights 100 and 180, and the
                // overall one at 260 reads 1200, matches the cache and is deleted.
                var tDim = new LinearDimension(
                    new Plane(segments[i].PointAtStart, segments[i].PointAtEnd - segments[i].PointAtStart, normal),
                    new Point2d(0, 0), new Point2d(segments[i].PointAtEnd.DistanceTo(segments[i].PointAtStart), 0),
                    new Point2d(segments[i].PointAtEnd.DistanceTo(segments[i].PointAtStart) / 2, height));

                var tmpDimId = doc.Objects.AddLinearDimension(tDim);
                var tmpDimention = (new ObjRef(tmpDimId).Object() as LinearDimensionObject);
                tmpDimention.LinearDimensionGeometry.TextHeight = 2;
                tmpDimention.LinearDimensionGeometry.DimensionScale = 25;
                tmpDimention.LinearDimensionGeometry.ArrowSize = 1;
                tmpDimention.LinearDimensionGeometry.LengthResolution = 1;
                tmpDimention.LinearDimensionGeometry.ToleranceResolution = 1;
                int x = Convert.ToInt32(tmpDimention.LinearDimensionGeometry.NumericValue);
                tmpDimention.LinearDimensionGeometry.Text = x.ToString();
                tmpDimention.CommitChanges();
                if (cachedInt.Contains(x))
                {
                    doc.Objects.Delete(new ObjRef(tmpDimId), true, true);
                }
            }
            
        }

        /// <summary>
        /// Find the perpendicular vector to a line segment and calculated its vector for use with dimensions
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        internal static Vector3d GetDimensionNormal(Curve[] segments,int i)
        {
            Plane pln;
            // With a following segment, parallel neighbours define no bend, so an axis-aligned
            // plane from the end tangent is used; otherwise the plane through this segment's ends
            // and the next segment's end gives a normal perpendicular to both.
            if (i + 1 < segments.Count())
            {
                if(VectorsParallel(segments[i].TangentAtStart, segments[i + 1].TangentAtStart))
                    pln = getOffsetPlane(segments[i].TangentAtEnd);
                else
                pln = new Plane(segments[i].PointAtStart, segments[i].PointAtEnd, segments[i + 1].PointAtEnd);
            }
            else if(i-1 >= 0)  //last segment, use last tangent
            {

                // The last segment compares with the previous one the same way, using the previous
                // start and this segment's ends.
                if (VectorsParallel(segments[i - 1].TangentAtStart, segments[i].TangentAtStart))
                    pln = getOffsetPlane(segments[i].TangentAtEnd);
                else
                pln = new Plane(segments[i - 1].PointAtStart, segments[i].PointAtStart, segments[i].PointAtEnd);
            }
            else
            {
                // A lone segment has no neighbour to define a bend.
                pln = getOffsetPlane(segments[i].TangentAtEnd);
            }
            // The plane may be swapped for an axis-aligned one and the normal's sign is then set,
            // so each caller gets the same direction for a given segment.
            fixZNormalPlane(ref pln, segments, i);
            Vector3d normal = pln.Normal;
            setNormalToPositive(ref normal);
            return normal;
        }

        private static bool VectorsParallel(Vector3d tangentAtStart1, Vector3d tangentAtStart2)
        {
            // Treated as parallel when each cross-product component is under 0.1; for unit
            // tangents (1,0,0) and (0.995,0.0998,0) the Z component is about 0.0998, so they count
            // as parallel. Opposite tangents also pass.
            Vector3d results = Vector3d.CrossProduct(tangentAtStart1, tangentAtStart2);
            //be forgiving to user error
            if (Math.Abs(results.X) < 0.1 && Math.Abs(results.Y) < 0.1 && Math.Abs(results.Z) < 0.1)
                return true;
            return false;
        }
        /// <summary>
        /// Failsafe check to evaluate if planes are correctly aligned especially for symbol application
        /// </summary>
        /// <param name="pln"></param>
        /// <param name="segments"></param>
        /// <param name="i"></param>
        internal static void fixZNormalPlane(ref Plane pln, Curve[] segments, int i)
        {
            // Each angle is folded to the nearer of two opposite directions, giving a value from 0
            // to π/2.
            double normalAngleZ =
              Math.Min(
                Vector3d.VectorAngle(pln.Normal, Vector3d.ZAxis),
                Vector3d.VectorAngle(pln.Normal, -Vector3d.ZAxis));

            double normalAngleY =
              Math.Min(
                Vector3d.VectorAngle(pln.Normal, Vector3d.ZAxis),
                Vector3d.VectorAngle(pln.Normal, -Vector3d.ZAxis));

            double normalAngleX =
            Math.Min(
              Vector3d.VectorAngle(pln.Normal, Vector3d.ZAxis),
              Vector3d.VectorAngle(pln.Normal, -Vector3d.ZAxis));


            // if the angle from the plane normal to Z-axis is the smallest...
            if (normalAngleZ ==
                new[] { normalAngleX, normalAngleY, normalAngleZ }.Min())
            {
                // In the replacement branch the choice depends only on the segment's end tangent:
                // nearer ±X gives WorldZX with normal along Y, nearer ±Y gives WorldYZ with normal
                // along X. The origin is lost, and GetDimensionNormal keeps only the normal.
                double normalAngleZ2Yaxis =
                  Math.Min(
                    Vector3d.VectorAngle(segments[i].TangentAtEnd, Vector3d.YAxis),
                    Vector3d.VectorAngle(segments[i].TangentAtEnd, -Vector3d.YAxis));

                double normalAngleZ2Xaxis =
                  Math.Min(
                    Vector3d.VectorAngle(segments[i].TangentAtEnd, Vector3d.XAxis),
                    Vector3d.VectorAngle(segments[i].TangentAtEnd, -Vector3d.XAxis));

                double[] xyResults = new[] { normalAngleZ2Xaxis, normalAngleZ2Yaxis };

                // When the tangent is equally far from X and Y, differing by under 1e-8 degrees as
                // with a 45° tangent in XY, the plane is left unchanged.
                if (Math.Abs(xyResults[0] - xyResults[1]) * 180.0 / Math.PI < 0.00000001)
                    return;

                // set the plane to the one with the smallest angle to make sure it
                // is the correct one
                if (xyResults.Min() == normalAngleZ2Xaxis)
                    pln = Plane.WorldZX;
                else if (xyResults.Min() == normalAngleZ2Yaxis)
                    pln = Plane.WorldYZ;
            }
        }

        /// <summary>
        /// Set normal to positive for correct symbol application
        /// </summary>
        /// <param name="normal"></param>
        internal static void setNormalToPositive(ref Vector3d normal)
        {
            double normalAngleX = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.XAxis));
            double normalAngleXNeg = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.XAxis));
            double normalAngleY = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.YAxis));
            double normalAngleYNeg = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.YAxis));
            double normalAngleZ = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.ZAxis));
            double normalAngleZNeg = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.ZAxis));

            double[] results = new[] { normalAngleX, normalAngleXNeg, normalAngleY, normalAngleYNeg, normalAngleZ, normalAngleZNeg };

            // The largest of the six angles marks the axis direction the normal points away from
            // most, and a negative axis there reverses the vector; e.g. (1,0,0) is π from -X and
            // becomes (-1,0,0), while (-1,0,0) is π from +X and is kept.
            double flipInt = results.Max();
            if (flipInt == normalAngleXNeg)
                normal.Reverse();
            else if (flipInt == normalAngleYNeg)
                normal.Reverse();
            else if (flipInt == normalAngleZNeg)
                normal.Reverse();

        }

        /// <summary>
        /// Failsafe using planes with off "ZAxis" angles
        /// </summary>
        /// <param name="tangent"></param>
        /// <returns></returns>
        internal static Plane getOffsetPlane(Vector3d tangent)
        {
            // Angles are folded to 0..π/2, so the sign of the tangent does not matter.
            double normalAngleX = Math.Min(Vector3d.VectorAngle(tangent, Vector3d.XAxis), Vector3d.VectorAngle(tangent, -Vector3d.XAxis));
            double normalAngleY = Math.Min(Vector3d.VectorAngle(tangent, Vector3d.YAxis), Vector3d.VectorAngle(tangent, -Vector3d.YAxis));
            double normalAngleZ = Math.Min(Vector3d.VectorAngle(tangent, Vector3d.ZAxis), Vector3d.VectorAngle(tangent, -Vector3d.ZAxis));
            double[] results = new[] { normalAngleX, normalAngleY, normalAngleZ };

            // A tangent nearest ±X gives WorldXY (normal Z), nearest ±Y gives WorldYZ (normal X),
            // otherwise WorldZX (normal Y); exact ties go to the earlier test, e.g. a 45° tangent
            // in XY yields WorldXY.
            if (results.Min() == normalAngleX) return Plane.WorldXY;
            else if (results.Min() == normalAngleY) return Plane.WorldYZ;
            return Plane.WorldZX;
        }
    }
}
