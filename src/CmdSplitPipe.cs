/*
 * Splits a pipe, channel or hose centre curve in two at a picked point and rebuilds the parts on
 * each half. RunCommand resolves the picked object to the curve that carries the group.
 * NPCurveGuid, HosePLK or PLK name that curve, or the object is itself the curve when it has
 * NPDimension or CAP. RunCommand then constrains a point pick to that curve and sends the curve
 * and point to SplitPipe, SplitHose or SplitChannel according to the NPType strings. Each of these
 * calls a csEventHandler clean method for the old id, deletes the original curve, adds two new
 * curves carrying its data, rebuilds them through the matching Make command and returns their ids.
 * SplitPipe and SplitHose return the old id twice when the point leaves nothing to split.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Globalization;

namespace GarvaVan
{
    public class CmdSplitPipe : Command
    {
        #region CmdSplitPipe Constructor
        private static CmdSplitPipe _instance;
        public CmdSplitPipe()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdSplitPipe command.</summary>
        public static CmdSplitPipe Instance
        {
            get { return _instance; }
        }

        #endregion

        public override string EnglishName
        {
            get { return "npSplitPipe"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //STEP 1 - select channel first!
            ObjRef objRef;
            // A failed or cancelled pick returns Failure, not Cancel.
            Result res = RhinoGet.GetOneObject("Select pipe, channel, or hose", false, ObjectType.AnyObject, out objRef);
            if (res != Result.Success) return Result.Failure;

            // Hose status is read from the picked object itself, while the PIPE test further down
            // reads the resolved curve instead.
            bool isHosepart = objRef.Object().Attributes.GetUserString("NPType") == "Hose";
            var secondAtrGuidString = objRef.Object().Attributes.GetUserString("NPCurveGuid");
            if (isHosepart)
            {
                secondAtrGuidString = objRef.Object().Attributes.GetUserString("HosePLK");
            }
            else
            {
                // For non-hose parts the lookup order is NPCurveGuid, then PLK, then the object's
                // own id when it carries NPDimension or CAP; with none of these the command logs
                // and fails.
                if (secondAtrGuidString == null)
                    secondAtrGuidString = objRef.Object().Attributes.GetUserString("PLK");
                if (secondAtrGuidString == null)
                {
                    var dimForInput = objRef.Object().Attributes.GetUserString("NPDimension");
                    if (dimForInput == null)
                        dimForInput = objRef.Object().Attributes.GetUserString("CAP");
                    if (dimForInput != null)
                    {
                        
                        secondAtrGuidString = objRef.ObjectId.ToString();
                    }
                    else
                    {
                        csLogger.log("PLEASE SELECT PIPE PART!");
                        return Result.Failure;
                    }
                }
            }

            RhinoObject obj = objRef.Object();
            // The key string must parse as a GUID. When it names another object, that object
            // replaces the pick and the selection is cleared.
            if (objRef.ObjectId != new Guid(secondAtrGuidString))
            {
                doc.Objects.UnselectAll();
                obj = doc.Objects.FindId(new Guid(secondAtrGuidString));
            }

            Curve pipeCurve = obj.Geometry as Curve;

            GetPoint dropGetPoint = new GetPoint();
            dropGetPoint.AcceptUndo(true);
            dropGetPoint.AcceptNothing(false);
            dropGetPoint.SetCommandPrompt("Select split point");
            // Passing false keeps the point on the curve itself, so the split routines receive a
            // point lying on the curve.
            dropGetPoint.Constrain(pipeCurve, false);
            GetResult dropResult = dropGetPoint.Get();
            // Any non-success result from the point prompt, such as a cancel, is returned as it
            // is.
            if (dropGetPoint.CommandResult() != Result.Success)
                return dropGetPoint.CommandResult();

            //check if it's a pipe...
            if (obj.Attributes.GetUserString("NPType") == "PIPE")
                SplitPipe(new Guid(secondAtrGuidString), pipeCurve, dropGetPoint.Point());
            else if (isHosepart)
                SplitHose(new Guid(secondAtrGuidString), pipeCurve, dropGetPoint.Point());
            else
                SplitChannel(new Guid(secondAtrGuidString), pipeCurve, dropGetPoint.Point());

            return Result.Success;
        }

        internal static (Guid, Guid) SplitHose(Guid guid, Curve pipeCurve, Point3d point3d)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            //STEP 2 - find all members and delete it...
            pipeCurve.ClosestPoint(point3d, out double splitT);
            // This trial split decides whether to go on: a point at either end does not give two
            // pieces, and the hose is returned as (guid, guid) before cleanHose runs or anything
            // is deleted.
            var splitCheck = pipeCurve.Split(splitT);
            if (splitCheck == null || splitCheck.Length != 2)
                return (guid, guid);
            csEventHandler.cleanHose(guid.ToString(), doc);

            //STEP 3 - split pipe members...
            var pt = pipeCurve.ClosestPoint(point3d, out double t);
            
            // Split at the closest-point parameter; the check above leaves an interior point, so
            // the result has two halves.
            var cs = pipeCurve.Split(t);
            var splittedHose = new List<ObjRef>();
            foreach (var crv in cs)
            {
                // Each half is added with the original's attributes and then given each of its
                // user strings again before committing; the original is deleted only after both
                // halves exist, because these reads go through its id.
                var crvGuid = doc.Objects.AddCurve(crv, new ObjRef(guid).Object().Attributes);
                var newObj = new ObjRef(crvGuid).Object();
                foreach (var attrKey in new ObjRef(guid).Object().Attributes.GetUserStrings().AllKeys)
                    newObj.Attributes.SetUserString(attrKey, new ObjRef(guid).Object().Attributes.GetUserString(attrKey));
                newObj.CommitChanges();
                
                splittedHose.Add(new ObjRef(crvGuid));
            }
            // With quiet and ignoreModes both true, the original is removed even if it is locked
            // or hidden, and no message is shown.
            doc.Objects.Delete(new ObjRef(guid), true, true);
            //repair hose...
            var failedSelection = new List<ObjRef>();
            foreach (var hoseCrv in splittedHose)
            {
                var hoseObj = hoseCrv.Object();
                var dim = hoseObj.Attributes.GetUserString("NPDimension");
                var type = hoseObj.Attributes.GetUserString("NPHoseType");
                var od = hoseObj.Attributes.GetUserString("NPOuterDiameter");
                var br = hoseObj.Attributes.GetUserString("NPBendRadius");
                var w = hoseObj.Attributes.GetUserString("NPWeightKgm");
                
                // A half is rebuilt only when its layer name contains "_HOSE_" and its NPDimension
                // is not blank; other halves, and halves whose diameter, bend radius or weight
                // fail to parse, are added to failedSelection instead.
                var isMemberOfHoseGroup = doc.Layers[hoseObj.Attributes.LayerIndex].Name.Contains("_HOSE_");
                if (string.IsNullOrWhiteSpace(dim) || string.IsNullOrWhiteSpace(dim) ||
                    string.IsNullOrWhiteSpace(dim) || string.IsNullOrWhiteSpace(dim) ||
                    !isMemberOfHoseGroup)
                    failedSelection.Add(hoseCrv);
                else
                {
                    try
                    {
                        // The strings are parsed with invariant culture, so "12.5" reads the same
                        // on any locale; a weight of "Unknown" becomes -1 before parsing.
                        var OD = double.Parse(od, System.Globalization.CultureInfo.InvariantCulture);
                        var BR = double.Parse(br, System.Globalization.CultureInfo.InvariantCulture);
                        w = w == "Unknown" ? "-1" : w;
                        var weight = double.Parse(w, System.Globalization.CultureInfo.InvariantCulture);

                        CmdMakeHose.makeHose(new[] { hoseCrv.Object() }, hoseObj.Attributes.LayerIndex, OD, doc, type, dim, BR, weight);
                    }
                    catch
                    {
                        failedSelection.Add(hoseCrv);
                    }
                }
            }

            doc.Views.Redraw();
            // Returns the ids of both added halves in the order Split produced them, whether or
            // not their rebuild succeeded.
            return (splittedHose[0].ObjectId, splittedHose[1].ObjectId);
        }

        internal static (Guid, Guid) SplitChannel(Guid guid, Curve pipeCurve, Point3d splitPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // dist is the tolerance used both to find the segment under the point and to join the
            // pieces of each half.
            double dist = 0.1; //MM tolerance

            //STEP 2 - find all instances on pipe (use pipe PLK info)...and remove them 
            csEventHandler.cleanPipe(guid.ToString(), doc);

            //STEP 3 - split pipe members...
            Curve[] curves = pipeCurve.DuplicateSegments();
            // A curve that yields no segments is treated as one segment.
            if (curves.Count() == 0)
            {
                curves = new Curve[] { pipeCurve };
            }
            List<Curve> firstHalfCurvesList = new List<Curve>();
            List<Curve> secondHalfCurvesList = new List<Curve>();

            // Segments before the first one within dist of the point go to the first half. That
            // segment is replaced by two straight lines from its ends to the point, and the
            // segments after it go to the second half. Example: the polyline
            // (0,0)-(100,0)-(100,50) split at (40,0) gives (0,0)-(40,0) and
            // (40,0)-(100,0)-(100,50).
            bool foundSplitPoint = false;
            //FIND AND SPLIT CHANNEL PART ONLY
            foreach (Curve crv in curves)
            {
                crv.ClosestPoint(splitPt, out double crvT);
                if (crv.PointAt(crvT).DistanceTo(splitPt) < dist)
                {
                    firstHalfCurvesList.Add(new Line(crv.PointAtStart, splitPt).ToNurbsCurve());
                    secondHalfCurvesList.Add(new Line(splitPt, crv.PointAtEnd).ToNurbsCurve());
                    foundSplitPoint = true;
                }
                else if (foundSplitPoint)
                    secondHalfCurvesList.Add(crv);
                else
                    firstHalfCurvesList.Add(crv);
            }
            
            //joined curves...FIRST HALF
            Curve[] firstHalfCurvesJoined = Curve.JoinCurves(firstHalfCurvesList, dist);
            // JoinCurves with the same tolerance merges each half into one curve; when joining
            // yields nothing, the half's first piece is used alone.
            Curve firstHalfFullCrv = firstHalfCurvesJoined.Count() == 0 ? firstHalfCurvesList[0] : firstHalfCurvesJoined[0];

            //SECOND HALF
            Curve[] secondHalfCurvesJoined = Curve.JoinCurves(secondHalfCurvesList, dist);
            Curve secondHalfFullCrv = secondHalfCurvesJoined.Count() == 0 ? secondHalfCurvesList[0] : secondHalfCurvesJoined[0];

            //get variables FROM FIRST CURVE
            var firstChannelObj = new ObjRef(guid).Object();
            // Layer and channel strings are read before the original is deleted, since they are
            // read through its id.
            var layerNameInd = firstChannelObj.Attributes.LayerIndex;
            var layerName = doc.Layers[layerNameInd].Name;
            var matName = firstChannelObj.Attributes.GetUserString("NPMaterial");
            var subSystem = firstChannelObj.Attributes.GetUserString("NPChannelIsolation");
            var width = firstChannelObj.Attributes.GetUserString("NPChannelWidth");
            var height = firstChannelObj.Attributes.GetUserString("NPChannelHeight");
            var matId = firstChannelObj.Attributes.GetUserString("NPChannelMatID");
            var chType = firstChannelObj.Attributes.GetUserString("NPChannelType"); //COVERED
            var chIsoType = firstChannelObj.Attributes.GetUserString("NPChannelIsolationType"); //PARTITIONED
            var prefix = firstChannelObj.Attributes.GetUserString("NPSubsystem"); //PREFIX

            // A blank isolation value becomes "0" so that the Convert.ToInt32 calls for makeTray
            // below have a number to read.
            if (string.IsNullOrWhiteSpace(subSystem))
                subSystem = "0";

            // BUILD NEW PIPES
            doc.Objects.Delete(new ObjRef(guid), true, true);
            //channel first
            Guid g = doc.Objects.AddCurve(firstHalfFullCrv);
            var newChannelGuid = g;

            //channel second
            g = doc.Objects.AddCurve(secondHalfFullCrv);
            var newChannelGuid2 = g;

            // The halves were added with default attributes; the layer and channel strings are set
            // on each afterwards and committed.
            RhinoObject psc = new ObjRef(newChannelGuid).Object();
            RhinoObject psc2 = new ObjRef(newChannelGuid2).Object();
            if (psc != null)
            {
                // NPMaterial is not written onto the halves; it reaches makeTray as matName
                // instead.
                psc.Attributes.LayerIndex = layerNameInd;
                psc.Attributes.SetUserString("NPChannelWidth", width);
                psc.Attributes.SetUserString("NPChannelHeight", height);
                psc.Attributes.SetUserString("NPChannelMatID", matId);
                psc.Attributes.SetUserString("NPChannelType", chType);
                psc.Attributes.SetUserString("NPChannelIsolation", subSystem);
                psc.Attributes.SetUserString("NPChannelIsolationType", chIsoType);
                psc.Attributes.SetUserString("NPSubsystem", prefix);
                psc.CommitChanges();
            }
            if (psc2 != null)
            {
                psc2.Attributes.LayerIndex = layerNameInd;
                psc2.Attributes.SetUserString("NPChannelWidth", width);
                psc2.Attributes.SetUserString("NPChannelHeight", height);
                psc2.Attributes.SetUserString("NPChannelMatID", matId);
                psc2.Attributes.SetUserString("NPChannelType", chType);
                psc2.Attributes.SetUserString("NPChannelIsolation", subSystem);
                psc2.Attributes.SetUserString("NPChannelIsolationType", chIsoType);
                psc2.Attributes.SetUserString("NPSubsystem", prefix);
                psc2.CommitChanges();
            }

            // makeTray receives the layer name, whether that name contains "CHANNEL" as a flag,
            // and the isolation value as an integer.
            if (psc != null)
                CmdMakeCableTray.makeTray(new ObjRef(newChannelGuid),
                                              layerNameInd,
                                              layerName,
                                              matName,
                                              layerName.Contains("CHANNEL"), Convert.ToInt32(subSystem), false);
            if (psc2 != null)
                CmdMakeCableTray.makeTray(new ObjRef(newChannelGuid2),
                                              layerNameInd,
                                              layerName,
                                              matName,
                                              layerName.Contains("CHANNEL"), Convert.ToInt32(subSystem), false);


            // Both new ids are returned even when a lookup gave null and that half was not
            // rebuilt.
            return (newChannelGuid, newChannelGuid2);
        }

        internal static (Guid, Guid) SplitPipe(Guid guid, Curve pipeCurve, Point3d splitPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Example: a point 0.05 from either end of the curve makes the method return (guid,
            // guid) with nothing cleaned or deleted.
            double dist = 0.1; //MM tolerance

            // A point at an end leaves nothing to split off.
            if (splitPt.DistanceTo(pipeCurve.PointAtStart) < dist || splitPt.DistanceTo(pipeCurve.PointAtEnd) < dist)
                return (guid, guid);

            //STEP 2 - find all instances on pipe (use pipe PLK info)...and remove them 
            RhinoObject[] onPipeObjs = doc.Objects.FindByUserString("onPipe", guid.ToString(), true);

            // The onPipe lookup above runs before cleanPipe and the delete, while those objects
            // still carry the old id; updateOnPipeObjs retags them onto the halves at the end.
            csEventHandler.cleanPipe(guid.ToString(), doc);

            //STEP 3 - split pipe members...
            Curve[] curves = pipeCurve.DuplicateSegments();
            if (curves.Count() == 0)
            {
                curves = new Curve[] { pipeCurve };
            }

            List<Curve> firstHalfCurvesList = new List<Curve>();
            List<Curve> secondHalfCurvesList = new List<Curve>();

            // Segments are routed as in SplitChannel: the one within dist of the point is replaced
            // by two straight lines meeting at it.
            bool foundSplitPoint = false;
            foreach (Curve crv in curves)
            {
                crv.ClosestPoint(splitPt, out double crvT);
                if (crv.PointAt(crvT).DistanceTo(splitPt) < dist)
                {
                    firstHalfCurvesList.Add(new Line(crv.PointAtStart, splitPt).ToNurbsCurve());
                    secondHalfCurvesList.Add(new Line(splitPt, crv.PointAtEnd).ToNurbsCurve());
                    foundSplitPoint = true;
                }
                else if (foundSplitPoint)
                    secondHalfCurvesList.Add(crv);
                else
                    firstHalfCurvesList.Add(crv);

            }

            //joined curves...FIRST HALF
            Curve[] firstHalfCurvesJoined = Curve.JoinCurves(firstHalfCurvesList, dist);
            Curve firstHalfFullCrv = firstHalfCurvesJoined.Count() == 0 ? firstHalfCurvesList[0] : firstHalfCurvesJoined[0];

            //SECOND HALF
            Curve[] secondHalfCurvesJoined = Curve.JoinCurves(secondHalfCurvesList, dist);
            Curve secondHalfFullCrv = secondHalfCurvesJoined.Count() == 0 ? secondHalfCurvesList[0] : secondHalfCurvesJoined[0];

            //get variables FROM FIRST CURVE
            var layerNameInd = new ObjRef(guid).Object().Attributes.LayerIndex;
            // The object name and the user strings of the original curve are carried over to both halves.
            var layerName = new ObjRef(guid).Object().Attributes.Name;
            // The collection is taken before the delete, and every key in it is copied onto both
            // halves below.
            var userStrings = new ObjRef(guid).Object().Attributes.GetUserStrings();

            // BUILD NEW PIPES
            doc.Objects.Delete(new ObjRef(guid), true, true);
            //channel first
            Guid g = doc.Objects.AddCurve(firstHalfFullCrv);
            var newPipeGuid = g;

            //channel second
            g = doc.Objects.AddCurve(secondHalfFullCrv);
            var newPipeGuid2 = g;

            RhinoObject popi = new ObjRef(newPipeGuid).Object();
            RhinoObject popi2 = new ObjRef(newPipeGuid2).Object();

            // Layer, name and every user string are written onto each half and committed before
            // BuildPipe is called for it.
            popi.Attributes.LayerIndex = layerNameInd;
            popi.Attributes.Name = layerName;
            foreach (var key in userStrings.AllKeys) popi.Attributes.SetUserString(key, userStrings[key]);
            popi.CommitChanges();

            popi2.Attributes.LayerIndex = layerNameInd;
            popi2.Attributes.Name = layerName;
            foreach (var key in userStrings.AllKeys) popi2.Attributes.SetUserString(key, userStrings[key]);
            popi2.CommitChanges();

            CmdMakePipe.BuildPipe(new ObjRef(newPipeGuid));
            CmdMakePipe.BuildPipe(new ObjRef(newPipeGuid2));
            // BuildPipe leaves the delete and replace handlers detached.
            csEventHandler.AddHandlers();

            //UPDATE onPipeObjs...if any
            updateOnPipeObjs(onPipeObjs, popi, popi2);

            // Returned in add order: the half running from the curve start to the split point
            // comes first.
            return (newPipeGuid, newPipeGuid2);
        }

        /// <summary>
        /// Reassigns each object that sat on the split pipe to whichever half passes closest to its
        /// insertion point, and rewrites its parameter, tangent and segment number against that
        /// half. The objects are read as block instances, because InsertionPoint comes through an
        /// InstanceObject cast.
        /// </summary>
        internal static void updateOnPipeObjs(RhinoObject[] onPipeObjs,
            RhinoObject firstPipeObj, RhinoObject secondPipeObj)
        {
            //UPDATE onPipeObjs...if any
            var firstCrv = firstPipeObj.Geometry as Curve;
            var secondCrv = secondPipeObj.Geometry as Curve; //second channel object/guid ResultCurve[1]

            foreach (var oneObj in onPipeObjs)
            {
                var objPoint = (oneObj as InstanceObject).InsertionPoint;
                firstCrv.ClosestPoint(objPoint, out double firstT);
                secondCrv.ClosestPoint(objPoint, out double secondT);
                double firstDist = firstCrv.PointAt(firstT).DistanceTo(objPoint);
                double secondDist = secondCrv.PointAt(secondT).DistanceTo(objPoint);

                // A strictly smaller distance picks the first half, so an object equally close to
                // both, such as one at the split point, goes to the second. Example: 12 from the
                // first half and 0 from the second gives the second.
                if (firstDist < secondDist)
                {
                    oneObj.Attributes.SetUserString("onPipe", firstPipeObj.Id.ToString());
                    // The value is the curve parameter of the closest point, not a length, and it
                    // is written with invariant culture so it reads back the same on any locale.
                    oneObj.Attributes.SetUserString("SegPointParam", firstT.ToString(CultureInfo.InvariantCulture));
                    // Stores the half's tangent vector at that parameter as text.
                    oneObj.Attributes.SetUserString("NPPlaneNormal", firstCrv.TangentAt(firstT).ToString());
                    oneObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(firstCrv, firstT).ToString());
                    oneObj.CommitChanges();
                }
                else
                {
                    oneObj.Attributes.SetUserString("onPipe", secondPipeObj.Id.ToString());
                    oneObj.Attributes.SetUserString("SegPointParam", secondT.ToString(CultureInfo.InvariantCulture));
                    oneObj.Attributes.SetUserString("NPPlaneNormal", secondCrv.TangentAt(secondT).ToString());
                    oneObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(secondCrv, secondT).ToString());
                    oneObj.CommitChanges();
                }
            }
        }

    }
}
