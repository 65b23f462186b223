/*
 * Shows a bill of materials, passed in as a dictionary of BOMInstance entries, in a grid, and can
 * also draw the same data into the active Rhino document as a table of lines and text. On load,
 * SetBOMColumns builds the grid columns from the user settings. Rows are then added either grouped
 * under system header rows or as one sorted list, and both the grid and the Rhino table sort with
 * DimensionSortKey. The Rhino export rereads bomData rather than the grid cells, but it takes its
 * column list from the grid, so both follow the column choice made in SetBOMColumns. The form's
 * position is restored from and saved to the user settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static GarvaVan.CmdCreateBOM;
using Rhino.Geometry;
using Rhino;
using System.Drawing.Drawing2D;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;
using GarvaVan.Logic.Handlers;

namespace GarvaVan
{
    
    public partial class FormBOM : Form
    {
        /// <summary>
        /// Keyed BOM entries. An entry whose key equals its own system value acts as the header of
        /// that system when rows are grouped.
        /// </summary>
        private Dictionary<string, BOMInstance> bomData;

        public FormBOM(Dictionary<string, BOMInstance> _bomData)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            // Manual placement replaces the designer's centre-screen start, so the saved position
            // (300, 300 by default) takes effect. FormBOM_FormClosing writes it back.
            StartPosition = FormStartPosition.Manual;
            Location = Properties.Settings.Default.lastPositionFormBOM;

            bomData = _bomData;
        }

        private void FormBOM_Load(object sender, EventArgs e)
        {
            // The columns must exist before GetRow runs, since GetRow clones the placeholder new
            // row, whose cells follow these columns.
            SetBOMColumns();
            if (Properties.Settings.Default.CategorizeBOMwrtSystems)
            {
                List<int> rowIDs = new List<int>();
                // Header entries are those whose key equals their system, sorted by key. Entries
                // whose system matches no header key are not shown in this mode.
                List<KeyValuePair<string, BOMInstance>> systemss = bomData.Where(r => r.Key == r.Value.system).OrderBy(r => r.Key).ToList();
                foreach (var System in systemss)
                {
                    // Header rows leave Length and Quantity empty. Their indices are kept so they
                    // can be styled once all rows are added.
                    rowIDs.Add(dgv.Rows.Add(GetRow(System, true)));

                    List<KeyValuePair<string, BOMInstance>> subBom1 = bomData.Where(r => r.Value.system == System.Key && r.Key != System.Key).ToList();
                    // Sorts by type, then material, then the leading number of the dimension: text
                    // before the first 'x' and the first '-', with the DN/D/ID/Ø/inch-mark
                    // prefixes stripped. For example "DN50x2-3" sorts as 50. If no number is left
                    // after stripping, it sorts as 0.
                    foreach(var el in subBom1.OrderBy(r => r.Value.type).ThenBy(r => r.Value.material).ThenBy(r => DimensionSortKey(r.Value.dimension)))
                        {
                            dgv.Rows.Add(GetRow(el));
                        }
                }
                foreach (int rowID in rowIDs)
                {
                    DataGridViewRow row = dgv.Rows[rowID];
                    row.DefaultCellStyle.ForeColor = Color.Black;
                    row.DefaultCellStyle.BackColor = Color.LightBlue;
                    row.Height = 40;
                    row.ReadOnly = true;
                    row.Resizable = DataGridViewTriState.False;
                }
            }
            else
            {
                foreach (var el in bomData.OrderBy(r => r.Value.type).ThenBy(r => r.Value.material).ThenBy(r => DimensionSortKey(r.Value.dimension)))
                {
                    dgv.Rows.Add(GetRow(el));
                }
            }
            // Sizes the grid to the sum of the current column widths plus 65, and the form 38
            // wider than that; the height is left unchanged. For example, columns of 250, 100 and
            // 100 give a grid 515 wide and a form 553 wide.
            int width = 0;
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                width += column.Width;
            }
            this.Size = new Size(width + 65 + 38, this.Size.Height);
            dgv.Size = new Size(width + 65, dgv.Size.Height);
        }

        /// <summary>
        /// DN and ID are removed before D so each goes as a whole. With D removed first, "DN50"
        /// would become "N50", fail to parse and sort as 0. As a worked case, "ID20-3" is cut to
        /// "ID20" and then to "20".
        /// </summary>
        private static double DimensionSortKey(string dimension)
        {
            string s = dimension.Split('x')[0].Split('-')[0].Replace("DN", "").Replace("ID", "").Replace("D", "").Replace("Ø", "").Replace("\"", "");
            double value;
            return double.TryParse(s, out value) ? value : 0;
        }

        private DataGridViewRow GetRow(KeyValuePair<string, BOMInstance> el, bool isLayerRow = false)
        {
            // Cloning the placeholder new row gives a row with one cell per grid column. This
            // needs AllowUserToAddRows to be true, as SetBOMColumns leaves it; otherwise Rows[0]
            // would be a data row or missing.
            DataGridViewRow row = (DataGridViewRow)dgv.Rows[0].Clone();
            int column = 0;
            // column advances only for enabled settings, in the same order SetBOMColumns adds the
            // columns, so each value lands in its own column.
            if (Properties.Settings.Default.addBOMColumnType) { row.Cells[column].Value = el.Value.type; column++; }
            if (Properties.Settings.Default.addBOMColumnMaterial) { row.Cells[column].Value = el.Value.material; column++; }
            if (Properties.Settings.Default.addBOMColumnDimension) { row.Cells[column].Value = el.Value.dimension; column++; }
            if (Properties.Settings.Default.addBOMColumnDiaThk) { row.Cells[column].Value = el.Value.diaThk; column++; }
            if (Properties.Settings.Default.addBOMColumnStandard) { row.Cells[column].Value = el.Value.standard; column++; }
            if (Properties.Settings.Default.addBOMColumnPressure) { row.Cells[column].Value = el.Value.pressure; column++; }
            if (Properties.Settings.Default.addBOMColumnPurchaseCode) { row.Cells[column].Value = el.Value.purchaseCode; column++; }
            if (!isLayerRow)
            {
                // Length is divided by 1000 and shown with at most one decimal: 2500 gives "2.5"
                // and 3000 gives "3".
                if (Properties.Settings.Default.addBOMColumnLength) { row.Cells[column].Value = (el.Value.length/1000.0).ToString("0.#"); column++; }
                if (Properties.Settings.Default.addBOMColumnQuantity) { row.Cells[column].Value = el.Value.count; column++; }
            }
            return row;
        }

        private void SetBOMColumns()
        {
            // Clears the designer columns and rebuilds only those enabled in settings. The order
            // here decides the column order in the grid, in the clipboard copy and in the drawn
            // table.
            // Mono's grid fails to size a cell-sized column added while its new row shows: the row is taken away
            // while the columns are set and comes back with one cell a column.
            dgv.AllowUserToAddRows = false;
            dgv.Columns.Clear();
            int totalWidth = 10;
            AddBOMColumn("Type", "Type", 250, Properties.Settings.Default.addBOMColumnType, ref totalWidth);
            AddBOMColumn("Material", "Material", 100, Properties.Settings.Default.addBOMColumnMaterial, ref totalWidth);
            AddBOMColumn("Dimension", "Dimension", 100, Properties.Settings.Default.addBOMColumnDimension, ref totalWidth);
            AddBOMColumn("DiaThk", "Dia x Thk", 100, Properties.Settings.Default.addBOMColumnDiaThk, ref totalWidth);
            AddBOMColumn("Standard", "Standard", 100, Properties.Settings.Default.addBOMColumnStandard, ref totalWidth);
            AddBOMColumn("Pressure", "Pressure", 100, Properties.Settings.Default.addBOMColumnPressure, ref totalWidth);
            AddBOMColumn("PurchaseCode", "PurchaseCode", 100, Properties.Settings.Default.addBOMColumnPurchaseCode, ref totalWidth);
            AddBOMColumn("Length", "Length (m)", 100, Properties.Settings.Default.addBOMColumnLength, ref totalWidth);
            AddBOMColumn("Quantity", "Quantity", 100, Properties.Settings.Default.addBOMColumnQuantity, ref totalWidth);
            dgv.AllowUserToAddRows = true;
        }

        private void AddBOMColumn(string columnName, string title, int width, bool doAdd, ref int totalWidth)
        {
            if (doAdd)
            {
                dgv.Columns.Add(GetDGVColumn(columnName, title, width));
                totalWidth += width;
            }
        }

        private DataGridViewColumn GetDGVColumn(string columnName, string title, int width)
        {
            DataGridViewColumn colum = new DataGridViewColumn();
            colum.Width = width;
            colum.Name = columnName;
            colum.HeaderText = title;
            // With AllCells the grid sizes the column to its content, so the width set above can
            // be replaced once rows are added.
            colum.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colum.CellTemplate = new DataGridViewTextBoxCell();
            return colum;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // Selecting every cell makes GetClipboardContent take the whole table. The copy mode
            // switched here to include headers stays in force after the click.
            dgv.SelectAll();
            dgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            DataObject copiedTable = dgv.GetClipboardContent();
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(copiedTable, true);
            csLogger.msgBox("Table copied to clipboard!");
        }

        private void btnImportDoc_Click(object sender, EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The table grows downward from y = 0. Its header row uses the grid's internal column
            // names, such as "DiaThk" or "PurchaseCode", not their header texts.
            int yOffset = 0;
            List<Guid> tableLinesList = new List<Guid>();
            List<string> columnNames = new List<string>();
            foreach (DataGridViewColumn c in dgv.Columns)
                columnNames.Add(c.Name);
            (yOffset, tableLinesList) = AddTableRow(columnNames, columnNames, yOffset, tableLinesList);
            if (Properties.Settings.Default.CategorizeBOMwrtSystems)
            {
                // This uses the same grouping and order as FormBOM_Load but is rebuilt from
                // bomData, so edits typed into the grid are not drawn. Header entries here fill
                // every column, Length and Quantity included.
                List<KeyValuePair<string, BOMInstance>> systemss = bomData.Where(r => r.Key == r.Value.system).OrderBy(r => r.Key).ToList();
                foreach (var System in systemss)
                {
                    (yOffset, tableLinesList) = AddTableRow(columnNames, GetColumnValues(System, columnNames), yOffset, tableLinesList);

                    List<KeyValuePair<string, BOMInstance>> subBom1 = bomData.Where(r => r.Value.system == System.Key && r.Key != System.Key).ToList();
                    foreach (var el in subBom1.OrderBy(r => r.Value.type).ThenBy(r => r.Value.material).ThenBy(r => DimensionSortKey(r.Value.dimension)))
                    {
                        (yOffset, tableLinesList) = AddTableRow(columnNames, GetColumnValues(el, columnNames), yOffset, tableLinesList);
                    }
                }
            }
            else
            {
                foreach (var el in bomData.OrderBy(r => r.Value.type).ThenBy(r => r.Value.material).ThenBy(r => DimensionSortKey(r.Value.dimension)))
                {
                    (yOffset, tableLinesList) = AddTableRow(columnNames, GetColumnValues(el, columnNames), yOffset, tableLinesList);
                }
            }
            // Every line and text id is grouped so the table moves as one, and then the view zooms
            // to it from the top.
            doc.Groups.Add(tableLinesList);
            csCameraHandler.ZoomCurvesTopView(doc, tableLinesList);
            doc.Views.Redraw();
        }

        private List<string> GetColumnValues(KeyValuePair<string, BOMInstance> el, List<string> columnNames)
        {
            List<string> colValues = new List<string>();
            foreach (string columnName in columnNames)
            {
                // Values follow the order of columnNames. Each known name adds exactly one value,
                // which AddTableRow needs because it indexes values by column position.
                if (columnName == "Type")
                    colValues.Add(el.Value.type);
                if (columnName == "Material")
                    colValues.Add(el.Value.material);
                if (columnName == "Dimension")
                    colValues.Add(el.Value.dimension);
                if (columnName == "DiaThk")
                    colValues.Add(el.Value.diaThk);
                if (columnName == "Length")
                    colValues.Add((el.Value.length/1000.0).ToString("0.#"));
                if (columnName == "Quantity")
                    colValues.Add(el.Value.count.ToString());
                if (columnName == "Standard")
                    colValues.Add(el.Value.standard);
                if (columnName == "Pressure")
                    colValues.Add(el.Value.pressure);
                if (columnName == "PurchaseCode")
                    colValues.Add(el.Value.purchaseCode);
            }
            return colValues;
        }

        /// <summary>
        /// Draws one table row with its top edge at yOffset and returns the y of its bottom edge,
        /// 45 lower, for the next row. Widths are in units of columnWidth (100): the Type column
        /// takes 4 units and any other column 2, so Type, Material and Length give 8 units, a row
        /// 800 wide.
        /// </summary>
        private (int, List<Guid>) AddTableRow(List<string> columnNames, List<string> values, int yOffset, List<Guid> tableGuids)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int textHeight = 20;
            int padding = 10;
            int rowHeight = 45;
            int columnWidth = 100;
            //figure out wtable width
            int tableWidth = 0;
            foreach (string columnName in columnNames)
            {
                if (columnName == "Type")
                    tableWidth += 4;
                else
                    tableWidth += 2;
            }
            //add table outline
            Line horizontalLineRowTop = new Line(new Point3d(0, yOffset, 0), new Point3d((tableWidth*columnWidth), yOffset, 0));
            tableGuids.Add(doc.Objects.AddLine(horizontalLineRowTop));
            Line horizontalLineRowBottom = new Line(new Point3d(0, yOffset - rowHeight, 0), new Point3d((tableWidth * columnWidth), yOffset - rowHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(horizontalLineRowBottom));
            List<Line> verticalLines = new List<Line>();
            Line verticalLineFirst = new Line(new Point3d(0, yOffset, 0), new Point3d(0, yOffset - rowHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(verticalLineFirst));
            verticalLines.Add(verticalLineFirst);
            //add table columns
            int headerOffset = 0;
            int index = 0;
            // headerOffset is the running right edge of the current column. Its vertical line is
            // added before the text, so verticalLines[index] is the left edge of the same column,
            // the first being the line at x = 0.
            foreach (string columnName in columnNames)
            {
                if (columnName == "Type")
                    headerOffset += 4;
                else
                    headerOffset += 2;
                Line verticalColumnLine = new Line(new Point3d((columnWidth * headerOffset), yOffset, 0), new Point3d((columnWidth * headerOffset), yOffset - rowHeight, 0));
                tableGuids.Add(doc.Objects.AddLine(verticalColumnLine));
                verticalLines.Add(verticalColumnLine);
                // Text is anchored at the cell's bottom-left corner, where the bottom line meets
                // the column's left edge.
                tableGuids.Add(addText(values[index], horizontalLineRowBottom, verticalLines[index], textHeight, padding));
                index++;
            }
            return (yOffset - rowHeight, tableGuids);
        }

        private Guid addText(string text, Line h1, Line v1, int textHeight, int padding)
        {
            double a, b;
            // The intersection parameter on h1 gives the cell corner, which is then moved up and
            // right by padding.
            Rhino.Geometry.Intersect.Intersection.LineLine(h1, v1, out a, out b);
            Point3d pt = h1.PointAt(a);
            pt.X = pt.X + padding;
            pt.Y = pt.Y + padding;

            // v1 runs from the top of the row downward, so its reversed direction makes the
            // plane's y axis point up and the text read upright along h1.
            Plane p = new Plane(pt, h1.Direction, -v1.Direction);

            // Empty or null text adds no object and returns Guid.Empty.
            if (text == "" || text == null)
                return Guid.Empty;
            Guid guid = RhinoDoc.ActiveDoc.Objects.AddText(text, p, textHeight, "Arial", false, false, TextJustification.BottomLeft);
            RhinoObject txtItem = RhinoDoc.ActiveDoc.Objects.FindId(guid);
            // Colour and plot colour are set to black on the object itself, independent of its
            // layer. CommitChanges writes the changed attributes back into the document.
            txtItem.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            txtItem.Attributes.ObjectColor = Color.Black;
            txtItem.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            txtItem.Attributes.PlotColor = Color.Black;
            txtItem.CommitChanges();
            return guid;
        }

        private void FormBOM_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The position is saved on every close, so the constructor reopens the form at the
            // same place.
            Properties.Settings.Default.lastPositionFormBOM = Location;
            Properties.Settings.Default.Save();
        }
    }
}
