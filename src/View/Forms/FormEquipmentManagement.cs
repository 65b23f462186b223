/*
 * Collects a new equipment record (name, brand, weight, a block instance picked in the Rhino
 * viewport, a centre-of-gravity point and a list of connections), saves it through
 * repoEquipment.Create, and lists and deletes stored equipment. The pick handlers hide the form,
 * run a Rhino get, store the result in the form's fields and bring the form back. The connection
 * inputs share a single static preview conduit that is rebuilt from the current field values
 * whenever they change. An entry circle must be picked before a connection can be added, and the
 * block, the CoG and any connections are gathered before Create saves them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Commands;
using Rhino.DocObjects;
using GarvaVan.DataAccessLayer;
using GarvaVan.Model.Entity;
using GarvaVan.Logic.Objects;
using GarvaVan.Logic.Handlers;
namespace GarvaVan.View.Forms
{
    public partial class FormEquipmentManagement : Form
    {
        /// <summary>
        /// Connections waiting to be saved with the next equipment. Each No is its 1-based
        /// position, renumbered on delete; the list is replaced with a new one after a successful
        /// create.
        /// </summary>
        List<csEquipmentConnection> equipmentConnections = new List<csEquipmentConnection>();

        /// <summary>
        /// Centre and direction of the last picked entry circle. They are reversed by the flip
        /// button and read by Add and by every preview rebuild; controlConnectionFields blocks Add
        /// until a pick has set them.
        /// </summary>
        Point3d connEntryCenter;
        Vector3d connEntryDir;

        /// <summary>
        /// Null means no block is picked, and controlEquipmentFields refuses to create while it is
        /// null.
        /// </summary>
        RhinoObject equipmentObj = null;
        /// <summary>
        /// The entry curve is deleted from the document right after it is read, so this reference
        /// acts only as an "entry picked" flag for controlConnectionFields.
        /// </summary>
        RhinoObject connEntryObj = null;
        /// <summary>
        /// Unset means no valid CoG. It is set by a pick, by setCoGFields, or by parsing all three
        /// CoG boxes.
        /// </summary>
        Point3d equipmentCogPt = Point3d.Unset;

        /// <summary>
        /// Static, so every instance of the form shares it. It is never changed in place: to clear
        /// or update the preview, the code disables it and assigns a new instance.
        /// </summary>
        static csEntryDirectionConduit entryConduit = new csEntryDirectionConduit(null);

        public FormEquipmentManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            StartPosition = FormStartPosition.Manual;
            // Restores the position saved in FormClosing.
            this.Location = Properties.Settings.Default.lastPositionFormEquipmentManagement;
        }

        private void FormEquipmentManagement_Load(object sender, EventArgs e)
        {
            // Only warns; loading continues even without a path.
            if (String.IsNullOrWhiteSpace(Properties.Settings.Default.LANDbPath))
                csLogger.msgBox("Please select a local db path for equipments from settings!");

            loadComboboxes();
            loadEquipmentListview();
        }

        private void loadEquipmentListview()
        {
            List<csEquipmentListData> eqs = repoEquipment.getEquipmentListData();

            lvEquipments.Items.Clear();
            foreach (csEquipmentListData eq in eqs)
            {
                // The ID goes in the zero-width first column, where btnDeleteSelected reads it
                // back.
                lvEquipments.Items.Add(new ListViewItem(new string[] { eq.ID.ToString(), eq.Name, eq.Brand, eq.Weight.ToString() }));
            }
        }

        private void loadComboboxes()
        {
            // ValueMember "ID" is what lets Add and Create cast SelectedValue to int.
            cbBrand.DataSource = repoBrand.getRecs();
            cbBrand.DisplayMember = "Name";
            cbBrand.ValueMember = "ID";

            cbConnType.DataSource = repoEquipmentConnectionType.getRecs();
            cbConnType.DisplayMember = "Name";
            cbConnType.ValueMember = "ID";

            cbDimension.DataSource = repoDimension.getRecs();
            cbDimension.DisplayMember = "Name";
            cbDimension.ValueMember = "ID";
        }

        #region Scope : CONNECTION STUFF

        private void lvConnections_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The bounds test shows the menu only when the right-click lands on a row, not on
                // empty list space.
                if (lvConnections.FocusedItem != null && lvConnections.FocusedItem.Bounds.Contains(e.Location))
                {
                    cmConnections.Show(Cursor.Position);
                }
            }
        }

        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            if (lvConnections.SelectedItems.Count > 0)
            {
                DialogResult dr = MessageBox.Show("Selected connection will be deleted, Do you confirm?", "GarvaVan", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    // Reads No from the first column. Later Nos drop by one so they stay equal to
                    // positions; for example, deleting 2 from 1,2,3,4 leaves 1,3,4, which becomes
                    // 1,2,3, so the next Add's Count+1 gives 4 with no duplicate.
                    int no = Convert.ToInt32(lvConnections.SelectedItems[0].SubItems[0].Text);

                    equipmentConnections.Remove(equipmentConnections.Where(r => r.No == no).First());

                    equipmentConnections.ForEach(r => r.No = r.No > no ? r.No - 1 : r.No);

                    updateConnectionsListView();
                }
            }
            else csLogger.msgBox("Nothing Selected");
        }

        private void updateConnectionsListView()
        {
            // Rebuilt in full from equipmentConnections, so the list order follows the list.
            lvConnections.Items.Clear();

            foreach (csEquipmentConnection item in equipmentConnections)
            {
                lvConnections.Items.Add(new ListViewItem(new string[] { item.No.ToString(), item.Name, item.Dimension, item.Type }));
            }
        }
        #endregion


        private void FormEquipmentManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.lastPositionFormEquipmentManagement = Location;
            Properties.Settings.Default.Save();

            // Turns off both previews before the form goes away; otherwise they would stay drawn
            // in the viewport.
            disableConduit();

            csCoGConduitHandler.DisableConduit();

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void disableConduit()
        {
            // The old instance is disabled before it is replaced, so it stops drawing.
            entryConduit.Enabled = false;
            entryConduit = new csEntryDirectionConduit(null);
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        #region Scope : SELECT OBJS

        private void btnSelectEquipmentBlock_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves the form behind the viewport so the user can pick. The finally block
                // restores it even on cancel or an exception.
                this.SendToBack();

                // Cleared before the pick, so a cancelled pick leaves the block unselected.
                equipmentObj = null;
                tbSelectBlock.Text = "Not Selected";

                RhinoDoc doc = RhinoDoc.ActiveDoc;

                Result rc;
                ObjRef obr;
                rc = RhinoGet.GetOneObject("Select equipment reference(placed on origin)", false, ObjectType.InstanceReference, out obr);
                if (rc != Result.Success) return;

                equipmentObj = obr.Object();
                tbSelectBlock.Text = obr.ObjectId.ToString();

                // Prefills the CoG with the centre of the block's bounding box. Select CoG or
                // editing the boxes can override it.
                setCoGFields(equipmentObj.Geometry.GetBoundingBox(true).Center);

            }
            finally
            {
                this.BringToFront();
                TopMost = true;
            }
        }

        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            List<int> Ids = new List<int>();

            for (int i = 0; i < lvEquipments.SelectedItems.Count; i++)
            {
                // SubItems[0] is the hidden ID column filled by loadEquipmentListview.
                Ids.Add(Convert.ToInt32(lvEquipments.SelectedItems[i].SubItems[0].Text));
            }

            // With nothing selected, an empty list is passed; the list view is then reloaded from
            // the repository.
            repoEquipment.deleteRecIDs(Ids);

            loadEquipmentListview();
        }

        private void btnSelectEqupmentCoG_Click(object sender, EventArgs e)
        {
            try
            {
                this.SendToBack();

                // resetCoGFields fires tbCoG_TextChanged, and empty boxes fail to parse, so the
                // CoG stays Unset if the pick is cancelled.
                equipmentCogPt = Point3d.Unset;
                resetCoGFields();

                RhinoDoc doc = RhinoDoc.ActiveDoc;
                Result rc;
                ObjRef obr;
                rc = RhinoGet.GetOneObject("Select equipment CoG point", false, ObjectType.Point, out obr);
                if (rc != Result.Success) return;
                // The ObjectType.Point filter is what makes the PointObject cast hold.
                equipmentCogPt = (obr.Object() as Rhino.DocObjects.PointObject).PointGeometry.Location;
                setCoGFields(equipmentCogPt);
            }
            finally
            {
                this.BringToFront();
                TopMost = true;
            }
        }


        private void setCoGFields(Point3d pt)
        {
            // The handlers are detached so that the three assignments do not each reparse
            // half-updated boxes. For example, after X changes, Y and Z would still hold old
            // values. Instead the exact point is stored once and the conduit is updated once.
            tbCoGX.TextChanged -= new EventHandler(tbCoG_TextChanged);
            tbCoGY.TextChanged -= new EventHandler(tbCoG_TextChanged);
            tbCoGZ.TextChanged -= new EventHandler(tbCoG_TextChanged);

            // Shown rounded to 3 decimals (1.23456 shows "1.235"). equipmentCogPt keeps the exact
            // value until a box is edited and the rounded text is reparsed.
            tbCoGX.Text = pt.X.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
            tbCoGY.Text = pt.Y.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
            tbCoGZ.Text = pt.Z.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);

            equipmentCogPt = new Point3d(pt);

            tbCoGX.TextChanged += new EventHandler(tbCoG_TextChanged);
            tbCoGY.TextChanged += new EventHandler(tbCoG_TextChanged);
            tbCoGZ.TextChanged += new EventHandler(tbCoG_TextChanged);


            csCoGConduitHandler.UpdateConduit(tbCoGX.Text, tbCoGY.Text, tbCoGZ.Text);
        }

        private void resetCoGFields()
        {
            // Handlers stay attached here, so each assignment fires tbCoG_TextChanged and sets the
            // CoG to Unset.
            tbCoGX.Text = "";
            tbCoGY.Text = "";
            tbCoGZ.Text = "";
        }

        private void btnSelectConnectionEntry_Click(object sender, EventArgs e)
        {
            try
            {
                this.SendToBack();

                var doc = RhinoDoc.ActiveDoc;

                // Clears any earlier preview before the new pick.
                entryConduit.Enabled = false;
                entryConduit = new csEntryDirectionConduit(null);
                doc.Views.Redraw();

                connEntryObj = null;
                tbConnEntry.Text = "Not Selected";

                GetCircle gc = new GetCircle();

                Result rc;
                Circle circle;
                rc = gc.Get(out circle);

                if (rc != Result.Success) return;

                // The circle is added as a temporary curve so that getEntryCenterAndDirection can
                // take a RhinoObject. It is deleted once centre and direction are read.
                var curveId = doc.Objects.AddCurve(circle.ToNurbsCurve());

                connEntryObj = new ObjRef(curveId).Object();
                tbConnEntry.Text = connEntryObj.Id.ToString();

                var data = csEquipmentHandler.getEntryCenterAndDirection(connEntryObj);

                connEntryCenter = data.center;
                connEntryDir = data.direction;

                doc.Objects.Delete(connEntryObj);


                // The preview uses the current name, type, dimension and In/Out choice together
                // with the picked geometry.
                csEquipmentConnectionConduitData instanceData = new csEquipmentConnectionConduitData()
                {
                    name = tbEntryName.Text,
                    type = cbConnType.Text,
                    dimension = cbDimension.Text,

                    point = connEntryCenter,
                    normal = connEntryDir,

                    isIn = rbIn.Checked
                };

                entryConduit = new csEntryDirectionConduit(new List<csEquipmentConnectionConduitData> { instanceData });
                entryConduit.Enabled = true;
                doc.Views.Redraw();
            }
            finally
            {
                this.BringToFront();
                this.TopMost = true;
            }
        }
        #endregion

        private void btnFlipConnectionDir_Click(object sender, EventArgs e)
        {
            // Toggling the radio and reversing the vector together keeps the In/Out label and the
            // drawn direction in step. Reverse changes connEntryDir in place.
            switchInOut();
            connEntryDir.Reverse();
            entryConduit.Enabled = false;

            csEquipmentConnectionConduitData instanceData = new csEquipmentConnectionConduitData()
            {
                name = tbEntryName.Text,
                type = cbConnType.Text,
                dimension = cbDimension.Text,

                point = connEntryCenter,
                normal = connEntryDir,

                isIn = rbIn.Checked
            };
            entryConduit = new csEntryDirectionConduit(new List<csEquipmentConnectionConduitData> { instanceData });
            entryConduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void switchInOut()
        {
            // Only rbIn is wired to updateConnectionConduit. It is unhooked so the toggle does not
            // rebuild the preview before the vector is reversed; the flip handler then rebuilds it
            // once.
            rbIn.CheckedChanged -= new EventHandler(updateConnectionConduit);
            
            if (rbIn.Checked) rbOut.Checked = true;
            else rbIn.Checked = true;

            rbIn.CheckedChanged += new EventHandler(updateConnectionConduit);
        }

        private void btnAddConnection_Click(object sender, EventArgs e)
        {
            // controlConnectionFields shows a message for the first missing input and throws; the
            // exception only aborts the add.
            try { controlConnectionFields(); }
            catch (Exception) { return; }

            entryConduit.Enabled = false;
            entryConduit = new csEntryDirectionConduit(null);
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Views.Redraw();

            // Temporary point objects let csMethods.Serialize store the centre and the direction.
            // The direction is kept as a point whose coordinates equal the vector, so (0,0,-1)
            // becomes the point (0,0,-1). Both are deleted after serializing.
            var pId = doc.Objects.AddPoint(connEntryCenter);
            var rhObjBase = new ObjRef(pId).Object();

            var dirVecPId = doc.Objects.AddPoint(new Point3d(connEntryDir));
            var rhObjDirVec = new ObjRef(dirVecPId).Object();

            equipmentConnections.Add(new csEquipmentConnection()
            {
                No = equipmentConnections.Count + 1,
                Name = tbEntryName.Text,

                dirVecPoint = csMethods.Serialize(rhObjDirVec),
                connPt = csMethods.Serialize(rhObjBase),

                Dimension = cbDimension.Text,
                DimensionID = (int)cbDimension.SelectedValue,

                Type = cbConnType.Text,
                TypeID = (int)cbConnType.SelectedValue,

                isIn = rbIn.Checked

            });

            // Deleted quietly, and with ignoreModes, even if locked or hidden.
            doc.Objects.Delete(rhObjBase, true, true);
            doc.Objects.Delete(rhObjDirVec, true, true);
            doc.Views.Redraw();

            updateConnectionsListView();
            // Clearing connEntryObj forces a new pick before the next Add. Type, dimension and
            // direction stay as chosen.
            cleanConnectionInputs();
        }

        private void cleanConnectionInputs()
        {
            connEntryObj = null;
            tbConnEntry.Text = "Not Selected";
            tbEntryName.Text = "";
        }

        /// <summary>
        /// Checks run in order and stop at the first failure; callers catch the exception and
        /// return.
        /// </summary>
        private void controlConnectionFields()
        {
            if (connEntryObj == null)
            {
                csLogger.msgBox("PLEASE SELECT ENTRY CURVE!");
                throw new Exception();
            }
            if (String.IsNullOrWhiteSpace(cbConnType.Text))
            {
                csLogger.msgBox("PLEASE SELECT CONNECTION TYPE!");
                throw new Exception();
            }
            if (String.IsNullOrWhiteSpace(cbDimension.Text))
            {
                csLogger.msgBox("PLEASE SELECT DIMENSION!");
                throw new Exception();
            }
            if (String.IsNullOrWhiteSpace(tbEntryName.Text))
            {
                csLogger.msgBox("PLEASE ENTER A NAME FOR ENTRY!");
                throw new Exception();
            }
        }

        private void btnCreateEquipment_Click(object sender, EventArgs e)
        {
            try { controlEquipmentFields(); }
            catch (Exception) { return; }

            // The CoG is added as a temporary point so it can be serialized as a RhinoObject, and
            // it is deleted after the save.
            var cogId = RhinoDoc.ActiveDoc.Objects.AddPoint(equipmentCogPt);

            Boolean suc = repoEquipment.Create(new Model.Entity.Equipment
            {
                Name = tbName.Text,
                Brand = cbBrand.Text,
                BrandID = (int)cbBrand.SelectedValue,
                Weight = Convert.ToInt32(tbWeight.Text),
                Geometry = csMethods.Serialize(equipmentObj),
                CoGPoint = csMethods.Serialize(new ObjRef(cogId).Object())
            }, equipmentConnections);

            RhinoDoc.ActiveDoc.Objects.Delete(cogId, true);

            // Reloaded whatever the result. Inputs are cleared only on success, so after a failure
            // the user's entries remain.
            loadEquipmentListview();

            if (suc)
            {
                csLogger.msgBox("Equipment created successfully!");
                cleanEquipmentInputs();
            }

            csCoGConduitHandler.DisableConduit();
        }

        private void cleanEquipmentInputs()
        {
            tbName.Text = "";
            tbWeight.Text = "";

            equipmentObj = null;
            tbSelectBlock.Text = "Not Selected";

            equipmentCogPt = Point3d.Unset;
            resetCoGFields();

            // A new list rather than Clear, so the previous list object is not changed after being
            // handed to Create.
            equipmentConnections = new List<csEquipmentConnection>();
            updateConnectionsListView();
        }

        private void controlEquipmentFields()
        {
            if (String.IsNullOrWhiteSpace(tbName.Text))
            {
                csLogger.msgBox("PLEASE ENTER EQUIPMENT NAME!");
                throw new Exception();
            }
            if (String.IsNullOrWhiteSpace(cbBrand.Text))
            {
                csLogger.msgBox("PLEASE SELECT A BRAND!");
                throw new Exception();
            }
            if (String.IsNullOrWhiteSpace(tbWeight.Text))
            {
                csLogger.msgBox("PLEASE ENTER A WEIGHT!");
                throw new Exception();
            }
            if (equipmentObj == null)
            {
                csLogger.msgBox("PLEASE SELECT EQUIPMENT OBJECT!");
                throw new Exception();
            }
            if(equipmentCogPt == Point3d.Unset)
            {
                csLogger.msgBox("PLEASE SELECT EQUIPMENT CoG POINT!");
                throw new Exception();
            }
            if(equipmentConnections.Count == 0)
            {
                // The throwaway TopMost owner keeps the prompt above this TopMost form. Any answer
                // other than Yes aborts the create.
                DialogResult dr = MessageBox.Show(new Form { TopMost  = true, StartPosition = FormStartPosition.CenterScreen, Icon = Properties.Resources.valvivellcon }, "There is no connection defined! Do you want to continue?", "GarvaVan", MessageBoxButtons.YesNo);

                if (dr != DialogResult.Yes) throw new Exception();
            }
        }

        private void tbWeight_TextChanged(object sender, EventArgs e)
        {
            // Keeps digits only, so "12.5kg" becomes "125". The assignment fires this handler
            // again, but the second pass finds nothing to strip.
            tbWeight.Text = new String(tbWeight.Text.Where(r => Char.IsDigit(r)).ToArray());
        }

        private void updateConnectionConduit(object sender, EventArgs e)
        {
            // Rebuilds only while a preview is shown. Input changes before an entry is picked do
            // nothing here.
            if (!entryConduit.Enabled) return;
            entryConduit.Enabled = false;


            csEquipmentConnectionConduitData instanceData = new csEquipmentConnectionConduitData()
            {
                name = tbEntryName.Text,
                type = cbConnType.Text,
                dimension = cbDimension.Text,

                point = connEntryCenter,
                normal = connEntryDir,

                isIn = rbIn.Checked
            };
            entryConduit = new csEntryDirectionConduit(new List<csEquipmentConnectionConduitData> { instanceData });
            entryConduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void tbCoG_TextChanged(object sender, EventArgs e)
        {
            double x, y, z;
            var ci = System.Globalization.CultureInfo.InvariantCulture;
            var ns = System.Globalization.NumberStyles.Float;
            // All three boxes must parse with invariant culture, so "1.5" is accepted but "1,5"
            // fails. Any failure makes the CoG Unset, which blocks Create.
            if (double.TryParse(tbCoGX.Text, ns, ci, out x) && double.TryParse(tbCoGY.Text, ns, ci, out y) && double.TryParse(tbCoGZ.Text, ns, ci, out z))
                equipmentCogPt = new Point3d(x, y, z);
            else
                equipmentCogPt = Point3d.Unset;

            // The raw box texts are passed to the conduit, even when they did not parse.
            csCoGConduitHandler.UpdateConduit(tbCoGX.Text, tbCoGY.Text, tbCoGZ.Text);
        }
    }
}
