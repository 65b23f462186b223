/*
 * Runs the bill-of-materials and spool commands end to end through Session.Run, feeding scripted
 * command-line answers and a Dialogs object that records messages or drives forms, then checks the
 * form grids, document objects, page views and written files that result. Each test starts a fresh
 * session and seeds the catalogue. The spool tests all build on MakeSpoolLayouts, which also seeds
 * a drafting standard and presses the spool manager's buttons in a fixed order: isometry, spool,
 * edit, layouts. Any persisted setting a test changes is put back in a finally block or in
 * CloseBOM, so the next test starts from defaults.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The bill of materials and spool jobs (npCreateBOM, npSpoolManager, npShowChangedSpools, npAddSpoolCoordinate,
    /// npCreateSpoolPdf) on pipes built with npMakePipe, and the rules they rest on.
    /// </summary>
    public class SpoolTests
    {
        /// <summary>
        /// Reads the BOM grid through the form's private "dgv" field and skips the new-row
        /// placeholder. Null cells become "", so rows compare as plain string arrays and a system
        /// heading row appears as its name followed by empty strings.
        /// </summary>
        private static string[][] Rows(FormBOM form) =>
            Dialogs.Field<DataGridView>(form, "dgv").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString() ?? "").ToArray()).ToArray();

        /// <summary>The BOM's settings for a test: quantity column on, grouping by system, welded elbows as built.</summary>
        private static void BomSettings(bool bySystem = true, bool weldedElbowsTo45Or90 = false)
        {
            // These persisted settings are read by npCreateBOM. All three are set on every call,
            // so values left by an earlier test cannot leak in.
            Properties.Settings.Default.addBOMColumnQuantity = true;
            Properties.Settings.Default.CategorizeBOMwrtSystems = bySystem;
            Properties.Settings.Default.categorizeWldElbowsAtBOM = weldedElbowsTo45Or90;
        }

        /// <summary>Closes the BOM form, with the BOM's settings back at their defaults.</summary>
        private static void CloseBOM()
        {
            // ToList copies the open forms first, because disposing a form removes it from
            // Application.OpenForms while that collection is being enumerated.
            foreach (var form in Application.OpenForms.OfType<FormBOM>().ToList())
                form.Dispose();
            // Restores grouping on and elbow categorising off. The quantity column is then turned
            // off separately, because BomSettings always turns it on.
            BomSettings(true, false);
            Properties.Settings.Default.addBOMColumnQuantity = false;
        }

        [Fact]
        public void CreateBOM_ListsPipeLengthsAndElbowCount_ImportDrawsGroupedTable()
        {
            // A fresh session and a reseeded catalogue give this test an empty document and known
            // catalogue rows.
            Session.Start();
            Catalogue.Seed();
            BomSettings();
            // a document with no piping layer yet gives an empty BOM
            Assert.Equal(Result.Success, Session.Run("npCreateBOM").result);
            // Even the empty run leaves a FormBOM open. It has to be disposed so that the later
            // Single() finds only the form from the next run.
            Application.OpenForms.OfType<FormBOM>().Single().Dispose();
            // The steel centreline is 1000 + 1000 + 1000 = 3000 mm with two right-angle corners.
            // The copper pipe that follows is one straight 2000 mm run.
            Catalogue.MakePipe("0,0,0", "1000,0,0", "1000,1000,0", "2000,1000,0");
            Catalogue.MakePipe(Catalogue.PickPipe(Catalogue.Copper), "0,0,2000", "2000,0,2000");
            var doc = RhinoDoc.ActiveDoc;
            // The object count taken now lets Skip(before) isolate exactly the objects the import
            // adds.
            int before = doc.Objects.Count();
            try
            {
                var (result, _) = Session.Run("npCreateBOM");

                Assert.Equal(Result.Success, result);
                var form = Application.OpenForms.OfType<FormBOM>().Single();
                // Rows sit under the "Ballast" heading and sort elbow before PIPE, then CU before
                // ST. Lengths are in metres: copper shows 2 for its 2000 mm, while steel's 3000 mm
                // centreline shows 2.7, so 300 mm of it is not counted as pipe where the two
                // welded elbows sit.
                Assert.Equal(new[] {
                    new[] { "Ballast", "", "", "", "", "", "", "", "" },
                    new[] { "90' Elbow, Welded", "ST", "DN50", SteelDiaThk, "EN 10220", "PressureNotDefined", "", "0", "2" },
                    new[] { "PIPE", "CU", "DN65", CopperDiaThk, "EN 10220", "PressureNotDefined", "", "2", "0" },
                    new[] { "PIPE", "ST", "DN50", SteelDiaThk, "EN 10220", "PressureNotDefined", "", "2.7", "0" } }, Rows(form));
                // Importing draws the grid as lines and texts in the document itself.
                Dialogs.Field<Button>(form, "btnImportDoc").PerformClick();
                var table = doc.Objects.Skip(before).ToList();
                // Five table rows (the column headers plus the four grid rows) each contribute 2 +
                // 1 + 9 = 12 curves.
                Assert.Equal(5 * (2 + 1 + 9), table.Count(o => o.ObjectType == ObjectType.Curve));
                Assert.Equal(new[] { "Type", "Material", "Dimension", "DiaThk", "Standard", "Pressure", "PurchaseCode", "Length", "Quantity" },
                    table.OfType<TextObject>().Take(9).Select(t => t.TextGeometry.Text));
                Assert.Contains(table.OfType<TextObject>(), t => t.TextGeometry.Text == "2.7");
                var box = new BoundingBox(table.SelectMany(o => new[] { o.Geometry.GetBoundingBox(true).Min, o.Geometry.GetBoundingBox(true).Max }));
                // Five rows 45 high stack downward from y = 0, so the table spans from (0, -225)
                // to (2000, 0).
                Assert.Equal((new Point3d(0, -5 * 45, 0), new Point3d(2000, 0, 0)), (box.Min, box.Max));
                // Every imported object belongs to one single group, read through the private
                // member list.
                Assert.Equal(table.Count, GroupMembers(doc).Single().Count);
            }
            finally { CloseBOM(); }
        }

        [Fact]
        public void CreateBOM_NotDefinedDimensionStopsWithItsMessage_UnknownBlocksSelected()
        {
            Session.Start();
            Catalogue.Seed();
            Catalogue.MakePipe("0,0,0", "1000,0,0");
            var doc = RhinoDoc.ActiveDoc;
            // A plain line turned into a block named PUMP gives an instance with no catalogue
            // data.
            Session.Run("Line", "0,500,0\n100,500,0\n");
            Session.Run("Block", doc.Objects.Last().Id + "\n0,0,0\nPUMP\n");
            var pump = doc.Objects.Last();
            // The first document object gets a 'Not Defined' dimension, which npCreateBOM must
            // refuse.
            var notDefined = doc.Objects.First();
            notDefined.Attributes.SetUserString("NPDimension", "Not Defined");
            notDefined.CommitChanges();
            var dialogs = new Dialogs();
            BomSettings();

            // The same Dialogs is used for both runs, so its Messages hold the two messages in
            // order. The dimension is set back to DN50 between runs so that the second run can
            // succeed.
            var (stopped, _) = Session.Run("npCreateBOM", "", dialogs);
            notDefined.Attributes.SetUserString("NPDimension", "DN50");
            notDefined.CommitChanges();
            var (result, _) = Session.Run("npCreateBOM", "", dialogs);

            Assert.Equal((Result.Failure, Result.Success), (stopped, result));
            Assert.Equal(new[] { "Selected object(s) have 'Not Defined' dimension value! Please fix or hide them to get BOM table!",
                "Selected blocks are not added to the BOM table!" }, dialogs.Messages);
            // On success the unknown block is left selected, which shows the user what the table
            // lacks.
            Assert.Equal(new[] { pump.Id }, doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id));
            CloseBOM();
        }

        [Fact]
        public void BOM_GroupsRowsUnderTheirSystem_WeldedElbowsCategorisedTo45Or90()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.PipeSystem.Add(new PipeSystem { ID = 2, Name = "Bilge", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // The second leg goes from (1000,0) to (1642.7876,766.0444): that is length 1000 at
            // 50° (cos 50° ≈ 0.6428, sin 50° ≈ 0.7660). This gives a 50° welded elbow and a 2000
            // mm centreline, which the BOM shows as 1.9.
            Catalogue.MakePipe("0,0,0", "1000,0,0", "1642.7876,766.0444,0");
            // The same shape in the Bilge system, 2000 higher, so grouping has two systems to
            // separate.
            Catalogue.MakePipe(Catalogue.PickPipe(systemName: "Bilge"), "0,0,2000", "1000,0,2000", "1642.7876,766.0444,2000");
            Func<string[][]> bom = () =>
            {
                Session.Run("npCreateBOM");
                var form = Application.OpenForms.OfType<FormBOM>().Single();
                // Only the type and the last two columns (length, quantity) are kept per row.
                var rows = Rows(form).Select(r => new[] { r[0], r[r.Length - 2], r[r.Length - 1] }).ToArray();
                form.Dispose();
                return rows;
            };
            try
            {
                BomSettings();
                var grouped = bom();
                // The second run has no system grouping and categorises welded elbows. The two 50°
                // elbows merge into one 90° row of quantity 2, and the pipe row reads 3.9, not 1.9
                // + 1.9.
                BomSettings(bySystem: false, weldedElbowsTo45Or90: true);
                var categorised = bom();

                Assert.Equal(new[] { new[] { "Ballast", "", "" }, new[] { "50' Elbow, Welded", "0", "1" }, new[] { "PIPE", "1.9", "0" },
                    new[] { "Bilge", "", "" }, new[] { "50' Elbow, Welded", "0", "1" }, new[] { "PIPE", "1.9", "0" } }, grouped);
                Assert.Equal(new[] { new[] { "90' Elbow, Welded", "0", "2" }, new[] { "PIPE", "3.9", "0" } }, categorised);
            }
            finally { CloseBOM(); }
        }

        [Fact]
        public void BOM_BySystemKeepsEachSystemsInsulation_InchDimensionSortsFirst()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.PipeSystem.Add(new PipeSystem { ID = 2, Name = "Bilge", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // Both pipes carry 25 insulation: the Ballast pipe is 1000 mm long and the Bilge pipe
            // 2000 mm.
            Catalogue.MakePipe(Catalogue.PickPipe(insulation: "25"), "0,0,0", "1000,0,0");
            var (bilge, _) = Catalogue.MakePipe(Catalogue.PickPipe(insulation: "25", systemName: "Bilge"), "0,0,2000", "2000,0,2000");
            Func<string[]> bom = () =>
            {
                Session.Run("npCreateBOM");
                var form = Application.OpenForms.OfType<FormBOM>().Single();
                // Each row becomes type, dimension and length joined by spaces, so heading rows
                // end in two spaces.
                var rows = Rows(form).Select(r => r[0] + " " + r[2] + " " + r[r.Length - 2]).ToArray();
                form.Dispose();
                return rows;
            };
            try
            {
                BomSettings();
                var bySystem = bom();
                // The Bilge pipe is given an inch dimension, so it no longer shares DN50 rows with
                // the Ballast pipe.
                var inch = RhinoDoc.ActiveDoc.Objects.FindId(bilge);
                inch.Attributes.SetUserString("NPDimension", "1/2\"");
                inch.CommitChanges();
                BomSettings(bySystem: false);
                var withInch = bom();

                // Under grouping, each system keeps its own insulation row, whose length equals
                // that system's pipe length.
                Assert.Equal(new[] { "Ballast  ", "INS25 Insulation DN50 1", "PIPE DN50 1", "Bilge  ", "INS25 Insulation DN50 2", "PIPE DN50 2" }, bySystem);
                // Without grouping, the 1/2" rows sort ahead of the DN50 rows within each type.
                Assert.Equal(new[] { "INS25 Insulation 1/2\" 2", "INS25 Insulation DN50 1", "PIPE 1/2\" 2", "PIPE DN50 1" }, withInch);
            }
            finally { CloseBOM(); }
        }

        /// <summary>
        /// Reads the private "Members" field of doc.Groups by reflection, giving one list of object
        /// ids for each group.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.List<Guid>> GroupMembers(RhinoDoc doc) =>
            (System.Collections.Generic.List<System.Collections.Generic.List<Guid>>)doc.Groups.GetType()
                .GetField("Members", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(doc.Groups);
    
        /// <summary>A drafting standard of one paper size (A3): a frame and a title block with its named texts, a line type the document lacks.</summary>
        private static void SeedDrafting()
        {
            // The legend maps geometry to attributes. It holds a closed frame from (5,5) to
            // (415,292) and a divider at x = 330 rising from y = 5 to 60.
            var legend = new System.Collections.Generic.Dictionary<GeometryBase, ObjectAttributes>
            {
                { new Polyline(new[] { new Point3d(5, 5, 0), new Point3d(415, 5, 0), new Point3d(415, 292, 0), new Point3d(5, 292, 0), new Point3d(5, 5, 0) }).ToNurbsCurve(), new ObjectAttributes() },
                { new Polyline(new[] { new Point3d(330, 5, 0), new Point3d(330, 60, 0) }).ToNurbsCurve(), new ObjectAttributes() },
            };
            var doc = RhinoDoc.ActiveDoc;
            // Five named texts stand at x = 335, 10 apart from y = 50 down to y = 10. Each is
            // added only to obtain its geometry, then deleted, so the document stays empty.
            foreach (var (name, y) in new[] { ("Project", 50), ("Drawing", 40), ("Paper", 30), ("DwgNo", 20), ("DrawnBy", 10) })
            {
                var id = doc.Objects.AddText(name, new Plane(new Point3d(335, y, 0), Vector3d.ZAxis), 3, "Arial", false, false, TextJustification.BottomLeft);
                legend.Add(doc.Objects.FindId(id).Geometry, new ObjectAttributes { Name = name });
                doc.Objects.Delete(id, true);
            }
            // A serialize and deserialize round trip copies the current dimension style, so
            // renaming the copy leaves the document's own style unchanged.
            var style = (DimensionStyle)Deserialize(Serialize(doc.DimStyles.Current));
            style.Name = "NTL-DIM-1/30";
            using (var db = new draftingEntities())
            {
                // All three rows fall under the standard name "Valvivel", which later appears as
                // the DrawnBy text on the layout.
                db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = "Legend", Name = "A3-YATAY", Data = Serialize(legend) });
                db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = "DimensionStyle", Name = style.Name, Data = Serialize(style) });
                // The document's "Dashed" line type is stored under a name the document lacks, so
                // creating layouts has to add NTL-DASHED.
                db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = "LineType", Name = "NTL-DASHED", Data = Serialize(doc.Linetypes.FindName("Dashed")) });
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Writes an object graph to a byte array with BinaryFormatter, for the Data column of the
        /// drafting rows.
        /// </summary>
        private static byte[] Serialize(object data)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, data);
                return stream.ToArray();
            }
        }

        private static object Deserialize(byte[] data) => csMethods.DeserializeFromBytes(data);

        /// <summary>
        /// A pipe with one elbow, system Ballast with spool code BA and the drafting rows; through npSpoolManager its
        /// isometry is added, all its objects made one spool (an Edit Spool whose pick is cancelled leaves it so), and
        /// its layouts created with these answers to the penetration prompt. The layout-creation answers may set
        /// options (AddCutLengthsForWelded toggles and saves its setting, which the end of the run sets back).
        /// </summary>
        private static (Guid curve, Dialogs dialogs) MakeSpoolLayouts(string layoutAnswers = "\n")
        {
            Session.Start();
            Catalogue.Seed();
            SeedDrafting();
            // An empty frame list and a frame spacing of 600 fix how ship locations read: x = 1000
            // becomes frame 1 plus 400, so leaders show "FR1+400".
            Properties.Settings.Default.framePositions = "";
            Properties.Settings.Default.showDimFrameSpace = 600;
            Properties.Settings.Default.showDimZReference = 0;
            using (var ctx = new pipingEntities())
            {
                // Spool code BA on the only system gives the isometry name BA10 and the spool name
                // BA10_1.
                ctx.PipeSystem.Single().SpoolCode = "BA";
                ctx.SaveChanges();
            }
            var (curve, _) = Catalogue.MakePipe("0,0,0", "1000,0,0", "1000,1000,0");
            var doc = RhinoDoc.ActiveDoc;
            Session.Run("npSpoolManager");
            var form = Application.OpenForms.OfType<View.Forms.FormSpoolManager>().Single();
            var dialogs = new Dialogs();
            // The error file lives on the Desktop. The folder is created, and any old file is
            // deleted, so a later check sees only a file written by this run.
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            System.IO.File.Delete(ErrorFile);
            try
            {
                // Running the clicks inside dialogs.Run captures any message box they raise into
                // dialogs.Messages.
                dialogs.Run(() =>
                {
                    Click(form, "btnAddIsometry", curve + "\n");
                    // Clearing the selection left by the isometry pick makes the spool pick start
                    // from nothing.
                    doc.Objects.UnselectAll();
                    // The curve and all its parts are given as one space-separated answer, so one
                    // spool holds every object.
                    Click(form, "btnAddSpool", string.Join(" ", new[] { curve }.Concat(Parts(curve).Select(p => p.Id))) + "\n");
                    // Escape cancels Edit Spool's pick, which must leave the spool as it was.
                    Click(form, "btnEditSpool", "Esc\n");
                    Click(form, "btnCreateLayouts", layoutAnswers);
                });
            }
            finally
            {
                form.Dispose();
                // The option answer "AddCutLengthsForWelded" toggles and saves this setting, so it
                // is reset here even when a click throws.
                Properties.Settings.Default.spoolAddCutLengthsForWelded = "No";
            }
            return (curve, dialogs);
        }

        [Fact]
        public void SpoolManager_AddsIsometryAndSpool_CreatesLayoutWithDrawingTablesAndLegend()
        {
            var (curve, dialogs) = MakeSpoolLayouts();
            var doc = RhinoDoc.ActiveDoc;

            // The whole run raises no message and writes no error file.
            Assert.Empty(dialogs.Messages);
            Assert.False(System.IO.File.Exists(ErrorFile));
            // The curve and each of its parts carry both the isometry name and the spool name.
            Assert.All(new[] { curve }.Concat(Parts(curve).Select(p => p.Id)), id => Assert.Equal(("BA10", "BA10_1"),
                (doc.Objects.FindId(id).Attributes.GetUserString("NPSpoolIsometryName"), doc.Objects.FindId(id).Attributes.GetUserString("NPSpoolName"))));
            var pages = doc.Views.GetPageViews();
            // Layouts are named after the paper size with a counter: first the spool drawing, then
            // the isometry sheet.
            Assert.Equal(new[] { ("A3_1", "SPOOL NR_BA10_1"), ("A3_2", "ISO SPOOL BA10") }, pages.Select(v => (v.PageName, DrawingText(doc, v))));
            var onPage = doc.Objects.Where(o => o.Attributes.ViewportId == pages[0].ActiveViewportID).ToList();
            Assert.Equal(new[] { "A3", "SPOOL NR_BA10_1", "Valvivel" }, new[] { "Paper", "Drawing", "DrawnBy" }.Select(n => (onPage.Single(o => o.Attributes.Name == n) as TextObject).TextGeometry.Text));
            Assert.Equal(new[] { "ModelView", "AxisView", "Spool3DView" }, onPage.OfType<DetailViewObject>().Select(d => d.Attributes.Name));
            // The unnamed texts form the parts table: four headers, then one row per part. The
            // pipe row gives the full 2000 mm centreline, and the elbow row gives quantity 1 with
            // a blank length.
            Assert.Equal(new[] { "No", "Description", "Quantity", "Length(mm)", "1", "Pipe DN50_ST_60.3x2.9", " ", "2000.0", "2", "DN50, ST, 60.3x2.9, 90ELBOW", "1", " " },
                onPage.OfType<TextObject>().Where(t => t.Attributes.Name == null || t.Attributes.Name == "").Select(t => t.TextGeometry.Text));
            Assert.NotNull(doc.Linetypes.FindName("NTL-DASHED"));
            Assert.Contains(doc.Objects.OfType<DetailViewObject>(), d => d.Attributes.Name == "SpoolIsoView" && d.Attributes.ViewportId == pages[1].ActiveViewportID);
            Assert.Contains(doc.Objects.OfType<TextObject>(), t => t.TextGeometry.Text == "Spool Number: BA10_1");
            Assert.Contains(doc.Objects.OfType<LeaderObject>(), l => l.LeaderGeometry.Text.StartsWith("FR1+400"));
        }

        [Fact]
        public void SpoolLayout_WeldedSegmentsCutLengthIsSegmentLessItsElbowsStraightPart()
        {
            // The first answer toggles the cut-length option, and the empty answer then confirms
            // the penetration prompt.
            MakeSpoolLayouts("AddCutLengthsForWelded\n\n");

            var page = RhinoDoc.ActiveDoc.Views.GetPageViews()[0];
            var texts = RhinoDoc.ActiveDoc.Objects.OfType<TextObject>().Where(t => t.Attributes.ViewportId == page.ActiveViewportID).Select(t => t.TextGeometry.Text).ToList();
            // Each 1000 mm segment gets a cut length of 924, so the elbow's straight part takes 76
            // mm from each segment.
            Assert.Equal(new[] { "<1>", "924", "<2>", "924" }, texts.SkipWhile(t => t != "<1>").Take(4));
        }

        [Fact]
        public void ShowChangedSpools_NoneGivesItsMessage_MovedPartOfADrawnSpoolIsListed()
        {
            var (curve, _) = MakeSpoolLayouts();
            var doc = RhinoDoc.ActiveDoc;
            var dialogs = new Dialogs();
            // This run comes before any change, so it can only report that no spools have changed.
            Session.Run("npShowChangedSpools", "", dialogs);
            var segment = Parts(curve).First(p => p.ObjectType == ObjectType.Brep);

            // Moving a pipe body 100 up changes a part of the drawn spool BA10.
            Session.Run("Move", segment.Id + "\n0,0,0\n0,0,100\n");
            var (result, _) = Session.Run("npShowChangedSpools", "", dialogs);

            Assert.Equal(Result.Success, result);
            // Only the first run's message is recorded; the second run opens the list form
            // instead.
            Assert.Equal(new[] { "There are no changed spools in the document!" }, dialogs.Messages);
            var form = Application.OpenForms.OfType<View.Forms.FormChangedSpools>().Single();
            var list = Dialogs.Field<ListBox>(form, "lbSpools");
            Assert.Equal(new[] { "BA10" }, list.Items.Cast<string>());
            list.SelectedIndex = 0;
            // Removing the selected entry clears it from the stored changed-spool codes.
            Dialogs.Field<Button>(form, "btnRemove").PerformClick();
            form.Dispose();
            Assert.Empty(View.Forms.FormChangedSpools.GetChangedSpoolCodes());
        }

        [Fact]
        public void AddSpoolCoordinate_LeadersAtPickedPointsOfTheIsometryCurveGiveTheirShipLocation()
        {
            MakeSpoolLayouts();
            var doc = RhinoDoc.ActiveDoc;
            // The isometry curve is found as the first object carrying the NPXMovement user
            // string.
            var isoCurve = doc.Objects.First(o => o.Attributes.GetUserString("NPXMovement") != null);
            var (start, end) = ((isoCurve.Geometry as Curve).PointAtStart, (isoCurve.Geometry as Curve).PointAtEnd);
            int before = doc.Objects.Count();

            // The answers are the curve, then its start and end points as x,y,z, then an empty
            // line to end the picking.
            var (result, _) = Session.Run("npAddSpoolCoordinate", isoCurve.Id + "\n" + start.X + "," + start.Y + "," + start.Z + "\n" + end.X + "," + end.Y + "," + end.Z + "\n\n");

            Assert.Equal(Result.Success, result);
            var leaders = doc.Objects.Skip(before).OfType<LeaderObject>().Select(l => l.LeaderGeometry.Text.Split('\n')[0].Trim()).ToArray();
            // Only the first line of each leader is compared, sorted so that the order of creation
            // does not matter. The start at x = 0 reads FR0+0 and the end reads FR1+400.
            Assert.Equal(new[] { "FR0+0", "FR1+400" }, leaders.OrderBy(t => t));
        }

        [Fact]
        public void CreateSpoolPdf_MergesThePickedIsometrysLayoutsOnePageEach()
        {
            MakeSpoolLayouts();
            // A new folder for each run keeps an old merged PDF from being read.
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GarvaVanTests", Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            Properties.Settings.Default.spoolPDFPath = folder;
            // Only the layout-select form is driven: its first isometry is checked and Select is
            // pressed. Any other form is left alone.
            var dialogs = new Dialogs { OnForm = form =>
            {
                if (!(form is View.Forms.FormSpoolLayoutSelect)) return;
                Dialogs.Field<CheckedListBox>(form, "clbItems").SetItemChecked(0, true);
                Dialogs.Field<Button>(form, "btnSelect").PerformClick();
            } };
            try
            {
                var (result, _) = Session.Run("npCreateSpoolPdf", "", dialogs);

                Assert.Equal(Result.Success, result);
                var merged = System.IO.Path.Combine(folder, "Spools - BA10.pdf");
                var reader = new iTextSharp.text.pdf.PdfReader(merged);
                // The merged file holds one page for each of the isometry's two layouts.
                Assert.Equal(2, reader.NumberOfPages);
                var size = reader.GetPageSize(1);
                // The page size, in points, is rounded to whole numbers so that tiny float
                // differences do not matter.
                Assert.Equal((1188, 842), ((int)Math.Round(size.Width), (int)Math.Round(size.Height)));
                reader.Close();
            }
            finally { Properties.Settings.Default.spoolPDFPath = ""; }
        }

        /// <summary>Clicks a button of a form whose click reads the command line, with these answers.</summary>
        private static void Click(Form form, string button, string answers)
        {
            // The button's handler reads its prompts from the command line, so the scripted
            // answers have to be in place before the click.
            RhinoApp.CommandLineIn = new System.IO.StringReader(answers);
            Dialogs.Field<Button>(form, button).PerformClick();
        }

        private static string ErrorFile => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "GarvaVanError.txt");

        /// <summary>
        /// Single throws unless exactly one text named "Drawing" lies on the page's viewport.
        /// </summary>
        private static string DrawingText(RhinoDoc doc, Rhino.Display.RhinoPageView page) =>
            doc.Objects.OfType<TextObject>().Single(t => t.Attributes.Name == "Drawing" && t.Attributes.ViewportId == page.ActiveViewportID).TextGeometry.Text;
    }
}
