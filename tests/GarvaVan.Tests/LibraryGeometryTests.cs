using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The library commands that store flanges, fittings and valves (npAddFlangeTypeToLibrary,
    /// npAddComponentToLibrary, npAddValveToLibrary) through their real forms, and the rules they rest on: update and
    /// delete only of the company's rows, picked block geometry that places again as a block.
    /// </summary>
    public class LibraryGeometryTests
    {
        /// <summary>
        /// <see cref="Catalogue.Seed"/> and the rows valves and fittings refer to: valve type Ball, brand Acme, PN16, block
        /// type Coupling; and a shared valve and a shared flange (ShowTo 1).
        /// </summary>
        private static void Seed()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.ValveType.Add(new ValveType { ID = 1, Name = "Ball", AddedBy = 1, ShowTo = 1 });
                ctx.Brand.Add(new Brand { ID = 1, Name = "Acme", AddedBy = 1, ShowTo = 1 });
                ctx.PressureNominale.Add(new PressureNominale { ID = 1, Name = "PN16", AddedBy = 1, ShowTo = 1 });
                ctx.BlockType.Add(new BlockType { ID = 1, Name = "Coupling", AddedBy = 1, ShowTo = 1 });
                ctx.Valve.Add(new Valve { Name = "SHARED_BV", Model = "S1", Type = 1, Brand = 1, ConnectionType = 2, BodyMaterial = 2, Dimension = 2, AddedBy = 1, ShowTo = 1 });
                ctx.Flange.Add(new Flange { D = 165, k = 125, d5 = 18, d2 = 61, b = 18, BoltNumber = 4, DimensionID = 2, MaterialID = 2, StandardID = 1, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// A 100 x 50 x 30 box from the origin made a block named name with the host's Block command, its base point at
        /// the box's bottom centre (50,25,0); returns the instance.
        /// </summary>
        private static InstanceObject MakeBlock(string name)
        {
            Session.Run("Box", "0,0,0\n100,50,30\n");
            Session.Run("Block", RhinoDoc.ActiveDoc.Objects.Last().Id + "\n50,25,0\n" + name + "\n");
            return (InstanceObject)RhinoDoc.ActiveDoc.Objects.Last();
        }

        /// <summary>
        /// Runs a library command with these command-line answers and drives its form with act, whether the command
        /// shows it modally or leaves it open; answers the message boxes and returns their texts. The form is closed
        /// if act leaves it open.
        /// </summary>
        private static List<string> Drive(string command, string formName, string answers, Action<Form> act)
        {
            var dialogs = new Dialogs { OnForm = form => { act(form); if (form.Visible) form.Close(); } };
            Session.Run(command, answers, dialogs);
            var open = Application.OpenForms[formName];
            if (open != null)
            {
                var modeless = new Dialogs();
                modeless.Run(() => { act(open); if (open.Visible) open.Close(); });
                dialogs.Messages.AddRange(modeless.Messages);
            }
            return dialogs.Messages;
        }

        private static void Click(Form form, string button) => Dialogs.Field<Button>(form, button).PerformClick();

        private static (Point3d, Point3d) Corners(GeometryBase geometry)
        {
            var box = geometry.GetBoundingBox(true);
            return (box.Min, box.Max);
        }

        /// <summary>The one geometry that library Data holds, as FormAddFitting reads it.</summary>
        private static GeometryBase Stored(byte[] data) =>
            (csMethods.DeserializeFromBytes(data) as (GeometryBase[] Geos, ObjectAttributes Attrs)?).Value.Geos.Single();

        [Fact]
        public void AddValve_StoresPickedBlockWithItsValues_NamesEmptyField_AndTheCommandStopsAfter51Adds()
        {
            Seed();
            var instance = MakeBlock("BV_DN50");
            CmdAddValveToLibrary.addedValveNumber = 50;
            try
            {
                var messages = Drive("npAddValveToLibrary", "FormAddValveToLibrary", instance.Id + "\n", form =>
                {
                    Dialogs.Field<TextBox>(form, "tbModel").Text = "BV-100";
                    Click(form, "btnAdd");
                    Click(form, "btnSelectBlock");
                    foreach (var (list, id) in new[] { ("cbConnType", 2), ("cbBodyMaterial", 2), ("cbSeatMaterial", 3), ("cbDimension", 2) })
                        Dialogs.Field<ComboBox>(form, list).SelectedValue = id;
                    Click(form, "btnAdd");
                });
                var refused = Drive("npAddValveToLibrary", "FormAddValveToLibrary", "", form => { });

                Assert.Equal(new[] { "Check field 'Name' !", "Valve 'BV_DN50' added to database!" }, messages);
                Assert.Equal(new[] { "You have reached the limit!" }, refused);
            }
            finally { CmdAddValveToLibrary.addedValveNumber = 0; }
            using (var ctx = new pipingEntities())
            {
                var valve = ctx.Valve.Single(r => r.Name == "BV_DN50");
                Assert.Equal(("BV-100", "Ball", "Acme", "Welded", "ST", "CU", "DN50", "EN 10220", "PN16", -1, -1),
                    (valve.Model, valve.ValveType.Name, valve.Brand1.Name, valve.ConnectionType1.Name, valve.HousingMaterial.Name, valve.HousingMaterial1.Name,
                     valve.Dimension1.Name, valve.Standard.Name, valve.PressureNominale.Name, valve.AddedBy, valve.ShowTo));
                Assert.Equal((new Point3d(-50, -25, 0), new Point3d(50, 25, 30)), Corners(Stored(valve.Data)));
            }
            Assert.Equal((new Point3d(0, 0, 0), new Point3d(100, 50, 30)), Corners(RhinoDoc.ActiveDoc.Objects.FindId(instance.Id).Geometry));
        }
    }
}
