/*
 * Cuts pipe breps where TEE block instances sit on them. Starting from one curve id, it follows
 * the NPCurveGuid and NPLinkedCurveGuid user strings to collect every TEE transitively linked to
 * that curve. It then rebuilds the pipes of all curves those TEEs reference. Finally, for each
 * TEE, it splits the pipe breps of both its curves with a box around the block's geometry. Pieces
 * outside the box replace the original brep and carry their length in NPSegmentLength.
 */
using GarvaVan.Logic.Extensions;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csPipeBuildHandler
    {
        internal static void SplitSegmentsWRTComponents(Guid id,
                        RhinoDoc doc)
        {
            // The TEEs are collected before any rebuild, and the rebuild must finish before any
            // split.
            var teeBlockObjs = GetConnectedTEEBlocks(id, doc);
            RebuildPipesOfTEEs(teeBlockObjs, doc);

            //rebuilding pipes of tees connected so getting new returned bounding box block and new ids
            foreach (var teeBlockObj in teeBlockObjs)
                SplitSegmentsForTEEBlock(teeBlockObj, doc);
        }
        private static void RebuildPipesOfTEEs(List<RhinoObject> teeBlockObjs, RhinoDoc doc)
        {
            List<string> PipeGuidList = new List<string>();
            PipeGuidList.AddRange(teeBlockObjs.Select(r => r.Attributes.GetUserString("NPCurveGuid")));
            PipeGuidList.AddRange(teeBlockObjs.Select(r => r.Attributes.GetUserString("NPLinkedCurveGuid")));
            PipeGuidList = PipeGuidList.Distinct().ToList(); // primaryCouplingObj parital connecting to linkedPipe twice, dst error when deleting pipe midway
            // happens rebuild median line with bottom coupling none & middle linked
            foreach (var pipeGuid in PipeGuidList)
            {
                // Each distinct curve is rebuilt once, even when several TEEs reference it.
                csEventHandler.RebuildWithGuid(new Guid(pipeGuid), doc,true);
            }
        }
        private static List<RhinoObject> GetConnectedTEEBlocks(Guid id, RhinoDoc doc)
        {
            // One set is shared by every level of the recursion. It acts as both the cycle guard
            // and the result.
            var visited = new HashSet<Guid>();
            var connectedIdSet = GetConnectedTEEBlocksRecursive(id, doc, visited);

            return connectedIdSet
                .Select(guid => new ObjRef(guid).Object())
                .Where(obj => obj != null)
                .ToList();
        }

        private static HashSet<Guid> GetConnectedTEEBlocksRecursive(Guid id, RhinoDoc doc, HashSet<Guid> visited)
        {
            // Every level scans all instance references in the document for TEE blocks naming id
            // as either their main or linked curve.
            List<Guid> linkedIds = doc.Objects
                .FindByObjectType(Rhino.DocObjects.ObjectType.InstanceReference)
                .Where(r =>
                    (r.Attributes.GetUserString("NPCurveGuid") == id.ToString() || r.Attributes.GetUserString("NPLinkedCurveGuid") == id.ToString())
                    && r.Attributes.GetUserString("NPType") == "TEE")
                .Select(r => r.Id)
                .ToList();
            foreach (var linkedId in linkedIds)
            {
                // Without this check, a TEE on curves A and B would recurse from B back into A and
                // loop forever.
                if (visited.Contains(linkedId)) continue;

                visited.Add(linkedId);

                var obj = new ObjRef(linkedId).Object();
                if (obj == null) continue;

                var ncg = obj.Attributes.GetUserString("NPCurveGuid");
                var nclg = obj.Attributes.GetUserString("NPLinkedCurveGuid");

                // Both curves of a found TEE are searched in turn, so TEEs chained through shared
                // curves are all collected. Only block ids are added, never curve ids.
                if (Guid.TryParse(ncg, out var g1))
                    GetConnectedTEEBlocksRecursive(g1, doc, visited);

                if (Guid.TryParse(nclg, out var g2))
                    GetConnectedTEEBlocksRecursive(g2, doc, visited);
            }

            return visited;
        }

        internal static void SplitSegmentsForTEEBlock(RhinoObject teeBlockObj, RhinoDoc doc)
        {
            var nCurveGuid = teeBlockObj.Attributes.GetUserString("NPCurveGuid");
            var nlCurveGuid = teeBlockObj.Attributes.GetUserString("NPLinkedCurveGuid");
            var instRef = teeBlockObj as InstanceObject;
            var xForm = instRef.InstanceXform;

            // Create standard bbox only for pipe
            var bboxPlane = Plane.WorldXY;
            bboxPlane.Transform(xForm);
            var bboxCorners = new List<Point3d>();
            foreach (var item in instRef.GetSubObjects())
            {
                var pipeBrep = item.Geometry as Brep;
                // Only Brep sub-objects add corners. Any other geometry in the block is ignored.
                if (pipeBrep == null) continue;

                pipeBrep.GetBoundingBox(bboxPlane, out Box bbox);
                bboxCorners.AddRange(bbox.GetCorners());
            }
            // The box is built to enclose all collected corners, measured in the block's plane.
            var bbBrep = new Box(bboxPlane, bboxCorners).ToBrep();
            // Pipes of both the main and the linked curve are found through their NPCurveGuid key.
            // Keeping only Breps leaves out the TEE instance itself.
            var nCurvePipes = doc.Objects.FindByUserString("NPCurveGuid", nCurveGuid, false).Where(r => r.ObjectType == ObjectType.Brep).ToList();
            var nlCurvePipes = doc.Objects.FindByUserString("NPCurveGuid", nlCurveGuid, false).Where(r => r.ObjectType == ObjectType.Brep).ToList();

            foreach (var obj in nCurvePipes)
            {
                UpdateSegment(obj, bbBrep, doc);
            }
            foreach (var obj in nlCurvePipes)
            {
                UpdateSegment(obj, bbBrep, doc);
            }
        }
        private static void UpdateSegment(RhinoObject obj, Brep bbBrep, RhinoDoc doc)
        {
            var brep = (obj.Geometry as Brep).DuplicateBrep();
            // The split uses a tolerance of 0.1. If the pipe does not cross the box, no pieces
            // come back and the original is left as it is.
            Brep[] breps = brep.Split(bbBrep, 0.1);
            if (breps.Length == 0) return;

            foreach (Brep b in breps)
            {
                // A piece whose bounding-box centre lies strictly inside the box is the part under
                // the TEE, so it is dropped.
                if (bbBrep.IsPointInside(b.GetBoundingBox(true).Center, 0.1, true))
                {
                    continue;
                }
                ObjectAttributes objAttr = obj.Attributes.Duplicate();
                // adding length of segment info
                objAttr.SetUserString("NPSegmentLength", GetSegmentLength(b, obj.Attributes.GetUserString("NPCurveGuid")).ToStr());
                // Each kept piece is added with a copy of the original's attributes plus its own
                // length.
                doc.Objects.Add(b, objAttr);
            }
            obj.Attributes.DeleteAllUserStrings();
            // The original brep is deleted only after its pieces have been added.
            doc.Objects.Delete(obj, true);
        }
        private static double GetSegmentLength(Brep brep, string guidStr)
        {
            var brepBB = brep.GetBoundingBox(true);
            var Point = brepBB.Center;
            var curve = new ObjRef(new Guid(guidStr)).Curve();
            // The plane's normal is the curve tangent at the point nearest the piece's centre, so
            // one box axis runs along the pipe.
            curve.ClosestPoint(Point, out var param);
            var tangent = curve.TangentAt(param);
            var plane = new Plane(Point, tangent);
            var lengths = brep.GetBoundingBox(plane).GetEdges().Select(r => r.Length);

            // The longest edge of that aligned box is taken as the length. For a pipe of 20
            // diameter and 300 long, the edges are 20, 20 and 300, giving 300.
            return lengths.Max();
        }
    }
}
