/*
 * Draws a bill-of-materials table for a spool as line and text objects in the active Rhino
 * document, and places mark-number text dots on pipe components and dimensions. createBOMTable
 * activates the page view and reads the layout's corner points. It then stacks a header row, one
 * row per pipe layer and one per component type, each drawn by the four-column AddTableRow, which
 * hands the next row its y offset. Each AddTableRow overload writes its cells through addText,
 * which stores the new text id in the shared globalTextGuid that the caller reads straight after,
 * so these calls must stay sequential. getBOMInstances builds a part-number-to-(mark, quantity)
 * map for one pipe curve and labels its dimensions, while addTextDotsToSegments marks each pipe
 * segment with "1".
 */
using GarvaVan.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using MP = GarvaVan.CmdMakePipe;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Returns the bottom y of the last row drawn, so anything placed below the table can start
        /// there.
        /// </summary>
        internal static int createBOMTable(RhinoDoc doc, RhinoPageView pageview, csSpool spool, string layout) { 
            

            // The page is made active before drawing because the row helpers add objects to
            // RhinoDoc.ActiveDoc without naming a view.
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            List<Guid> tableGuids = new List<Guid>();

            var CornPts = getCornerPts(layout);
            Point2d ptCornerLower = CornPts.Item1;
            Point2d ptCornerUpper = CornPts.Item2;
            // The table's left edge is the upper corner's X and its first row starts at the lower
            // corner's Y, both rounded to whole units; rows then grow downward, each AddTableRow
            // call returning its own bottom edge.
            int yOffset = Convert.ToInt32(ptCornerLower.Y);
            int xOffset = Convert.ToInt32 (ptCornerUpper.X);

            var ref1 = AddTableRow("No", "Description", "Quantity", "Length(mm)", xOffset, yOffset, tableGuids,layout); //headers
            yOffset = ref1.Item1; tableGuids = ref1.Item2;

            foreach (KeyValuePair<string, int> jj in spool.PipeNumbers)
            {
                string pipeLayer = jj.Key;

                // Sums the lengths of main pipe curves whose layer name, with "-Chilled" and
                // "-Hot" removed, equals this pipe layer exactly, formatted to one decimal; for
                // example 1200 and 350.25 give "1550.3", and no matching curve gives "0.0".
                var pipeLength = spool.MainPipeGuids.Where(r => doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].Name.Replace("-Chilled", "").Replace("-Hot", "") == pipeLayer).Select(r => new ObjRef(r).Curve().GetLength()).Sum().ToString("F1");


                // For insulation layers the plain-name match above is discarded and the length is
                // taken from the pipes it wraps.
                if (pipeLayer.Contains("Chilled Insulation")) //if its insulation then the length is inlined for all.
                {
                    // The size token is everything before the first space, for example "50 Chilled
                    // Insulation" gives "50". Matching compares it with the same token of each
                    // layer name, so "DN10" does not match a "DN100" layer.
                    string dim = pipeLayer.Split(' ')[0];
                    // Only layers containing "-Chilled" count, so the insulation length is the
                    // total run of chilled pipe of that size whatever else its layer name says.
                    pipeLength = spool.MainPipeGuids.Where(r => doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].Name.Contains("-Chilled") & doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].Name.Split('_')[0].Split(' ')[0] == dim).Select(r => new ObjRef(r).Curve().GetLength()).Sum().ToString("F1");
                }
                if (pipeLayer.Contains("Hot Insulation"))
                {
                    string dim = pipeLayer.Split(' ')[0];
                    // Same rule for hot insulation: the total of "-Hot" pipe layers with the same
                    // size token.
                    pipeLength = spool.MainPipeGuids.Where(r => doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].Name.Contains("-Hot") & doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].Name.Split('_')[0].Split(' ')[0] == dim).Select(r => new ObjRef(r).Curve().GetLength()).Sum().ToString("F1");
                }

                // Pipe rows leave Quantity blank and show the summed length; the mark number comes
                // from the PipeNumbers value and "-WLD" is dropped from the shown name.
                var ref2 = AddTableRow(Convert.ToString(jj.Value), "Pipe "+ pipeLayer.Replace("-WLD", ""), "", pipeLength, xOffset, yOffset, tableGuids,layout);
                yOffset = ref2.Item1; tableGuids = ref2.Item2;
            }
            foreach (KeyValuePair<string,int> jj in spool.ComponentNumbers)
            {
                // Component rows count the spool components whose block definition name equals the
                // key and leave Length blank; every item in spool.Components is expected to be an
                // InstanceObject for this cast.
                var ref3 = AddTableRow(Convert.ToString(jj.Value), ComponentFormatFix(jj.Key), spool.Components.Where(r => (r as InstanceObject).InstanceDefinition.Name==jj.Key).Count().ToString(), "", xOffset, yOffset, tableGuids, layout);
                yOffset = ref3.Item1; tableGuids = ref3.Item2;
            }

            return yOffset;

        }

        /// <summary>
        /// Turns a block definition name into a table description; reducer names are checked first,
        /// so a name containing both "_REDU_" and "_TEE_" takes the reducer branch.
        /// </summary>
        private static string ComponentFormatFix(string name)
        {
            if (name.Contains("_REDU_")) //Bushings are weird.
            {
                // Keeps the text before the first '-' and the next piece up to its first '_', for
                // example "50-25_REDU_X" gives "50-25"; the name needs a '-' for index 1 to exist.
                return name.Split('-')[0] + "-" + name.Split('-')[1].Split('_')[0];
            }
            else if (name.Contains("_TEE_")) //UOM details are not needed.
            {
                var ss = name.Split('_');
                // Keeps the first three underscore tokens, for example "A_TEE_B_C" gives
                // "A_TEE_B".
                return ss[0] + "_" + ss[1] + "_" + ss[2];
            }
            // Other names lose "-WLD" and "_Welded" and show the remaining underscores as commas,
            // for example "ELBOW_90_50" gives "ELBOW, 90, 50".
            return name.Replace("-WLD", "").Replace("_Welded","").Replace("_", ", ");
        }

        /// <summary>
        /// Draws one four-cell row whose top edge is at yOffset and returns the next row's top
        /// (yOffset minus cell height) with the same list, now holding seven line ids and four text
        /// ids.
        /// </summary>
        internal static (int,List<Guid>) AddTableRow(string s1, string s2, string s3, string s4, int xOffset, int yOffset, List<Guid> tableGuids, string layout)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int textHeight = 3;
            int padding = 2;
            //cell height
            int cellH = 12;
            int cellW = 15;
            int c1Cols = 1;
            int c2Cols = 5;
            int c3Cols = 2;
            int c4Cols = 2;

            // A3 and A4 sheets use smaller text and 8 by 8 cells, and widen the description column
            // to six units.
            if (new[] { "A3", "A4" }.Contains(layout))
            {
                textHeight = 2; 
                cellH = 8;
                cellW = 8;
                c2Cols=6;
            }
            // Total width in units: 1+5+2+2 = 10 units, 150 wide by default; on A3/A4 1+6+2+2 = 11
            // units, 88 wide.
            int tableWCols = c1Cols + c2Cols + c3Cols + c4Cols;

            // The top edge coincides with the previous row's bottom edge, so shared borders are
            // drawn twice.
            Line hLineT = new Line(
                new Point3d(xOffset, yOffset, 0), 
                new Point3d(xOffset + (tableWCols*cellW), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineT));

            Line hLineB = new Line(
                new Point3d(xOffset, yOffset-cellH, 0),
                new Point3d(xOffset + (tableWCols * cellW), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineB));

            Line vLineL = new Line(
                new Point3d(xOffset, yOffset, 0),
                new Point3d(xOffset , yOffset-cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineL));

            // Column dividers sit at cumulative widths; with xOffset 100 on A3 they fall at 108,
            // 156 and 172, and the right edge at 188.
            Line vLine20 = new Line(
                new Point3d(xOffset + (cellW*c1Cols), yOffset, 0),
                new Point3d(xOffset + (cellW*c1Cols), yOffset-cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLine20));

            Line vLine40 = new Line(
                new Point3d(xOffset + (cellW * (c1Cols+c2Cols)), yOffset, 0),
                new Point3d(xOffset + (cellW * (c1Cols+c2Cols)), yOffset-cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLine40));

            Line vLine11 = new Line(
                new Point3d(xOffset + (cellW * (c1Cols+c2Cols + c3Cols)), yOffset, 0),
                new Point3d(xOffset + (cellW * (c1Cols + c2Cols + c3Cols)), yOffset-cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLine11));

            Line vLineR = new Line(
                new Point3d(xOffset + (cellW * tableWCols), yOffset, 0),
                new Point3d(xOffset + (cellW * tableWCols), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineR));

            // Each cell's text is anchored where the bottom edge meets that column's left line;
            // the id is read from globalTextGuid right after each call, before the next call
            // overwrites it.
            csSpoolHandler.addText(s1, hLineB,vLineL,textHeight,padding);
            tableGuids.Add(globalTextGuid);
            csSpoolHandler.addText(s2, hLineB, vLine20, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            csSpoolHandler.addText(s3, hLineB, vLine40, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            csSpoolHandler.addText(s4, hLineB, vLine11, textHeight, padding);
            tableGuids.Add(globalTextGuid);

            return ( yOffset-cellH , tableGuids);

        }

        /// <summary>
        /// Two equal cells of two units each: 60 wide with the divider at 30 by default, 32 wide
        /// with the divider at 16 on A3/A4.
        /// </summary>
        internal static (int, List<Guid>) AddTableRow(string s1, string s2, int xOffset, int yOffset, List<Guid> tableGuids, string layout)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int textHeight = 3;
            int padding = 2;
            //cell height
            int cellH = 12;
            int cellW = 15;
            int c1Cols = 2;
            int c2Cols = 2;

            if (new[] { "A3", "A4" }.Contains(layout)) //A3 or A4 sheet
            {
                textHeight = 2;
                cellH = 8;
                cellW = 8;
            }
            int tableWCols = c1Cols + c2Cols;

            Line hLineT = new Line(
                new Point3d(xOffset, yOffset, 0),
                new Point3d(xOffset + (tableWCols * cellW), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineT));

            Line hLineB = new Line(
                new Point3d(xOffset, yOffset - cellH, 0),
                new Point3d(xOffset + (tableWCols * cellW), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineB));

            Line vLineL = new Line(
                new Point3d(xOffset, yOffset, 0),
                new Point3d(xOffset, yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineL));

            Line vLine20 = new Line(
                new Point3d(xOffset + (cellW * c1Cols), yOffset, 0),
                new Point3d(xOffset + (cellW * c1Cols), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLine20));

            Line vLineR = new Line(
                new Point3d(xOffset + (cellW * tableWCols), yOffset, 0),
                new Point3d(xOffset + (cellW * tableWCols), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineR));

            csSpoolHandler.addText(s1, hLineB, vLineL, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            csSpoolHandler.addText(s2, hLineB, vLine20, textHeight, padding);
            tableGuids.Add(globalTextGuid);


            return (yOffset - cellH,  tableGuids);
        }

        /// <summary>
        /// One cell four units wide, 60 by default or 32 on A3/A4, holding a single text.
        /// </summary>
        internal static (int,List<Guid>) AddTableRow(string s1, int xOffset, int yOffset, List<Guid> tableGuids, string layout)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int textHeight = 3;
            int padding = 2;
            //cell height
            int cellH = 12;
            int cellW = 15;
            int c1Cols = 4;

            if (new[] { "A3", "A4" }.Contains(layout)) //A3 or A4 sheet
            {
                textHeight = 2;
                cellH = 8;
                cellW = 8;
            }
            int tableWCols = c1Cols;

            Line hLineT = new Line(
                new Point3d(xOffset, yOffset, 0),
                new Point3d(xOffset + (tableWCols * cellW), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineT));

            Line hLineB = new Line(
                new Point3d(xOffset, yOffset - cellH, 0),
                new Point3d(xOffset + (tableWCols * cellW), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(hLineB));

            Line vLineL = new Line(
                new Point3d(xOffset, yOffset, 0),
                new Point3d(xOffset, yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineL));

            Line vLineR = new Line(
                new Point3d(xOffset + (cellW * tableWCols), yOffset, 0),
                new Point3d(xOffset + (cellW * tableWCols), yOffset - cellH, 0));
            tableGuids.Add(doc.Objects.AddLine(vLineR));

            csSpoolHandler.addText(s1, hLineB, vLineL, textHeight, padding);
            tableGuids.Add(globalTextGuid);

            return (yOffset - cellH, tableGuids);
        }

        /// <summary>
        /// Writes black text at the bottom-left corner of a cell, stores its id in globalTextGuid
        /// and returns its TextEntity geometry.
        /// </summary>
        internal static TextEntity addText(string text, Line h1, Line v1, int textHeight, int padding)
        {
            if (text == "") text = " ";
            double x, y;
            // x is the parameter on h1 where the two lines meet; the callers build h1 and v1 so
            // that this point is the cell's bottom-left corner.
            Rhino.Geometry.Intersect.Intersection.LineLine(h1, v1, out x, out y);
            // The padding is added in world X and Y, moving the text right and up into the cell.
            Point3d ptStart = h1.PointAt(x); ptStart.X = ptStart.X+padding; ptStart.Y = ptStart.Y+padding;
            // h1 runs in +X and v1 runs from the row's top to its bottom, so negating v1 gives +Y
            // and the text reads upright.
            Plane orientPlane = new Plane(ptStart, h1.Direction, -v1.Direction);
            Guid txtGuid = RhinoDoc.ActiveDoc.Objects.AddText(text, orientPlane, textHeight, "Arial", false, false, TextJustification.BottomLeft);
            csSpoolHandler.globalTextGuid = txtGuid;
            RhinoObject txtObj = RhinoDoc.ActiveDoc.Objects.FindId(txtGuid);
            // Colour is forced to black for both display and printing, whatever the layer colours
            // are.
            txtObj.Attributes.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
            txtObj.Attributes.ObjectColor = System.Drawing.Color.Black;
            txtObj.Attributes.PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject;
            txtObj.Attributes.PlotColor = System.Drawing.Color.Black;
            txtObj.CommitChanges();

            return txtObj.Geometry as TextEntity;
        }


        /// <summary>
        /// Returns isometric style BOM instances to be pushed to the table.
        /// </summary>
        internal static Dictionary<string, (string,string)> getBOMInstances(ObjRef crvRef, RhinoDoc doc)
        {
            // The map holds the pipe itself under its layer name, then one entry per block
            // definition found on the pipe.
            Dictionary<string,(string, string)> BOM = new Dictionary<string, (string, string)>(); //Part Number -> (Mark#, Quantity)

            double crvLength = crvRef.Curve().GetLength();
            RhinoObject pipe = crvRef.Object();
            string layerName = doc.Layers[pipe.Attributes.LayerIndex].Name;
            // The pipe always gets mark "1" and its length divided by 1000 with two decimals and
            // an "m" suffix, for example 2345.6 gives "2.35m".
            BOM.Add(layerName, ("1", (crvLength / 1000).ToString("f2") + "m"));

            // Components are linked by the pipe's NPCurveGuid user string, or by its PLK string
            // when that is absent.
            string pipeGuid = pipe.Attributes.GetUserString("NPCurveGuid");
            if (pipeGuid == null) pipeGuid = pipe.Attributes.GetUserString("PLK");
            // Objects tagged with that key under PLK, NPCurveGuid or onPipe are gathered, with
            // Union dropping objects found more than once.
            RhinoObject[] instances = doc.Objects.FindByUserString("PLK", pipeGuid, true);
            instances = instances.Union(doc.Objects.FindByUserString("NPCurveGuid", pipeGuid, true)).ToArray();
            instances = instances.Union(doc.Objects.FindByUserString("onPipe", pipeGuid, true)).ToArray();

            Dictionary<string, int> numbers = new Dictionary<string, int>();
            // Mark numbers are handed out in order of first appearance: the pipe is 1, the first
            // new part 2, the next 3.
            numbers.Add(layerName, 1);

            List<Guid> labeledDims = new List<Guid>();

            // Dimensions tagged with this curve's id are the candidates for label placement.
            List<RhinoObject> dimensions = doc.Objects.FindByUserString("NPDimFor", crvRef.ObjectId.ToString(), true).ToList();

            foreach (RhinoObject rhinoObject in instances.Where(r => r is InstanceObject))
            {
                string partNumber = (rhinoObject as InstanceObject).InstanceDefinition.Name;



                //Quantity
                if (BOM.ContainsKey(partNumber))
                {
                    // A repeat part adds one to its quantity string, parsed back as an integer.
                    BOM[partNumber] = (BOM[partNumber].Item1, (Convert.ToInt32(BOM[partNumber].Item2) + 1).ToString());
                }
                else
                {
                    // A new part gets the next mark, Count + 1, and quantity "1".
                    numbers.Add(partNumber, numbers.Count + 1);
                    BOM.Add(partNumber, (numbers[partNumber].ToString(), "1")); //Mark#, Quantity 

                }

                //labeling
                Dictionary<Guid, (Point3d, double)> dimToLabelDistList = new Dictionary<Guid, (Point3d, double)>();

                // The component's bounding-box centre is the point each dimension is measured
                // against.
                Point3d ptL2 = rhinoObject.Geometry.GetBoundingBox(true).Center;

                // Elbows are already counted above, but they get their dot at their own centre and
                // claim no dimension.
                if (partNumber.Contains("ELBOW")) //Elbow will be dealt with differently.
                {
                    doc.Objects.AddTextDot(BOM[partNumber].Item1, ptL2);
                    continue;
                }

                // Each instance, in the order found, claims the nearest dimension not yet claimed
                // by an earlier one.
                foreach (RhinoObject dim in dimensions)
                {
                    if (labeledDims.Contains(dim.Id))
                    {
                        continue; //if another dim already has this label then don't double up.
                    }

                    (dim as LinearDimensionObject).LinearDimensionGeometry.Get3dPoints(out Point3d dimPt1, out Point3d dimPt2, out Point3d _, out Point3d _, out Point3d _, out Point3d _);
                    Line fakeLine = new Line(dimPt1, dimPt2);
                    // The candidate label point is the midpoint between the dimension's two
                    // definition points.
                    Point3d ptL1 = fakeLine.ToNurbsCurve().PointAtNormalizedLength(0.5);

                    double dist = ptL1.DistanceTo(ptL2); //distance from label to component origin.

                    dimToLabelDistList.Add(dim.Id, (ptL1, dist));

                }
                // When every dimension is taken, the instance gets no label.
                if (dimToLabelDistList.Count == 0) { continue; }
                // The claimed dimension is recorded and the part's mark is dotted at its midpoint.
                labeledDims.Add(dimToLabelDistList.OrderBy(r => r.Value.Item2).First().Key);
                doc.Objects.AddTextDot(BOM[partNumber].Item1, dimToLabelDistList.OrderBy(r => r.Value.Item2).First().Value.Item1);

            }
            //Need to add labels to orphaned Dims

            foreach (RhinoObject orphanDim in dimensions.Where(r => !labeledDims.Contains(r.Id)))
            {
                if (labeledDims.Contains(orphanDim.Id))
                {
                    continue; //go ahead and skip if already labeled.
                }

                (orphanDim as LinearDimensionObject).LinearDimensionGeometry.Get3dPoints(out Point3d firstPt, out Point3d secondPt, out Point3d _, out Point3d _, out Point3d _, out Point3d _);
                Line fakeLine = new Line (firstPt, secondPt);
                Point3d midPt = fakeLine.ToNurbsCurve().PointAtNormalizedLength(0.5);
                // Dimensions no component claimed are labelled "1", the pipe's own mark.
                doc.Objects.AddTextDot("1", midPt);
            }




            return BOM;
        }

        /// <summary>
        /// takes in an objRef crv of a pipe and adds a textDot "1" at the middle of each of its segments.
        /// </summary>
        internal static void addTextDotsToSegments(ObjRef crvRef, RhinoDoc doc)
        {
            // Each segment returned by getSegments gets a "1" dot at its length midpoint.
            Curve[] segments = MP.getSegments(crvRef.ObjectId, null);
            foreach(Curve seg in segments) doc.Objects.AddTextDot("1", seg.PointAtNormalizedLength(0.5));
        }
    }
}
