/*
 * Turns selected pipe curves into spool records and draws annotation for spool drawings: a 3D axis
 * glyph in model space, 2D direction arrows on a layout page, and legend table rows. getSpools
 * groups document objects by their "NPSpoolName" user string and pulls an elbow radius for each
 * curve through the shared csCacheHandler.pipeCache. createAxisArrows calls updateAxisTexts, which
 * projects world axes through a detail viewport and clamps the result with NormalizeToClient.
 * Legend rows flow from createLayoutLegend through AddLegendTableRow and addLegendText, and header
 * rows go on to addCompanyLogo. Most methods act on RhinoDoc.ActiveDoc, and addLegendText writes
 * the shared globalTextGuid field.
 */
using GarvaVan.Logic.Objects;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Rhino.Input.Custom;
using System.Data.Entity;
using System.Data;
using System.Data.SqlClient;
using DbConfigManager;
using Rect = Rhino.Geometry.Rectangle3d;
using RhinoDoc = Rhino.RhinoDoc;
using RhinoObject = Rhino.DocObjects.RhinoObject;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Places the axis glyph at a fixed offset from the destination, so a destination of
        /// (0,0,0) puts the glyph centre at (-15000,-2500,1300). Every curve is added to the
        /// document, and arrow objects and label objects come back in separate lists so callers can
        /// handle each group on its own.
        /// </summary>
        internal static (List<RhinoObject>, List<RhinoObject>) GetDiagramAxisObjects(RhinoDoc doc, Point3d destiationPt)
        {
            var axisTextMaxPt = destiationPt + new Point3d(-15000, -2500, 1300);
            var curveSets =GetDiagramAxisCurves(axisTextMaxPt);
            var diagramAxisCurves = curveSets.Item1;
            var diagramAxisTextCurves = curveSets.Item2;
            // AddCurve returns a Guid for each curve, and ObjRef resolves it back to the
            // RhinoObject. The Select keeps the output in the same order as the input curves.
            var diagramAxisGuids = diagramAxisCurves.Select(r => doc.Objects.AddCurve(r)).ToList();
            var diagramAxisObjects = diagramAxisGuids.Select(r => new ObjRef(r).Object()).ToList();
            var diagramAxisTextGuids = diagramAxisTextCurves.Select(r => doc.Objects.AddCurve(r)).ToList();
            var diagramAxisTextObjects = diagramAxisTextGuids.Select(r => new ObjRef(r).Object()).ToList();

            return (diagramAxisObjects, diagramAxisTextObjects);
        }
        /// <summary>
        /// Builds three arrows, each 200 units long and centred on maxPt. Each head is a triangle:
        /// two barbs run from 60 along the axis to the tip at 100, offset 10 to either side, and a
        /// third segment closes them. The Z arrow's barbs are offset along the XY diagonal instead
        /// of along a single axis. Each label is outlined 20 units high just past its tip.
        /// </summary>
        internal static (Curve[], Curve[]) GetDiagramAxisCurves(Point3d maxPt)
        {
            Curve c_1 = new Line(new Point3d(maxPt + new Point3d(0, 0, -100)), new Point3d(maxPt + new Point3d(0, 0, 100))).ToNurbsCurve();
            Curve c_2 = new Line(new Point3d(maxPt + new Point3d(-10, 10, 60)), new Point3d(maxPt + new Point3d(0, 0, 100))).ToNurbsCurve();
            Curve c_3 = new Line(new Point3d(maxPt + new Point3d(10, -10, 60)), new Point3d(maxPt + new Point3d(0, 0, 100))).ToNurbsCurve();
            Curve c_4 = new Line(new Point3d(maxPt + new Point3d(10, -10, 60)), new Point3d(maxPt + new Point3d(-10, 10, 60))).ToNurbsCurve();

            // CreateTextOutlines gives the "UP" label as closed outline curves, not as a text
            // object. Its plane runs along (1,-1,0) with Z up, so the label sits 110 above maxPt
            // and faces the diagonal view.
            var c_10 = Curve.CreateTextOutlines("UP", "Arial", 20, 1, true, new Plane(new Point3d(maxPt + new Point3d(-10, 10, 110)), new Vector3d(1, -1, 0), new Vector3d(0, 0, 1)),1, 0.1);

            Curve c_1_1 = new Line(new Point3d(maxPt + new Point3d(0, -100, 0)), new Point3d(maxPt + new Point3d(0, 100, 0))).ToNurbsCurve();
            Curve c_1_2 = new Line(new Point3d(maxPt + new Point3d(0, 60, 10)), new Point3d(maxPt + new Point3d(0, 100, 0))).ToNurbsCurve();
            Curve c_1_3 = new Line(new Point3d(maxPt + new Point3d(0, 60, -10)), new Point3d(maxPt + new Point3d(0, 100, 0))).ToNurbsCurve();
            Curve c_1_4 = new Line(new Point3d(maxPt + new Point3d(0, 60, -10)), new Point3d(maxPt + new Point3d(0, 60, 10))).ToNurbsCurve();

            // Adds the "PS" outlines to the "UP" ones. They sit 140 along +Y on a plane whose X
            // axis is -Y.
            Curve[] c_10_1 = c_10.Union(Curve.CreateTextOutlines("PS", "Arial", 20, 1, true, new Plane(new Point3d(maxPt + new Point3d(0, 140, 0)), new Vector3d(0, -1, 0), new Vector3d(0, 0, 1)), 1, 0.1)).ToArray();

            Curve c_2_1 = new Line(new Point3d(maxPt + new Point3d(-100, 0, 0)), new Point3d(maxPt + new Point3d(100, 0, 0))).ToNurbsCurve();
            Curve c_2_2 = new Line(new Point3d(maxPt + new Point3d(60, 0, 10)), new Point3d(maxPt + new Point3d(100, 0, 0))).ToNurbsCurve();
            Curve c_2_3 = new Line(new Point3d(maxPt + new Point3d(60, 0, -10)), new Point3d(maxPt + new Point3d(100, 0, 0))).ToNurbsCurve();
            Curve c_2_4 = new Line(new Point3d(maxPt + new Point3d(60, 0, -10)), new Point3d(maxPt + new Point3d(60, 0, 10))).ToNurbsCurve();

            // Adds "FORE" at 110 along +X, with its reading direction along +X.
            c_10_1 = c_10_1.Union(Curve.CreateTextOutlines("FORE", "Arial", 20, 1, true, new Plane(new Point3d(maxPt + new Point3d(110, 0, 0)), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1)), 1, 0.1)).ToArray();

            // The order is the X arrow, then the Y arrow, then the Z arrow, with the shaft first
            // in each group of four.
            Curve[] objectCurveArray = new Curve[]
            {
                c_2_1, c_2_2, c_2_3, c_2_4 ,c_1_1,c_1_2, c_1_3, c_1_4, c_1,c_2 ,c_3, c_4
            };

            return (objectCurveArray, c_10_1);
        }
        /// <summary>
        /// Makes one csSpool for each distinct spool name found on the selected objects. Curve
        /// objects become the pipe run, and InstanceObjects with the same name become Components.
        /// PipeLayer comes from curveObjs[0], so every spool name must have at least one curve
        /// object in the document.
        /// </summary>
        internal static List<csSpool> getSpools(ObjRef[] crvRefs)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Objects without the user string, or with a blank one, are dropped. Distinct keeps
            // two selected curves from the same spool from making that spool twice.
            var spoolNames = crvRefs.Select(r => r.Object().Attributes.GetUserString("NPSpoolName")).Where(r => !string.IsNullOrWhiteSpace(r)).Distinct().ToList();
            var allObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject);
            // Filters the whole document once by name, so the loop below only scans objects that
            // belong to a spool.
            var allSpoolObjs = allObjs.Where(r => spoolNames.Contains(r.Attributes.GetUserString("NPSpoolName"))).ToList();

            var spools = new List<csSpool>();

            foreach (var spoolName in spoolNames)
            {

                var curveObjs = allSpoolObjs.Where(r => r.Geometry is Curve).Where(r => r.Attributes.GetUserString("NPSpoolName") == spoolName).ToList();
                var eleVals = GetCurvesAndElbowRadiusVals(curveObjs, doc);
                var curves = eleVals.curves;
                var elbows = eleVals.elbowVals;
                spools.Add(new csSpool
                {
                    Code = spoolName,
                    MainPipeGuids = curveObjs.Select(r => r.Id).ToList(),
                    PipeLayer = doc.Layers[curveObjs[0].Attributes.LayerIndex].Name,
                    Curves = curves,
                    CurveElbowRadiusValues = elbows,
                    Components = allSpoolObjs.Where(r => r is InstanceObject).Where(r => r.Attributes.GetUserString("NPSpoolName") == spoolName).ToList(),
                });
            }
            return spools;
        }
        /// <summary>
        /// The layer name is used as the pipe-size key. On a cache miss, CmdMakePipe.getPipeToCache
        /// fills the entry before it is read. The returned lists line up by index: elbowVals[i]
        /// belongs to curves[i].
        /// </summary>
        private static (List<Curve>curves, List<double>elbowVals) GetCurvesAndElbowRadiusVals(List<RhinoObject> crvObjs, RhinoDoc doc)
        {
            List<Curve> curves = new List<Curve>();
            List<double> elbowVals = new List<double>();
            foreach (var crvObj in crvObjs)
            {
                string pipeSize = doc.Layers[crvObj.Attributes.LayerIndex].Name;
                if (!csCacheHandler.pipeCache.ContainsKey(pipeSize)) CmdMakePipe.getPipeToCache(pipeSize);
                csPipe pipeItem = csCacheHandler.pipeCache[pipeSize];

                curves.Add(crvObj.Geometry as Curve);
                elbowVals.Add(CmdMakePipe.GetElbowRadWRTType(crvObj.Id, pipeItem));
            }
            return (curves, elbowVals);
        }

        /// <summary>
        /// Draws FWD and PS arrows at page point (720,80), pointed the way the world X and Y axes
        /// appear in the detail. A vertical arrow 60 units long is labelled UP when the camera's up
        /// vector has a positive Z, and DOWN otherwise.
        /// </summary>
        internal static void createAxisArrows(RhinoDoc doc, DetailViewObject detail, ObjRef crvRef, RhinoPageView pageview)
        {
            var refPt = new Point2d(720, 80);
            var camZ = detail.Viewport.CameraDirection.Z;
            var camUp = detail.Viewport.CameraUp.Z;
            // These run before the page is made active, so updateAxisTexts measures whichever view
            // is active at this moment.
            var (l_1, p_1) = updateAxisTexts(new Point3d(1, 0, 0), "FWD", detail, refPt);
            var (l_2, p_2) = updateAxisTexts(new Point3d(0, 1, 0), "PS", detail, refPt);
            var directionText = "";
            if (Math.Abs(camZ) != 100)
            {
                
                
                Point2d testPt;
                if (camUp > 0)
                {
                    directionText = "UP";
                    testPt = new Point2d(refPt.X, refPt.Y + 60);
                }
                else
                {
                    directionText = "DOWN";
                    testPt = new Point2d(refPt.X, refPt.Y + 60);
                }
                // The page must be the active view before the adds, so the lines and text land in
                // that layout's page space.
                pageview.SetPageAsActive();
                doc.Views.ActiveView = pageview;
                doc.Objects.AddLine(l_1);
                doc.Objects.AddText("FWD",p_1, 13, "Arial", true, false, TextJustification.MiddleCenter);
                doc.Objects.AddLine(l_2);

                doc.Objects.AddText("PS", p_2, 13, "Arial", true, false, TextJustification.MiddleCenter);
                doc.Objects.AddLine(new Line(new Point3d(refPt.X, refPt.Y, 0), new Point3d(testPt.X, testPt.Y, 0)));
                // The label sits 24 units above the top of the vertical line. It uses a
                // world-aligned plane so it reads horizontally.
                doc.Objects.AddText(directionText, new Plane(new Point3d(testPt.X, testPt.Y + 24, 0), Vector3d.XAxis, Vector3d.YAxis), 13, "Arial", true, false, TextJustification.MiddleCenter);
            }
        }
        /// <summary>
        /// Gets the screen direction of a world axis by projecting the origin and the axis point
        /// into detail client coordinates and taking their difference. That difference is stretched
        /// to the view width and pushed out from the view centre, then clamped. Y is flipped
        /// because client Y grows downward, and the direction from the centre is rescaled to 60
        /// units. Example: if the axis projects straight right, the point clamps to (W, H/2), v_2
        /// becomes (60,0), the line runs from (720,80) to (780,80), and the text sits at 1.4×, at
        /// (804,80).
        /// </summary>
        internal static (Line, Plane) updateAxisTexts(Point3d point3d, string v1, DetailViewObject detail, Point2d refPt)
        {
            int viewPortWidth = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ScreenRectangle.Width;
            int viewPortHeight = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ScreenRectangle.Height;
            var pt1 = detail.Viewport.WorldToClient(new Point3d(0, 0, 0));
            var pt2 = detail.Viewport.WorldToClient(point3d);
            var threeVec = new Vector3d((pt2 - pt1).X, (pt2 - pt1).Y, 0) ;
            threeVec *= Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ScreenRectangle.Width / threeVec.Length;
            var refPt1 = new Point2d(viewPortWidth / 2, viewPortHeight / 2);
            refPt1.Transform(Transform.Translation(threeVec));
            refPt1 = NormalizeToClient(refPt1, viewPortWidth, viewPortHeight);
            var refPt2 = new Point2d(viewPortWidth / 2, viewPortHeight / 2);
            // The flip turns the client point into page orientation before it is compared with the
            // centre.
            var yAxisAlignedCenter = new Point3d(refPt1.X, viewPortHeight-refPt1.Y, 0);

            var v_2 = yAxisAlignedCenter - new Point3d(refPt2.X, refPt2.Y, 0);
            v_2 = (v_2) /v_2.Length * 60 ;

            var refPt3 = new Point3d(refPt.X, refPt.Y, 0);
            var refPt4 = new Point3d(refPt.X, refPt.Y, 0);
            refPt3.Transform(Transform.Translation(v_2 *1.4));
            refPt4.Transform(Transform.Translation(v_2 ));
            var linePt = new Line(new Point3d(refPt.X, refPt.Y, 0), refPt4);
            var textPlane = new Plane(refPt3, Vector3d.XAxis, Vector3d.YAxis);
            return (linePt, textPlane);
        }
        /// <summary>
        /// Clamps into X 30..width and Y 50..height. For example, (-5, 900) in an 800×600 view
        /// becomes (30, 600). It works on a copy and returns that.
        /// </summary>
        internal static Point2d NormalizeToClient(Point2d point, int width, int height)
        {
            var pt = new Point2d(point);

            if (pt.X < 30) pt.X = 30;
            if (pt.X > width) pt.X = width;
            if (pt.Y < 50) pt.Y = 50;
            if (pt.Y > height) pt.Y = height;
            return pt;
        }
        internal static void createLayoutLegend(RhinoDoc doc, RhinoPageView pageview, csSpool spool)
        {
            var projectName = Settings.Default.projectName;
            var xOffset = 230;
            var yOffset = 841;
            // Draws a single plain row holding the spool code, with its top edge at (230,841).
            yOffset = AddLegendTableRow(spool.Code, xOffset, yOffset, false, false);
        }

        /// <summary>
        /// Draws the four edges of one row and returns the Y of its bottom edge, so callers can
        /// chain rows downward. Default rows are 8×7=56 wide and 5 high, header rows are twice as
        /// high, and fromIso rows are 72 wide and 8 high with 4-unit text. Example: a default row
        /// at (230,841) spans X 230..286 and Y 841..836, and the method returns 836.
        /// </summary>
        internal static int AddLegendTableRow(string text, int xOffset, int yOffset, bool isHeader, bool isFooter, bool fromIso = false)
        {
            var doc = RhinoDoc.ActiveDoc;

            var textHeight = fromIso ? 4 : 2;
            var padding = 2;
            var rowHeight = fromIso ? 8 : 5;
            var columnWidth = fromIso ? 9 : 7;
            var charCount = 8;

            var tableWidthCorrection = charCount;
            if (isHeader) rowHeight *= 2;
            var line1 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset + tableWidthCorrection * columnWidth, yOffset, 0));
            var line2 = new Line(new Point3d(xOffset, yOffset - rowHeight, 0), new Point3d(xOffset + tableWidthCorrection * columnWidth, yOffset - rowHeight, 0));
            var line3 = new Line(new Point3d(xOffset, yOffset, 0), new Point3d(xOffset, yOffset - rowHeight, 0));
            var line4 = new Line(new Point3d(xOffset + columnWidth * tableWidthCorrection, yOffset, 0), new Point3d(xOffset + columnWidth * tableWidthCorrection, yOffset - rowHeight, 0));
            doc.Objects.AddLine(line1);
            doc.Objects.AddLine(line2);
            doc.Objects.AddLine(line3);
            doc.Objects.AddLine(line4);
            // Passes the bottom and left edges so the text anchors at the row's lower-left corner.
            addLegendText(text, line2, line3, textHeight, padding, isHeader, isFooter);

            return yOffset - rowHeight;
        }

        internal static void addLegendText(string text, Line h1, Line v1, int textHeight, int padding, bool isHeader, bool isFooter)
        {
            // The bottom and left edges meet at the row's lower-left corner. The plane below uses
            // -v1 because v1 runs top to bottom, so its negation points up the page.
            Rhino.Geometry.Intersect.Intersection.LineLine(h1, v1, out var s1, out var s2);
            var pt = h1.PointAt(s1);
            var plane = new Plane();
            Guid textGuid = Guid.Empty;

            if (isFooter)
            {
                pt.X = pt.X + padding;
                pt.Y = pt.Y + padding;
                plane = new Plane(pt, h1.Direction, -v1.Direction);
                // Footer text is the italic variant; normal rows are upright. Both are moved
                // inward by padding on X and Y.
                textGuid = Rhino.RhinoDoc.ActiveDoc.Objects.AddText(text, plane, textHeight, "Arial", false, true, TextJustification.BottomLeft);
            }
            else if (isHeader)
            {
                // Header rows draw no text here, so textGuid stays empty and the colour step below
                // is skipped.
                addCompanyLogo(pt, h1, v1, padding, plane, textHeight);
            }
            else
            {
                pt.X = pt.X + padding;
                pt.Y = pt.Y + padding;
                plane = new Plane(pt, h1.Direction, -v1.Direction);
                textGuid = Rhino.RhinoDoc.ActiveDoc.Objects.AddText(text, plane, textHeight, "Arial", false, false, TextJustification.BottomLeft);
            }

            // From here the text is forced to black for both display and plot, its Guid is kept in
            // globalTextGuid, and its dimension scale is set to 25.
            if (textGuid == Guid.Empty) return;
            globalTextGuid = textGuid;
                var obj = Rhino.RhinoDoc.ActiveDoc.Objects.FindId(textGuid);
            obj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            obj.Attributes.ObjectColor = Color.Black;
            obj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            obj.Attributes.PlotColor = Color.Black;
            obj.CommitChanges();

            var tobj = new ObjRef(textGuid).Object();
            (tobj as TextObject).TextGeometry.DimensionScale = 25;
            tobj.CommitChanges();
        }
        /// <summary>
        /// Looks up a block named from csDbConfig.companyCodeID in the database. If there is none,
        /// it writes fixed placeholder text at the padded corner. Otherwise it centres the block in
        /// the row by adding half the width and half the height to the corner. The incoming plane
        /// argument is always replaced.
        /// </summary>
        internal static void addCompanyLogo(Point3d refPt, Line h1, Line v1, int padding, Plane plane, int textHeight)
        {
            var doc = RhinoDoc.ActiveDoc;

            using (var dbContext = new pipingEntities())
            {
                var logoString = "Company_" + csDbConfig.companyCodeID + "_Logo";

                var block = dbContext.Block.Where(r => r.Name == logoString).FirstOrDefault();
                if (block == null)
                {
                    refPt.X = refPt.X + padding;
                    refPt.Y = refPt.Y + padding;
                    plane = new Plane(refPt, h1.Direction, -v1.Direction);
                    doc.Objects.AddText("Contact with ValvivelSoftware for logo integration!", plane, textHeight, "Arial", false, false, TextJustification.BottomLeft);
                }
                else
                {
                    refPt.X = refPt.X + h1.Length / 2;
                    refPt.Y = refPt.Y + v1.Length / 2;

                    plane = new Plane(refPt, h1.Direction, -v1.Direction);

                    // The cast gives null if the stored bytes are not this geometry/attributes
                    // tuple, and .Value then throws.
                    var job = csMethods.DeserializeFromBytes(block.Data) as (GeometryBase[] geometries, ObjectAttributes attributes)?;
                    // ObjectAttributes is a class, so this change sticks even though job.Value
                    // hands back a copy of the tuple.
                    job.Value.attributes.LayerIndex = csLayerHandler.getLayerIndex(null);
                    job.Value.attributes.ColorSource = ObjectColorSource.ColorFromParent;
                    var listofAttr = new List<ObjectAttributes>();

                    // Every geometry gets the same attributes instance, so they all share the
                    // layer and colour set above.
                    foreach (var _ in job.Value.geometries)
                        listofAttr.Add(job.Value.attributes);


                    int index = doc.InstanceDefinitions.Add(block.Name, "", Point3d.Origin, job.Value.geometries, listofAttr);
                    // Add returns -1 when the definition cannot be added, for example when a
                    // definition with that name already exists. In that case the existing one is
                    // found by name and reused.
                    if (index == -1) index = doc.InstanceDefinitions.Find(block.Name).Index;
                    // PlaneToPlane maps the block's origin and XY axes onto the row-centred plane.
                    Guid myGUID = Rhino.RhinoDoc.ActiveDoc.Objects.AddInstanceObject(index, Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane));
                }
            }
        }
    }
}
