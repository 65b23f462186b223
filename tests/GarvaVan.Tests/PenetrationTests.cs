/*
 * These tests cover the penetration commands end to end. Each test starts a fresh session and
 * catalogue, builds steel pipes with Catalogue.MakePipe and a wall with the host's Box command,
 * and runs a command with scripted answers through Session.Run. The placed block instances are
 * then checked by definition name, layer, user strings and rounded bounding box. A Dialogs object
 * either records the messages a run shows or drives the forms it opens. State is shared through
 * the active RhinoDoc, the database opened with pipingEntities, Properties.Settings.Default and
 * csDbConfig.companyCodeID, so Setup must run before any pipe, wall or command.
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
    /// The penetration jobs (npAddPenetration with its Roxtec path, npChangePenetration, npChangePenThickness,
    /// npChangePenMaterial, npDeletePenetrations) on steel pipes crossing a wall drawn with the host's Box, and the rules
    /// they rest on: the size from the pipes' outer diameters and spaces, the library match by size.
    /// </summary>
    public class PenetrationTests
    {
        /// <summary>
        /// A fresh document and catalogue with library penetrations of the shared catalogue (as lib rows a DBA or the
        /// library screens add), and the command options at their defaults.
        /// </summary>
        private static void Setup()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // Each tuple is width, height, thickness, length, radius and type. The two 250 x
                // 100 rows differ in thickness, length and radius, which lets tests tell them
                // apart.
                foreach (var (w, h, thk, len, rad, type) in new[] { (80, 80, 10, 300, 40, "ROUND"), (200, 90, 8, 300, 20, "OVAL"), (250, 100, 8, 300, 50, "OVAL"), (250, 100, 12, 500, 30, "CORNER_RADIUS") })
                    ctx.Penetration.Add(new Penetration { Width = w, Height = h, Thickness = thk, PenLength = len, Material = "ST", Radius = rad, PenType = type, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // Properties.Settings.Default is one shared object that the commands write their
            // options back to, so each test resets every option it relies on here.
            var s = Properties.Settings.Default;
            (s.penAddRoxtec, s.penType, s.AddPenCreateFrom, s.penChangeFrom, s.penMat) = ("No", "Normal", "Library", "Library", "ST");
            (s.penLength, s.AddPenThk, s.changePenThkness, s.penWSpace, s.penHSpace, s.penInputWidth, s.penInputHeight) = (300, 10, 10, 0, 0, 100, 100);
        }

        /// <summary>A straight steel pipe between the points; its straight part, the Brep a user picks.</summary>
        private static Guid Pipe(string from, string to)
        {
            var (curve, _) = Catalogue.MakePipe(from, to);
            // The pipe's parts are searched for the one tagged with segment length "1000". Single
            // throws if there is none or more than one.
            return Parts(curve).Single(o => o.Attributes.GetUserString("NPSegmentLength") == "1000").Id;
        }

        /// <summary>The structure: a wall 20 thick across x = 500, drawn with the host's Box.</summary>
        private static Guid Wall()
        {
            // The two corners span x from 490 to 510, which gives the wall its 20 thickness
            // centred on x = 500. In y and z it reaches ±500.
            Session.Run("Box", "490,-500,-500\n510,500,500\n");
            return RhinoDoc.ActiveDoc.Objects.Last().Id;
        }

        /// <summary>Runs a command on nothing selected (as a user who starts it with an empty selection).</summary>
        private static Result Run(string command, string answers, Dialogs dialogs = null)
        {
            // Clearing the selection makes the command prompt for its picks instead of taking
            // whatever earlier steps left selected.
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            return Session.Run(command, answers, dialogs).result;
        }

        /// <summary>
        /// Every block instance in the document counts, so the Single calls below depend on there
        /// being no other instance.
        /// </summary>
        private static InstanceObject[] Penetrations() => RhinoDoc.ActiveDoc.Objects.OfType<InstanceObject>().ToArray();

        private static string Box(RhinoObject obj)
        {
            var box = obj.Geometry.GetBoundingBox(true);
            // The format "0.#" keeps at most one decimal and drops a whole number's ".0", so an 80
            // x 300 sleeve at x = 500 reads "350,-40,-40 650,40,40".
            return $"{box.Min.X:0.#},{box.Min.Y:0.#},{box.Min.Z:0.#} {box.Max.X:0.#},{box.Max.Y:0.#},{box.Max.Z:0.#}";
        }

        /// <summary>A pipe along x through the wall and its round library penetration placed by npAddPenetration.</summary>
        private static InstanceObject Placed()
        {
            Setup();
            var pipe = Pipe("0,0,0", "1000,0,0");
            Run("npAddPenetration", pipe + "\n" + Wall() + "\n");
            return Penetrations().Single();
        }

        [Fact]
        public void AddPenetration_FromLibrary_PlacesSleeveOnPenetrationLayer_NoRowOfThatMaterialTellsToUseLibraryManager()
        {
            Setup();
            var pipe = Pipe("0,0,0", "1000,0,0");
            var wall = Wall();

            // The answers are the pipe, an Enter that ends the pipe selection, and then the wall.
            var result = Run("npAddPenetration", pipe + "\n" + wall + "\n");

            var pen = Penetrations().Single();
            Assert.Equal(Result.Success, result);
            // This is the 80 x 80 ROUND row: a 60.3 outer diameter plus twice the thickness of 10
            // comes to about 80.
            Assert.Equal("PD80x300ST-T10", pen.InstanceDefinition.Name);
            Assert.Equal("PIPING MODEL::Penetrations::PD80x300ST-T10", LayerOf(pen));
            Assert.Equal(new[] { "0,0,1", "0,-1,0", "ST", pipe + ",", wall.ToString() },
                new[] { "NPPlaneXAx", "NPPlaneYAx", "NPMaterial", "NPPipeGuids", "NPStrucGuid" }.Select(pen.Attributes.GetUserString));
            // Length 300 is centred on the wall's mid-plane x = 500, giving 350 to 650. The radius
            // 40 gives ±40 across.
            Assert.Equal("350,-40,-40 650,40,40", Box(pen));

            var dialogs = new Dialogs();
            // This pipe at y = 600 lies beyond the wall's ±500, and this run yields the first
            // message. Both runs share one Dialogs, so their messages are collected in order.
            Run("npAddPenetration", Pipe("0,600,0", "1000,600,0") + "\n" + wall + "\n", dialogs);
            // No library row has material ALU, which yields the second message.
            Run("npAddPenetration", pipe + "\nMaterial=ALU\n" + wall + "\n", dialogs);

            Assert.Single(Penetrations());
            Assert.Equal(new[] { "Selected structure must have thickness!", "There is no available penetration for selected area with Type:ROUND, Length:300, Material:ALU ! Use npLibraryManager command to add penetration to library." }, dialogs.Messages);
        }

        [Fact]
        public void AddPenetration_FromParameters_BuildsCornerRadiusPenetrationOfTypedSize()
        {
            Setup();
            var pipe = Pipe("0,0,0", "1000,0,0");

            // CreateFrom switches from Library to Type, so the typed width, height and thickness
            // build the sleeve while length 300 comes from settings.
            Run("npAddPenetration", pipe + "\nCreateFrom\nType\nWidth=150\nHeight=100\nThickness=6\n" + Wall() + "\n");

            var pen = Penetrations().Single();
            Assert.Equal("PCR150x100x300R50ST-T6", pen.InstanceDefinition.Name);
            Assert.Equal("PIPING MODEL::Penetrations::PCR150x100x300R50ST-T6", LayerOf(pen));
            // Width 150 runs along z and height 100 along y, following the plane axes stored on
            // the placed block.
            Assert.Equal("350,-50,-75 650,50,75", Box(pen));
        }

        [Fact]
        public void PenetrationSize_IsPipesOuterDiametersWithSpacesAndThickness_LibraryOffersSmallestLargerRow()
        {
            Setup();
            // The two pipes lie 100 apart in y, so the sleeve is centred on y = 50.
            var pipes = Pipe("0,0,0", "1000,0,0") + " " + Pipe("0,100,0", "1000,100,0");
            var wall = Wall();
            var dialogs = new Dialogs();

            // 160.3 x 60.3 across the two pipes, plus 2 x space and 2 x thickness 10: 200 x 90, a row of the library.
            Run("npAddPenetration", pipes + "\nWidthSpace=10\nHeightSpace=5\n" + wall + "\n", dialogs);
            var exact = Penetrations().Single();
            // 220 x 90: of the rows large enough (250 x 100 twice, 300 and 500 long), the user is offered the 300 one.
            Run("npAddPenetration", pipes + "\nWidthSpace=20\n" + wall + "\n", dialogs);

            var larger = Penetrations().Single(p => p.Id != exact.Id);
            // 200 wide about y = 50 gives -50 to 150. A height of 90 gives ±45 in z.
            Assert.Equal(("P200x90x300ST-T10", "350,-50,-45 650,150,45"), (exact.InstanceDefinition.Name, Box(exact)));
            Assert.Equal(("P250x100x300ST-T10", "350,-75,-50 650,175,50"), (larger.InstanceDefinition.Name, Box(larger)));
            // Only the second run asked a question. The exact match of the first run was placed
            // without one.
            Assert.Equal(new[] { "Failed to find a penetration with Width:220 | Height:90 in the library.\n\n Do you want to add the penetration with Width:250 | Height:100 ?" }, dialogs.Messages);
        }

        [Fact]
        public void AddRoxtec_PlacesChosenTransitMidwayInTheWallOnItsPenetrationLayer()
        {
            Setup();
            var wall = Wall();
            // This 120 x 120 x 20 box is stored as the Roxtec row's serialized data and then
            // deleted at 149, so only the stored copy remains.
            Session.Run("Box", "-60,-60,-10\n60,60,10\n");
            var frame = RhinoDoc.ActiveDoc.Objects.Last();
            using (var ctx = new pipingEntities())
            {
                ctx.RoxtecPenetration.Add(new RoxtecPenetration { Name = "RS 100", Size = "100", ModuleSpace = "60", MaterialID = 2, Data = csMethods.Serialize(frame), AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            RhinoDoc.ActiveDoc.Objects.Delete(frame, true);

            // The answers are the AddRoxtec option, the wall, and a point on the wall's face at x
            // = 490.
            var result = Run("npAddPenetration", "AddRoxtec\n" + wall + "\n490,200,100\n");
            // The form is still open after the command returns, so the test drives it through its
            // private fields.
            var form = Application.OpenForms["FormAddRoxtec"];
            var list = Dialogs.Field<ListView>(form, "lvRoxtec");
            // MaterialID 2 is listed as ST.
            Assert.Equal(new[] { "RS 100", "100", "60", "ST" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text));
            list.Items[0].Selected = true;
            Dialogs.Field<Button>(form, "btnAdd").PerformClick();

            var roxtec = Penetrations().Single();
            Assert.Equal((Result.Success, "RS 100", "PIPING MODEL::Penetrations::RS 100"), (result, roxtec.InstanceDefinition.Name, LayerOf(roxtec)));
            // The 120 frame is centred on the picked y = 200 and z = 100, giving 140 to 260 and 40
            // to 160. It spans the wall's full 490 to 510.
            Assert.Equal("490,140,40 510,260,160", Box(roxtec));
            Assert.Null(Application.OpenForms["FormAddRoxtec"]);
        }

        [Fact]
        public void ChangePenetration_RebuildsInPlaceFromPickedLibraryRowOrFromParameters()
        {
            var pen = Placed();
            // Clicking Change with no row selected shows the message. The form is then closed, so
            // the command cancels and the original penetration stays.
            var noRow = new Dialogs { OnForm = f => { Dialogs.Click(f, "btnChange"); f.Close(); } };
            Assert.Equal(Result.Cancel, Run("npChangePenetration", pen.Id + "\n\n", noRow));
            Assert.Equal((pen.Id, "Please select a penetration!"), (Penetrations().Single().Id, noRow.Messages.Single()));
            var dialogs = new Dialogs
            {
                OnForm = form =>
                {
                    // The handler is called for each form opened, and only the change form is
                    // driven.
                    if (!(form is FormChangePenetration))
                        return;
                    // Filtering on CORNER_RADIUS leaves the single 250 x 100 x 500 row.
                    Dialogs.Field<ComboBox>(form, "cbType").Text = "CORNER_RADIUS";
                    Dialogs.Field<ListView>(form, "lvPen").Items.Cast<ListViewItem>().Single().Selected = true;
                    Dialogs.Field<Button>(form, "btnChange").PerformClick();
                }
            };

            Run("npChangePenetration", pen.Id + "\n\n", dialogs);

            var changed = Penetrations().Single();
            // Length 500 about x = 500 gives 250 to 750. Width 250 runs along z (±125) and height
            // 100 along y (±50).
            Assert.Equal(("PCR250x100x500R30ST-T10", "250,-50,-125 750,50,125"), (changed.InstanceDefinition.Name, Box(changed)));

            // ChangeFrom switches to parameters. The length falls back to the 300 held in
            // settings.
            Run("npChangePenetration", changed.Id + "\nChangeFrom\nWidth=300\nHeight=120\nThickness=6\n\n");

            changed = Penetrations().Single();
            Assert.Equal(("P300x120x300ST-T6", "350,-60,-150 650,60,150"), (changed.InstanceDefinition.Name, Box(changed)));
            Assert.Equal("PIPING MODEL::Penetrations::P300x120x300ST-T6", LayerOf(changed));
        }

        [Fact]
        public void ChangePenThickness_RebuildsWithTypedThicknessKeepingSizeAndPlace()
        {
            var pen = Placed();

            // The answers are the thickness first, then the penetration.
            Run("npChangePenThickness", "15\n" + pen.Id + "\n");

            var changed = Penetrations().Single();
            // Only the thickness suffix changes. The bounding box is the same as before.
            Assert.Equal(("PD80x300ST-T15", "350,-40,-40 650,40,40"), (changed.InstanceDefinition.Name, Box(changed)));

            // A corner-radius penetration keeps its library radius.
            using (var ctx = new pipingEntities()) { ctx.Penetration.Single(r => r.PenType == "CORNER_RADIUS").Radius = 12.5; ctx.SaveChanges(); }
            // Sub-item 6 holds the type column, which selects the corner-radius row whose radius
            // was set to 12.5 above.
            Run("npChangePenetration", changed.Id + "\n\n", new Dialogs { OnForm = f => { Dialogs.Field<ListView>(f, "lvPen").Items.Cast<ListViewItem>().Single(i => i.SubItems[6].Text == "CORNER_RADIUS").Selected = true; Dialogs.Click(f, "btnChange"); } });
            Run("npChangePenThickness", "20\n" + Penetrations().Single().Id + "\n");

            changed = Penetrations().Single();
            // The rebuild keeps the row's radius of 12.5 as well as its size and place, and
            // changes only the thickness.
            Assert.Equal(("PCR250x100x500R12.5ST-T20", "250,-50,-125 750,50,125"), (changed.InstanceDefinition.Name, Box(changed)));
        }

        [Fact]
        public void ChangePenMaterial_RebuildsWithChosenMaterial()
        {
            var pen = Placed();

            Run("npChangePenMaterial", "Material=ALU\n" + pen.Id + "\n");

            var changed = Penetrations().Single();
            // The material reaches both the definition name and the NPMaterial user string, while
            // the geometry is unchanged.
            Assert.Equal(("PD80x300ALU-T10", "ALU", "350,-40,-40 650,40,40"), (changed.InstanceDefinition.Name, changed.Attributes.GetUserString("NPMaterial"), Box(changed)));
        }

        [Fact]
        public void DeletePenetrations_ListsOnlyTheCompanysRows_DeletesSelected()
        {
            Setup();
            using (var ctx = new pipingEntities())
            {
                var yard = ctx.Set<CompanyCode>().Add(new CompanyCode { Name = "Yard" });
                ctx.SaveChanges();
                // Setting the global company id makes the delete form list only this company's
                // rows.
                csDbConfig.companyCodeID = yard.ID;
                foreach (var w in new[] { 120, 140 })
                    ctx.Penetration.Add(new Penetration { Width = w, Height = 100, Thickness = 8, PenLength = 300, Material = "ST", Radius = 20, PenType = "OVAL", AddedBy = yard.ID, ShowTo = yard.ID });
                ctx.SaveChanges();
            }

            // No answers are given; the command only opens its form.
            Run("npDeletePenetrations", "");
            var form = Application.OpenForms["FormDeletePenetrations"];
            var list = Dialogs.Field<ListView>(form, "lvPen");
            Assert.Equal(new[] { "120", "140" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            list.Items[0].Selected = true;
            // Deleting removes the row from both the list and the database.
            Dialogs.Field<Button>(form, "btnDelete").PerformClick();

            Assert.Equal(new[] { "140" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            // The form is closed here.
            form.Close();
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { 80.0, 140, 200, 250, 250 }, ctx.Penetration.Select(r => r.Width).OrderBy(w => w).ToArray());
        }
    }
}
