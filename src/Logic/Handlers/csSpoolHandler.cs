/*
 * Generates spool drawing pages in Rhino: it gives pipe curves sequential isometry codes, assigns
 * each penetration to its nearest curve, and builds one page layout per spool plus an overall
 * isometric page. Helpers map A0–A4 paper names to page sizes and to fixed rectangles in page
 * coordinates where details go. Legend geometry is read from a serialized database record, added
 * to the active page, then scaled, and a vertical separator line is drawn beside it. The layout
 * drivers order spools by the number after the last '_' in their codes, renumber the resulting
 * page names, and write any exception to a desktop text file instead of throwing it to the caller.
 * Several methods switch the active view or read RhinoDoc.ActiveDoc, so call them on the active
 * document.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;


namespace GarvaVan.Logic.Handlers
{
    partial class csSpoolHandler
    {
        internal static Guid globalTextGuid;
        internal static void DefineSpoolPoints(ref ObjRef crvRef, List<ObjRef> splitComponentRefs)
        {
            var crvObj = crvRef.Object();

            // The isometry code is stored as a user string on the curve's attributes; a missing or
            // empty value gets a fresh code from SetPipeCode.
            var pipeCode = crvObj.Attributes.GetUserString("NPSpoolIsometryName");

            if (string.IsNullOrEmpty(pipeCode)) pipeCode = SetPipeCode(ref crvObj);
        }
        internal static string SetPipeCode(ref RhinoObject crvObj)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Splitting on ':' with empty entries removed turns a path like "Parent::Child::Sub"
            // into segments, and index 1 takes the second one. The curve's layer must therefore
            // sit at least one level below a parent layer.
            var crvLayer = doc.Layers[crvObj.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries)[1];

            var classCode = repoPipeSystem.GetLayerCode(crvLayer);

            var existingCrvCodes = doc.Objects.FindByObjectType(ObjectType.Curve)
                .Select(r => r.Attributes.GetUserString("NPSpoolIsometryName"))
                .Where(r => !string.IsNullOrWhiteSpace(r)).ToList();

            // Only codes made of the class code followed by digits alone count. Replace strips
            // every occurrence of the class code, so "AB" plus "12" leaves "12", which qualifies.
            existingCrvCodes = existingCrvCodes.Where(r => r.StartsWith(classCode))
                .Where(r => r.Replace(classCode, "").Length > 0 && r.Replace(classCode, "").All(char.IsDigit)).ToList();

            int numCounter;

            // With no existing codes the counter starts at 9, so the first code for a class is the
            // class code plus "10". With "AB10" and "AB12" present the maximum is 12 and the
            // result is "AB13".
            if (existingCrvCodes.Count == 0) numCounter = 9;
            else
            {
                numCounter = existingCrvCodes.Select(r => Convert.ToInt32(r.Replace(classCode, ""))).Max();
            }

            var fullCode = classCode + (numCounter + 1).ToString();

            crvObj.Attributes.SetUserString("NPSpoolIsometryName", fullCode);

            // CommitChanges writes the modified attributes back to the document object so the new
            // code persists.
            crvObj.CommitChanges();

            return fullCode;
        }
        /// <summary>
        /// Projects the given parts with Rhino's Make2D command onto the plane and returns the
        /// objects the command created. The caller's construction plane is restored afterwards, but
        /// the parts stay selected.
        /// </summary>
        internal static List<RhinoObject> getMake2dObjs(Plane pln, ObjRef[] sectionPartRefs, RhinoDoc doc, string layout = "CPlane")
        {
            doc.Objects.UnselectAll();

            var currentCPlane = doc.Views.ActiveView.ActiveViewport.GetConstructionPlane().Plane;

            // Make2D with Layout=CPlane projects onto the active construction plane, so the target
            // plane is set before the command runs.
            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(pln);

            foreach (var obj in sectionPartRefs)
                doc.Objects.Select(obj.ObjectId, true, true);
            doc.Views.Redraw();

            // Runtime serial numbers increase for each new object, so every object Make2D adds
            // gets a serial between minID and maxID. Scanning that range and skipping IDs with no
            // object collects exactly the command's output.
            var minID = RhinoObject.NextRuntimeSerialNumber;

            RhinoApp.RunScript(
                "_-make2d Layout=" + layout + " Properties=MaintainSourceLayers ShowTangentEdges=Yes CreateHiddenLines=No ShowViewRectangle=No GroupOutput=Yes LayerName=Make2D _enter _enter",
                false);

            var maxID = RhinoObject.NextRuntimeSerialNumber;

            var make2dObjs = new List<RhinoObject>();

            for (var id = minID; id < maxID; id++)
            {
                var obj = doc.Objects.Find(id);
                if (obj != null) make2dObjs.Add(obj);
            }

            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(currentCPlane);

            return make2dObjs;
        }
        /// <summary>
        /// Returns the top-left and bottom-right corners of the main drawing area in page
        /// coordinates for a paper size. The top-left Y is the page height minus 6 and the
        /// bottom-right Y is 6 (A3: 297 − 6 = 291). Right edges stop short of the page width.
        /// Unknown sizes fall back to an A2-height rectangle.
        /// </summary>
        internal static (Point2d, Point2d) getCornerPts(string layoutSize)
        {
            switch (layoutSize)
            {
                case "A0":
                    return (new Point2d(6, 835), new Point2d(1033, 6));
                case "A1":
                    return (new Point2d(6, 588), new Point2d(685, 6));
                case "A2":
                    return (new Point2d(6, 414), new Point2d(438, 6));
                case "A3":
                    return (new Point2d(6, 291), new Point2d(322, 6));
                case "A4":
                    return (new Point2d(6, 204), new Point2d(199, 6));
                default:
                    return (new Point2d(6, 414), new Point2d(406, 6));
            }
        }
        /// <summary>
        /// Corners of the axis-detail box in the top-right of the drawing area. Its right edge
        /// matches getCornerPts, and it forms a square of 150 (A0), 100 (A1), 64 (A2) or 30 (A3,
        /// A4) units. The default is a 40-unit square.
        /// </summary>
        internal static (Point2d, Point2d) getAxisDetailCornerPts(string layoutSize)
        {
            switch (layoutSize)
            {
                case "A0":
                    return (new Point2d(883, 835), new Point2d(1033, 685));
                case "A1":
                    return (new Point2d(585, 588), new Point2d(685, 488));
                case "A2":
                    return (new Point2d(374, 414), new Point2d(438, 350));
                case "A3":
                    return (new Point2d(292, 291), new Point2d(322, 261));
                case "A4":
                    return (new Point2d(169, 204), new Point2d(199, 174));
                default:
                    return (new Point2d(374, 414), new Point2d(414, 374));
            }
        }
        /// <summary>
        /// Landscape ISO A paper dimensions in millimetres as (width, height); unknown sizes give
        /// A2.
        /// </summary>
        internal static (int, int) getPageSize(string layoutSize)
        {
            switch (layoutSize)
            {
                case "A0":
                    return (1189, 841);
                case "A1":
                    return (841, 594);
                case "A2":
                    return (594, 420);
                case "A3":
                    return (420, 297);
                case "A4":
                    return (297, 210);
                default:
                    return (594, 420);
            }
        }
        /// <summary>
        /// The doc argument is replaced by the active document. The legend record is looked up by
        /// the paper name plus "-YATAY" and the company standard; if none matches, it logs and
        /// returns null.
        /// </summary>
        internal static List<Guid> AddLegendToLayout(RhinoDoc doc, RhinoPageView pageview, string layout)
        {
            doc = RhinoDoc.ActiveDoc;

            var standard = repoCompany.getCompanyStandardName();

            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            var serObjs = new Dictionary<GeometryBase, ObjectAttributes>();

            var paperWithOrient = layout + "-YATAY";

            using (var db = new draftingEntities())
            {
                var grabLegendObj = db.Serialized.Where(r =>
                    r.Name == paperWithOrient && r.Standard == standard).FirstOrDefault();

                if (grabLegendObj == null)
                {
                    csLogger.log("THERE IS NO AVAILABLE OPTION FOR SELECTED TYPE AND LAYOUT SIZE!");
                    return null;
                }

                var deserializedObj = grabLegendObj.Data;
                // The record holds a serialized dictionary mapping each geometry to its object
                // attributes; each pair becomes one added object.
                serObjs = csMethods.DeserializeFromBytes(deserializedObj) as Dictionary<GeometryBase, ObjectAttributes>;
            }

            var addedLegObjGuidList = new List<Guid>();

            // May be null if no dimension style name contains "NTL-DIM-1/30"; it is passed to
            // fixEntity as-is.
            var dimStyle = doc.DimStyles.Where(l => l.Name != null).Where(l => l.Name.Contains("NTL-DIM-1/30")).FirstOrDefault();

            foreach (var serObj in serObjs)
            {
                // The object named "steelerLayoutIcon" is never added, so its GUID is not
                // returned.
                if (serObj.Value.Name == "steelerLayoutIcon") continue;
                var addedObjGuid = doc.Objects.Add(serObj.Key, serObj.Value);
                addedLegObjGuidList.Add(addedObjGuid);

                var rhObj = new ObjRef(addedObjGuid).Object();

                if (!(rhObj is TextObject)) continue;

                var aTxt = rhObj.Geometry as TextEntity;

                // For the two named standards, text is adjusted by fixEntity with the dimension
                // style; every other standard uses appendTextFeatures. Non-text objects get
                // neither.
                if(standard == "Valvivel" | standard == "Cantiere") csMethods.fixEntity(aTxt, rhObj, serObj.Value, dimStyle);
                
                else csMethods.appendTextFeatures(ref rhObj, serObj.Value);
                
            }

            csLayerHandler.setLayerForLegendObjs(addedLegObjGuidList);

            return addedLegObjGuidList;
        }
        /// <summary>
        /// Corners of the 3D spool detail box, which starts at the same top-left margin point as
        /// getCornerPts. It is 375 units square on A0, 250 on A1, 160 on A2 and A3, and 85 by 95 on
        /// A4.
        /// </summary>
        internal static (Point2d, Point2d) getSpool3DDetailCornerPts(string layout)
        {
            switch (layout)
            {
                case "A0":
                    return (new Point2d(6, 835), new Point2d(381, 460));
                case "A1":
                    return (new Point2d(6, 588), new Point2d(256, 338));
                case "A2":
                    return (new Point2d(6, 414), new Point2d(166, 254));
                case "A3":
                    return (new Point2d(6, 291), new Point2d(166, 131));
                case "A4":
                    return (new Point2d(6, 204), new Point2d(91, 109));
                default:
                    return (new Point2d(6, 414), new Point2d(166, 254));
            }
        }
        internal static void ScaleAndAddSeparatorLineToLayout(RhinoDoc doc, RhinoPageView pageview, string isoSpoolLayout, List<Guid> legendGuids, bool fromIso = false)
        {
            // Paper sizes outside A0–A4 leave the legend untouched and draw no line.
            if (!(new[] { "A0", "A1", "A2", "A3", "A4" }).Contains(isoSpoolLayout)) return;

            // The legend scales by 2 when called from the isometric page and by 1.5 otherwise, but
            // A3 and A4 always use 1.5.
            var scale = fromIso ? 2 : 1.5;
            scale = (new[] { "A3", "A4" }).Contains(isoSpoolLayout) ? 1.5 : scale;

            var scaleThreshold = isoSpoolLayout == "A3" ? 284 : 380;

            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            var textGuids = legendGuids.Where(r => new ObjRef(r).Object() is TextObject).ToList();

            // Curves longer than the threshold (284 on A3, 380 otherwise) are dropped from
            // legendGuids. They are then neither scaled nor counted in the bounding box below.
            // Text GUIDs were collected beforehand from the full list.
            var lineGuids = legendGuids.Where(r => new ObjRef(r).Curve() != null)
                .Where(r => new ObjRef(r).Curve().GetLength() > scaleThreshold).ToList();
            legendGuids = legendGuids.Except(lineGuids).ToList();

            if (csDbConfig.companyCodeID == 0)
            {
                // Scaling is about the bottom-right inner corner of the page. On A2 this is (594 −
                // 6, 6) = (588, 6), so the legend keeps its corner there while growing up and
                // left.
                var destinationPt = new Point3d(getPageSize(isoSpoolLayout).Item1 - 6, 6, 0);

                foreach (var aGuid in legendGuids)
                {
                    var xform = Transform.Scale(destinationPt, scale);

                    var xformObj = new ObjRef(aGuid).Object().Geometry.Duplicate();
                    xformObj.Transform(xform);

                    doc.Objects.Replace(aGuid, xformObj, true);
                }

                // Main legend text is height 3 and the consent notice height 2. On an A1 page
                // called from the isometric view they are 4 and 3.
                var textHeight = fromIso && isoSpoolLayout == "A1" ? 4 : 3;
                var textHeight2 = fromIso && isoSpoolLayout == "A1" ? 3 : 2;

                foreach (var aGuid in textGuids)
                {
                    var aObj = new ObjRef(aGuid).Object();
                    (aObj as TextObject).TextGeometry.TextHeight = textHeight;
                    (aObj as TextObject).TextGeometry.DimensionScale = 25;
                    if ((aObj as TextObject).TextGeometry.Text.Contains("WITHOUT THE WRITTEN CONSENT OF"))
                        (aObj as TextObject).TextGeometry.TextHeight = textHeight2;
                    // A text object named "DwgNo" has its content replaced with "-".
                    if (aObj.Attributes.Name == "DwgNo") (aObj as TextObject).TextGeometry.Text = "-";
                    aObj.CommitChanges();
                }
            }

            // The box is built after scaling, so its top reflects the scaled legend.
            var bbx3dOfLegendObjs = BoundingBox.Empty;

            foreach (var aGuid in legendGuids) bbx3dOfLegendObjs.Union(new ObjRef(aGuid).Object().Geometry.GetBoundingBox(true));

            var (axisDetailStartPoint, axisDetailEndPoint) = getAxisDetailCornerPts(isoSpoolLayout);

            // The separator runs along the axis-detail box's right edge, from the box's top down
            // or up to the legend's top. On A2 it is vertical at X = 438, starting at Y = 414.
            var xpoint_1 = new Point3d(axisDetailEndPoint.X, axisDetailStartPoint.Y, 0);
            var xpoint_2 = new Point3d(axisDetailEndPoint.X, bbx3dOfLegendObjs.Max.Y, 0);

            var verticalLine = new Line(xpoint_1, xpoint_2).ToNurbsCurve();

            doc.Objects.AddCurve(verticalLine);
        }

        internal static List<string> GetIsometryNamesInDoc()
        {
            var doc = RhinoDoc.ActiveDoc;

            // Curves whose user string is empty but not null are kept. The default string ordering
            // is alphabetical, so "AB10" sorts before "AB9".
            return doc.Objects.FindByObjectType(ObjectType.Curve)
                .Where(r => r.Attributes.GetUserString("NPSpoolIsometryName") != null)
                .Select(r => r.Attributes.GetUserString("NPSpoolIsometryName")).Distinct().OrderBy(r => r).ToList();
        }
        /// <summary>
        /// Maps each curve ID to the penetrations nearest to it, measured from the penetration's
        /// bounding-box centre to the closest point on the curve. Curves with no penetrations get
        /// no entry. An empty curve array makes First throw.
        /// </summary>
        internal static Dictionary<Guid, List<ObjRef>> CategorizePenetrations(ObjRef[] crvRefs, List<ObjRef> penRefs)
        {
            var crvOccurences = new Dictionary<Guid, List<ObjRef>>();

            foreach (var pen in penRefs)
            {
                var penCenter = pen.Geometry().GetBoundingBox(true).Center;

                var tupleOfPenDistToCrvList = new List<(Guid, double)>();

                foreach (var crv in crvRefs)
                {
                    crv.Curve().ClosestPoint(penCenter, out var t);
                    var crCurvePt = crv.Curve().PointAt(t);
                    tupleOfPenDistToCrvList.Add((crv.ObjectId, crCurvePt.DistanceTo(penCenter)));
                }

                // OrderBy is stable, so on equal distances the curve that appears first in crvRefs
                // wins.
                var guid = tupleOfPenDistToCrvList.OrderBy(r => r.Item2).First().Item1;

                if (crvOccurences.ContainsKey(guid)) crvOccurences[guid].Add(pen);
                else crvOccurences.Add(guid, new List<ObjRef> { pen });
            }
            return crvOccurences;
        }
        internal static void createSpoolLayout(ObjRef[] crvRefs, List<ObjRef> penRefs, RhinoDoc doc, ref Point3d destiationPt)
        {
            try
            {
                var spools = getSpools(crvRefs);

                var isFirst = true;

                var addedPageViewList = new List<RhinoPageView>();

                RhinoPageView firstIso = null;
                // Spools are ordered by the integer after the last '_' in their code. A
                // non-numeric suffix throws and ends in the catch block.
                foreach (var aSpool in spools.OrderBy(r => Convert.ToInt32(r.Code.Split('_').Last())).ToList())
                {
                    RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                    var aPageView = createSpoolLayout(aSpool, doc, ref destiationPt);
                    // The first spool is laid out twice. The earlier page is kept as firstIso and
                    // closed at the end, while the second copy stays. Both are in the rename list.
                    if (isFirst)
                    {
                        firstIso = aPageView;

                        RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                        var aPageView2 = createSpoolLayout(aSpool, doc, ref destiationPt);
                        addedPageViewList.Add(aPageView2);
                        RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                    }
                    isFirst = false;
                    addedPageViewList.Add(aPageView);
                    RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                }
                // The overall isometric page is added after all spool pages and is renamed with
                // them.
                addedPageViewList.Add(createIsoSpoolLayout(crvRefs, penRefs, spools, doc, ref destiationPt));

                foreach (var pageView in addedPageViewList)
                {
                    // Each page name keeps its first and last '_' segments, with the last reduced
                    // by one: "ISO_5" becomes "ISO_4", and "A_B_5" becomes "A_4".
                    pageView.PageName = string.Format("{0}_{1}", pageView.PageName.Split('_')[0],
                        Convert.ToInt32(pageView.PageName.Split('_').Last()) - 1);
                }

                firstIso.Close();
            }
            catch (Exception e4)
            {
                // Writes the exception text to GarvaVanError.txt on the desktop, overwriting any
                // earlier file. A failure while writing is swallowed. Pages created before the
                // error are not removed.
                try
                {
                    var fileName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop),
                        $"GarvaVanError.txt");
                    System.IO.File.Create(fileName).Dispose();
                    System.IO.File.WriteAllText(fileName, e4.ToString());
                }
                catch
                {
                    // ignored
                }
            }
        }
        internal static void createSelectedSpoolLayouts(ObjRef[] crvRefs, List<ObjRef> penRefs, RhinoDoc doc, ref Point3d destiationPt, List<string> selSpoolCodes)
        {
            try
            {
                var spools = getSpools(crvRefs);

                // Only spools whose code exactly matches one of the selected codes are laid out.
                // Unlike createSpoolLayout, no isometric overview page is added.
                spools = spools.Where(r => selSpoolCodes.Contains(r.Code)).ToList();

                // Returning here when nothing matches means the loop always sets firstIso before
                // it is closed.
                if (spools.Count == 0) return;

                var isFirst = true;

                var addedPageViewList = new List<RhinoPageView>();

                RhinoPageView firstIso = null;
                foreach (var aSpool in spools.OrderBy(r => Convert.ToInt32(r.Code.Split('_').Last())).ToList())
                {
                    RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                    var aPageView = createSpoolLayout(aSpool, doc, ref destiationPt);
                    if (isFirst)
                    {
                        firstIso = aPageView;

                        RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                        var aPageView2 = createSpoolLayout(aSpool, doc, ref destiationPt);
                        addedPageViewList.Add(aPageView2);
                        RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                    }

                    isFirst = false;
                    addedPageViewList.Add(aPageView);
                    RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
                }

                foreach (var aPageView in addedPageViewList)
                {
                    aPageView.PageName = string.Format("{0}_{1}", aPageView.PageName.Split('_')[0],
                        Convert.ToInt32(aPageView.PageName.Split('_').Last()) - 1);
                }

                firstIso.Close();
            }
            catch (Exception e4)
            {
                try
                {
                    var fileName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop),
                        $"GarvaVanError.txt");
                    System.IO.File.Create(fileName).Dispose();
                    System.IO.File.WriteAllText(fileName, e4.ToString());
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
