/*
 * Lets the user pick a fitting type, lists the library fittings of that type visible to the
 * company, and places the selected one into the active Rhino document any number of times without
 * a pipe. Load binds the type list with the change handler detached, then calls the handler once
 * so the list fills for the first type. Each type change replaces the fittings field, which Add
 * then searches by the ID read from the hidden first column. placeWithoutPipe is static and takes
 * the form to hide, plus an optional callback for extra keys.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Places library fittings with no pipe: the fittings of the chosen type are listed, and the chosen one is placed
    /// on the world XY plane at each picked point.
    /// </summary>
    public partial class FormAddFittingNoPipe : Form
    {
        /// <summary>
        /// Cache of the listed fittings, rebuilt on every type change; Add finds the selected ID
        /// here.
        /// </summary>
        List<csBlock> fittings;

        public FormAddFittingNoPipe()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddFittingNoPipe_Load(object sender, EventArgs e)
        {
            // Binding a DataSource changes the selection and would raise the handler while the
            // list is half set, so it is detached, rebound and then called once by hand.
            this.cbType.SelectedIndexChanged -= cbType_SelectedIndexChanged;
            this.cbType.DataSource = repoBlock.GetTypes();
            this.cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
            cbType_SelectedIndexChanged(null, null);
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = this.cbType.Text;
            using (pipingEntities pe = new pipingEntities())
            {
                // Rows must have ShowTo 1 or the company code and a type name equal to the combo
                // text; a null standard or pressure becomes a placeholder string, which also ends
                // up in the placed block's keys.
                fittings = pe.Block.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.BlockType.Name == type)
                    .Select(r => new csBlock()
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Type = r.BlockType.Name,
                        Material = r.HousingMaterial.Name,
                        Dimension = r.Dimension.Name,
                        PressureNominale = r.PressureNominaleID == null ? "PressureNotDefined" : r.PressureNominale.Name,
                        Standard = r.StandardID == null ? "StandardNotDefined" : r.Standard.Name
                    })
                    .OrderBy(r => r.Name).ToList();
            }
            // The columns must follow the designer's order: hidden ID, Name, Material, Dimension,
            // PN, Standard.
            lvFitting.Items.Clear();
            foreach (var fitting in fittings)
                lvFitting.Items.Add(new ListViewItem(new string[] { fitting.ID.ToStr(), fitting.Name, fitting.Material, fitting.Dimension,
                                                                    fitting.PressureNominale, fitting.Standard }));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lvFitting.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select fitting to add!");
                return;
            }
            int fittingId = Convert.ToInt32(lvFitting.SelectedItems[0].SubItems[0].Text);
            // First cannot miss here, because the list rows and the fittings cache are built from
            // the same query.
            var fitting = fittings.First(r => r.ID == fittingId);
            placeWithoutPipe(this, csMethods.getBlock(fitting.Name), fitting.Dimension, fitting.Material, fitting.Type,
                             fitting.Standard, fitting.PressureNominale);
        }

        /// <summary>
        /// Places the block definition on the world XY plane at each picked point, until anything other than a point
        /// is given, with the keys the BOM reads (setMore adds further ones).
        /// </summary>
        internal static void placeWithoutPipe(Form form, int instIdx, string dim, string material, string type,
                                              string standard, string pressureNominale, Action<RhinoObject> setMore = null)
        {
            try
            {
                form.SendToBack();
                // One instance is placed per pass, so the user can drop several copies in a row.
                while (true)
                {
                    GetPoint gp = new GetPoint();
                    gp.SetCommandPrompt("Select point");
                    // Cancel, Enter or any other non-point result ends the method, and the finally
                    // block restores the form.
                    if (gp.Get() != GetResult.Point)
                        return;

                    // The target plane has world X and Y axes, so the transform is a pure move: a
                    // point at (10,5,0) moves the block origin to (10,5,0).
                    var blockGuid = RhinoDoc.ActiveDoc.Objects.AddInstanceObject(instIdx,
                        Transform.PlaneToPlane(Plane.WorldXY, new Plane(gp.Point(), Vector3d.XAxis, Vector3d.YAxis)));
                    var blockObj = RhinoDoc.ActiveDoc.Objects.FindId(blockGuid);
                    blockObj.Attributes.SetUserString("isNPBlock", "true");
                    blockObj.Attributes.SetUserString("NPDimension", dim);
                    blockObj.Attributes.SetUserString("NPMaterial", material);
                    blockObj.Attributes.SetUserString("NPType", type);
                    blockObj.Attributes.SetUserString("NPStandard", standard);
                    blockObj.Attributes.SetUserString("NPPressureNominale", pressureNominale);
                    // The user strings become part of the stored object only after CommitChanges;
                    // setMore runs after that, on the committed object.
                    blockObj.CommitChanges();
                    setMore?.Invoke(blockObj);
                    RhinoDoc.ActiveDoc.Views.Redraw();
                }
            }
            finally
            {
                form.BringToFront();
            }
        }

        private void lvFitting_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click runs the same path as the Add button.
            btnAdd.PerformClick();
        }
    }
}
