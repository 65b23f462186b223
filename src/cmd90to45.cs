/*
 * Turns picked 90-degree elbows on pipe, channel and cable-tray paths into two 45-degree turns
 * joined by a straight diagonal. RunCommand loops on a prompt that can also store the spacing
 * setting. For each elbow, transformElbow finds the two path segments meeting at it and derives
 * the bend setback from the layer name or cached pipe data. It then draws a circle around their
 * corner whose radius gives the diagonal the needed length. editPipe trims both legs at that
 * circle, joins them with the diagonal and the remaining segments, and replaces the pipe curve,
 * rebuilding tray geometry for trays and channels.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static GarvaVan.CmdMakePipe;
using static GarvaVan.Logic.Handlers.csElbowHandler;
using static GarvaVan.Logic.Handlers.csPipeHandler;

namespace GarvaVan
{
    public class Cmd90to45 : Command
    {
        static Cmd90to45 _instance;
        public Cmd90to45()
        {
            _instance = this;
        }

        public static Cmd90to45 Instance
        {
            get { return _instance; }
        }



        public override string EnglishName
        {
            get { return "np90to45"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] pickObjRef = null;
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select 90' Elbow(s) to transform or enter value to change elbow distance");
                go.AcceptNothing(false);
                go.AcceptString(true);
                go.GeometryFilter = ObjectType.InstanceReference;
                // The option only displays the stored spacing. Choosing it shows a message instead
                // of editing it, so the value has to be typed.
                go.AddOption("ElbowDistance", Properties.Settings.Default.cmd90to45Dist.ToString());
                // A typed number is stored as the new spacing and the prompt repeats; only a pick
                // or a cancel leaves the loop.
                var gr = go.GetMultiple(1, 0);
                if (gr == GetResult.String)
                {
                    // Text that doesn't parse as a number is ignored, and the prompt repeats with
                    // the old value.
                    if (double.TryParse(go.StringResult(), out double dist))
                    {
                        Properties.Settings.Default.cmd90to45Dist = dist;
                        Properties.Settings.Default.Save();
                    }
                }
                else if (gr == GetResult.Object)
                {
                    pickObjRef = go.Objects();
                    break;
                }
                else if (gr == GetResult.Option)
                {
                    csLogger.msgBox("Please directly enter a value to change elbow distance!");
                }
                else
                {
                    break;
                }
            }
            if (pickObjRef == null)
                return Result.Cancel;
            foreach (var curr in pickObjRef)
            {
                // The geometry filter admits only block instances, so the cast holds. A block
                // whose definition name lacks 90ELBOW stops the command, but elbows earlier in the
                // list stay transformed.
                if (!(curr.Object() as InstanceObject).InstanceDefinition.Name.Contains("90ELBOW"))
                {
                    csLogger.log("PLEASE SELECT 90ELBOW FOR TRANSFORMATION!");
                    return Result.Failure;
                }
                // Only NPCurveGuid is read here. The same pipe object is passed as both arguments
                // to processReplace after transformElbow has run.
                string pipeGuid = curr.Object().Attributes.GetUserString("NPCurveGuid");
                transformElbow(curr, 0.1, Properties.Settings.Default.cmd90to45Dist);
                csEventHandler.processReplace(doc.Objects.FindId(new Guid(pipeGuid)), doc.Objects.FindId(new Guid(pipeGuid)), true);
            }
            return Result.Success;
        }


        /// <summary>
        /// Works on the whole pipe path the elbow belongs to, found through its stored curve id;
        /// the elbow itself supplies only its bounding-box center.
        /// </summary>
        private void transformElbow(ObjRef elbowRef, double tol, double distance)
        {
            RhinoObject obj = elbowRef.Object();
            string guid = obj.Attributes.GetUserString("NPCurveGuid");
            if (guid == null)
                guid = obj.Attributes.GetUserString("PLK");
            Curve[] curvesArr = CmdMakePipe.getSegments(new Guid(guid), null);
            Point3d cenPt = obj.Geometry.GetBoundingBox(true).Center;
            Dictionary<Curve, double> segDists = new Dictionary<Curve, double>();
            foreach (Curve crv in curvesArr)
            {
                // collect min distances
                double trash;
                crv.ClosestPoint(cenPt, out trash);
                var closestPt = crv.PointAt(trash);
                var dist = closestPt.DistanceTo(cenPt);
                segDists.Add(crv, dist);
            }

            // The two segments nearest the elbow center are taken as the legs it joins, and their
            // intersection is the corner. ElementAt(1) throws for a path with fewer than two
            // segments, and [0] throws when the legs don't meet within tol.
            var crv1 = segDists.OrderBy(r => r.Value).First().Key;
            var crv2 = segDists.OrderBy(r => r.Value).ElementAt(1).Key;
            Point3d intPt = Intersection.CurveCurve(crv1, crv2, tol, tol)[0].PointA;

            
            #region Get Dims and Elbow Rad for each layer
            // Only the last part of the layer path is used; it either encodes the channel
            // dimensions or serves as the pipe cache key.
            string[] splittedLyr = Rhino.RhinoDoc.ActiveDoc.Layers[obj.Attributes.LayerIndex].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);
            string lyrWithDims = splittedLyr.Last();
            double extDist;
            double elbowRad;
            int elbowTypeNum;
            if (lyrWithDims.Contains("CHANNEL") || lyrWithDims.Contains("CABLETRAY"))
            {
                // The token after the first underscore is split on x, and the smallest number is
                // the bend radius. For example, CHANNEL_100x50 gives 50.
                string[] channelDims = lyrWithDims.Split('_')[1].Split('x');
                elbowTypeNum = 1;
                extDist = Convert.ToDouble(channelDims.Select(r => Convert.ToDouble(r)).OrderBy(r => r).FirstOrDefault()); // get elbow(bend) radius
                elbowRad = extDist;
            }
            else
            {
                // A pipe layer missing from the cache is loaded first. If that fails, the elbow is
                // left unchanged without a message.
                if (!(csCacheHandler.pipeCache.ContainsKey(lyrWithDims)))
                    if (!getPipeToCache(lyrWithDims))
                        return;
                csPipe pipe = csCacheHandler.pipeCache[lyrWithDims];
                elbowRad = pipe.outerDiameter / 2 + pipe.insThckness;
                extDist = GetElbowRadWRTType(obj.Id, pipe); // get elbow(bend) radius
                elbowTypeNum = pipe.elbowType;
            }
            #endregion

            #region Calc stuff
            double underArcLen = getUnderArcLen(extDist, tol);

            // On perpendicular legs, points at diag from the corner are diag·√2 apart. The new
            // diagonal is therefore exactly two extension lines, two setbacks and the spacing. For
            // example, 10, 20 and 30 give (20+40+30)/1.414 ≈ 63.64, and 63.64·1.414 ≈ 90.
            double diag = ((csElbowHandler.getExtLineLength(elbowTypeNum, elbowRad) * 2) + (2 * underArcLen) + distance) / Math.Sqrt(2);

            // create circle to intersect
            Circle circ = new Circle(new Plane(intPt, crv1.TangentAtStart, crv2.TangentAtStart), diag);

            // The circle is centered on the corner in the plane of both legs, so it crosses each
            // leg at distance diag from the corner.
            editPipe(segDists, crv1, crv2, circ, tol, intPt, new Guid(guid), lyrWithDims);
            #endregion
        }

        /// <summary>
        /// Gets under arc length of elbow
        /// </summary>
        /// <param name="elbowRad"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        static internal double getUnderArcLen(double elbowRad, double tol)
        {

            // Fillets two long lines meeting at the origin 135 degrees apart, the angle of a
            // 45-degree bend. It returns the distance from the corner to where the arc touches the
            // +Y line, which is elbowRad·tan(22.5°), about 0.414·elbowRad.
            Line tempLn = new Line(Point3d.Origin, new Point3d(0, 999999, 0));
            Line tempLn2 = new Line(Point3d.Origin, new Point3d(-999999, -999999, 0));
            // circle for arc radius
            return Intersection.CurveLine(Curve.CreateFillet(tempLn.ToNurbsCurve(), tempLn2.ToNurbsCurve(), elbowRad, 10, 10).ToNurbsCurve(), tempLn, tol, tol)[0].PointA.DistanceTo(Point3d.Origin);
        }

        static internal Curve editPipe(Dictionary<Curve, double> segDists, Curve crv1, Curve crv2, Circle circ, double tol, Point3d intPt, Guid guid, string layerWithDims)
        {
            // find new points on line
            Point3d pt1New = Intersection.CurveCurve(crv1, circ.ToNurbsCurve(), tol, tol)[0].PointA;
            crv1.ClosestPoint(pt1New, out double curveT);
            var pt1CrvSegs = crv1.Split(curveT);
            Curve crv1New = null; ;
            // Of the two pieces from the split, the one whose midpoint lies farther from the
            // corner is kept, dropping the part that ran into the corner. The second leg is
            // handled the same way below.
            if (pt1CrvSegs[0].PointAtNormalizedLength(0.5).DistanceTo(intPt) > pt1CrvSegs[1].PointAtNormalizedLength(0.5).DistanceTo(intPt))
                crv1New = pt1CrvSegs[0];
            else
                crv1New = pt1CrvSegs[1];

            // find new points on line
            Point3d pt2New = Intersection.CurveCurve(crv2, circ.ToNurbsCurve(), tol, tol)[0].PointA;
            crv2.ClosestPoint(pt2New, out double curveT2);
            var pt2CrvSegs = crv2.Split(curveT2);
            Curve crv2New = null;
            if (pt2CrvSegs[0].PointAtNormalizedLength(0.5).DistanceTo(intPt) > pt2CrvSegs[1].PointAtNormalizedLength(0.5).DistanceTo(intPt))
                crv2New = pt2CrvSegs[0];
            else
                crv2New = pt2CrvSegs[1];

            // All other path segments are kept unchanged. Union drops duplicate references, and
            // only the first curve JoinCurves returns becomes the new path.
            Curve[] joinList = segDists.OrderBy(r => r.Value).Skip(2).Select(r => r.Key).ToArray(); // ignore first 2 from dictionary
            joinList = joinList.Union(new Curve[] { crv1New, crv2New, new Line(pt1New, pt2New).ToNurbsCurve() }).ToArray();
            Curve curNew = Curve.JoinCurves(joinList, tol)[0];

            // An empty id returns the new curve without changing the document.
            if (guid == Guid.Empty)
                return curNew;

            // The replace and add handlers are detached while the curve is replaced and the tray
            // is rebuilt, and finally reattaches them even if an exception is thrown. CABLETRAY is
            // tested first, so a name containing both words takes this branch.
            if (layerWithDims.Contains("CABLETRAY"))
            {
                RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
                RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
                try
                {
                    RhinoDoc.ActiveDoc.Objects.Replace(guid, curNew);

                    var objRef = new ObjRef(guid);
                    var pipeGeom = objRef.Object();
                    // The fifth argument is false here and true in the channel branch. A missing
                    // NPChannelIsolation value converts to 0.
                    CmdMakeCableTray.makeTray(objRef, pipeGeom.Attributes.LayerIndex, RhinoDoc.ActiveDoc.Layers[pipeGeom.Attributes.LayerIndex].Name, pipeGeom.Attributes.GetUserString("NPMaterial"), false, Convert.ToInt32(pipeGeom.Attributes.GetUserString("NPChannelIsolation")),false);
                }
                finally
                {
                    RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
                    RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
                }
            }
            else if (layerWithDims.Contains("CHANNEL"))
            {
                RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
                RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
                try
                {
                    RhinoDoc.ActiveDoc.Objects.Replace(guid, curNew);

                    var objRef = new ObjRef(guid);
                    var pipeGeom = objRef.Object();
                    CmdMakeCableTray.makeTray(objRef, pipeGeom.Attributes.LayerIndex, RhinoDoc.ActiveDoc.Layers[pipeGeom.Attributes.LayerIndex].Name, pipeGeom.Attributes.GetUserString("NPMaterial"), true, Convert.ToInt32(pipeGeom.Attributes.GetUserString("NPChannelIsolation")),false);
                }
                finally
                {
                    RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
                    RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
                }
            }
            else
                RhinoDoc.ActiveDoc.Objects.Replace(guid, curNew);
            return curNew;
        }
    }
}
