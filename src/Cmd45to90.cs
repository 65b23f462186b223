/*
 * Turns a selected 45-degree segment back into a square corner. For each selected solid, the
 * command finds its centreline curve, removes the diagonal piece of that curve, and extends the
 * two neighbouring pieces until they meet. It then joins the result and writes it back under the
 * same object id. After each conversion, RunCommand passes the curve found through the segment's
 * NPCurveGuid user string to csEventHandler.processReplace. On layers whose names contain
 * CABLETRAY or CHANNEL, CmdMakeCableTray.makeTray rebuilds the tray solid while the document's add
 * and replace handlers are detached, so those edits do not run csEventHandler's handlers.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;


namespace GarvaVan
{
    public class Cmd45to90 : Command
    {

        /// <summary>
        /// Set by the constructor, so Instance returns the object Rhino creates for this command;
        /// it stays null until then.
        /// </summary>
        static Cmd45to90 _instance;
        public Cmd45to90()
        {
            _instance = this;
        }
        public static Cmd45to90 Instance
        {
            get { return _instance; }
        }




        /// <summary>
        /// Command name typed at the Rhino prompt to run this command.
        /// </summary>
        public override string EnglishName
        {
            get { return "np45to90"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            GetObject go = new GetObject();
            go.SetCommandPrompt("Select 45' segment(s)");
            go.GeometryFilter = ObjectType.Brep;
            go.SubObjectSelect = false;
            go.ReferenceObjectSelect = false;
            // Accepts at least one object with no upper limit; cancelling or any other non-object
            // result ends the command with Failure and leaves the document unchanged.
            GetResult Rhinogetrun = go.GetMultiple(1, 0);
            if (Rhinogetrun != GetResult.Object)
                return Rhino.Commands.Result.Failure;

            var segments = go.Objects();
            foreach (ObjRef segRef in segments)
            {
                // Only the first curve reference found for the segment is used; its NPCurveGuid
                // user string is parsed as a Guid after conversion, so a missing or malformed
                // value throws at that point.
                ObjRef[] crvRef = csMethods.getCurveRefs(new ObjRef[] { segRef });
                string CurveID = crvRef[0].Object().Attributes.GetUserString("NPCurveGuid");
                convert45to90(segRef, crvRef[0], 0.1);
                // The same object is passed as both arguments, after the curve geometry was
                // replaced in place under its own id.
                csEventHandler.processReplace(doc.Objects.FindId(new Guid(CurveID)), doc.Objects.FindId(new Guid(CurveID)), true);
            }

            return Result.Success;
        }

        private bool BrepAndNotInsRef(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            if (geometry is Brep)
            {
                if (rhObject as InstanceObject == null)
                {
                    RhinoDoc.ActiveDoc.Objects.Select(rhObject.Id, true, true);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Works on whole sub-curves of the centreline, with tol used both for curve intersections
        /// and for joining (RunCommand passes 0.1); every failed check logs and returns before the
        /// document is touched.
        /// </summary>
        private void convert45to90(ObjRef segRef, ObjRef crvRef, double tol)
        {
            // convert 45 degree segment, and its curve, into 90 degree segment and associated curve

            if (segRef.Object() as InstanceObject is InstanceObject)
            {
                // Reached for block instances, which are rejected before any geometry is read.
                csLogger.log("PLEASE SELECT 45' SEGMENT!");
                return;
            }

            // The centre of the solid's tight bounding box locates which piece of the centreline
            // the solid belongs to.
            Point3d segCenter = segRef.Brep().GetBoundingBox(true).Center;
            Curve[] crvs = CmdMakePipe.getSegments(crvRef.ObjectId, null);
            // Picks the sub-curve whose midpoint lies nearest that centre and works on a copy of
            // it; this piece is treated as the diagonal to remove.
            var matchingCrv = crvs.Select(r => (r: r.DuplicateCurve(), dist: r.PointAtNormalizedLength(0.5).DistanceTo(segCenter))).OrderBy(m => m.dist).FirstOrDefault().r;
            // Pieces that do not touch the diagonal within tol are kept unchanged for the final
            // join.
            var matchedCrvs = crvs.Where(r => Intersection.CurveCurve(r, matchingCrv, tol, tol).Count == 0).ToArray();
            // Neighbours are pieces whose first intersection event with the diagonal is a point
            // rather than an overlap; exactly two are required, one at each end.
            var intersectingCrv = crvs
                .Where(r => Intersection.CurveCurve(r, matchingCrv, tol, tol).Count != 0)
                .Where(r => Intersection.CurveCurve(r, matchingCrv, tol, tol)[0].IsPoint).ToArray(); // first get intersecting curves


            if (intersectingCrv.Count() != 2)
            {
                csLogger.log("PLEASE SELECT 45' SEGMENT!");
                return;
            }

            // Each neighbour is reduced to the straight line through its end points, and the two
            // lines are intersected as infinite lines, so the corner may lie beyond both pieces;
            // parallel neighbours make LineLine return false.
            Line firstLine = new Line(intersectingCrv[0].PointAtStart, intersectingCrv[0].PointAtEnd);  // curves to line
            bool yesIntersect = Intersection.LineLine(firstLine, // Check intersection
                new Line(intersectingCrv[1].PointAtStart, intersectingCrv[1].PointAtEnd),
                out double aB, out double bB);
            if (!yesIntersect)
            {
                csLogger.log("PLEASE SELECT 45' SEGMENT!");
                return;
            }

            // The corner point is taken at parameter aB on the first line.
            Point3d interPoint = firstLine.PointAt(aB);
            Curve interPrior = null;
            Curve interNext = null;

            // Each neighbour is rebuilt from its end farther from the corner to the corner. For
            // example, neighbours (0,0)-(10,0) and (15,5)-(15,15) around a diagonal (10,0)-(15,5)
            // meet at (15,0). The first neighbour's start is 15 away versus 5 for its end, giving
            // (0,0)-(15,0); the second's start is 5 away versus 15, giving (15,15)-(15,0).
            if (intersectingCrv[0].PointAtStart.DistanceTo(interPoint) > intersectingCrv[0].PointAtEnd.DistanceTo(interPoint))
                interPrior = new Line(intersectingCrv[0].PointAtStart, interPoint).ToNurbsCurve();
            else
                interPrior = new Line(intersectingCrv[0].PointAtEnd, interPoint).ToNurbsCurve();

            if (intersectingCrv[1].PointAtStart.DistanceTo(interPoint) > intersectingCrv[1].PointAtEnd.DistanceTo(interPoint))
                interNext = new Line(intersectingCrv[1].PointAtStart, interPoint).ToNurbsCurve();
            else
                interNext = new Line(intersectingCrv[1].PointAtEnd, interPoint).ToNurbsCurve();

            // Joins the untouched pieces with the two extended neighbours; only the first joined
            // curve is kept, so the pieces must form one chain for the whole centreline to
            // survive.
            Curve newCrv = Curve.JoinCurves(matchedCrvs.Union(new Curve[] { interPrior, interNext }), tol)[0];
            // The selected segment's layer name decides whether a tray solid is rebuilt; CABLETRAY
            // is tested first, so a name containing both words takes this branch.
            if (RhinoDoc.ActiveDoc.Layers[segRef.Object().Attributes.LayerIndex].Name.Contains("CABLETRAY"))
            {
                // Handlers are removed before the replace and the tray rebuild and restored in
                // finally, so they come back even if either step throws.
                RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
                RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
                try
                {
                    // Replace keeps the curve's object id, so a fresh ObjRef on that id reads the
                    // new geometry together with its existing attributes.
                    RhinoDoc.ActiveDoc.Objects.Replace(crvRef.ObjectId, newCrv);
                    var newObjectRef = new ObjRef(crvRef.ObjectId);
                    var newObject = newObjectRef.Object();
                    // Rebuilds the tray from the curve's layer and NPMaterial; NPChannelIsolation
                    // goes through Convert.ToInt32, which yields 0 for a null string and throws
                    // for non-numeric text.
                    CmdMakeCableTray.makeTray(newObjectRef, newObject.Attributes.LayerIndex, RhinoDoc.ActiveDoc.Layers[newObject.Attributes.LayerIndex].Name
                        , newObject.Attributes.GetUserString("NPMaterial"), false, Convert.ToInt32(newObject.Attributes.GetUserString("NPChannelIsolation")), false);
                }
                finally
                {
                    RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
                    RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
                }
            }
            else if (RhinoDoc.ActiveDoc.Layers[segRef.Object().Attributes.LayerIndex].Name.Contains("CHANNEL"))
            {
                RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
                RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
                try
                {
                    RhinoDoc.ActiveDoc.Objects.Replace(crvRef.ObjectId, newCrv);
                    var newObjectRef = new ObjRef(crvRef.ObjectId);
                    var newObject = newObjectRef.Object();
                    // Same rebuild as the CABLETRAY branch, but with the fifth argument set to
                    // true.
                    CmdMakeCableTray.makeTray(newObjectRef, newObject.Attributes.LayerIndex, RhinoDoc.ActiveDoc.Layers[newObject.Attributes.LayerIndex].Name
                        , newObject.Attributes.GetUserString("NPMaterial"), true, Convert.ToInt32(newObject.Attributes.GetUserString("NPChannelIsolation")), false);
                }
                finally
                {
                    RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
                    RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
                }

            }
            else
                RhinoDoc.ActiveDoc.Objects.Replace(crvRef.ObjectId, newCrv);




        }

    }
}
