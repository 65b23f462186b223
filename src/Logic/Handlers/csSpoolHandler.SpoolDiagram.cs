/*
 * Builds a pipe spool drawing in a Rhino document. CreateSpoolDiagram copies the spool's curves to
 * a destination point and adds numbered leader points for pipe layers and components. It also
 * places symbols, dimensions, elbow end points, optional cut-length labels and bevel details, then
 * returns the created objects with a map of cut-length numbers to lengths. createCutLengthTable
 * writes that map as rows on a layout. AddAdditionalDetail adds a perspective detail to a layout
 * page and scales it from the bounding box of given objects. SetTextsOfLegend fills named
 * title-block texts.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Rhino.Input;
using Rhino.Commands;
using Rhino.Display;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Each AddTableRow call returns the next yOffset, which is fed into the following call so
        /// that rows stack one below another; groupIds is threaded through the same way.
        /// </summary>
        private static void createCutLengthTable(RhinoDoc doc, RhinoPageView pageview, Dictionary<int, double> cutLengthPairs, string layout, int yOffset)
        {
            // With an empty map nothing is written, not even the title or header row.
            if (cutLengthPairs.Count == 0) return;
            List<Guid> groupIds = new List<Guid>();

            var (top_left, bottom_right) = getCornerPts(layout);
            // The table column is anchored at the X of the layout's bottom-right corner.
            int table_x = Convert.ToInt32(bottom_right.X);

            (yOffset, groupIds) = AddTableRow("Cut Lengths Table", table_x, yOffset, groupIds, layout);
            (yOffset, groupIds) = AddTableRow("No", "Length(mm)", table_x, yOffset, groupIds, layout);

            // One row per pair: the key is shown in angle brackets (key 3 gives "<3>"), and the
            // length is converted to an integer before it is turned into text.
            foreach (var cutLengthPair in cutLengthPairs)
            {
                (yOffset, groupIds) = AddTableRow(string.Concat("<", cutLengthPair.Key.ToString(CultureInfo.InvariantCulture), ">"), GarvaVan.Logic.Extensions.IntegerExtensions.ToStr(GarvaVan.Logic.Extensions.DoubleExtensions.ToInt(cutLengthPair.Value)), table_x, yOffset, groupIds, layout);
            }
        }

        /// <summary>
        /// Resolves each guid to its document object, keeps only text objects, and sets each one's
        /// text according to its object Name. Every kept object is committed, whether or not its
        /// text changed.
        /// </summary>
        internal static void SetTextsOfLegend(List<Guid> legendGuids, string dwgName, int scale, string layout)
        {
            var objs = legendGuids.Select(r => new ObjRef(r).Object()).Where(r => r is TextObject).ToList();
            // The company name is read once before the loop, stored in the static csDbConfig
            // field, and used for all three signer fields.
            csDbConfig.companyStandardName = repoCompany.getCompanyStandardName();
            foreach (var obj in objs)
            {
                if (obj.Attributes.Name == "Project") (obj as TextObject).TextGeometry.Text = Settings.Default.projectName;
                if (obj.Attributes.Name == "Drawing") (obj as TextObject).TextGeometry.Text = dwgName;
                // All three date fields get the current local date as dd.MM.yyyy.
                if (obj.Attributes.Name == "DrawnByDate") (obj as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (obj.Attributes.Name == "CheckedByDate") (obj as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (obj.Attributes.Name == "ApprovedByDate") (obj as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (obj.Attributes.Name == "DrawnBy") (obj as TextObject).TextGeometry.Text = csDbConfig.companyStandardName;
                if (obj.Attributes.Name == "CheckedBy") (obj as TextObject).TextGeometry.Text = csDbConfig.companyStandardName;
                if (obj.Attributes.Name == "ApprovedBy") (obj as TextObject).TextGeometry.Text = csDbConfig.companyStandardName;
                // This is Rhino text-field syntax, so the sheet shows the live page number and
                // page count rather than fixed text.
                if (obj.Attributes.Name == "Sheet") (obj as TextObject).TextGeometry.Text = "%<pagenumber>% / %<numpages>%";
                if (obj.Attributes.Name == "Paper") (obj as TextObject).TextGeometry.Text = layout;
                // This runs after the name checks, so any text object whose whole text is exactly
                // "1/25" gets the real scale; scale 50 gives "1/50".
                if (obj is TextObject)
                    if ((obj as TextObject).TextGeometry.Text == "1/25") (obj as TextObject).TextGeometry.Text = "1/" + scale.ToString(CultureInfo.InvariantCulture);
                obj.CommitChanges();
            }
        }

        /// <summary>
        /// fromIso selects which layout setting is used, and forAxis selects an axis detail
        /// (Shaded) or a 3D spool detail (Pen). The detail is aimed, scaled from the objects'
        /// bounding box, zoomed to that box and then projection-locked.
        /// </summary>
        internal static void AddAdditionalDetail(RhinoDoc doc, RhinoPageView pageview, List<RhinoObject> axisObjs, bool fromIso = false, bool forAxis = true)
        {
            var layout = !fromIso ? Settings.Default.spoolLayout : Settings.Default.isoSpoolLayout;
            Point2d topLeft, bottomRight;
            if (forAxis)
                (topLeft, bottomRight) = getAxisDetailCornerPts(layout);
            else (topLeft, bottomRight) = getSpool3DDetailCornerPts(layout);


            // The iso 3D detail uses the same corners as the plain 3D detail, shifted 72 units
            // right on the page.
            if (fromIso && !forAxis)
            {
                (topLeft, bottomRight) = getSpool3DDetailCornerPts(layout);
                topLeft = topLeft + new Point2d(72, 0);
                bottomRight = bottomRight + new Point2d(72, 0);
            }

            var viewTitle = fromIso ? "IsoAxisView" : "AxisView";
            if (!forAxis) viewTitle = "Spool3DView";

            var detailObject = pageview.AddDetailView(viewTitle, topLeft, bottomRight, DefinedViewportProjection.Perspective);
            if (forAxis)
                detailObject.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
            else detailObject.Viewport.DisplayMode = DisplayModeDescription.FindByName("Pen");

            detailObject.CommitViewportChanges();
            detailObject.CommitChanges();

            // The page and then the detail are made active so that the following camera, scale and
            // zoom changes apply to this detail.
            if (detailObject != null)
            {
                pageview.SetPageAsActive();

                pageview.SetActiveDetail(detailObject.Id);
                doc.Objects.UnselectAll();

                // The camera looks along (1,1,-1), a downward diagonal view.
                detailObject.Viewport.SetCameraDirection(new Vector3d(1, 1, -1), true);
                var vSuccess = detailObject.CommitViewportChanges();
                var suceess = detailObject.CommitChanges();

                BoundingBox box = BoundingBox.Empty;


                // Null entries are dropped before measuring.
                axisObjs = axisObjs.Where(r => r != null).ToList();
                // Curves add their full bounding boxes. Other objects add only their min and max
                // corners, and any exception from them is swallowed, so a failing object simply
                // does not enlarge the box.
                foreach (var obj in axisObjs.Where(r => r.Geometry is Curve)) box.Union(obj.Geometry.GetBoundingBox(true));
                foreach (var obj in axisObjs.Where(r => r.Geometry as Curve == null))
                {
                    try
                    {
                        var objBoundingBox = obj.Geometry.GetBoundingBox(true);
                        box.Union(objBoundingBox.Min);
                        box.Union(objBoundingBox.Max);
                    }
                    catch
                    {

                    }
                }



                // The larger of the X and Y extents drives the scale; Z extent is ignored.
                var max_val_for_scale = Math.Max(box.Max.Y - box.Min.Y,
                                                 box.Max.X - box.Min.X);

                // scale = extent × 6 / divideFactor. With a detail width of 408, divideFactor is
                // 2000, so an extent of 4000 gives 4000 × 6 / 2000 = 12. Convert.ToInt32 rounds to
                // the nearest integer.
                var scale = Convert.ToInt32(max_val_for_scale * (6 / getDivideFactor(topLeft, bottomRight)), CultureInfo.InvariantCulture);

                // The result maps that many model units to 1 page unit.
                detailObject.DetailGeometry.SetScale(scale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                detailObject.CommitViewportChanges();
                detailObject.CommitChanges();

                var boxSuccess = detailObject.Viewport.ZoomBoundingBox(box);

                // Viewport changes are committed again only on Rhino versions below 8; object
                // changes are committed on every version.
                if (Rhino.RhinoApp.Version.Major < 8) vSuccess = detailObject.CommitViewportChanges();
                suceess = detailObject.CommitChanges();

                // The projection is locked only after the scale and zoom are set, so the view is
                // fixed as computed.
                detailObject.DetailGeometry.IsProjectionLocked = true;

                if (Rhino.RhinoApp.Version.Major < 8) vSuccess = detailObject.CommitViewportChanges();
                suceess = detailObject.CommitChanges();

            }
            // These steps run even when no detail was created, leaving the layout page as the
            // active view.
            pageview.SetPageAsActive();
            pageview.Redraw();
            doc.Views.ActiveView = pageview;
        }

        /// <summary>
        /// Grows linearly with the detail's width: a width of 408 gives 2000, and 204 gives 1000.
        /// </summary>
        internal static double getDivideFactor(Point2d top_left, Point2d bottom_right)
        {
            return 2000 * (bottom_right.X - top_left.X) / 408;
        }

        /// <summary>
        /// Sets spool.PipeNumbers and spool.ComponentNumbers as side effects. Returns, in order:
        /// spool lines (curves, symbols, leaders, bevel dimensions and notes), the axis objects'
        /// lines, spool 3D objects, and the cut-length map.
        /// </summary>
        internal static (List<RhinoObject>, List<RhinoObject>, List<RhinoObject>, Dictionary<int, double>) CreateSpoolDiagram(ref csSpool spool, RhinoDoc doc, Point3d destiationPt)
        {
            // Curves are duplicated so that translating them does not move the spool's own curves.
            var curves = spool.Curves
                              .Select(c => c.DuplicateCurve())
                              .ToList();
            var spoolLines = new List<RhinoObject>();
            var spool3DObjs = new List<RhinoObject>();
            var allBendLines = new Curve[] { };
            var pipeElbowLeaderObjs = new List<Guid>();
            foreach (var curve in curves)
            {
                // Each copy is offset by the destination point's coordinates as a vector.
                curve.Translate(new Vector3d(destiationPt));
                var segments = curve.DuplicateSegments();
                // If no segment array comes back, the whole curve counts as one segment.
                if (segments == null) segments = new Curve[] { curve };
                allBendLines = allBendLines.Union(segments).ToArray();
                // Copies are added with an object plot weight of 0.8.
                pipeElbowLeaderObjs.Add(doc.Objects.AddCurve(curve, new ObjectAttributes()
                {
                    PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject,
                    PlotWeight = 0.8
                }));
            }

            var pipeLeaderObjs = new List<RhinoObject>();
            var pipeLeaderPts = new Dictionary<string, int>();

            var mainGuids = spool.MainPipeGuids;

            // Chilled and hot layers are renamed to an insulation label built from the text before
            // the first '_' plus a fixed suffix, for example "DN50_A-Chilled" becomes "DN50
            // Chilled Insulation 19mm".
            foreach (var guid in mainGuids)
            {
                var layerName = doc.Layers[new ObjRef(guid).Object().Attributes.LayerIndex].Name;

                if (layerName.Contains("-Chilled"))
                    layerName = layerName.Split('_')[0] + " Chilled Insulation 19mm";
                else if (layerName.Contains("-Hot"))
                    layerName = layerName.Split('_')[0] + " Hot Insulation 9mm";

                // Each new name gets the next number (first 1, then 2); a repeated name reuses its
                // number.
                if (!pipeLeaderPts.ContainsKey(layerName))
                    pipeLeaderPts.Add(layerName, pipeLeaderPts.Count + 1);
                var leadindex = pipeLeaderPts[layerName];
                var mainCurve = new ObjRef(guid).Curve().DuplicateCurve();
                mainCurve.Translate(new Vector3d(destiationPt));
                var mainCurveSegments = mainCurve.DuplicateSegments();
                if (mainCurveSegments == null) mainCurveSegments = new Curve[] { mainCurve };
                // One leader point is placed at the half-length point of each segment.
                foreach (var innerCurve in mainCurveSegments)
                    pipeLeaderObjs.Add(AddLeaderPtObj(leadindex.ToString(), innerCurve.PointAtNormalizedLength(0.5), doc, "true"));

                // The layer name is reread because it was overwritten above. An insulated pipe
                // also gets the number of its bare layer name (suffix removed), with a second
                // leader at the same midpoints.
                layerName = doc.Layers[new ObjRef(guid).Object().Attributes.LayerIndex].Name;
                if (layerName.Contains("-Chilled") || layerName.Contains("-Hot"))
                {
                    var layer_name = layerName.Replace("-Chilled", "").Replace("-Hot", "");
                    if (!pipeLeaderPts.ContainsKey(layer_name))
                        pipeLeaderPts.Add(layer_name, pipeLeaderPts.Count + 1);
                    leadindex = pipeLeaderPts[layer_name];

                    foreach (var innerCurve in mainCurveSegments.ToList())
                        pipeLeaderObjs.Add(AddLeaderPtObj(leadindex.ToString(), innerCurve.PointAtNormalizedLength(0.5), doc, "true"));
                }
            }
            spool.PipeNumbers = pipeLeaderPts;
            // End points of every segment, used to snap elbow labels.
            var curveEndPts = allBendLines.Select(r => r.PointAtEnd).ToList();
            var componentLeaderPts = new Dictionary<string, int>();
            var componentPlaceablePts = new List<Point3d>();
            // Components are numbered by block definition name, continuing after the pipe numbers;
            // if the pipes took 1 to 3, the first component gets 4.
            foreach (var obj in spool.Components)
            {
                var compName = (obj as InstanceObject).InstanceDefinition.Name;
                if (!componentLeaderPts.ContainsKey(compName))
                    componentLeaderPts.Add(compName, componentLeaderPts.Count == 0 ? pipeLeaderPts.Values.Max() + 1 : componentLeaderPts.Values.Max() + 1);
                var leadindex = componentLeaderPts[compName];
                Point3d pt = obj.Geometry.GetBoundingBox(true).Center;
                pt.Transform(Transform.Translation(new Vector3d(destiationPt)));

                // Elbows snap to the nearest segment end point, while valves use their insertion
                // point; either way the point is then moved onto the nearest copied curve.
                if (obj.Attributes.GetUserString("NPType").Contains("' Elbow"))
                {
                    pt = curveEndPts.OrderBy(r => r.DistanceTo(pt)).First();
                }

                if (obj.Attributes.GetUserString("NPValveType") != null)
                {
                    pt = (obj as InstanceObject).InsertionPoint;
                    pt.Transform(Transform.Translation(new Vector3d(destiationPt)));
                }

                var ps = new List<(double, Point3d)>();
                foreach (var arc in curves)
                {
                    arc.ClosestPoint(pt, out double valu);
                    var innerPt = arc.PointAt(valu);
                    ps.Add((innerPt.DistanceTo(pt), innerPt));
                }

                pt = ps.OrderBy(r => r.Item1).First().Item2;
                // Elbows, TEE, YE and split components are left out of the placeable points used
                // for curve intersections and segment dimensions.
                if (!obj.Attributes.GetUserString("NPType").Contains("' Elbow") &&
                    obj.Attributes.GetUserString("NPType") != "TEE" &&
                    obj.Attributes.GetUserString("NPType") != "YE" &&
                    obj.Attributes.GetUserString("NPIsSplitComponent") != "true")
                    componentPlaceablePts.Add(pt);
                pipeLeaderObjs.Add(AddLeaderPtObj(leadindex.ToString(), pt, doc, "false"));
            }
            spool.ComponentNumbers = componentLeaderPts;


            // Symbols are placed using the first main pipe guid.
            var newSpoolDims = Place2DSymbols(allBendLines, spool.Components, new List<RhinoObject>(), spool.MainPipeGuids[0], destiationPt, doc, false);
            var newLeaders = PlaceLocationLeaders(pipeLeaderObjs, doc, pipeElbowLeaderObjs, false);

            spool3DObjs.AddRange(GetSpool3DObjs(spool, doc, destiationPt));

            var (newLines, axis3DObjs) = GetDiagramAxisObjects(doc, destiationPt);
            AddSpoolCurveInts(spool, ref componentPlaceablePts, destiationPt);
            PlaceSegmentDimensions(allBendLines, doc, componentPlaceablePts);
            var dict = new Dictionary<int, double>();
            // Curves and CurveElbowRadiusValues are used by the same index. Cut-length labels are
            // added only when the setting is "Yes" and the first main pipe's connection type is
            // "Welded", and the map is threaded through every call.
            for (int i = 0; i < curves.Count; i++)
            {
                var segments = curves[i].DuplicateSegments();
                if (segments == null) segments = new Curve[] { curves[i] };
                PlaceElbowEndPoints(segments, doc);
                var conn_type = new ObjRef(spool.MainPipeGuids[0]).Object().Attributes.GetUserString("NPConnType");
                if (Settings.Default.spoolAddCutLengthsForWelded == "Yes" && conn_type == "Welded")
                    dict = PlaceCutLengthLabels(segments, spool.CurveElbowRadiusValues[i], doc, curves[i], dict);
            }
            // Added guids are converted back to document objects for the returned list.
            spoolLines.AddRange(pipeElbowLeaderObjs.Select(r => new ObjRef(r).Object()));
            spoolLines.AddRange(newSpoolDims.Select(r => new ObjRef(r).Object()));
            spoolLines.AddRange(newLeaders.Select(r => new ObjRef(r).Object()));

            var bevelDims = new List<Guid>();
            foreach (var curve in curves)
                bevelDims.AddRange(GetBevelSegmentDetails(curve, doc, false));
            spoolLines.AddRange(bevelDims.Select(r => new ObjRef(r).Object()));

            // The bevel-note helper receives spoolLines by reference, and the notes it returns are
            // then appended.
            var bevelNotes = AddBevelDetailTexts(ref spoolLines, Plane.Unset, doc);
            spoolLines.AddRange(bevelNotes.Select(r => new ObjRef(r).Object()));

            return (spoolLines, newLines, spool3DObjs, dict);
        }
    }
}
