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
        private static string[][] Rows(FormBOM form) =>
            Dialogs.Field<DataGridView>(form, "dgv").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString() ?? "").ToArray()).ToArray();

        /// <summary>The BOM's settings for a test: quantity column on, grouping by system, welded elbows as built.</summary>
        private static void BomSettings(bool bySystem = true, bool weldedElbowsTo45Or90 = false)
        {
            Properties.Settings.Default.addBOMColumnQuantity = true;
            Properties.Settings.Default.CategorizeBOMwrtSystems = bySystem;
            Properties.Settings.Default.categorizeWldElbowsAtBOM = weldedElbowsTo45Or90;
        }

        /// <summary>Closes the BOM form (its closing saves the settings) with the settings back at their defaults.</summary>
        private static void CloseBOM()
        {
            foreach (var form in Application.OpenForms.OfType<FormBOM>().ToList())
                form.Dispose();
            Properties.Settings.Default.Reset();
        }

        [Fact]
        public void CreateBOM_ListsPipeLengthsAndElbowCount_ImportDrawsGroupedTable()
        {
            Session.Start();
            Catalogue.Seed();
            BomSettings();
            Catalogue.MakePipe("0,0,0", "1000,0,0", "1000,1000,0", "2000,1000,0");
            Catalogue.MakePipe(Catalogue.PickPipe(Catalogue.Copper), "0,0,2000", "2000,0,2000");
            var doc = RhinoDoc.ActiveDoc;
            int before = doc.Objects.Count();
            try
            {
                var (result, _) = Session.Run("npCreateBOM");

                Assert.Equal(Result.Success, result);
                var form = Application.OpenForms.OfType<FormBOM>().Single();
                Assert.Equal(new[] {
                    new[] { "Ballast", "", "", "", "", "", "", "", "" },
                    new[] { "90' Elbow, Welded", "ST", "DN50", SteelDiaThk, "EN 10220", "PressureNotDefined", "", "0", "2" },
                    new[] { "PIPE", "CU", "DN65", CopperDiaThk, "", "", "", "2", "0" },
                    new[] { "PIPE", "ST", "DN50", SteelDiaThk, "", "", "", "2.7", "0" } }, Rows(form));
                Dialogs.Field<Button>(form, "btnImportDoc").PerformClick();
                var table = doc.Objects.Skip(before).ToList();
                Assert.Equal(5 * (2 + 1 + 9), table.Count(o => o.ObjectType == ObjectType.Curve));
                Assert.Equal(new[] { "Type", "Material", "Dimension", "DiaThk", "Standard", "Pressure", "PurchaseCode", "Length", "Quantity" },
                    table.OfType<TextObject>().Take(9).Select(t => t.TextGeometry.Text));
                Assert.Contains(table.OfType<TextObject>(), t => t.TextGeometry.Text == "2.7");
                var box = new BoundingBox(table.SelectMany(o => new[] { o.Geometry.GetBoundingBox(true).Min, o.Geometry.GetBoundingBox(true).Max }));
                Assert.Equal((new Point3d(0, -5 * 45, 0), new Point3d(2000, 0, 0)), (box.Min, box.Max));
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
            Session.Run("Line", "0,500,0\n100,500,0\n");
            Session.Run("Block", doc.Objects.Last().Id + "\n0,0,0\nPUMP\n");
            var pump = doc.Objects.Last();
            var notDefined = doc.Objects.First();
            notDefined.Attributes.SetUserString("NPDimension", "Not Defined");
            notDefined.CommitChanges();
            var dialogs = new Dialogs();
            BomSettings();

            var (stopped, _) = Session.Run("npCreateBOM", "", dialogs);
            notDefined.Attributes.SetUserString("NPDimension", "DN50");
            notDefined.CommitChanges();
            var (result, _) = Session.Run("npCreateBOM", "", dialogs);

            Assert.Equal((Result.Failure, Result.Success), (stopped, result));
            Assert.Equal(new[] { "Selected object(s) have 'Not Defined' dimension value! Please fix or hide them to get BOM table!",
                "Selected blocks are not added to the BOM table!" }, dialogs.Messages);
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
            Catalogue.MakePipe("0,0,0", "1000,0,0", "1642.7876,766.0444,0");
            Catalogue.MakePipe(Catalogue.PickPipe(systemName: "Bilge"), "0,0,2000", "1000,0,2000", "1642.7876,766.0444,2000");
            Func<string[][]> bom = () =>
            {
                Session.Run("npCreateBOM");
                var form = Application.OpenForms.OfType<FormBOM>().Single();
                var rows = Rows(form).Select(r => new[] { r[0], r[r.Length - 2], r[r.Length - 1] }).ToArray();
                form.Dispose();
                return rows;
            };
            try
            {
                BomSettings();
                var grouped = bom();
                BomSettings(bySystem: false, weldedElbowsTo45Or90: true);
                var categorised = bom();

                Assert.Equal(new[] { new[] { "Ballast", "", "" }, new[] { "50' Elbow, Welded", "0", "1" }, new[] { "PIPE", "1.9", "0" },
                    new[] { "Bilge", "", "" }, new[] { "50' Elbow, Welded", "0", "1" }, new[] { "PIPE", "1.9", "0" } }, grouped);
                Assert.Equal(new[] { new[] { "90' Elbow, Welded", "0", "2" }, new[] { "PIPE", "3.9", "0" } }, categorised);
            }
            finally { CloseBOM(); }
        }

        private static System.Collections.Generic.List<System.Collections.Generic.List<Guid>> GroupMembers(RhinoDoc doc) =>
            (System.Collections.Generic.List<System.Collections.Generic.List<Guid>>)doc.Groups.GetType()
                .GetField("Members", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(doc.Groups);
    }
}
