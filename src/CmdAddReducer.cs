/*
 * Places a reducer block where two pipe centreline curves of different sizes meet. RunCommand
 * picks the two curves and hands them to PlaceReducer. PlaceReducer checks them with pipesAreGood,
 * parses their sizes with getPipeCaps, builds the insertion plane at their single intersection
 * with getReducerPlane, and reads material and size user strings with getPipeFeatures. The reducer
 * record comes from repoBlock. A block definition is either reused by name or built from the
 * record's serialized geometry in getInsIdAndBlockName, and setAttrs inserts and tags an instance
 * unless reducerExists finds a reducer already at that point. reducerExists and setAttrs work on
 * RhinoDoc.ActiveDoc rather than the doc argument.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;

namespace GarvaVan
{
    public class CmdAddReducer : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdAddReducer _instance;
        public CmdAddReducer()
        {
            _instance = this;
        }

        public static CmdAddReducer Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "npAddReducer";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef pipe1Ref;
            // Only curves can be picked. Any result other than Success, such as pressing Escape,
            // ends the command as Cancel.
            Result resObj1 = RhinoGet.GetOneObject("Select bigger pipe", false, ObjectType.Curve, out pipe1Ref);
            if (resObj1 != Result.Success) return Result.Cancel;

            // Deselects the first curve before the second prompt.
            doc.Objects.UnselectAll();

            ObjRef pipe2Ref;
            Result resObj2 = RhinoGet.GetOneObject("Select smaller pipe", false, ObjectType.Curve, out pipe2Ref);
            if (resObj2 != Result.Success) return Result.Cancel;

            return PlaceReducer(pipe1Ref, pipe2Ref, doc);
        }

        internal static Result PlaceReducer(ObjRef pipe1Ref, ObjRef pipe2Ref, RhinoDoc doc)
        {
            // pipesAreGood guarantees exactly one curve intersection, and getReducerPlane relies
            // on that when it reads intersectLog[0] without checking the count.
            if (!pipesAreGood(pipe1Ref, pipe2Ref, doc))
            {
                csLogger.log("Please select valid pipes!");
                return Result.Cancel;
            }

            (int pipe1Cap, int pipe2Cap) = getPipeCaps(pipe1Ref, pipe2Ref);


            // Equal sizes give Plane.Unset and stop the command here. This includes both sizes
            // missing, which getPipeCaps returns as -1 and -1.
            Plane reducerPlane = getReducerPlane(doc, pipe1Ref, pipe2Ref, pipe1Cap, pipe2Cap);
            if (reducerPlane == Plane.Unset) return Result.Cancel;

            (string pipeLayerName,
                 string pipe1Mat,
                 string pipe1DN,
                 string pipe2DN,
                 int pipe1LayerIx) = getPipeFeatures(pipe1Ref, pipe2Ref, doc);

            // For material "PE" with sizes "DN50" and "DN40" this gives "PE_REDU_DN50-DN40", the
            // name looked up among existing block definitions below.
            string uniqueNamePart = $"{pipe1Mat}_REDU_{pipe1DN}-{pipe2DN}";
            string blockName = "";

            int insId = -1;

            // The record is looked up by the first pipe's full layer path, both sizes and the
            // material. Its Name, Data, PressureNominale and Standard are used further on.
            csReducer reducer = repoBlock.GetReducerObj(doc.Layers[pipe1Ref.Object().Attributes.LayerIndex].FullPath, pipe1DN, pipe2DN, pipe1Mat, uniqueNamePart);

            // When a definition with this name already exists, its index is reused and blockName
            // stays empty.
            if (doc.InstanceDefinitions.Find(uniqueNamePart) != null) insId = doc.InstanceDefinitions.Find(uniqueNamePart).Index;

            if (insId == -1)
            {
                (insId, blockName) = getInsIdAndBlockName(pipe1Ref, pipe2Ref, reducer, doc, pipe1LayerIx);
                if (insId == -1) return Result.Cancel;
            }

            // A reducer instance whose origin already lies within 0.1 of the plane origin counts
            // as a duplicate, so nothing is inserted and the command still reports Success.
            bool exists = reducerExists(reducerPlane, blockName);

            if (exists) return Result.Success;

            setAttrs(insId, reducerPlane, pipe1LayerIx, pipe1DN, pipe2DN, pipe1Mat, pipe1Ref, pipe2Ref, reducer);

            return Result.Success;
        }

        /// <summary>
        /// Builds the insertion plane: its origin is the curves' intersection point and its normal
        /// points one unit along the straight line through the segment of one curve that touches
        /// that point.
        /// </summary>
        private static Plane getReducerPlane(RhinoDoc doc, ObjRef pipe1Ref, ObjRef pipe2Ref, int pipe1Cap, int pipe2Cap)
        {
            //FIND INTERSECTION POINT
            double tolerance = 0.1;
            Curve crv = pipe1Ref.Curve();
            Curve crvMy = pipe2Ref.Curve();
            Rhino.Geometry.Intersect.CurveIntersections intersectLog = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, crvMy, tolerance, tolerance);
            Sphere sphere = new Sphere(intersectLog[0].PointA, 1);

            Curve smallerCrv = null;
            Curve biggerCrv = crv;
            // biggerCrv ends up as the curve with the lower parsed size: pipe2's when pipe2Cap <
            // pipe1Cap, otherwise pipe1's, because equal sizes return just below.
            if (pipe2Cap < pipe1Cap) biggerCrv = crvMy;

            if (pipe1Cap == pipe2Cap) return Plane.Unset;

            Curve[] bigSegs = biggerCrv.DuplicateSegments();

            // When DuplicateSegments returns nothing, the whole curve is treated as its only
            // segment.
            if (bigSegs.Count() == 0) bigSegs = new Curve[] { (biggerCrv) };

            // Keeps a segment whose closest point is within 0.1 of the intersection. If several
            // qualify, the last one in order wins. If none does, the plane is Unset.
            foreach (var item in bigSegs)
            {
                item.ClosestPoint(intersectLog[0].PointA, out double t);
                if (item.PointAt(t).DistanceTo(intersectLog[0].PointA) < 0.1)
                {
                    smallerCrv = item;
                }
            }
            if (smallerCrv == null) return Plane.Unset;
            Line biggerLn = new Line(smallerCrv.PointAtStart, smallerCrv.PointAtEnd);
            // The segment's line is intersected with the radius-1 sphere around the intersection,
            // and the hits a and b are the candidate axis points.
            Rhino.Geometry.Intersect.Intersection.LineSphere(biggerLn, sphere, out Point3d a, out Point3d b);
            biggerCrv.ClosestPoint(a, out double t1);
            biggerCrv.ClosestPoint(b, out double t2);

            Point3d pointAxis = b;
            // b is used unless it lies within tolerance of biggerCrv, in which case a is used. The
            // axis therefore prefers the hit that is off that curve.
            if (biggerCrv.PointAt(t2).DistanceTo(b) < tolerance) pointAxis = a;

            // Plane(origin, normal) sets the Z axis. setAttrs maps WorldXY onto this plane, so the
            // block's Z axis follows pointAxis.
            Plane pln = new Plane(intersectLog[0].PointA, pointAxis - intersectLog[0].PointA);
            return pln;
        }

        /// <summary>
        /// Reads the first pipe's layer index and the part of that layer's name before its first
        /// underscore. Material and size strings fall back from NPMaterial and NPDimension to MAT
        /// and CAP, and a value missing under both keys stays null.
        /// </summary>
        private static (string pipeLayerName, string pipe1Mat, string pipe1DN, string pipe2DN, int pipe1LayerIx) getPipeFeatures(ObjRef pipe1Ref, ObjRef pipe2Ref, RhinoDoc doc)
        {
            int pipe1LayerIx = pipe1Ref.Object().Attributes.LayerIndex;
            string pipeLayerName = doc.Layers[pipe1LayerIx].Name.Split("_".ToCharArray())[0];
            string pipe1Mat = pipe1Ref.Object().Attributes.GetUserString("NPMaterial");
            if (pipe1Mat == null) pipe1Mat = pipe1Ref.Object().Attributes.GetUserString("MAT");
            string pipe1DN = pipe1Ref.Object().Attributes.GetUserString("NPDimension");
            if (pipe1DN == null) pipe1DN = pipe1Ref.Object().Attributes.GetUserString("CAP");
            string pipe2DN = pipe2Ref.Object().Attributes.GetUserString("NPDimension");
            if (pipe2DN == null) pipe2DN = pipe2Ref.Object().Attributes.GetUserString("CAP");

            return (pipeLayerName, pipe1Mat, pipe1DN, pipe2DN, pipe1LayerIx);
        }

        /// <summary>
        /// Builds or finds a block definition from the reducer record. A blank record name gives
        /// (-1, ""), which makes PlaceReducer cancel.
        /// </summary>
        private static (int insId, string blockName) getInsIdAndBlockName(ObjRef pipe1Ref, ObjRef pipe2Ref, csReducer reducer, RhinoDoc doc, int pipe1LayerIx)
        {
            int insId = -1;
            string blockName = "";

            if (String.IsNullOrWhiteSpace(reducer.Name)) return (-1, "");

            blockName = reducer.Name;

            // reducer.Data is deserialized as a nullable tuple: a geometry array plus one
            // attributes object.
            var tupleValue = csMethods.DeserializeFromBytes(reducer.Data) as (GeometryBase[], ObjectAttributes)?;

            var pipeLayerFullPath = doc.Layers[pipe1Ref.Object().Attributes.LayerIndex].Name;
            if (pipeLayerFullPath.Contains("-INS"))
            {
                // Example: a layer named "PE-INS20_50x4" splits on "-INS" into "PE" and "20_50x4".
                // The last part, cut at its first underscore, gives "20".
                var insulationThkString = pipeLayerFullPath.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First();

                // The thickness is parsed with the invariant culture, so "20.5" reads the same
                // under any locale.
                double insulationThk = double.Parse(insulationThkString, System.Globalization.CultureInfo.InvariantCulture);
                BoundingBox bBox = BoundingBox.Empty;
                foreach (var item in tupleValue.Value.Item1)
                {
                    bBox.Union(item.GetBoundingBox(true));    
                }
                double heigth = bBox.Max.Z - bBox.Min.Z;
                // The Z extent plus insulation on both sides, over the Z extent. For a height of
                // 60 and insulation of 20 this is (60 + 40) / 60 ≈ 1.667.
                double scaleFactor = (heigth + (2 * insulationThk)) / heigth;

                foreach (var item in tupleValue.Value.Item1)
                {
                    // GeometryBase.Scale scales uniformly about the world origin, which is also
                    // the base point of the definition added below.
                    item.Scale(scaleFactor);
                }
            }


            // All items share this one attributes object: the main layer, black object colour and
            // display order 999.
            tupleValue.Value.Item2.LayerIndex = csLayerHandler.GetMainLayerIndex();
            tupleValue.Value.Item2.ColorSource = ObjectColorSource.ColorFromObject;
            tupleValue.Value.Item2.ObjectColor = Color.Black;
            List<ObjectAttributes> objAttList = new List<ObjectAttributes>();
            tupleValue.Value.Item2.DisplayOrder = 999;
            foreach (var item in tupleValue.Value.Item1)
            {
                // The list repeats the shared attributes once per geometry item, because
                // InstanceDefinitions.Add takes parallel geometry and attribute lists.
                objAttList.Add(tupleValue.Value.Item2);
            }

            // The definition name adds both pipes' layer names to the record name. Pipes on
            // different layers, whose insulation scaling may differ, therefore get separate
            // definitions.
            string uniqueNamePart = $"{reducer.Name}_{pipeLayerFullPath}_{doc.Layers[pipe2Ref.Object().Attributes.LayerIndex].Name}";
            insId = doc.InstanceDefinitions.Find(uniqueNamePart) != null ? doc.InstanceDefinitions.Find(uniqueNamePart).Index : -1;

            // A new definition is based at the world origin.
            if (insId == -1) insId = doc.InstanceDefinitions.Add(uniqueNamePart, "", Point3d.Origin, tupleValue.Value.Item1, objAttList);

            return (insId, blockName);
        }

        /// <summary>
        /// Looks only at instance references tagged NPType "Reducer" in the active document. Each
        /// one's origin is the point (0,0,0) mapped through its instance transform, and any origin
        /// within 0.1 of the plane origin makes the result true.
        /// </summary>
        private static bool reducerExists(Plane plane, string blockName)
        {
            bool exists = false;
            RhinoObject[] reducers = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.InstanceReference).Where(r => r.Attributes.GetUserString("NPType") == "Reducer").ToArray();
            foreach (RhinoObject ins in reducers)
            {
                InstanceDefinition insDef = (ins as InstanceObject).InstanceDefinition;
                Transform insXform = (ins as InstanceObject).InstanceXform;

                Point3d insOrigin = new Point3d(0, 0, 0);
                insOrigin.Transform(insXform);

                if (insOrigin.DistanceTo(plane.Origin) < 0.1) exists = true;
            }

            return exists;
        }

        private static void setAttrs(int insId, Plane plane, int pipe1LayerIx, string pipeDN1, string pipeDN2, string pipeMat, ObjRef pipe1Ref, ObjRef pipe2Ref, csReducer reducer)
        {
            // PlaneToPlane from WorldXY puts the definition's origin on the intersection point and
            // turns its axes to match the plane.
            Guid newObjId = RhinoDoc.ActiveDoc.Objects.AddInstanceObject(insId, Transform.PlaneToPlane(Plane.WorldXY, plane));
            RhinoObject obj = RhinoDoc.ActiveDoc.Objects.FindId(newObjId);

            obj.Attributes.DisplayOrder = 999;
            obj.Attributes.LayerIndex = pipe1LayerIx;
            // These user strings tag the instance as a reducer. NPCurveGuid and NPLinkedCurveGuid
            // record the object ids of the two pipes.
            obj.Attributes.SetUserString("isNPBlock", "true");
            obj.Attributes.SetUserString("NPDimension", $"{pipeDN1}-{pipeDN2}");
            obj.Attributes.SetUserString("NPMaterial", $"{pipeMat}");
            obj.Attributes.SetUserString("NPPressureNominale", reducer.PressureNominale);
            obj.Attributes.SetUserString("NPStandard", reducer.Standard);
            obj.Attributes.SetUserString("NPType", "Reducer");
            obj.Attributes.SetUserString("NPCurveGuid", pipe1Ref.ObjectId.ToString());
            obj.Attributes.SetUserString("NPLinkedCurveGuid", pipe2Ref.ObjectId.ToString());
            // Joins the last underscore part of each pipe's layer name. For example, layers
            // "PE_50x4" and "PE_40x3" give "50x4_40x3".
            obj.Attributes.SetUserString("NPDiaThk", $"{RhinoDoc.ActiveDoc.Layers[pipe1Ref.Object().Attributes.LayerIndex].Name.Split("_".ToArray()).Last()}_{RhinoDoc.ActiveDoc.Layers[pipe2Ref.Object().Attributes.LayerIndex].Name.Split("_".ToArray()).Last()}");
            // Attribute edits on the found object take effect only after CommitChanges.
            bool changed = obj.CommitChanges();
            Transform insXform = (obj as InstanceObject).InstanceXform;

            Point3d insOrigin = new Point3d(0, 0, 0);
            insOrigin.Transform(insXform);
            // Enlarges the instance by 2% about its inserted origin, the plane origin, so it stays
            // anchored at the intersection. With deleteOriginal set to true, the transformed copy
            // replaces the instance.
            Transform scaleFactor = Transform.Scale(insOrigin, 1.02);
            RhinoDoc.ActiveDoc.Objects.Transform(newObjId, scaleFactor, true);

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Turns size strings into integers by stripping Ø, DN, D or inch marks; a string matching
        /// none stays -1, and a missing size gives -1 for both pipes.
        /// </summary>
        private static (int, int) getPipeCaps(ObjRef pipe1Ref, ObjRef pipe2Ref)
        {
            string pipe1Cap = pipe1Ref.Object().Attributes.GetUserString("NPDimension");
            if (pipe1Cap == null) pipe1Cap = pipe1Ref.Object().Attributes.GetUserString("CAP");

            string pipe2Cap = pipe2Ref.Object().Attributes.GetUserString("NPDimension");
            if (pipe2Cap == null) pipe2Cap = pipe2Ref.Object().Attributes.GetUserString("CAP");
            if (pipe1Cap == null || pipe2Cap == null) return (-1, -1);

            int pipe1CapNo = -1;
            int pipe2CapNo = -1;
            // DN is tested before D so "DN50" is not left as "N50"; inch sizes such as "1-1/2\""
            // are read as whole and fractional inches and given in millimetres.
            if (pipe1Cap.Contains("Ø")) pipe1CapNo = Convert.ToInt32(double.Parse(pipe1Cap.Replace("Ø", ""), CultureInfo.InvariantCulture));
            else if (pipe1Cap.Contains("DN")) pipe1CapNo = Convert.ToInt32(pipe1Cap.Replace("DN", ""));
            else if (pipe1Cap.Contains("D")) pipe1CapNo = Convert.ToInt32(pipe1Cap.Replace("D", ""));
            else if (pipe1Cap.Contains("\"")) pipe1CapNo = Convert.ToInt32(pipe1Cap.ParseImperialInchString() * 25.4);

            // Same ladder for the second pipe. Ø values are rounded by Convert.ToInt32 to the
            // nearest integer, with ties going to the even number, so "Ø63.5" gives 64.
            if (pipe2Cap.Contains("Ø")) pipe2CapNo = Convert.ToInt32(double.Parse(pipe2Cap.Replace("Ø", ""), CultureInfo.InvariantCulture));
            else if (pipe2Cap.Contains("DN")) pipe2CapNo = Convert.ToInt32(pipe2Cap.Replace("DN", ""));
            else if (pipe2Cap.Contains("D")) pipe2CapNo = Convert.ToInt32(pipe2Cap.Replace("D", ""));
            else if (pipe2Cap.Contains("\"")) pipe2CapNo = Convert.ToInt32(pipe2Cap.ParseImperialInchString() * 25.4);

            return (pipe1CapNo, pipe2CapNo);
        }

        /// <summary>
        /// Rejects pipes that share a layer, and any pair of curves that does not meet exactly once
        /// within 0.1. This covers disjoint pairs and pairs that cross more than once.
        /// </summary>
        internal static bool pipesAreGood(ObjRef pipe1Ref, ObjRef pipe2Ref, RhinoDoc doc)
        {
            //MAKE SURE PIPES SELECTED AND DISTANCE BETWEEN PIPES ARE CORRECT
            double tolerance = 0.1;
            if (pipe1Ref.Object().Attributes.LayerIndex == pipe2Ref.Object().Attributes.LayerIndex) return false;

            Curve crv = pipe1Ref.Curve();
            Curve crvMy = pipe2Ref.Curve();
            Rhino.Geometry.Intersect.CurveIntersections intersectLog =
                Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, crvMy, tolerance, tolerance);

            if (intersectLog.Count != 1) return false;

            return true;
        }
    }
}
