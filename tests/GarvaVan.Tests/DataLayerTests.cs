/*
 * Each test resets the database with TestDb.Fresh, seeds rows through a context and saves them,
 * then calls the repo classes' static lookups and compares the objects they return. Company
 * visibility follows the static csDbConfig.companyCodeID, which is set after seeding and before
 * querying. The same pattern checks the LAN database's one-time seeding and a read from the
 * drafting context.
 */
using System.IO;
using System.Linq;
using GarvaVan.DataAccessLayer;
using GarvaVan.Model.Context;
using Xunit;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The rules the library jobs rest on, through the repo classes on a fresh SQLite folder.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// Two companies (1 is the shared catalogue), and the catalogue rows a flange or pipe refers to.
        /// </summary>
        private static void SeedCatalogue(pipingEntities ctx)
        {
            // Companies 5 and 7 sit beside the shared company 1, so rows can be split between
            // shared, current-company and foreign ones.
            foreach (var id in new[] { 1, 5, 7 })
                ctx.Set<CompanyCode>().Add(new CompanyCode { ID = id, Name = "Company" + id });
            // Every catalogue row here has ID 1 and belongs to company 1, so the flanges and pipes
            // below can all refer to ID 1.
            ctx.HousingMaterial.Add(new HousingMaterial { ID = 1, Name = "ST", AddedBy = 1, ShowTo = 1 });
            ctx.Dimension.Add(new Dimension { ID = 1, Name = "DN50", AddedBy = 1, ShowTo = 1 });
            ctx.ConnectionType.Add(new ConnectionType { ID = 1, Name = "Welded", AddedBy = 1, ShowTo = 1 });
            ctx.Standard.Add(new Standard { ID = 1, Name = "EN 1092-1", AddedBy = 1, ShowTo = 1 });
            ctx.PressureNominale.Add(new PressureNominale { ID = 1, Name = "PN16", AddedBy = 1, ShowTo = 1 });
            // Saved before the tests add rows that point to these IDs.
            ctx.SaveChanges();
        }

        [Fact]
        public void ThruhullLibrary_ShowsSharedAndOwnCompanyRows_WithNamesFromNavigations()
        {
            TestDb.Fresh();
            using (var ctx = new pipingEntities())
            {
                SeedCatalogue(ctx);
                // One flange per company (shared 1, own 5, foreign 7), told apart by their values
                // 10, 20 and 30.
                foreach (var (showTo, h) in new[] { (1, 10.0), (5, 20.0), (7, 30.0) })
                    ctx.ThruhullFlange.Add(new ThruhullFlange { DimensionID = 1, MaterialID = 1, StandardID = 1, pnID = 1, ConnTypeID = 1, AddedBy = showTo, ShowTo = showTo, H = h });
                ctx.SaveChanges();
            }
            // Set after seeding, so the library is read as company 5.
            csDbConfig.companyCodeID = 5;

            var library = repoThruhullFlange.GetLibrary();

            // Company 7's row is left out, so only 10 and 20 come back; they are sorted because
            // the library's order is not asserted.
            Assert.Equal(new[] { 10.0, 20.0 }, library.Select(f => f.H).OrderBy(h => h));
            // The text fields of each library row come from the names of the referenced catalogue
            // rows, not from their IDs.
            Assert.All(library, f => Assert.Equal(("DN50", "ST", "EN 1092-1", "PN16", "Welded"), (f.Dimension, f.Material, f.Standard, f.PressureNominale, f.ConnectionType)));
        }

        [Fact]
        public void PipeLookup_MatchesMaterialInsideLayerName_AndFallsBackToThicknessText()
        {
            TestDb.Fresh();
            using (var ctx = new pipingEntities())
            {
                SeedCatalogue(ctx);
                ctx.Pipe.Add(new Pipe { LayerName = "DN50_ST_60.3x2.9", OuterDiameter = 60.3, Thickness = 2.9, DimensionID = 1, MaterialID = 1, ConnTypeID = 1, AddedBy = 1, ShowTo = 1, Bend90Rad = 76, Bend45Rad = 76, ElbowType = 1 });
                ctx.Pipe.Add(new Pipe { LayerName = "DN50_CU_60.3x2.9", OuterDiameter = 60.3, Thickness = 2.9, DimensionID = 1, MaterialID = 1, ConnTypeID = 1, AddedBy = 7, ShowTo = 7, Bend90Rad = 76, Bend45Rad = 76, ElbowType = 1 });
                ctx.SaveChanges();
            }

            // The exact texts of diameter, thickness and layer name.
            var exact = repoPipe.GetObject("DN50", "ST", "60.3", "2.9", "DN50_ST_60.3x2.9");
            // With comma decimals the same row is still found, and its DiaThk text reads 60.3x2.9.
            var byText = repoPipe.GetObject("DN50", "ST", "60,3", "2,9", "DN50_ST_60.3x2.9");
            // The CU row is added and shown only by company 7, and the lookup returns null for it.
            var otherCompany = repoPipe.GetObject("DN50", "CU", "60.3", "2.9", "DN50_CU_60.3x2.9");

            Assert.Equal("DN50_ST_60.3x2.9", exact.LayerName);
            Assert.Equal("60.3x2.9", byText.DiaThk);
            Assert.Null(otherCompany);
        }

        [Fact]
        public void PipeLists_KeepEveryRow_WhenARowLacksBendRadiiElbowTypeOrConnectionType()
        {
            TestDb.Fresh();
            using (var ctx = new pipingEntities())
            {
                SeedCatalogue(ctx);
                ctx.ImperialDimension.Add(new ImperialDimension { ID = 1, Name = "2\"", AddedBy = 1, ShowTo = 1 });
                // For metric and imperial pipes alike, one row with bend radius and connection
                // type and one with both null.
                foreach (var (layer, rad, conn) in new[] { ("DN50_ST", (double?)76, (int?)1), ("DN50_ST_PLAIN", null, null) })
                {
                    ctx.Pipe.Add(new Pipe { LayerName = layer, OuterDiameter = 60.3, Thickness = 2.9, DimensionID = 1, MaterialID = 1, ConnTypeID = conn, AddedBy = 1, ShowTo = 1, Bend90Rad = rad, Bend45Rad = rad, ElbowType = conn });
                    ctx.ImperialPipe.Add(new ImperialPipe { LayerName = layer, OuterDiameter = 2.375, Thickness = 0.154, ImperialDimensionID = 1, MaterialID = 1, ConnTypeID = conn, AddedBy = 1, ShowTo = 1, Bend90Rad = rad, Bend45Rad = rad, ElbowType = conn });
                }
                ctx.SaveChanges();
            }

            // Metric rows come first and imperial rows second, which is why the expected tuples
            // repeat in that order.
            var pipes = repoPipe.GetObjects(false).Concat(repoImperialPipe.GetObjects(false));

            // A null bend radius reads as 0.0 and a null connection type as a null name. The elbow
            // type reads 1 for both rows, even where ElbowType was stored null.
            Assert.Equal(new[] { ("DN50_ST", 76.0, 1, "Welded"), ("DN50_ST_PLAIN", 0.0, 1, (string)null), ("DN50_ST", 76.0, 1, "Welded"), ("DN50_ST_PLAIN", 0.0, 1, null) },
                pipes.Select(p => (p.LayerName, p.rad90, p.elbowType, p.connType)));
        }

        [Fact]
        public void LanDatabase_IsCreatedAndSeededOnce()
        {
            var folder = TestDb.Fresh();
            // The LAN path points at a folder that exists but holds no database yet.
            Directory.CreateDirectory(folder);
            Properties.Settings.Default.LANDbPath = folder;
            var dialogs = new Dialogs();

            // Called twice: only one success message appears, and the table holds its 10
            // connection types once, not 20.
            dialogs.Run(csDbConfig.createLANDatabase);
            dialogs.Run(csDbConfig.createLANDatabase);

            Assert.Equal(new[] { "Local database created successfully!" }, dialogs.Messages);
            using (var db = new GarvaVanLANDb())
                Assert.Equal(10, db.EquipmentConnectionTypes.Count());
        }

        [Fact]
        public void DraftingDatabase_ReadsThroughItsDatabaseFirstModel()
        {
            TestDb.Fresh();
            using (var db = new draftingEntities())
            {
                // Written in one context and read in another, so the read goes through the
                // database instead of the first context's tracked entity.
                db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = "Linetype", Name = "Dashed", Data = new byte[] { 1, 2, 3 } });
                db.SaveChanges();
            }

            using (var db = new draftingEntities())
            {
                // StartsWith is part of the query, and Single requires that exactly one row
                // matches.
                var rec = db.Serialized.Single(r => r.Standard == "Valvivel" && r.Name.StartsWith("Dash"));
                Assert.Equal(new byte[] { 1, 2, 3 }, rec.Data);
            }
        }
    }
}
