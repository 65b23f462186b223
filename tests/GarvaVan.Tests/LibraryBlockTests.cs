/*
 * Checks the library-geometry commands against a fresh test database filled by SeedComponents.
 * Block instances are edited in the Rhino document, written back through the commands, and
 * compared as bounding boxes of the deserialized Data. Access depends on csDbConfig.companyCodeID,
 * which each test sets before the runs it expects to pass. The admin commands pass only with 0,
 * and npUpdateGeometryInLibrary passes here for a row that the current company added. Inserted or
 * written instances are read back from the active document to check their insertion points.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.ComponentTests;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The library-geometry jobs: a library block inserted (npGetBlock), an edited block's geometry written back to its
    /// Block or Valve row (npUpdateGeometryInLibrary for the company's own rows, npUpdateBlock and
    /// npUpdateValveInLibrary for company 0), the reducers inserted at the origin, and the gates' refusals.
    /// </summary>
    public class LibraryBlockTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>The box that the stored geometry spans.</summary>
        static BoundingBox StoredBox(byte[] data)
        {
            // Starting from BoundingBox.Empty, Union grows the box by each geometry, so data with
            // no geometry yields an empty box.
            var box = BoundingBox.Empty;
            // .Value throws when the data does not deserialize to a pair of a geometry array and
            // attributes.
            foreach (var geometry in (csMethods.DeserializeFromBytes(data) as (GeometryBase[] geos, ObjectAttributes attrs)?).Value.geos)
                box.Union(geometry.GetBoundingBox(true));
            return box;
        }

        /// <summary>
        /// Single throws unless exactly one row has that name.
        /// </summary>
        static byte[] BlockData(string name) { using (var ctx = new pipingEntities()) return ctx.Block.Single(r => r.Name == name).Data; }

        static byte[] ValveData(string name) { using (var ctx = new pipingEntities()) return ctx.Valve.Single(r => r.Name == name).Data; }

        [Fact]
        public void GetBlock_InsertsChosenLibraryBlockAtOriginAsStored()
        {
            Session.Start();
            SeedComponents();

            Assert.Equal(Result.Success, Session.Run("npGetBlock").result);
            var form = Open<FormGetBlock>();
            try
            {
                // The list holds the two seeded block names in this order.
                Assert.Equal(new[] { "CU_REDU_DN65-DN50", "DN50_ST_CAP" }, Dialogs.Field<ListBox>(form, "lbBlocks").Items.Cast<string>());
                Dialogs.Field<ListBox>(form, "lbBlocks").SelectedItem = "DN50_ST_CAP";
                Click(form, "btnInsert");
            }
            finally { form.Close(); }

            var block = Doc.Objects.OfType<InstanceObject>().Single();
            Assert.Equal(("DN50_ST_CAP", Point3d.Origin), (block.InstanceDefinition.Name, block.InsertionPoint));
            var box = block.Geometry.GetBoundingBox(true);
            // The seeded cap spans -40..40 by -40..40 by 0..20, and insertion at the origin keeps
            // those numbers.
            Assert.Equal((new Point3d(-40, -40, 0), new Point3d(40, 40, 20)), (box.Min, box.Max));
        }

        [Fact]
        public void UpdateGeometryInLibrary_WritesEditedBlockAtOriginToCompanysOwnRow_RefusesOtherRows()
        {
            Session.Start();
            SeedComponents();
            using (var ctx = new pipingEntities())
            {
                // Company 5 is added by raw SQL, so a Block row can name it in AddedBy and ShowTo.
                ctx.Database.ExecuteSqlCommand("INSERT INTO CompanyCode (ID, Name) VALUES ({0}, {1})", 5, "Yard");
                // YARD_CAP starts as a copy of the shared cap's Data, so it matches the seeded cap
                // until a write succeeds.
                ctx.Block.Add(new Block { Name = "YARD_CAP", Data = BlockData("DN50_ST_CAP"), BlockTypeID = 2, DimensionID = 2, MaterialID = 2, AddedBy = 5, ShowTo = 5 });
                ctx.SaveChanges();
            }
            var stored = BlockData("YARD_CAP");
            // The edited instance spans 490..510, -10..10, 0..300 with base 500,0,0, so relative
            // to its base it is -10..10, -10..10, 0..300, the box that is written back.
            var block = Catalogue.MakeBlock("YARD_CAP", "490,-10,0", "510,10,300", "500,0,0");
            var shared = Catalogue.MakeBlock("DN50_ST_CAP", "-5,-5,0", "5,5,5", "0,0,0");
            var refused = new Dialogs();

            // Refused while companyCodeID is still not 5, and the row is left unchanged.
            Assert.Equal(Result.Failure, Session.Run("npUpdateGeometryInLibrary", block + "\n", refused).result);
            Assert.Equal(stored, BlockData("YARD_CAP"));
            csDbConfig.companyCodeID = 5;
            // Clears the selection left by the previous run before the next pick.
            Doc.Objects.UnselectAll();
            // The shared cap row was added by company 1, so company 5 is refused for it as well.
            Assert.Equal(Result.Failure, Session.Run("npUpdateGeometryInLibrary", shared + "\n", refused).result);
            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Success, Session.Run("npUpdateGeometryInLibrary", block + "\n").result);

            Assert.Equal(new[] { "Failed to find selected block in the company library!", "Failed to find selected block in the company library!" }, refused.Messages);
            Assert.Equal((new Point3d(-10, -10, 0), new Point3d(10, 10, 300)), (StoredBox(BlockData("YARD_CAP")).Min, StoredBox(BlockData("YARD_CAP")).Max));
            // After a successful write, the instance itself sits at the origin.
            Assert.Equal(Point3d.Origin, ((InstanceObject)Doc.Objects.FindId(block)).InsertionPoint);
            // The shared row keeps its seeded box, not the 10x10x5 edit.
            Assert.Equal(new Point3d(40, 40, 20), StoredBox(BlockData("DN50_ST_CAP")).Max);
        }

        [Fact]
        public void UpdateBlockAndUpdateValveInLibrary_Company0WritesEditedGeometryToAnyBlockOrValveRow()
        {
            Session.Start();
            SeedComponents();
            // The cap is rebuilt as 60x60x10 around the origin, the shape that npUpdateBlock
            // stores.
            var cap = Catalogue.MakeBlock("DN50_ST_CAP", "-30,-30,0", "30,30,10", "0,0,0");
            var valve = Catalogue.MakeBlock("BV_DN50_3000", "960,-20,-100", "1040,20,100", "1000,0,0");
            // The 90-degree turn about Z through the base point rotates the valve in the document,
            // yet the stored box below keeps the unrotated extent -40..40, -20..20, -100..100
            // relative to the base.
            Doc.Objects.Transform(valve, Transform.Rotation(Math.PI / 2, Vector3d.ZAxis, new Point3d(1000, 0, 0)), true);
            csDbConfig.companyCodeID = 0;

            Assert.Equal(Result.Success, Session.Run("npUpdateBlock", cap + "\n").result);
            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Success, Session.Run("npUpdateValveInLibrary", valve + "\n").result);
            // Unlike npUpdateGeometryInLibrary, this write leaves the valve at its placed point.
            Assert.Equal(new Point3d(1000, 0, 0), ((InstanceObject)Doc.Objects.FindId(valve)).InsertionPoint);

            var capBox = StoredBox(BlockData("DN50_ST_CAP"));
            Assert.Equal((new Point3d(-30, -30, 0), new Point3d(30, 30, 10)), (capBox.Min, capBox.Max));
            var valveBox = StoredBox(ValveData("BV_DN50_3000"));
            // Compared within 1e-9 instead of by exact equality, to allow for floating-point
            // rounding.
            Assert.True(valveBox.Min.DistanceTo(new Point3d(-40, -20, -100)) < 1e-9 && valveBox.Max.DistanceTo(new Point3d(40, 20, 100)) < 1e-9, valveBox.Min + " " + valveBox.Max);
            // A valve row that was not picked keeps its seeded geometry.
            Assert.Equal(new Point3d(50, 50, 90), StoredBox(ValveData("BV_DN50_2025")).Max);
        }

        [Fact]
        public void PlaceReducersToOrigin_Company0InsertsEveryReducerBlockAtOrigin()
        {
            Session.Start();
            SeedComponents();
            using (var ctx = new pipingEntities())
            {
                // BlockTypeID 9 with a reducer name adds a second reducer row, reusing the cap's
                // Data.
                ctx.Block.Add(new Block { Name = "ST_REDU_DN50-DN20", Data = BlockData("DN50_ST_CAP"), BlockTypeID = 9, DimensionID = 2, MaterialID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            csDbConfig.companyCodeID = 0;

            Assert.Equal(Result.Success, Session.Run("npPlaceReducersToOrigin").result);

            var blocks = Doc.Objects.OfType<InstanceObject>().ToArray();
            // Names are sorted, so the check does not depend on insertion order, and the cap,
            // which is not a reducer, is not inserted.
            Assert.Equal(new[] { "CU_REDU_DN65-DN50", "ST_REDU_DN50-DN20" }, blocks.Select(r => r.InstanceDefinition.Name).OrderBy(r => r));
            Assert.All(blocks, r => Assert.Equal(Point3d.Origin, r.InsertionPoint));
        }

        [Fact]
        public void AdminCommands_RefusedWithoutCompany0_DisabledOnesAlways()
        {
            Session.Start();
            SeedComponents();
            var dialogs = new Dialogs();

            // With the default company code, each admin command is refused.
            foreach (var command in new[] { "npUpdateBlock", "npUpdateValveInLibrary", "npPlaceReducersToOrigin" })
                Assert.Equal(Result.Failure, Session.Run(command, "", dialogs).result);
            csDbConfig.companyCodeID = 0;
            // Even with company 0, these three commands are refused.
            foreach (var command in new[] { "npUpdateBlockGeometries", "npUpdateValveGeometries", "npSerializeBlocks" })
                Assert.Equal(Result.Failure, Session.Run(command, "", dialogs).result);

            // Six refusals, one per run, and nothing was added to the document.
            Assert.Equal(Enumerable.Repeat("You don't have access to this command!", 6), dialogs.Messages);
            Assert.Empty(Doc.Objects);
        }
    }
}
