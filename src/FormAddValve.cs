using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Lists the library valves of the picked pipes' dimension and places the chosen one on those pipes at picked
    /// points. Opened from npChangeValve (fromChange), it only hands the chosen valve's block definition and names
    /// back through valveInstanceId and changedValveObj and closes.
    /// </summary>
    public partial class FormAddValve : Form
    {
        string dimension;
        Dictionary<Curve, string> crvsAndGuids;
        int pipeLayerIndex;
        internal static int valveInstanceId = -1;
        internal static csValve changedValveObj;
        bool fromChange = false;
        List<csValve> valves;

        public FormAddValve(string _dimension, Dictionary<Curve, string> _crvsAndGuids, int _pipeLayerIndex, bool _fromChange = false)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            this.dimension = _dimension;
            this.crvsAndGuids = _crvsAndGuids;
            this.pipeLayerIndex = _pipeLayerIndex;
            this.fromChange = _fromChange;
            if (fromChange)
            {
                this.Text = "Change Valve";
                btnAdd.Text = "Change";
            }
        }

        private void FormAddValve_Load(object sender, EventArgs e)
        {
            this.lblDimension.Text = dimension;
            valves = getValves(r => r.Dimension1.Name == dimension);
            fillList(lvValve, valves);
        }

        /// <summary>
        /// The valves with ShowTo 1 or the company's that pass the filter, with the names a placed valve carries.
        /// </summary>
        internal static List<csValve> getValves(Expression<Func<Valve, bool>> filter)
        {
            using (pipingEntities pe = new pipingEntities())
            {
                return pe.Valve.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).Where(filter)
                    .Select(r => new csValve()
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Model = r.Model,
                        ValveTypeName = r.ValveType.Name,
                        ConnTypeName = r.ConnectionType1.Name,
                        BodyMaterialName = r.HousingMaterial.Name,
                        BrandName = r.Brand1.Name,
                        DimensionName = r.Dimension1.Name,
                        StandardName = r.StandardID == null ? "StandardNotDefined" : r.Standard.Name,
                        PressureNominaleName = r.PressureNominaleID == null ? "PressureNotDefined" : r.PressureNominale.Name
                    })
                    .OrderBy(r => r.Name).ToList();
            }
        }

        internal static void fillList(ListView list, List<csValve> valves)
        {
            list.Items.Clear();
            foreach (var valve in valves)
                list.Items.Add(new ListViewItem(new string[] { valve.ID.ToStr(), valve.Name, valve.ValveTypeName, valve.BrandName, valve.Model,
                                                               valve.BodyMaterialName, valve.ConnTypeName, valve.DimensionName,
                                                               valve.PressureNominaleName, valve.StandardName }));
        }

        /// <summary>
        /// The block definition of the valve row, made from its stored geometry, or the one of its name already in
        /// the document.
        /// </summary>
        internal static int addValveDefinition(int valveId)
        {
            var valve = repoValve.GetRecord(valveId);
            var deserializedGeoData = csMethods.DeserializeFromBytes(valve.Data) as (GeometryBase[] Geos, ObjectAttributes Attrs)?;
            deserializedGeoData.Value.Attrs.LayerIndex = csLayerHandler.GetMainLayerIndex();
            deserializedGeoData.Value.Attrs.ColorSource = ObjectColorSource.ColorFromParent;
            var listObjAttrs = deserializedGeoData.Value.Geos.Select(r => deserializedGeoData.Value.Attrs).ToList();

            int instIdx = RhinoDoc.ActiveDoc.InstanceDefinitions.Add(valve.Name, "GarvaVan Valve", Point3d.Origin,
                                                                     deserializedGeoData.Value.Geos, listObjAttrs);
            if (instIdx == -1)
                instIdx = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(valve.Name).Index;
            return instIdx;
        }

        internal static string valveType(csValve valve) => valve.ValveTypeName + " Valve, " + valve.BrandName + ", " + valve.Model;

        /// <summary>
        /// The valve's own keys, which the BOM and npChangeValve read beside the fitting keys.
        /// </summary>
        internal static void setValveAttrs(RhinoObject valveObj, csValve valve)
        {
            valveObj.Attributes.SetUserString("NPModel", valve.Model);
            valveObj.Attributes.SetUserString("NPValveType", valve.ValveTypeName);
            valveObj.Attributes.SetUserString("NPConnType", valve.ConnTypeName);
            valveObj.Attributes.SetUserString("NPBrand", valve.BrandName);
            valveObj.CommitChanges();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lvValve.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select valve to add!");
                return;
            }
            int valveId = Convert.ToInt32(lvValve.SelectedItems[0].SubItems[0].Text);
            var valve = valves.First(r => r.ID == valveId);
            int instIdx = addValveDefinition(valveId);

            if (fromChange)
            {
                valveInstanceId = instIdx;
                changedValveObj = valve;
                this.Close();
                return;
            }

            try
            {
                this.SendToBack();
                foreach (var crv in this.crvsAndGuids)
                {
                    // Picking repeats on the same pipe until anything other than a point is given.
                    while (true)
                    {
                        GetPoint gp1 = new GetPoint();
                        gp1.SetCommandPrompt("Select point");
                        gp1.Constrain(crv.Key, false);
                        GetResult r = gp1.Get();
                        if (gp1.CommandResult() != Result.Success || r != GetResult.Point)
                            break;

                        crv.Key.ClosestPoint(gp1.Point(), out double parameterAtPoint);
                        crv.Key.PerpendicularFrameAt(parameterAtPoint, out Plane pipePtPlane);
                        var valvInst = RhinoDoc.ActiveDoc.Objects.AddInstanceObject(instIdx, Transform.PlaneToPlane(Plane.WorldXY, pipePtPlane));

                        var ro = FormAddFitting.setAttrs(valvInst, pipeLayerIndex, crv.Value, parameterAtPoint, crv.Key, 0, pipePtPlane,
                                  valve.DimensionName, valve.BodyMaterialName, valve.Name, valveType(valve), valve.StandardName,
                                  valve.PressureNominaleName);
                        setValveAttrs(ro, valve);
                        RhinoDoc.ActiveDoc.Views.Redraw();

                        csEventHandler.controlWarnForSpools(new ObjRef(new Guid(crv.Value)).Object());
                    }
                }
            }
            finally
            {
                this.BringToFront();
            }
        }

        private void lvValve_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnAdd.PerformClick();
        }
    }
}
