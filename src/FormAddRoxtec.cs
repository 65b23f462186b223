using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace GarvaVan
{
    /// <summary>
    /// Lists the Roxtec transits of the library and places the chosen one's geometry on the penetration plane that
    /// npAddPenetration found on the structure, on the penetration layer of its name.
    /// </summary>
    public partial class FormAddRoxtec : Form
    {
        private readonly Plane penetrationPlane;

        public FormAddRoxtec(Plane penetrationPlane)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            this.penetrationPlane = penetrationPlane;
        }

        private void FormAddRoxtec_Load(object sender, EventArgs e)
        {
            // The ID goes last so it is kept but hidden (zero-width column).
            foreach (var roxtec in repoRoxtec.GetFormObjs())
                lvRoxtec.Items.Add(new ListViewItem(new string[] { roxtec.Name, roxtec.Size, roxtec.ModuleSpace, roxtec.Material, roxtec.ID.ToString() }));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lvRoxtec.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a roxtec!");
                return;
            }
            var doc = RhinoDoc.ActiveDoc;
            var record = repoRoxtec.GetRecord(Convert.ToInt32(lvRoxtec.SelectedItems[0].SubItems[4].Text));
            var geoData = csMethods.DeserializeFromBytes(record.Data) as (GeometryBase[] Geos, ObjectAttributes Attrs)?;
            var layerIdx = CmdAddPenetration.getPenLayer(record.Name);
            geoData.Value.Attrs.LayerIndex = layerIdx;
            geoData.Value.Attrs.ColorSource = ObjectColorSource.ColorFromParent;

            // Adding fails with -1 when a definition of that name exists; the existing one is then reused.
            int index = doc.InstanceDefinitions.Add(record.Name, "GarvaVan Roxtec", Point3d.Origin, geoData.Value.Geos, geoData.Value.Geos.Select(r => geoData.Value.Attrs));
            if (index == -1)
                index = doc.InstanceDefinitions.Find(record.Name).Index;

            var obj = new ObjRef(doc.Objects.AddInstanceObject(index, Transform.PlaneToPlane(Plane.WorldXY, penetrationPlane))).Object();
            obj.Attributes.LayerIndex = layerIdx;
            obj.CommitChanges();
            doc.Views.Redraw();
            this.Close();
        }
    }
}
