/*
 * Builds hose surfaces around selected centrelines. Some curves already hold complete hose user
 * strings and sit on a layer whose name contains "_HOSE_". These are rebuilt from the stored
 * values. The rest have all user strings removed and share one FormSelectHose dialog, whose
 * choices apply to every one of them. makeHose rounds each curve's corners with bendFromCorners
 * and pipes it to the outer diameter. It then gives the new breps and the centreline identical
 * user strings, linked by the centreline id under HosePLK.
 */
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GarvaVan
{
    public class CmdMakeHose : Command
    {
        static CmdMakeHose _instance;
        public CmdMakeHose()
        {
            _instance = this;
        }

        public static CmdMakeHose Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npMakeHose"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result res = RhinoGet.GetMultipleObjects("Select hose line(s)", false, ObjectType.Curve, out var objRefs);
            if (res != Result.Success)
                return res;

            var lineObjRefs = new List<ObjRef>(); 
            foreach(var objRef in objRefs)
            {
                var obj = objRef.Object();
                var attr = obj.Attributes;
                string cap = attr.GetUserString("NPDimension");
                string hType = attr.GetUserString("NPHoseType");
                string extDia = attr.GetUserString("NPOuterDiameter");
                string bendRad = attr.GetUserString("NPBendRadius");
                string weightKgM = attr.GetUserString("NPWeightKgm");

                // Even with complete attributes, a curve outside a "_HOSE_" layer is treated as
                // new and goes to the dialog.
                bool isInsideHoseLayer = doc.Layers[obj.Attributes.LayerIndex].Name.Contains("_HOSE_");

                // NPWeightKgm is not required here. It is parsed below, and a missing value fails
                // the parse and routes the curve to the dialog.
                if (string.IsNullOrWhiteSpace(cap) ||
                    string.IsNullOrWhiteSpace(hType) ||
                    string.IsNullOrWhiteSpace(extDia) ||
                    string.IsNullOrWhiteSpace(bendRad) ||
                    !isInsideHoseLayer)
                {
                    var rObj = objRef.Object();
                    // Every user string is removed, not only the hose keys, before the curve waits
                    // for dialog settings.
                    rObj.Attributes.DeleteAllUserStrings();
                    rObj.CommitChanges();
                    lineObjRefs.Add(objRef);
                    continue;
                }

                // Any exception in this block sends the curve to the dialog group, whether from
                // parsing, cleanHose or makeHose.
                try
                {
                    double d = double.Parse(extDia, CultureInfo.InvariantCulture);
                    double r = double.Parse(bendRad, CultureInfo.InvariantCulture);
                    // "Unknown" is stored as -1 while building. setAttrsForGuids writes -1 back as
                    // "Unknown", so the value survives a rebuild.
                    weightKgM = weightKgM == "Unknown" ? "-1" : weightKgM;
                    double w = double.Parse(weightKgM, CultureInfo.InvariantCulture);

                    csEventHandler.cleanHose(obj.Id.ToString(), doc);
                    makeHose(new RhinoObject[] { objRef.Object() }, obj.Attributes.LayerIndex, d, doc, hType, cap, r, w);
                }
                catch
                {
                    lineObjRefs.Add(objRef);
                }
            }

            if (lineObjRefs.Count == 0) return Result.Success;
            // The dialog starts from the layer of the first collected curve, though its result is
            // applied to all of them.
            FormSelectHose fsh = new FormSelectHose(doc.Layers[lineObjRefs[0].Object().Attributes.LayerIndex].FullPath);
            fsh.BringToFront();
            fsh.ShowDialog();
            if (!FormSelectHose.selectClicked) return Result.Cancel;

            int layerIndex = FormSelectHose.layerIndex;
            string hoseType = FormSelectHose.hoseType;
            string cap2 = FormSelectHose.cap;
            double bendRad2 = FormSelectHose.bendRad;
            double weightKgM2 = FormSelectHose.weightKgM;
            makeHose(lineObjRefs.Select(r => r.Object()).ToArray(), layerIndex, FormSelectHose.extDia, doc, hoseType, cap2, bendRad2, weightKgM2);

            return Result.Success;
        }

        internal static void makeHose(RhinoObject[] lineObjs, int layerIndex, double extDia, RhinoDoc doc, string hoseType, string cap, double bendRad, double weightKgM)
        {
            foreach (RhinoObject lineObj in lineObjs)
            {
                var cornersCrv = bendFromCorners(lineObj, bendRad, 0.1);

                List<Brep> outerPipes = new List<Brep>();
                // The radius is half the outer diameter, with no caps and a fitting tolerance of
                // 0.1. Every brep CreatePipe returns is added as its own object.
                outerPipes.AddRange(Brep.CreatePipe(cornersCrv, extDia / 2, false, PipeCapMode.None, false, 0.1, doc.ModelAngleToleranceRadians));

                List<RhinoObject> hoseObjs = new List<RhinoObject>();
                foreach (var outerPipeBrep in outerPipes)
                    hoseObjs.Add(new ObjRef(doc.Objects.AddBrep(outerPipeBrep, new ObjectAttributes() { WireDensity = -1 })).Object());
                // The centreline is included so it gets the same attributes and layer as its
                // surfaces.
                hoseObjs.Add(lineObj);

                setAttrsForGuids(hoseObjs, lineObj.Id, cap, hoseType, extDia, layerIndex, bendRad, weightKgM);
            }
        }

        /// <summary>
        /// Returns one joined curve: straight legs trimmed back from each corner, with a blend
        /// curve between each pair of consecutive legs.
        /// </summary>
        internal static Curve bendFromCorners(RhinoObject crvObj, double bendRad, double tol)
        {
            var crv = crvObj.Geometry as Curve;
            crv = crv.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);

            // Consecutive segments i and i + 1 are treated as meeting at a corner, so n segments
            // give n − 1 bends.
            var segs = CmdMakePipe.getSegments(Guid.Empty, crvObj);
            var arcs = new List<Curve>();
            for (int i = 0; i < segs.Count() - 1; i++)
            {
                // The corner is the first intersection of the two neighbouring segments within
                // 0.1.
                var intPt = Intersection.CurveCurve(segs[i], segs[i + 1], 0.1, 0.1).First().PointA;
                // The sphere's cuts through the two legs are the bend start points, bendRad from
                // the corner.
                var sp = new Sphere(intPt, bendRad);
                Point3d bPt1, bPt2;

                double dummyT;

                double minLen = (new double[] { segs[i].GetLength(), segs[i + 1].GetLength() }).Min();
                // If two bend radii do not fit on the shorter leg, the bend points are set at half
                // that leg's length instead. Example: legs of 30 and 50 with bendRad 20 give 40 >
                // 30, so points are placed 15 along each leg. Both ends of a leg are tried, and
                // the candidate nearer the corner is kept, because the corner may lie at either
                // end.
                if (bendRad * 2 > minLen)
                {
                    minLen /= 2;

                    Point3d temp1 = segs[i].PointAtNormalizedLength(minLen / segs[i].GetLength());
                    Point3d temp2 = segs[i].PointAtNormalizedLength((segs[i].GetLength() - minLen) / segs[i].GetLength());
                    bPt1 = temp1.DistanceTo(intPt) < temp2.DistanceTo(intPt) ? temp1 : temp2;

                    Point3d temp3 = segs[i + 1].PointAtNormalizedLength(minLen / segs[i + 1].GetLength());
                    Point3d temp4 = segs[i + 1].PointAtNormalizedLength((segs[i + 1].GetLength() - minLen) / segs[i + 1].GetLength());
                    bPt2 = temp3.DistanceTo(intPt) < temp4.DistanceTo(intPt) ? temp3 : temp4;
                } else
                {
                    Intersection.CurveBrep(segs[i], sp.ToBrep(), 0.1, out var dummyCrvs1, out Point3d[] sIntPts1);
                    bPt1 = sIntPts1[0];

                    Intersection.CurveBrep(segs[i + 1], sp.ToBrep(), 0.1, out var dummyCrvs2, out Point3d[] sIntPts2);
                    bPt2 = sIntPts2[0];
                }
                segs[i].ClosestPoint(bPt1, out dummyT);
                // After splitting at the bend point, the piece whose midpoint is farther from the
                // corner is kept, which is the part of the leg outside the bend.
                var s2 = segs[i].Split(dummyT).OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(intPt)).First();

                segs[i + 1].ClosestPoint(bPt2, out dummyT);
                var s1 = segs[i + 1].Split(dummyT).OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(intPt)).First();

                s2.ClosestPoint(bPt1, out var param1);
                s1.ClosestPoint(bPt2, out var param2);

                // A curvature-continuous blend joins the two trimmed legs at their bend points,
                // and it becomes this corner's rounded curve.
                arcs.Add(Curve.CreateBlendCurve(s2, param1, false, BlendContinuity.Curvature, s1, param2, true, BlendContinuity.Curvature));
            }

            // The untrimmed segments are cut back against the blends here. Pieces shorter than 0.1
            // are then dropped, such as a leg consumed entirely by its bends.
            segs = RearrangeSegmentsWRTArcs(segs, arcs);
            segs = segs.Except(segs.Where(r => r.GetLength() < 0.1)).ToArray();

            // Legs and blends are joined with tolerance 0.1, and only the first joined curve is
            // returned.
            var cornersCrvCollection = segs.Union(arcs).ToList();
            var jCrvs = Curve.JoinCurves(cornersCrvCollection, 0.1);
            var cornersCrv = jCrvs.First();

            return cornersCrv;
        }

        /// <summary>
        /// For each segment, collects where blends touch it and trims it to the part outside them.
        /// The number of touch points chooses the case, and a segment touched by no blend is kept
        /// whole.
        /// </summary>
        static Curve[] RearrangeSegmentsWRTArcs(Curve[] segs, List<Curve> arcs)
        {
            var tempSegs = new List<Curve>(); 
            foreach (var seg in segs)
            {
                var insect = new List<(Point3d, Curve)>();
                foreach (var arc in arcs)
                {
                    var curveIntersect = Intersection.CurveCurve(seg, arc, 0.1, 0.1);
                    if (curveIntersect== null)
                        continue;

                    if (curveIntersect.Count == 0)
                        continue; 

                    // When a blend overlaps the segment, a single touch point is recorded. The
                    // blend's start and end are projected onto the segment, and the projection
                    // that lands closer to its blend end is used.
                    if (curveIntersect.Where(r => r.IsOverlap).FirstOrDefault() != null)
                    {
                        seg.ClosestPoint(arc.PointAtStart, out var param1);
                        seg.ClosestPoint(arc.PointAtEnd, out var param2);
                        Point3d ip = seg.PointAt(param1).DistanceTo(arc.PointAtStart) > seg.PointAt(param2).DistanceTo(arc.PointAtEnd) ? seg.PointAt(param2) : seg.PointAt(param1);
                        insect.Add((ip, arc));
                    } else
                    {
                        foreach (var item in curveIntersect)
                            insect.Add((item.PointA, arc));
                    }
                }

                if (insect.Count == 0)
                    tempSegs.Add(seg);

                // One touch: comparePt is halfway between the blend's midpoint and its end farther
                // from the touch point. That point lies toward the bend, so the split piece
                // farther from it is kept.
                if (insect.Count == 1)
                {
                    seg.ClosestPoint(insect[0].Item1, out var param);
                    var ip = insect[0].Item2.PointAtStart.DistanceTo(insect[0].Item1) > insect[0].Item2.PointAtEnd.DistanceTo(insect[0].Item1) ? insect[0].Item2.PointAtStart : insect[0].Item2.PointAtEnd;
                    var comparePt = (ip + insect[0].Item2.PointAtNormalizedLength(0.5)) / 2;

                    var tempSeg = seg.Split(param).OrderByDescending(r => r.PointAtNormalizedLength(0.5).DistanceTo(comparePt)).First();
                    tempSegs.Add(tempSeg);
                }

                // Two touches, as on a leg between two bends: touches closer than 0.1 drop the
                // segment entirely. Otherwise the middle piece between them is kept.
                if (insect.Count == 2)
                {
                    if (insect[0].Item1.DistanceTo(insect[1].Item1) < 0.1)
                        continue;

                    seg.ClosestPoint(insect[0].Item1, out var param1);
                    seg.ClosestPoint(insect[1].Item1, out var param2);
                    var tempSeg = seg.Split(new double[] { param1, param2 });

                    tempSegs.Add(tempSeg[1]);
                }

                // With more than two touches, the split piece whose midpoint is nearest the
                // segment's midpoint is kept.
                if (insect.Count > 2)
                {
                    var dummyList = new List<double>(); 
                    foreach (var item in insect)
                    {
                        seg.ClosestPoint(item.Item1, out var param);
                        dummyList.Add(param);
                    }
                    var tempSeg = seg.Split(dummyList).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(seg.PointAtNormalizedLength(0.5))).First();
                    tempSegs.Add(tempSeg);
                }
            }
            var bringed = tempSegs.ToArray();             
            return bringed;
        }

        /// <summary>
        /// Writes the same hose data to each object and moves it to layerIndex. Numbers use the
        /// invariant culture so RunCommand can parse them back, and HosePLK holds the centreline id
        /// that links surfaces to their curve.
        /// </summary>
        static void setAttrsForGuids(List<RhinoObject> objs, Guid id, string cap, string hoseType, double extDia, int layerIndex, double bendRad, double weightKgM)
        {
            foreach (var obj in objs)
            {
                obj.Attributes.SetUserString("HosePLK", Convert.ToString(id));
                obj.Attributes.SetUserString("NPDimension", cap);
                obj.Attributes.SetUserString("NPType", "Hose");
                obj.Attributes.SetUserString("NPHoseType", hoseType);
                obj.Attributes.SetUserString("NPOuterDiameter", extDia.ToString(CultureInfo.InvariantCulture));
                obj.Attributes.SetUserString("NPBendRadius", bendRad.ToString(CultureInfo.InvariantCulture));
                obj.Attributes.SetUserString("NPWeightKgm", weightKgM == -1 ? "Unknown" : weightKgM.ToString(CultureInfo.InvariantCulture));
                obj.Attributes.LayerIndex = layerIndex;
                obj.CommitChanges();
            }
        }

    }
}
