/*
 * Joins two picked pipe, channel or cable-tray centerlines into one polyline in a Rhino document.
 * RunCommand asks for the first object, where the connection type and its sub-options can be
 * changed and are saved in the settings. It then asks for the second object and resolves both
 * picks to their centerline curves through stored user strings. If the curves already intersect
 * they are merged directly; otherwise one builder runs per connection type. Every builder adds a
 * new polyline, moves attributes and attached blocks onto it, deletes what it replaces, and
 * rebuilds the pipe network (NPType "PIPE") or regenerates a tray. The document event handlers are
 * detached for the whole edit and attached again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using GarvaVan.Logic.Handlers;
using Rhino.DocObjects;
using RObject = Rhino.DocObjects.RhinoObject;
using System.Globalization;

namespace GarvaVan
{
    /// <summary>
    /// Rhino command registered under the name npConnectPipes; all of its geometry work reads and
    /// writes RhinoDoc.ActiveDoc and the object user strings that link pipe solids, fittings and
    /// blocks to their centerline curves.
    /// </summary>
    public class CmdConnectPipes : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object, or null before any is built.
        /// </summary>
        static CmdConnectPipes _instance;
        public CmdConnectPipes()
        {
            _instance = this;
        }
        public static CmdConnectPipes Instance { get => _instance; }
        public override string EnglishName => "npConnectPipes";

        /// <summary>
        /// Drives the whole command: first pick (looped, with options), second pick (single
        /// attempt), validation, then merge or type dispatch. Returns Cancel on every rejected pick
        /// or mismatch, and Success once the handlers are attached again.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The order here is the index stored in connectPipesTypeIndex and shown by the Type
            // option list, so index 2 is BranchTEE and index 3 is BranchYE, which the sub-option
            // checks below depend on.
            var typeNames = new List<string>(new string[] { "Angle90", "Angle45", "BranchTEE", "BranchYE"});
            // The saved index picks the starting type, so the last choice carries over between
            // runs; the Type option can replace it during the first pick.
            var connType = typeNames[Properties.Settings.Default.connectPipesTypeIndex];
            ObjRef firstPipeRef = null;
            // Repeats the first prompt until a usable pipe is picked. Choosing an option or
            // picking a non-pipe goes round again, while a cancel or any non-object result leaves
            // the command.
            while (true)
            {
                // A fresh GetObject is built on each pass so that the extra sub-option offered
                // matches the type saved on the previous pass.
                GetObject firstGo = new GetObject();
                firstGo.SetCommandPrompt("Select first pipe, channel, or cabletray");
                firstGo.AcceptNothing(false);
                // Breps pass the filter as well as curves, so a user can click a pipe solid and
                // the code below maps it to its centerline.
                firstGo.SetCustomGeometryFilter(CurveOrBrepObject);
                firstGo.AddOptionList("Type", typeNames, Properties.Settings.Default.connectPipesTypeIndex);
                // The YE sub-option is offered only while BranchYE is the saved type, and the TEE
                // sub-option only while BranchTEE is, so at most one of them appears.
                if (Properties.Settings.Default.connectPipesTypeIndex == 3)
                    firstGo.AddOption("BranchYEType", Properties.Settings.Default.connectPipesBranchYEType);
                if (Properties.Settings.Default.connectPipesTypeIndex == 2)
                    firstGo.AddOption("BranchTEEType", Properties.Settings.Default.connectPipesBranchTEEType);

                var firstRes = firstGo.Get();
                // A non-success command result, such as pressing Escape, ends the command before
                // any geometry is touched.
                if (firstGo.CommandResult() != Result.Success)
                    return Result.Cancel;
                if (firstRes == GetResult.Option)
                {
                    switch (firstGo.Option().EnglishName)
                    {
                        case "Type":
                            // connType is updated at once because the later dispatch reads this
                            // local variable rather than the settings.
                            connType = typeNames[firstGo.Option().CurrentListOptionIndex];
                            Properties.Settings.Default.connectPipesTypeIndex = firstGo.Option().CurrentListOptionIndex;
                            Properties.Settings.Default.Save();
                            break;
                        case "BranchYEType":
                            // Clicking the option toggles between the two styles; any stored value
                            // other than "StraightLine" becomes "StraightLine" on the next click.
                            if (Properties.Settings.Default.connectPipesBranchYEType == "StraightLine")
                                Properties.Settings.Default.connectPipesBranchYEType = "With45Elbow";
                            else
                                Properties.Settings.Default.connectPipesBranchYEType = "StraightLine";
                            Properties.Settings.Default.Save();
                            break;
                        case "BranchTEEType":
                            // Same toggle for the TEE style: "90DegreeElbow" becomes
                            // "15_45DegreeElbow", and any other value becomes "90DegreeElbow".
                            // ConnectPipesFromPtsEndToMid45 reads this setting.
                            if (Properties.Settings.Default.connectPipesBranchTEEType == "90DegreeElbow")
                                Properties.Settings.Default.connectPipesBranchTEEType = "15_45DegreeElbow";
                            else
                                Properties.Settings.Default.connectPipesBranchTEEType = "90DegreeElbow";
                            Properties.Settings.Default.Save();
                            break;
                    }

                    // Re-prompts so the new type or style is shown in a rebuilt option list.
                    continue;
                }

                if (firstRes != GetResult.Object)
                    return Result.Cancel;

                var rhObject = firstGo.Object(0);

                // A dimension string, read from NPDimension with CAP as the fallback key, marks
                // the object as belonging to a pipe, channel or tray.
                var firstPipeDim = rhObject.Object().Attributes.GetUserString("NPDimension");
                if (firstPipeDim == null) firstPipeDim = rhObject.Object().Attributes.GetUserString("CAP");
                // A solid or fitting stores the id of its centerline curve under NPCurveGuid, or
                // PLK as the fallback key; the command always works on that curve.
                var firstPipeGuid = rhObject.Object().Attributes.GetUserString("NPCurveGuid");
                if (firstPipeGuid == null) firstPipeGuid = rhObject.Object().Attributes.GetUserString("PLK");
                // With no stored curve id but a dimension present, the picked object is taken to
                // be the centerline itself and its own id is used.
                if (firstPipeGuid == null)
                {
                    if (firstPipeDim != null)
                        firstPipeGuid = rhObject.ObjectId.ToString();
                    else
                    {
                        // Neither key was found, so the pick is rejected and the first prompt is
                        // shown again instead of ending the command.
                        csLogger.msgBox("Selected object is not a pipe!");
                        doc.Objects.UnselectAll();
                        doc.Views.Redraw();
                        continue;
                    }
                }

                // The reference is rebuilt from the resolved id, so firstPipeRef points at the
                // centerline curve even when a solid was clicked.
                firstPipeRef = new ObjRef(doc.Objects.FindId(new Guid(firstPipeGuid)).Id);
                break;
            }

            // Clears the first pick's highlight before the second prompt.
            doc.Objects.UnselectAll();

            // The second prompt offers no options and is not retried: a non-pipe here ends the
            // command.
            GetObject secondGo = new GetObject();
            secondGo.SetCommandPrompt("Select second pipe, channel, or cabletray");
            secondGo.AcceptNothing(false);
            secondGo.SetCustomGeometryFilter(CurveOrBrepObject);

            var secondRes = secondGo.Get();
            if (secondRes == GetResult.Cancel)
                return Result.Cancel;

            var secondRhObject = secondGo.Object(0);
            // The click location is kept before the reference is replaced by the curve reference,
            // because the branch types use it to decide where on the second pipe the branch lands.
            var p2 = secondRhObject.SelectionPoint();

            // Same key lookup as for the first pick: curve id from NPCurveGuid or PLK, else the
            // object's own id if it carries a dimension.
            var secondPipeGuid = secondRhObject.Object().Attributes.GetUserString("NPCurveGuid");
            if (secondPipeGuid == null) secondPipeGuid = secondRhObject.Object().Attributes.GetUserString("PLK");

            if (secondPipeGuid == null)
            {
                var secondPipeCap = secondRhObject.Object().Attributes.GetUserString("NPDimension");
                if (secondPipeCap == null) secondPipeCap = secondRhObject.Object().Attributes.GetUserString("CAP");
                if (secondPipeCap != null)
                    secondPipeGuid = secondRhObject.ObjectId.ToString();
                else
                {
                    csLogger.msgBox("Selected object is not a pipe!");
                    return Result.Cancel;
                }
            }

            // From here on secondRhObject refers to the centerline curve, not the clicked object.
            secondRhObject = new ObjRef(doc.Objects.FindId(new Guid(secondPipeGuid)).Id);
            var l = secondRhObject.Curve();
            // Moves the click onto the centerline. For example, a click on the outer surface of a
            // pipe solid becomes the nearest point on its axis curve, which connEndToMid45 and
            // connWithYE then use as the branch target.
            l.ClosestPoint(p2, out var p2param);
            p2 = l.PointAt(p2param);

            // Fails only when the layers differ for the two elbow types; branch types skip the
            // check, see pipesAreSameType.
            if (!pipesAreSameType(firstPipeRef, secondRhObject, connType))
            {
                csLogger.msgBox("Selected pipe types doesn't match!");
                return Result.Cancel;
            }

            // Stops when both picks resolve to the same centerline, for example a pipe solid and
            // its own fitting.
            if (pipesAreSameGuid(firstPipeRef, secondRhObject))
            {
                csLogger.msgBox("Please select different pipes to connect!");
                return Result.Cancel;
            }

            // The document event handlers are detached once both pipes are picked so that the adds,
            // replaces and deletes done by this command do not reach csEventHandler while the run is
            // rebuilt. They are attached again, once, after the connection is made.
            RhinoDoc.DeleteRhinoObject -= csEventHandler.onDelete;
            RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
            RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
            // connIntersecting both tests and merges. When the curves cross within 0.1 it builds
            // the joined run itself and returns true, so the type-specific builders run only for
            // curves that do not touch.
            var isIntersecting = connIntersecting(firstPipeRef, secondRhObject);
            if (!isIntersecting)
            {
                // Case labels must match the strings in typeNames; a type with no matching case
                // adds nothing but still reaches the handler re-attachment below.
                switch (connType)
                {
                    case "Angle90": // angle 90
                        connWithTrim(firstPipeRef, secondRhObject);
                        break;

                    case "Angle45": // angle 45
                        connAngle45(firstPipeRef, secondRhObject);
                        break;

                    case "BranchTEE": // branch tee
                        connEndToMid45(firstPipeRef, secondRhObject, p2);
                        break;

                    case "BranchYE": // branch ye
                        connWithYE(firstPipeRef, secondRhObject, p2);
                        break;
                }
            }
            // Reattached exactly once, on the single path that follows the detach, whichever
            // builder ran.
            csEventHandler.AddHandlers();
            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// Custom pick filter: accepts curve and brep geometry and rejects everything else, such as
        /// meshes, points or blocks.
        /// </summary>
        bool CurveOrBrepObject(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            if (geometry is Curve || geometry is Brep)
                return true;
            return false;
        }

        /// <summary>
        /// Two picks of the same run compare equal here even when different solids or fittings were
        /// clicked, because the stored curve guid is compared, not the object id. An object with
        /// neither key is the pipe curve itself, so its own id stands in, as when it was picked.
        /// </summary>
        bool pipesAreSameGuid(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            var firstPipeGuid = firstPipeRef.Object().Attributes.GetUserString("NPCurveGuid");
            if (firstPipeGuid == null) firstPipeGuid = firstPipeRef.Object().Attributes.GetUserString("PLK") ?? firstPipeRef.ObjectId.ToString();

            var secondPipeGuid = secondPipeRef.Object().Attributes.GetUserString("NPCurveGuid");
            if (secondPipeGuid == null) secondPipeGuid = secondPipeRef.Object().Attributes.GetUserString("PLK") ?? secondPipeRef.ObjectId.ToString();

            if (firstPipeGuid == secondPipeGuid)
                return true;
            return false;
        }

        /// <summary>
        /// Returns false without changing the document when the centerlines do not intersect within
        /// 0.1. Otherwise it joins both curves into one polyline, hands attached objects over,
        /// deletes both originals and returns true, whatever connection type was chosen.
        /// </summary>
        bool connIntersecting(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            Curve fCrv = firstPipeRef.Curve();
            Curve sCrv = secondPipeRef.Curve();
            // 0.1 is used both as the intersection tolerance and as the overlap tolerance, in
            // model units.
            CurveIntersections inters = Intersection.CurveCurve(fCrv, sCrv, 0.1, 0.1);
            if (inters == null) return false;
            if (inters.Count == 0) return false;

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            var tol = 0.1;

            // Collected before anything is deleted, because the lookup searches for objects linked
            // to the original curve ids.
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);

            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;

            // The two curves are passed as they are; getNewPlylnWithTrim joins them and keeps only
            // the longest result, which discards stubs that did not join.
            Polyline newPlyln = getNewPlylnWithTrim(new List<Curve> { fCrv, sCrv }, tol);

            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            csEventHandler.cleanPipe(secondPipeRef.ObjectId.ToString(), doc);

            // Dimension and material come only from the first pipe, with CAP and MAT as fallback
            // keys, and are written back under the NP keys on the new curve.
            var firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("NPDimension");
            if (firstPipeDim == null) firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("CAP");
            var firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
            if (firstPipeMat == null) firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("MAT");

            // NPType "PIPE" takes the pipe path: blocks are moved to the new id, attributes are
            // copied and the network is rebuilt. Any other NPType, including a missing one, is
            // regenerated as a tray or channel through makeTray.
            if (firstPipeRef.Object().Attributes.GetUserString("NPType") == "PIPE")
            {
                // Objects whose onPipe string names either old curve now name the new one; their
                // position data is not recomputed here.
                updateOnPipeBlocks(firstPipeRef.ObjectId, newId, doc);
                updateOnPipeBlocks(secondPipeRef.ObjectId, newId, doc);
                var newObj = new ObjRef(newId).Object();
                // The new curve stores its own id as NPCurveGuid, so a later pick of this curve
                // resolves to itself.
                newObj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
                newObj.Attributes.SetUserString("NPDimension", firstPipeDim);
                newObj.Attributes.SetUserString("NPMaterial", firstPipeMat);
                newObj.Attributes.LayerIndex = firstPipeRef.Object().Attributes.LayerIndex;
                newObj.CommitChanges();
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
                // Rebuilds from the new polyline on the first pipe's layer, passing the curve ids
                // collected from linked objects earlier, before the deletes.
                csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            }

            else
            {
                // Tray branch: no NPCurveGuid is written here; makeTray builds from the new curve
                // with the first pipe's layer, material and isolation.
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.LayerIndex = fLayerLoc;
                newObj.CommitChanges();
                var layer = doc.Layers[fLayerLoc].Name;
                var material = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
                var chIsolation = firstPipeRef.Object().Attributes.GetUserString("NPChannelIsolation");
                var attrType = firstPipeRef.Object().Attributes.GetUserString("NPType");
                // A blank or missing isolation value becomes "0", so Convert.ToInt32 gets a
                // number.
                if (string.IsNullOrWhiteSpace(chIsolation)) chIsolation = "0";

                // The fifth argument is true only when the first pipe's NPType is exactly
                // "CHANNEL". Material is read from NPMaterial alone, without the MAT fallback the
                // pipe path uses.
                CmdMakeCableTray.makeTray(new ObjRef(newId), fLayerLoc, layer, material, attrType == "CHANNEL", Convert.ToInt32(chIsolation), false);
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
            }

            return true;
        }

        /// <summary>
        /// BranchYE builder. The polyline comes from csPipeConnectionHandler.GetNewBranchYEPlyln
        /// using the click point on the second pipe. Only the first pipe is cleaned, re-pointed and
        /// deleted; the second pipe stays in the document.
        /// </summary>
        private void connWithYE(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d selectionPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);
            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;

            // The geometry depends on the saved BranchYE style only through that handler; nothing
            // in this method reads the setting.
            Polyline newPlyln = GarvaVan.Logic.Handlers.csPipeConnectionHandler.GetNewBranchYEPlyln(firstPipeRef, secondPipeRef, selectionPt);

            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            var firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("NPDimension");
            if (firstPipeDim == null) firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("CAP");
            var firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
            if (firstPipeMat == null) firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("MAT");

            if (firstPipeRef.Object().Attributes.GetUserString("NPType") == "PIPE")
            {
                // Only blocks on the first pipe are moved to the new id, since the second pipe is
                // kept.
                updateOnPipeBlocks(firstPipeRef.ObjectId, newId, doc);
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
                newObj.Attributes.SetUserString("NPDimension", firstPipeDim);
                newObj.Attributes.SetUserString("NPMaterial", firstPipeMat);
                newObj.Attributes.LayerIndex = firstPipeRef.Object().Attributes.LayerIndex;
                newObj.CommitChanges();
                doc.Objects.Delete(firstPipeRef, true, true);
                csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            }

            else
            {
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.LayerIndex = fLayerLoc;
                newObj.CommitChanges();
                var layer = doc.Layers[fLayerLoc].Name;
                var material = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
                var chIsolation = firstPipeRef.Object().Attributes.GetUserString("NPChannelIsolation");
                var attrType = firstPipeRef.Object().Attributes.GetUserString("NPType");
                if (string.IsNullOrWhiteSpace(chIsolation)) chIsolation = "0";

                CmdMakeCableTray.makeTray(new ObjRef(newId), fLayerLoc, layer, material, attrType == "CHANNEL", Convert.ToInt32(chIsolation), false);
                doc.Objects.Delete(firstPipeRef, true, true);
            }
        }

        /// <summary>
        /// BranchTEE entry. It takes the first pipe's endpoint nearer the click and its projection
        /// onto the second pipe as the two ends of the branch. For example, with the first pipe
        /// running from (0,0,0) to (10,0,0) and a click at (12,5,0), the distances are 13 and about
        /// 5.39, so (10,0,0) is used. On a tie the end point is chosen.
        /// </summary>
        private void connEndToMid45(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d selectionPt)
        {
            var pt1 = firstPipeRef.Curve().PointAtStart;
            var pt2 = firstPipeRef.Curve().PointAtEnd;
            double dist1 = pt1.DistanceTo(selectionPt);
            double dist2 = pt2.DistanceTo(selectionPt);
            var p1 = new Point3d();
            if (dist1 < dist2)
                p1 = pt1;
            else
                p1 = pt2;

            // The branch target is the point on the second centerline nearest the chosen endpoint,
            // not the click itself.
            secondPipeRef.Curve().ClosestPoint(p1, out var param);
            var p2 = secondPipeRef.Curve().PointAt(param);
            ConnectPipesFromPtsEndToMid45(firstPipeRef, secondPipeRef, p1, p2);
        }

        /// <summary>
        /// Replaces the first pipe's end segment with one or two new segments that reach the second
        /// pipe at secondPt, then rebuilds or regenerates the first pipe only. The second pipe is
        /// left as the main run.
        /// </summary>
        private void ConnectPipesFromPtsEndToMid45(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d firstPt, Point3d secondPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);
            PolylineCurve firstPlyln = firstPipeRef.Curve() as PolylineCurve;
            PolylineCurve secondPlyln = secondPipeRef.Curve() as PolylineCurve;
            var newPlyln = new Polyline();

            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;
            // Here fSegments are the second pipe's pieces and sSegments the first pipe's. A curve
            // that yields no segments is treated as a single segment.
            Curve[] fSegments = secondPipeRef.Curve().DuplicateSegments();
            Curve[] sSegments = firstPipeRef.Curve().DuplicateSegments();
            if (fSegments.Count() == 0)
                fSegments = new Curve[] { secondPipeRef.Curve() };
            if (sSegments.Count() == 0)
                sSegments = new Curve[] { firstPipeRef.Curve() };


            // Each segment of the first pipe is scored by how far its closest point to firstPt
            // lies from secondPt; the lowest score marks the segment that ends at the branch end.
            var oldSegmentToConnect = new List<(Curve, double)>();
            foreach (var s in sSegments)
            {
                s.ClosestPoint(firstPt, out var param);
                oldSegmentToConnect.Add((s, s.PointAt(param).DistanceTo(secondPt)));
            }
            var closestCurveToSecondPt = oldSegmentToConnect.OrderBy(r => r.Item2).First().Item1;
            // Sorting in descending order and dropping the last entry leaves every segment except
            // the lowest-scoring one; those are kept unchanged.
            var otherCurves = oldSegmentToConnect.OrderByDescending(r => r.Item2).Take(oldSegmentToConnect.Count - 1).Select(r => r.Item1).ToList();
            var newSegment = new Line(firstPt, secondPt).ToNurbsCurve();

            //! new seg to line
            var angleForNewLine = Vector3d.VectorAngle(new Line(closestCurveToSecondPt.PointAtStart, closestCurveToSecondPt.PointAtEnd).Direction,
                new Line(newSegment.PointAtStart, newSegment.PointAtEnd).Direction);

            var segments = new List<Curve>();

            // "15_45DegreeElbow" style: the end segment is bent to a snapped angle. Any other
            // value takes the right-angle path below.
            if (Properties.Settings.Default.connectPipesBranchTEEType == "15_45DegreeElbow")
            {
                var pipeType = firstPipeRef.Object().Attributes.GetUserString("NPConnType");
                double newAngle;
                if (pipeType == "Pressed" || pipeType == "Fusion Welded")
                {
                    // Pressed and Fusion Welded joints snap only to π/4 (45°) or 3π/4 (135°),
                    // whichever is nearer to the measured angle.
                    newAngle = Math.Abs(angleForNewLine - (0.7853981633974483)) < Math.Abs(angleForNewLine - (2.356194490192345)) ? 0.7853981633974483 :  2.356194490192345;
                }
                else
                {
                    // Other joint types snap to the nearest multiple of π/12 (15°). For example,
                    // 0.9 leaves a remainder of about 0.1146, giving candidates 0.7854 and 1.0472;
                    // 0.9 is nearer 0.7854, so 45° is used.
                    var remainder = angleForNewLine % 0.2617993877991494;
                    newAngle = Math.Abs(angleForNewLine - (angleForNewLine - remainder)) < Math.Abs(angleForNewLine - (angleForNewLine - remainder + 0.2617993877991494)) ? (angleForNewLine - remainder) : (angleForNewLine - remainder + 0.2617993877991494);
                }
                // The CmdMakePipe helpers turn the snapped angle into two replacement segments,
                // which are appended after the untouched segments so the join can chain them.
                var (s, e) = CmdMakePipe.getNewSegmentInitials(closestCurveToSecondPt, newSegment);
                var (dir, otherDir) = CmdMakePipe.findMoveDirection(angleForNewLine, newAngle, s, e, closestCurveToSecondPt);
                var (seg, otherSeg) = CmdMakePipe.getAlignedSegment(s, e, dir, newAngle, angleForNewLine, closestCurveToSecondPt, otherDir);
                segments = new List<Curve>(otherCurves);
                segments.Add(seg);
                segments.Add(otherSeg);
            }
            else
            {
                Point3d joint;
                Vector3d crvVec;
                // joint is the end of the segment away from firstPt, and crvVec is the unit
                // tangent there, so the new first leg keeps the segment's own direction.
                if (!(closestCurveToSecondPt.PointAtStart.DistanceTo(firstPt) < closestCurveToSecondPt.PointAtEnd.DistanceTo(firstPt))) {
                    joint = closestCurveToSecondPt.PointAtStart;
                    crvVec = closestCurveToSecondPt.TangentAtEnd;
                }
                else
                {
                    joint = closestCurveToSecondPt.PointAtEnd;
                    crvVec = closestCurveToSecondPt.TangentAtStart;
                }
                // Builds a line through firstPt along crvVec, reaching d each way, so the
                // projection of secondPt always falls on it. For example, with a segment from
                // (0,0,0) to (10,0,0), firstPt (10,0,0) and secondPt (13,5,0), pt3 is (13,0,0).
                var d = firstPt.DistanceTo(secondPt);

                var pt = new Point3d(firstPt);
                var pt2 = new Point3d(firstPt);
                pt.Transform(Transform.Translation(crvVec * d));
                pt2.Transform(Transform.Translation(-crvVec * d));
                var newSegment1 = Curve.JoinCurves(new List<Curve>() { new Line(firstPt, pt).ToNurbsCurve() , new Line(firstPt, pt2).ToNurbsCurve()}, tol)[0];
                newSegment1.ClosestPoint(secondPt, out var param);
                var pt3 = newSegment1.PointAt(param);
                // seg1 stretches the end segment from joint to pt3 along its own direction, and
                // seg2 drops square to the target; in the example these run (0,0,0)–(13,0,0) and
                // (13,0,0)–(13,5,0).
                var seg1 = new Line(joint, pt3).ToNurbsCurve();
                var seg2 = new Line(pt3, secondPt).ToNurbsCurve();

                segments = new List<Curve>(otherCurves);
                segments.Add(seg2);
                segments.Add(seg1);
            }

            // Joined without a tolerance; only the first joined curve is read, as a PolylineCurve,
            // for its points.
            var joinedCrvs = Curve.JoinCurves(segments);
            var joinedCrv = joinedCrvs[0] as PolylineCurve;
            for (int i = 0; i < joinedCrv.PointCount; i++)
                newPlyln.Add(joinedCrv.Point(i));
            newPlyln.Reverse();
            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            var firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("NPDimension");
            if (firstPipeDim == null) firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("CAP");
            var firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
            if (firstPipeMat == null) firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("MAT");

            if (firstPipeRef.Object().Attributes.GetUserString("NPType") == "PIPE")
            {
                updateOnPipeBlocks(firstPipeRef.ObjectId, newId, doc);
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
                newObj.Attributes.SetUserString("NPDimension", firstPipeDim);
                newObj.Attributes.SetUserString("NPMaterial", firstPipeMat);
                newObj.Attributes.LayerIndex = firstPipeRef.Object().Attributes.LayerIndex;
                newObj.CommitChanges();
                doc.Objects.Delete(firstPipeRef, true, true);
                csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            }

            else
            {
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.LayerIndex = fLayerLoc;
                newObj.CommitChanges();
                var layer = doc.Layers[fLayerLoc].Name;
                var material = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
                var chIsolation = firstPipeRef.Object().Attributes.GetUserString("NPChannelIsolation");
                var attrType = firstPipeRef.Object().Attributes.GetUserString("NPType");
                if (string.IsNullOrWhiteSpace(chIsolation)) chIsolation = "0";

                CmdMakeCableTray.makeTray(new ObjRef(newId), fLayerLoc, layer, material, attrType == "CHANNEL", Convert.ToInt32(chIsolation), false);
                doc.Objects.Delete(firstPipeRef, true, true);
            }
        }

        /// <summary>
        /// Angle90 entry. It compares the four end-to-end distances and passes the closest pair of
        /// ends on. For example, ends 2 apart beat ends 15 apart. On a tie the earlier pair in the
        /// order start–start, start–end, end–start, end–end wins.
        /// </summary>
        private void connWithTrim(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            var start1 = firstPipeRef.Curve().PointAtStart;
            var start2 = secondPipeRef.Curve().PointAtStart;
            var end1 = firstPipeRef.Curve().PointAtEnd;
            var end2 = secondPipeRef.Curve().PointAtEnd;
            var d1 = start1.DistanceTo(start2);
            var d2 = start1.DistanceTo(end2);
            var d3 = end1.DistanceTo(start2);
            var d4 = end1.DistanceTo(end2);
            double[] distances = new double[] { d1, d2, d3, d4 };
            if (distances.Min() == d1)
                ConnectPipesFromPtsTrim(firstPipeRef, secondPipeRef, start1, start2);
            else if (distances.Min() == d2)
                ConnectPipesFromPtsTrim(firstPipeRef, secondPipeRef, start1, end2);
            else if (distances.Min() == d3)
                ConnectPipesFromPtsTrim(firstPipeRef, secondPipeRef, end1, start2);
            else if (distances.Min() == d4)
                ConnectPipesFromPtsTrim(firstPipeRef, secondPipeRef, end1, end2);
        }

        /// <summary>
        /// Right-angle join of two pipe ends. getPts snaps one end toward the other pipe, getPt1Pt2
        /// and getNewPlylnCrvs build the connecting legs, getNewPlylnWithTrim joins them and keeps
        /// the longest piece. The result replaces both originals.
        /// </summary>
        private void ConnectPipesFromPtsTrim(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d firstPt, Point3d secondPt)
        {
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Curve firstCrv = firstPipeRef.Curve();
            Curve secondCrv = secondPipeRef.Curve();
            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;
            (firstPt, secondPt) = getPts(firstPipeRef, secondPipeRef, firstPt, secondPt);
            (Point3d pt1, Point3d pt2) = getPt1Pt2(doc, firstCrv, secondCrv, firstPt, secondPt);

            var tol = 0.1;
            // Returns the first pipe's segments, the extension legs, the three axis-parallel legs
            // and the second pipe's segments in one list.
            List<Curve> newPlylnCrvs = getNewPlylnCrvsAndFix(tol, firstCrv, secondCrv, pt1, pt2, firstPt, secondPt);
            Polyline newPlyln = getNewPlylnWithTrim(newPlylnCrvs, tol);

            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            csEventHandler.cleanPipe(secondPipeRef.ObjectId.ToString(), doc);

            if (firstPipeRef.Object().Attributes.GetUserString("NPType") == "PIPE")
            {
                // Blocks are re-pointed for both originals before their deletion, because the
                // lookup searches by the old ids.
                updateOnPipeBlocks(firstPipeRef.ObjectId, newId, doc);
                updateOnPipeBlocks(secondPipeRef.ObjectId, newId, doc);

                //setAttrs
                setAttrs(newId, firstPipeRef);
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
                csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            }

            else
            {
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.LayerIndex = fLayerLoc;
                newObj.CommitChanges();
                var layer = doc.Layers[fLayerLoc].Name;
                var material = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
                var chIsolation = firstPipeRef.Object().Attributes.GetUserString("NPChannelIsolation");
                var attrType = firstPipeRef.Object().Attributes.GetUserString("NPType");
                if (string.IsNullOrWhiteSpace(chIsolation)) chIsolation = "0";

                CmdMakeCableTray.makeTray(new ObjRef(newId), fLayerLoc, layer, material, attrType == "CHANNEL", Convert.ToInt32(chIsolation), false);
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
            }
        }

        /// <summary>
        /// Copies the first pipe's dimension and material to the new curve under the NP keys, using
        /// CAP and MAT as fallbacks, sets NPCurveGuid to the curve's own id and puts it on the
        /// first pipe's layer. The id must already be in the document.
        /// </summary>
        private void setAttrs(Guid newId, ObjRef firstPipeRef)
        {
            var firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("NPDimension");
            if (firstPipeDim == null) firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("CAP");
            var firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
            if (firstPipeMat == null) firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("MAT");
            var newObj = new ObjRef(newId).Object();
            newObj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
            newObj.Attributes.SetUserString("NPDimension", firstPipeDim);
            newObj.Attributes.SetUserString("NPMaterial", firstPipeMat);
            newObj.Attributes.LayerIndex = firstPipeRef.Object().Attributes.LayerIndex;
            newObj.CommitChanges();
        }

        /// <summary>
        /// Joins the pieces within tol and runs fixJoinedCrvs when they do not form one curve. It
        /// simplifies each result, keeps the longest and returns its vertices. For example, joined
        /// pieces of length 12 and 3 yield only the 12-unit run.
        /// </summary>
        private Polyline getNewPlylnWithTrim(List<Curve> newPlylnCrvs, double tol)
        {
            var newPlyln = new Polyline();
            var jointedCrvs = Curve.JoinCurves(newPlylnCrvs, tol);
            jointedCrvs = fixJoinedCrvs(jointedCrvs);

            var crvs = new List<Curve>();
            foreach (var i in jointedCrvs)
            {
                // Simplify can merge collinear spans; a null or invalid result keeps the
                // unsimplified curve instead.
                var s = i.Simplify(CurveSimplifyOptions.All, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
                if (s == null)
                {
                    crvs.Add(i);
                    continue;
                }
                if (!s.IsValid)
                {
                    crvs.Add(i);
                    continue;
                }
                crvs.Add(s);
            }

            var maxLength = 0.0;
            Curve longestCrv = null;
            foreach (var crv in crvs)
            {
                if (crv.GetLength() > maxLength)
                {
                    maxLength = crv.GetLength();
                    longestCrv = crv;
                }
            }
            // The longest curve is read as a PolylineCurve to copy its vertices.
            var joinedCrv = longestCrv as PolylineCurve;
            for (int i = 0; i < joinedCrv.PointCount; i++)
                newPlyln.Add(joinedCrv.Point(i));
            return newPlyln;
        }

        /// <summary>
        /// When the join leaves more than one curve, the second curve is snapped onto the end of
        /// the first and the two are joined again with tol 0.1. Curves after the second are not
        /// part of the returned result.
        /// </summary>
        private Curve[] fixJoinedCrvs(Curve[] joinedCrvs)
        {
            if (joinedCrvs.Count() == 1) return joinedCrvs;

            var newCrv = new Polyline();
            // Converts the second piece to a polyline so one of its vertices can be moved.
            var poly = joinedCrvs[1].ToPolyline(0, 0, 0, 0, 0, 0, 0, 0, true);
            for (int i = 0; i < poly.PointCount; i++)
                newCrv.Add(poly.Point(i));

            // Whichever end of the second piece lies nearer the first piece's end is moved onto
            // it. For example, an end 0.3 away is snapped while the end 20 away is kept.
            var dist1 = newCrv[poly.PointCount - 1].DistanceTo(joinedCrvs[0].PointAtEnd);
            var dist2 = newCrv[0].DistanceTo(joinedCrvs[0].PointAtEnd);

            if (dist2 < dist1)
                newCrv[0] = joinedCrvs[0].PointAtEnd;
            else
                newCrv[poly.PointCount - 1] = joinedCrvs[0].PointAtEnd;

            var tol = 0.1;
            return Curve.JoinCurves(new Curve[] { joinedCrvs[0], newCrv.ToNurbsCurve() }, tol);
        }

        (Point3d, Point3d) getPts(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d firstPt, Point3d secondPt)
        {
            // Compares the two points by distance from the world origin. The farther point is
            // replaced by the closest point on its own pipe to the other point; on a tie the
            // second point is replaced. For example, with firstPt (10,0,0) and secondPt (3,4,0),
            // lengths 10 and 5, firstPt becomes the nearest point on the first pipe to (3,4,0),
            // which is (3,0,0) for a pipe along the X axis.
            var lenght1 = new Vector3d(firstPt).Length;
            var lenght2 = new Vector3d(secondPt).Length;
            if (lenght1 > lenght2)
            {
                firstPipeRef.Curve().ClosestPoint(secondPt, out var param2);
                firstPt = firstPipeRef.Curve().PointAt(param2);
            }
            else
            {
                secondPipeRef.Curve().ClosestPoint(firstPt, out var param1);
                secondPt = secondPipeRef.Curve().PointAt(param1);
            }
            return (firstPt, secondPt);
        }

        (Point3d, Point3d) getPt1Pt2(RhinoDoc doc, Curve firstCrv, Curve secondCrv, Point3d firstPt, Point3d secondPt)
        {
            // Default corners keep firstPt's X and take secondPt's Y, at each point's own Z. For
            // firstPt (0,0,0) and secondPt (5,3,2) that gives (0,3,0) and (0,3,2).
            var pt1 = new Point3d();
            var pt2 = new Point3d();

            pt1 = new Point3d(firstPt.X, secondPt.Y, firstPt.Z);
            pt2 = new Point3d(firstPt.X, secondPt.Y, secondPt.Z);

            var newPlylnCrvs = new List<Curve>();
            // Test route from firstPt to secondPt stepping along X, then Y, then Z:
            // (0,0,0)→(5,0,0)→(5,3,0)→(5,3,2) in the example.
            newPlylnCrvs.Add(new Line(firstPt, new Point3d(secondPt.X, firstPt.Y, firstPt.Z)).ToNurbsCurve());
            newPlylnCrvs.Add(new Line(new Point3d(secondPt.X, firstPt.Y, firstPt.Z), new Point3d(secondPt.X, secondPt.Y, firstPt.Z)).ToNurbsCurve());
            newPlylnCrvs.Add(new Line(new Point3d(secondPt.X, secondPt.Y, firstPt.Z), secondPt).ToNurbsCurve());
            var joinedCrvs = Curve.JoinCurves(newPlylnCrvs);

            var int1 = Intersection.CurveCurve(joinedCrvs[0], firstCrv, 0.1, 0.1);
            var int2 = Intersection.CurveCurve(joinedCrvs[0], secondCrv, 0.1, 0.1);
            // If that route runs along either pipe, the corners are mirrored to keep firstPt's Y
            // and take secondPt's X. In the example, a first pipe on the X axis overlaps the first
            // leg, so (5,0,0) and (5,0,2) are returned.
            if (int1.Where(r => r.IsOverlap == true).FirstOrDefault() != null || int2.Where(r => r.IsOverlap == true).FirstOrDefault() != null)
            {
                pt1 = new Point3d(secondPt.X, firstPt.Y, firstPt.Z);
                pt2 = new Point3d(secondPt.X, firstPt.Y, secondPt.Z);
            }

            return (pt1, pt2);
        }

        private List<Curve> getNewPlylnCrvsAndFix(double tol, Curve firstCrv, Curve secondCrv, Point3d pt1, Point3d pt2, Point3d firstPt, Point3d secondPt)
        {
            // Only the curve list is returned; the integer from getNewPlylnCrvs is discarded.
            var (k, newPlylnCrvs) = getNewPlylnCrvs(tol, firstCrv, secondCrv, pt1, pt2, firstPt, secondPt);
            var sSegments = secondCrv.DuplicateSegments().ToList();
            if (sSegments.Count() == 0)
                sSegments = new List<Curve>() { secondCrv };
            return newPlylnCrvs;
        }

        /// <summary>
        /// Builds the curve list for a right-angle join. It extends each pipe along its own tangent
        /// toward the other end, then adds three axis-parallel legs between the adjusted points.
        /// The integer returned is always 0.
        /// </summary>
        private (int, List<Curve>) getNewPlylnCrvs(double tol, Curve firstCrv, Curve secondCrv, Point3d pt1, Point3d pt2, Point3d firstPt, Point3d secondPt)
        {
            List<Curve> fSegments = firstCrv.DuplicateSegments().ToList();
            if (fSegments.Count() == 0)
                fSegments = new List<Curve>() { firstCrv };

            // Tangents are taken at the closest points on each curve, which sets the direction
            // each pipe may be extended in.
            firstCrv.ClosestPoint(firstPt, out Double t);
            Vector3d tan1 = firstCrv.TangentAt(t);
            secondCrv.ClosestPoint(secondPt, out Double t2);
            Vector3d tan2 = secondCrv.TangentAt(t2);
            // Projects firstPt onto the plane through secondPt normal to the first pipe's tangent,
            // so the extension runs along the first pipe. For example, a pipe ending at (10,0,0)
            // heading +X with secondPt (15,5,0) gives nearestPt (15,0,0).
            var newPlane = new Plane(secondPt, tan1);
            var nearestPt = newPlane.ClosestPoint(firstPt);
            Curve newSegmentFirst = new Line(firstPt, nearestPt).ToNurbsCurve();
            if (newSegmentFirst != null)
            {
                var firstInt = Intersection.CurveCurve(firstCrv, newSegmentFirst, 0.1, 0.1);
                var firstOverlaps = firstInt.Where(r => r.IsOverlap == true).FirstOrDefault();
                // The extension is used only when it does not run back over the pipe; firstPt then
                // moves to its far end so the legs below start there.
                if (firstOverlaps == null)
                {
                    fSegments.Add(newSegmentFirst);
                    firstPt = nearestPt;
                }
            }
            // Uses the already adjusted firstPt, so the second pipe is extended to the level of
            // the first pipe's new end.
            var newPlane2 = new Plane(firstPt, tan2);
            var nearestPt2 = newPlane2.ClosestPoint(secondPt);
            Curve newSegmentSecond = new Line(secondPt, nearestPt2).ToNurbsCurve();
            if (newSegmentSecond != null)
            {
                var secondInt = Intersection.CurveCurve(secondCrv, newSegmentSecond, 0.1, 0.1);
                var secondOverlaps = secondInt.Where(r => r.IsOverlap == true).FirstOrDefault();
                if (secondOverlaps == null)
                {
                    fSegments.Add(newSegmentSecond);
                    secondPt = nearestPt2;
                }
            }

            // Three legs from firstPt to secondPt, stepping in X, then Y, then Z, all starting at
            // firstPt's Z until the last leg; a leg with no change in its axis has zero length.
            fSegments.Add(new Line(firstPt, new Point3d(secondPt.X, firstPt.Y, firstPt.Z)).ToNurbsCurve());
            fSegments.Add(new Line(new Point3d(secondPt.X, firstPt.Y, firstPt.Z), new Point3d(secondPt.X, secondPt.Y, firstPt.Z)).ToNurbsCurve());
            fSegments.Add(new Line(new Point3d(secondPt.X, secondPt.Y, firstPt.Z), secondPt).ToNurbsCurve());

            List<Curve> sSegments = secondCrv.DuplicateSegments().ToList();
            if (sSegments.Count() == 0)
                sSegments = new List<Curve>() { secondCrv };

            // The second pipe's segments are added so the join can produce one continuous run
            // through both pipes.
            fSegments = fSegments.Union(sSegments).ToList();

            return (0, fSegments);
        }



        /// <summary>
        /// Collects the curve ids stored on objects linked to either pipe, meaning those whose LNK
        /// or NPLinkedCurveGuid string equals the pipe's object id. It reads NPCurveGuid, then PLK,
        /// and skips objects with neither. Matching is case sensitive, and an id linked to both
        /// pipes appears twice.
        /// </summary>
        private List<string> getConnectedGuids(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<string> connectedGuids = new List<string>();
            string fPipeGuid = firstPipeRef.ObjectId.ToString(), sPipeGuid = secondPipeRef.ObjectId.ToString();

            var fPipeConnGuids = doc.Objects.FindByUserString("LNK", fPipeGuid, true);
            fPipeConnGuids = fPipeConnGuids.Union(doc.Objects.FindByUserString("NPLinkedCurveGuid", fPipeGuid, true)).ToArray();

            foreach (var foundGuid in fPipeConnGuids)
            {
                var objGuid = foundGuid.Attributes.GetUserString("NPCurveGuid");
                if (objGuid == null) objGuid = foundGuid.Attributes.GetUserString("PLK");
                if (objGuid == null)
                    continue;
                connectedGuids.Add(objGuid);
            }

            var sPipeConnGuids = doc.Objects.FindByUserString("LNK", sPipeGuid, true);
            sPipeConnGuids = sPipeConnGuids.Union(doc.Objects.FindByUserString("NPLinkedCurveGuid", sPipeGuid, true)).ToArray();

            foreach (var foundGuid in sPipeConnGuids)
            {
                var objGuid = foundGuid.Attributes.GetUserString("NPCurveGuid");
                if (objGuid == null) objGuid = foundGuid.Attributes.GetUserString("PLK");
                if (objGuid == null)
                    continue;
                connectedGuids.Add(objGuid);
            }

            return connectedGuids;
        }

        /// <summary>
        /// Angle45 entry: same closest-end pairing and tie order as connWithTrim, passed to
        /// ConnectPipesFromPts45.
        /// </summary>
        private void connAngle45(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            var start1 = firstPipeRef.Curve().PointAtStart;
            var start2 = secondPipeRef.Curve().PointAtStart;
            var end1 = firstPipeRef.Curve().PointAtEnd;
            var end2 = secondPipeRef.Curve().PointAtEnd;
            var d1 = start1.DistanceTo(start2);
            var d2 = start1.DistanceTo(end2);
            var d3 = end1.DistanceTo(start2);
            var d4 = end1.DistanceTo(end2);
            double[] distances = new double[] { d1, d2, d3, d4 };
            if (distances.Min() == d1)
                ConnectPipesFromPts45(firstPipeRef, secondPipeRef, start1, start2);
            else if (distances.Min() == d2)
                ConnectPipesFromPts45(firstPipeRef, secondPipeRef, start1, end2);
            else if (distances.Min() == d3)
                ConnectPipesFromPts45(firstPipeRef, secondPipeRef, end1, start2);
            else if (distances.Min() == d4)
                ConnectPipesFromPts45(firstPipeRef, secondPipeRef, end1, end2);
        }

        /// <summary>
        /// Replaces the second pipe's segment at secondPt with a 45° or 135° elbow pair aimed back
        /// at firstPt. The result is joined with all of the first pipe's segments and the rest of
        /// the second pipe, and both originals are replaced by it.
        /// </summary>
        private void ConnectPipesFromPts45(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d firstPt, Point3d secondPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);
            PolylineCurve firstPlyln = firstPipeRef.Curve() as PolylineCurve;
            PolylineCurve secondPlyln = secondPipeRef.Curve() as PolylineCurve;
            var newPlyln = new Polyline();

            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;
            Curve[] fSegments = secondPipeRef.Curve().DuplicateSegments();
            Curve[] sSegments = firstPipeRef.Curve().DuplicateSegments();
            if (fSegments.Count() == 0)
                fSegments = new Curve[] { secondPipeRef.Curve() };
            if (sSegments.Count() == 0)
                sSegments = new Curve[] { firstPipeRef.Curve() };


            // nearestCrv is the second pipe's segment passing within 0.1 of secondPt; if several
            // do, the last one wins, and every other segment goes to otherCrvs.
            Curve nearestCrv = null;
            var otherCrvs = new List<Curve>();
            foreach (var s in fSegments)
            {
                s.ClosestPoint(secondPt, out var param);
                if (s.PointAt(param).DistanceTo(secondPt) < tol)
                {
                    nearestCrv = s;
                    continue;
                }
                otherCrvs.Add(s);
            }

            var newSegment = new Line(firstPt, secondPt).ToNurbsCurve();

            var angleForNewLine = Vector3d.VectorAngle(new Line(nearestCrv.PointAtStart, nearestCrv.PointAtEnd).Direction,
                new Line(newSegment.PointAtStart, newSegment.PointAtEnd).Direction);
            var newAngle = 2.356194490192345;

            var (s1, e1) = CmdMakePipe.getNewSegmentInitials(nearestCrv, newSegment);
            var dir = new Vector3d();
            var dir2 = new Vector3d();
            var lineDir = new Line(nearestCrv.PointAtStart, nearestCrv.PointAtEnd).Direction;
            var newLineDir1 = lineDir;
            var newLineDir2 = new Line(s1, e1).Direction;
            // When the segment's chord is parallel to a world axis, with two of its components
            // under 0.1, that chord direction is used; otherwise the direction of the helper's new
            // line is used.
            if (Math.Abs(lineDir.X) < tol && Math.Abs(lineDir.Y) < tol || Math.Abs(lineDir.Y) < tol && Math.Abs(lineDir.Z) < tol || Math.Abs(lineDir.X) < tol && Math.Abs(lineDir.Z) < tol)
                dir = lineDir;
            else
                dir = newLineDir2;
            // Steps one unit from e1 along dir and measures the angle at s1–e1–p1 before and after
            // the step, where p1 is the end of nearestCrv farther from e1.
            var newPt = new Point3d(e1);
            newPt.Transform(Transform.Translation(dir / dir.Length));
            var p1 = nearestCrv.PointAtStart.DistanceTo(e1) > nearestCrv.PointAtEnd.DistanceTo(e1) ? nearestCrv.PointAtStart : nearestCrv.PointAtEnd;
            var angle1 = Vector3d.VectorAngle(s1 - e1, p1 - e1) * 180 / Math.PI;
            var angle2 = Vector3d.VectorAngle(s1 - newPt, p1 - newPt) * 180 / Math.PI;
            var moveDirExc = false;
            // If the step moves the angle away from 135°, dir is kept; otherwise it is reversed.
            // For example, 120° before and 128° after means the step helped, so the reversed
            // direction is passed on.
            if (Math.Abs(angle2 - 135) > Math.Abs(angle1 - 135))
                moveDirExc = true;

            if (!moveDirExc)
            {
                dir2 = -dir;
                newLineDir2 = newLineDir1;
                newAngle = 0.7853981633974483;
            }
            else
            {
                dir2 = dir;
                newLineDir2 = newLineDir1;
            }

            // The aligned pair is always requested at 3π/4 (135°) with the chosen direction.
            var (seg, otherSeg) = CmdMakePipe.getAlignedSegment(s1, e1, dir2, 2.356194490192345, angleForNewLine, nearestCrv, newLineDir2);
            var segments = new List<Curve>(sSegments);
            segments.Add(seg);
            segments.Add(otherSeg);
            // Union combines the first pipe's segments, the new pair and the untouched segments of
            // the second pipe; nearestCrv is left out, so the elbow takes its place.
            segments = new List<Curve>(segments.Union(otherCrvs));
            var joinedCrvs = Curve.JoinCurves(segments);
            var joinedCrv = joinedCrvs[0] as PolylineCurve;
            for (int i = 0; i < joinedCrv.PointCount; i++)
                newPlyln.Add(joinedCrv.Point(i));
            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            csEventHandler.cleanPipe(secondPipeRef.ObjectId.ToString(), doc);
            var firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("NPDimension");
            if (firstPipeDim == null) firstPipeDim = firstPipeRef.Object().Attributes.GetUserString("CAP");
            var firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
            if (firstPipeMat == null) firstPipeMat = firstPipeRef.Object().Attributes.GetUserString("MAT");

            if (firstPipeRef.Object().Attributes.GetUserString("NPType") == "PIPE")
            {
                updateOnPipeBlocks(firstPipeRef.ObjectId, newId, doc);
                updateOnPipeBlocks(secondPipeRef.ObjectId, newId, doc);
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
                newObj.Attributes.SetUserString("NPDimension", firstPipeDim);
                newObj.Attributes.SetUserString("NPMaterial", firstPipeMat);
                newObj.Attributes.LayerIndex = firstPipeRef.Object().Attributes.LayerIndex;
                newObj.CommitChanges();
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
                csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            }

            else
            {
                var newObj = new ObjRef(newId).Object();
                newObj.Attributes.LayerIndex = fLayerLoc;
                newObj.CommitChanges();
                var layer = doc.Layers[fLayerLoc].Name;
                var material = firstPipeRef.Object().Attributes.GetUserString("NPMaterial");
                var chIsolation = firstPipeRef.Object().Attributes.GetUserString("NPChannelIsolation");
                var attrType = firstPipeRef.Object().Attributes.GetUserString("NPType");
                if (string.IsNullOrWhiteSpace(chIsolation)) chIsolation = "0";

                CmdMakeCableTray.makeTray(new ObjRef(newId), fLayerLoc, layer, material, attrType == "CHANNEL", Convert.ToInt32(chIsolation), false);
                doc.Objects.Delete(firstPipeRef, true, true);
                doc.Objects.Delete(secondPipeRef, true, true);
            }
        }

        /// <summary>
        /// Closest-end pairing with the same tie order as connWithTrim, passed to
        /// ConnectPipesFromPts instead.
        /// </summary>
        private void connWithoutTrim(ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            var start1 = firstPipeRef.Curve().PointAtStart;
            var start2 = secondPipeRef.Curve().PointAtStart;
            var end1 = firstPipeRef.Curve().PointAtEnd;
            var end2 = secondPipeRef.Curve().PointAtEnd;
            var d1 = start1.DistanceTo(start2);
            var d2 = start1.DistanceTo(end2);
            var d3 = end1.DistanceTo(start2);
            var d4 = end1.DistanceTo(end2);
            double[] distances = new double[] { d1, d2, d3, d4 };
            if (distances.Min() == d1)
                ConnectPipesFromPts(firstPipeRef, secondPipeRef, start1, start2);
            else if (distances.Min() == d2)
                ConnectPipesFromPts(firstPipeRef, secondPipeRef, start1, end2);
            else if (distances.Min() == d3)
                ConnectPipesFromPts(firstPipeRef, secondPipeRef, end1, start2);
            else if (distances.Min() == d4)
                ConnectPipesFromPts(firstPipeRef, secondPipeRef, end1, end2);
        }

        /// <summary>
        /// Branch types may join pipes on different layers. Both elbow types require the same layer
        /// index, which stands in for pipe type.
        /// </summary>
        private bool pipesAreSameType(ObjRef firstPipeRef, ObjRef secondPipeRef, string connType)
        {
            if (connType == "BranchTEE" || connType == "BranchYE")
                return true;

            if (firstPipeRef.Object().Attributes.LayerIndex != secondPipeRef.Object().Attributes.LayerIndex)
                return false;
            return true;
        }

        /// <summary>
        /// Right-angle join that drops redundant corners. Curves that are not polylines are reduced
        /// to a straight run from start to end. It re-points blocks and links before deleting the
        /// originals, and recomputes block positions on the new id after the network rebuild.
        /// </summary>
        private void ConnectPipesFromPts(ObjRef firstPipeRef, ObjRef secondPipeRef, Point3d firstPt, Point3d secondPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var tol = 0.1;
            List<string> connectedGuids = getConnectedGuids(firstPipeRef, secondPipeRef);
            PolylineCurve firstPlyln = firstPipeRef.Curve() as PolylineCurve;
            PolylineCurve secondPlyln = secondPipeRef.Curve() as PolylineCurve;
            if (firstPlyln == null)
                firstPlyln = new PolylineCurve(new List<Point3d>() { firstPipeRef.Curve().PointAtStart, firstPipeRef.Curve().PointAtEnd });
            if (secondPlyln == null)
                secondPlyln = new PolylineCurve(new List<Point3d>() { secondPipeRef.Curve().PointAtStart, secondPipeRef.Curve().PointAtEnd });

            var fLayerLoc = firstPipeRef.Object().Attributes.LayerIndex;
            (Point3d pt1, Point3d pt2) = getPt1Pt2(doc, firstPlyln, secondPlyln, firstPt, secondPt);

            (int _, var newPlylnCrvs) = getNewPlylnCrvs(tol, firstPlyln, secondPlyln, pt1, pt2, firstPt, secondPt);
            var sSegments = secondPlyln.DuplicateSegments().ToList();
            if (sSegments.Count() == 0)
                sSegments = new List<Curve>() { secondPlyln };

            Polyline newPlyln = getNewPlyln(newPlylnCrvs, tol);

            Guid newId = doc.Objects.AddPolyline(newPlyln, new ObjectAttributes { LayerIndex = firstPipeRef.Object().Attributes.LayerIndex });
            // Runs while the originals still exist, because it finds blocks and links by the old
            // ids.
            updateBlockGuids(newId, firstPipeRef, secondPipeRef);

            //! clean pipe
            csEventHandler.cleanPipe(firstPipeRef.ObjectId.ToString(), doc);
            csEventHandler.cleanPipe(secondPipeRef.ObjectId.ToString(), doc);
            setAttrs(newId, firstPipeRef);

            doc.Objects.Delete(firstPipeRef, true, true);
            doc.Objects.Delete(secondPipeRef, true, true);
            csEventHandler.RebuildPipeNetwork(newPlyln, newId, doc.Layers[fLayerLoc].Name, fLayerLoc, "", connectedGuids);
            // Runs after RebuildPipeNetwork so the block data is computed against the new curve id
            // once more.
            updateBlockGuidsOnNewId(newId);
        }

        /// <summary>
        /// For each object whose onPipe string already names the new curve, it takes the block's
        /// insertion origin from its instance transform and finds the nearest curve parameter. It
        /// then stores that parameter, the tangent there and the segment number. Each such object
        /// must be a block instance.
        /// </summary>
        private void updateBlockGuidsOnNewId(Guid newId)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            var fPipeObjs = doc.Objects.FindByUserString("onPipe", newId.ToString(), true);

            var newObj = doc.Objects.FindId(newId).Geometry as Curve;

            foreach (var fObj in fPipeObjs)
            {
                var ps = fObj as InstanceObject;
                var trsns = ps.InstanceXform;
                var plane = Plane.WorldXY;
                plane.Transform(trsns);
                newObj.ClosestPoint(plane.Origin, out var paramOne);

                fObj.Attributes.SetUserString("onPipe", newId.ToString());
                // Written with the invariant culture, so 2.5 is stored as "2.5" on any system
                // locale.
                fObj.Attributes.SetUserString("SegPointParam", paramOne.ToString(CultureInfo.InvariantCulture));
                fObj.Attributes.SetUserString("NPPlaneNormal", newObj.TangentAt(paramOne).ToString());
                fObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(newObj, paramOne).ToString());
                fObj.CommitChanges();
            }
        }

        /// <summary>
        /// Moves blocks attached to either original curve onto the new curve and recomputes their
        /// stored parameter, tangent and segment number. It then rewrites the link strings of
        /// objects linked to the first pipe only.
        /// </summary>
        private void updateBlockGuids(Guid newId, ObjRef firstPipeRef, ObjRef secondPipeRef)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var fPipeObjs = doc.Objects.FindByUserString("onPipe", firstPipeRef.ObjectId.ToString(), true);
            var sPipeObjs = doc.Objects.FindByUserString("onPipe", secondPipeRef.ObjectId.ToString(), true);
            var allPipesObjs = fPipeObjs.Union(sPipeObjs).ToArray();

            var newObj = doc.Objects.FindId(newId).Geometry as Curve;

            foreach (var fObj in allPipesObjs)
            {
                var ps = fObj as InstanceObject;
                var trsns = ps.InstanceXform;
                var plane = Plane.WorldXY;
                plane.Transform(trsns);
                newObj.ClosestPoint(plane.Origin, out var paramOne);

                fObj.Attributes.SetUserString("onPipe", newId.ToString());
                fObj.Attributes.SetUserString("SegPointParam", paramOne.ToString(CultureInfo.InvariantCulture));
                fObj.Attributes.SetUserString("NPPlaneNormal", newObj.TangentAt(paramOne).ToString());
                fObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(newObj, paramOne).ToString());
                fObj.CommitChanges();
            }

            var fPipeLnks = doc.Objects.FindByUserString("LNK", firstPipeRef.ObjectId.ToString(), true);
            fPipeLnks = fPipeLnks.Union(doc.Objects.FindByUserString("NPLinkedCurveGuid", firstPipeRef.ObjectId.ToString(), true)).ToArray();
            // Objects linked to the first pipe that carry a curve id under NPCurveGuid or PLK get
            // NPLinkedCurveGuid set to the new id.
            foreach (var obj in fPipeLnks)
            {
                var guid = obj.Attributes.GetUserString("NPCurveGuid");
                if (guid == null) guid = obj.Attributes.GetUserString("PLK");
                if (guid == null)
                    continue;
                obj.Attributes.SetUserString("NPLinkedCurveGuid", newId.ToString());
                obj.CommitChanges();
            }
            // Loop order matters: the first loop gives those objects an NPLinkedCurveGuid, so this
            // loop also sets their NPCurveGuid to the new id.
            foreach (var obj in fPipeLnks)
            {
                var guid = obj.Attributes.GetUserString("NPLinkedCurveGuid");
                if (guid == null) guid = obj.Attributes.GetUserString("LNK");
                if (guid == null)
                    continue;
                obj.Attributes.SetUserString("NPCurveGuid", newId.ToString());
                obj.CommitChanges();
            }
        }

        /// <summary>
        /// Joins the pieces without a tolerance and copies the vertices of the first result. An
        /// interior vertex is dropped when its two original neighbours share two of three
        /// coordinates within tol. For example, with neighbours (0,0,0) and (10,0,0), the vertex
        /// between them is dropped whatever its position.
        /// </summary>
        private Polyline getNewPlyln(List<Curve> newPlylnCrvs, double tol)
        {
            var newPlyln = new Polyline();
            var jointedCrvs = Curve.JoinCurves(newPlylnCrvs);
            var joinedCrv = jointedCrvs[0] as PolylineCurve;
            for (int i = 0; i < joinedCrv.PointCount; i++)
            {
                if (i > 0 && joinedCrv.PointCount - 1 > i)
                    if (Math.Abs(joinedCrv.Point(i - 1).X - joinedCrv.Point(i + 1).X) < tol && Math.Abs(joinedCrv.Point(i - 1).Y - joinedCrv.Point(i + 1).Y) < tol ||
                        Math.Abs(joinedCrv.Point(i - 1).X - joinedCrv.Point(i + 1).X) < tol && Math.Abs(joinedCrv.Point(i - 1).Z - joinedCrv.Point(i + 1).Z) < tol ||
                           Math.Abs(joinedCrv.Point(i - 1).Y - joinedCrv.Point(i + 1).Y) < tol && Math.Abs(joinedCrv.Point(i - 1).Z - joinedCrv.Point(i + 1).Z) < tol)
                        continue;
                newPlyln.Add(joinedCrv.Point(i));
            }
            return newPlyln;
        }

        /// <summary>
        /// Reshapes the lines that touch secondPt so they meet the far end of the second pipe's
        /// segment at secondPt. A line starting there is redrawn from that far end when it is more
        /// than tol away. A line ending there is redrawn to the far end, and the list entry with
        /// exactly that segment's end points is removed.
        /// </summary>
        private List<Curve> fixNewPlylnCrvs(List<Curve> newPlylnCrvs, double tol, Point3d secondPt, List<Curve> secondPlylnCrvs)
        {
            var intSeg = newPlylnCrvs.Where(r => r.PointAtStart.DistanceTo(secondPt) < tol).FirstOrDefault();
            if (intSeg != null)
            {
                var pt1 = Point3d.Unset;
                var connectedSeg = secondPlylnCrvs.Where(r => r.PointAtStart.DistanceTo(secondPt) < tol).FirstOrDefault();
                if (connectedSeg == null)
                {
                    connectedSeg = secondPlylnCrvs.Where(r => r.PointAtEnd.DistanceTo(secondPt) < tol).FirstOrDefault();
                    if (connectedSeg != null)
                        pt1 = connectedSeg.PointAtStart;
                }
                else
                {
                    pt1 = connectedSeg.PointAtEnd;
                }
                if (pt1 != Point3d.Unset)
                    if (pt1.DistanceTo(intSeg.PointAtEnd) > tol)
                    {
                        var newLn = new Line(pt1, intSeg.PointAtEnd).ToNurbsCurve();
                        newPlylnCrvs.Remove(intSeg);
                        newPlylnCrvs.Add(newLn);
                    }
            }
            var intSeg2 = newPlylnCrvs.Where(r => r.PointAtEnd.DistanceTo(secondPt) < tol).FirstOrDefault();
            if (intSeg2 != null)
            {
                var pt1 = Point3d.Unset;
                var connectedSeg = secondPlylnCrvs.Where(r => r.PointAtStart.DistanceTo(secondPt) < tol).FirstOrDefault();
                if (connectedSeg == null)
                {
                    connectedSeg = secondPlylnCrvs.Where(r => r.PointAtEnd.DistanceTo(secondPt) < tol).FirstOrDefault();
                    if (connectedSeg != null)
                        pt1 = connectedSeg.PointAtStart;
                }
                else
                {
                    pt1 = connectedSeg.PointAtEnd;
                }
                if (connectedSeg != null)
                {
                    var newLn = new Line(intSeg2.PointAtStart, pt1).ToNurbsCurve();
                    newPlylnCrvs.Remove(intSeg2);
                    newPlylnCrvs.Add(newLn);
                    var toBeRemoved = newPlylnCrvs.Where(r => r.PointAtStart == connectedSeg.PointAtStart && r.PointAtEnd == connectedSeg.PointAtEnd).FirstOrDefault();
                    newPlylnCrvs.Remove(toBeRemoved);
                }
            }
            return newPlylnCrvs;
        }

        /// <summary>
        /// Counts curves whose start and end lie within 0.1 of each other, whether closed or
        /// zero-length, and returns false only when exactly two are found; 0, 1 or 3 such curves
        /// give true.
        /// </summary>
        private bool isNotParallelSameLenCrvs(List<Curve> newPlylnCrvs)
        {
            double tol = 0.1;
            var count = newPlylnCrvs.Where(r => r.PointAtStart.DistanceTo(r.PointAtEnd) < tol)
                .Count();
            if (count == 2)
                return false;
            return true;
        }

        /// <summary>
        /// Re-points every object whose onPipe string equals the old id to the new id; unlike
        /// updateBlockGuids, it leaves the stored parameter, tangent and segment number unchanged.
        /// </summary>
        private void updateOnPipeBlocks(Guid objectId, Guid newId, RhinoDoc doc)
        {
            var pipeObjs = doc.Objects.FindByUserString("onPipe", objectId.ToString(), true);
            foreach (var obj in pipeObjs)
            {
                obj.Attributes.SetUserString("onPipe", newId.ToString());
                obj.CommitChanges();
            }
        }
    }
}
