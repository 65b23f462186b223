/*
 * Lets the user pick a fitting block from the database that matches the selected pipe's dimension,
 * filtered by type and body material, and places instances of it on pipe curves in the active
 * Rhino document. Load fills both combo boxes, restores the last choices from settings, and only
 * then attaches one shared handler that saves the choices and rebuilds the list view. Adding reads
 * the chosen row's hidden ID, turns the block's stored bytes into an instance definition, and asks
 * for points on each curve until the user stops; each point gets an instance on the curve's
 * perpendicular frame, tagged with user strings by setAttrs. pipeLayerIndex is static, so every
 * new form overwrites it.
 */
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
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormAddFitting : Form
    {
        // get required data from active piping group
        string dimension;
        /// <summary>
        /// Each key is a pipe curve that fittings are placed on; the value is the pipe object's
        /// guid as a string, parsed with new Guid and also stored on each instance as "onPipe".
        /// </summary>
        Dictionary<Curve, string> crvsAndGuids;
        /// <summary>
        /// Static, so it is shared by every form and holds the value from the most recently
        /// constructed one; it is the layer that placed instances are moved to.
        /// </summary>
        internal static int pipeLayerIndex;
        internal static int valveInstanceId = -1;
        internal static csValve changedValveObj;
        /// <summary>
        /// In the code shown here it changes only the window title and the Add button text.
        /// </summary>
        bool fromChange = false;

        /// <summary>
        /// _dimension must be a dimension name as stored in the database, because the list filter
        /// compares it against Dimension.Name.
        /// </summary>
        public FormAddFitting(string _dimension, Dictionary<Curve, string> _crvsAndGuids, int _pipeLayerIndex, bool _fromChange = false)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            this.dimension = _dimension;
            this.crvsAndGuids = _crvsAndGuids;
            pipeLayerIndex = _pipeLayerIndex;
            this.fromChange = _fromChange;
            if (fromChange)
            {
                this.Text = "Change Fitting";
                btnAdd.Text = "Change";
            }
        }


        private void FormAddFitting_Load(object sender, EventArgs e)
        {
            this.lblDimension.Text = dimension;

            // Both combos are detached before their DataSource is set, because binding fires
            // SelectedIndexChanged; the handler would save the half-filled combo texts (for
            // example an empty material) over the cached settings before selectFromCache reads
            // them.
            this.cbType.SelectedIndexChanged -= cbType_SelectedIndexChanged;
            this.cbBodyMaterial.SelectedIndexChanged -= cbType_SelectedIndexChanged;

            this.cbType.DataSource = DataAccessLayer.repoBlockType.GetRecords();
            this.cbType.DisplayMember = "Name";
            this.cbType.ValueMember = "ID";

            using (pipingEntities pe = new pipingEntities())
            {
                // ToList loads the rows now, so the binding does not depend on the context that is
                // disposed when the using block ends; only rows whose ShowTo is 1 or
                // csDbConfig.companyCodeID are offered.
                this.cbBodyMaterial.DataSource = pe.HousingMaterial.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                this.cbBodyMaterial.DisplayMember = "Name";
                this.cbBodyMaterial.ValueMember = "ID";
            }

            // This must run while the handlers are still detached, so restoring the cached type
            // does not save an empty material before the material is restored.
            selectFromCache();

            this.cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;
            this.cbBodyMaterial.SelectedIndexChanged += cbType_SelectedIndexChanged;

            // An explicit call fills the list once with the restored selections, since attaching
            // the handlers does not fire them.
            cbType_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// An empty setting means nothing is cached; the loops do not break, so if several items
        /// share the cached name, the last one is selected.
        /// </summary>
        void selectFromCache()
        {
            // select from saved cache...
            string cacheEndFitTypeName = Properties.Settings.Default.fittingFormType;
            if (cacheEndFitTypeName != "")
            {
                for (int i = 0; i < this.cbType.Items.Count; i++)
                {
                    var item = this.cbType.Items[i] as BlockType;
                    if (item.Name == cacheEndFitTypeName)
                        this.cbType.SelectedIndex = i;
                }
            }

            string cacheMatName = Properties.Settings.Default.fittingFormMaterial;
            if (cacheMatName != "")
            {
                for (int i = 0; i < this.cbBodyMaterial.Items.Count; i++)
                {
                    var item = this.cbBodyMaterial.Items[i] as HousingMaterial;
                    if (item.Name == cacheMatName)
                        this.cbBodyMaterial.SelectedIndex = i;
                }
            }
        }



        /// <summary>
        /// Every change saves the texts of both combos and then rebuilds the list, so the next form
        /// opens with the same choices.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.fittingFormType = this.cbType.Text;
            Properties.Settings.Default.fittingFormMaterial = this.cbBodyMaterial.Text;
            Properties.Settings.Default.Save();

            using (pipingEntities pe = new pipingEntities())
            {
                // Convert.ToInt32 turns a null SelectedValue into 0, which would match no ID
                // unless that combo reads "Not Defined".
                int bodyMatId = Convert.ToInt32(this.cbBodyMaterial.SelectedValue);
                int typeId = Convert.ToInt32(this.cbType.SelectedValue);

                // Each condition is a separate expression, and AndAlso merges them into one
                // predicate that the query runs against the Block table.
                Expression<Func<Block, bool>> dimFilter = r => r.Dimension.Name == dimension;
                Expression<Func<Block, bool>> typeFilter = r => r.BlockTypeID == typeId;
                // A selection named "Not Defined" works as a wildcard; for example, type "Not
                // Defined" with a concrete material lists every visible block of this dimension in
                // that material, whatever its type.
                if(this.cbType.Text == "Not Defined")
                    typeFilter = r => true;
                var exp1 = dimFilter.AndAlso(typeFilter);

                Expression<Func<Block, bool>> visibilityFilter = r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);
                Expression<Func<Block, bool>> bodyMatFilter = r => r.MaterialID == bodyMatId;
                if (this.cbBodyMaterial.Text == "Not Defined")
                    bodyMatFilter = r => true;
                var exp2 = visibilityFilter.AndAlso(bodyMatFilter);

                var finalExp = exp1.AndAlso(exp2);

                // Names come from navigation properties; a block without a standard or pressure
                // gives a null text in those columns.
                var lstValveItem = pe.Block
                .Where(finalExp)
                .Select(r => new csBlock()
                {
                    ID = r.ID,
                    Name = r.Name,
                    Type = r.BlockType.Name,
                    Material = r.HousingMaterial.Name,
                    Dimension = r.Dimension.Name,
                    PressureNominale = r.PressureNominale.Name,
                    Standard = r.Standard.Name
                }).ToList();


                // fill listview
                lvFitting.Items.Clear();
                // Rows are sorted by name; the ID goes into subitem 0, which sits under the
                // zero-width col_ID column, and btnAdd reads it from there, while btnSelFrom
                // matches on the name in subitem 1.
                foreach (var valveItem in lstValveItem.OrderBy(r => r.Name))
                    lvFitting.Items.Add(new ListViewItem(new string[] { valveItem.ID.ToString(),
                                                                        valveItem.Name,
                                                                        valveItem.Type,
                                                                        valveItem.Material,
                                                                        valveItem.PressureNominale,
                                                                        valveItem.Standard,
                                                                       }));
            }
        }

        /// <summary>
        /// Does nothing beyond a message when no row is selected; otherwise every curve in
        /// crvsAndGuids is offered in turn for picking.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            RhinoDoc rDoc = RhinoDoc.ActiveDoc;
            if (lvFitting.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select valve to add!");
                return;
            }

            try
            {
                // send to back the form
                this.SendToBack();

                using (pipingEntities pe = new pipingEntities())
                {
                    // deserialize objects from db
                    int fittingId = Convert.ToInt32(lvFitting.SelectedItems[0].SubItems[0].Text);
                    // The ID comes from the list just built, so the row is expected to exist;
                    // FirstOrDefault would otherwise give null.
                    var fitting = pe.Block.Where(r => r.ID == fittingId).FirstOrDefault();

                    // The stored bytes are expected to deserialize to a tuple of geometry and one
                    // attributes object; that object goes on the main layer and takes its color
                    // from its parent.
                    var deserializedGeoData = csMethods.DeserializeFromBytes(fitting.Data) as (GeometryBase[] Geos, ObjectAttributes Attrs)?;
                    deserializedGeoData.Value.Attrs.LayerIndex = csLayerHandler.GetMainLayerIndex();
                    deserializedGeoData.Value.Attrs.ColorSource = ObjectColorSource.ColorFromParent;

                    var listObjAttrs = new List<ObjectAttributes>();
                    // The same attributes object is added once per geometry, because
                    // InstanceDefinitions.Add pairs each geometry with the attribute entry at the
                    // same position.
                    foreach (var geo in deserializedGeoData.Value.Geos)
                        listObjAttrs.Add(deserializedGeoData.Value.Attrs);

                    // add valve instance def
                    int instIdx = -1;
                    instIdx = RhinoDoc.ActiveDoc.InstanceDefinitions.Add(fitting.Name,
                             "GarvaVan Fitting",
                             Point3d.Origin,
                             deserializedGeoData.Value.Geos,
                             listObjAttrs);
                    // Add returns -1 when a definition with this name already exists, and the
                    // existing one is then reused, so geometry changed in the database does not
                    // replace a definition already in the document.
                    if (instIdx == -1)
                        instIdx = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(fitting.Name).Index;

                    foreach (var crv in this.crvsAndGuids)
                    {
                        // Repeats picks on one curve until the prompt fails; break leaves only
                        // this loop, so cancelling moves on to the next curve.
                        while (true)
                        {
                            // get points for valve to assign
                            GetPoint gp1 = new GetPoint();
                            gp1.SetCommandPrompt("Select point");
                            gp1.Constrain(crv.Key, false);
                            GetResult r = gp1.Get();
                            if (gp1.CommandResult() != Result.Success)
                                break;

                            if (r == GetResult.Point)
                            {
                                // get point and find parameter and tangent vector
                                Point3d pickPoint = gp1.Point();
                                double parameterAtPoint;
                                // The point is constrained to the curve, so ClosestPoint serves
                                // only to get its curve parameter.
                                crv.Key.ClosestPoint(pickPoint, out parameterAtPoint);

                                Plane pipePtPlane;
                                // The frame's Z axis is the curve tangent at that parameter, so
                                // the fitting's base Z axis lines up with the pipe.
                                crv.Key.PerpendicularFrameAt(parameterAtPoint, out pipePtPlane);

                                fixEndFittingPlane(ref pipePtPlane, fitting.BlockType.Name, crv.Key);

                                // add block instance and set ref num
                                var valvInst = RhinoDoc.ActiveDoc.Objects.AddInstanceObject(instIdx,
                                    Transform.PlaneToPlane(Plane.WorldXY, pipePtPlane));

                                // A missing standard or pressure is stored as a placeholder text
                                // instead of null, because these become user strings.
                                var fittingStandardName = fitting.StandardID == null ? "StandardNotDefined"
                                                   : fitting.Standard.Name;
                                var fittingPressureNominaleName = fitting.PressureNominaleID == null ? "PressureNotDefined"
                                    : fitting.PressureNominale.Name;
                                var fittingMaterial = fitting.HousingMaterial == null ? "" : fitting.HousingMaterial.Name;

                                // The angle is always 0 for a new placement; the frame passed is
                                // the one used for the transform, after any flip.
                                var ro = setAttrs(valvInst, pipeLayerIndex, crv.Value, parameterAtPoint, crv.Key, 0, pipePtPlane,
                                          fitting.Dimension.Name, fittingMaterial, fitting.Name, fitting.BlockType.Name, fittingStandardName,
                                          fittingPressureNominaleName);


                                RhinoDoc.ActiveDoc.Views.Redraw();

                                // Spool warnings are checked on the pipe object whose guid was
                                // stored with the curve.
                                csEventHandler.controlWarnForSpools(new ObjRef(new Guid(crv.Value)).Object());
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even if placement throws, so the form comes back in front.
                this.BringToFront();
            }
        }

        // some standard end fittings may be placed flipped (cap) : this method fixes it
        private void fixEndFittingPlane(ref Plane pipePtPlane, string typeName, Curve curve)
        {
            // The origin is moved 10 units along the plane normal; if that point is within 0.1 of
            // the curve, the normal points into the pipe and the plane is flipped. Example: a cap
            // picked at the start of a straight pipe has its normal along the tangent, so the
            // moved point lies on the pipe and the plane is flipped; at the far end the moved
            // point is 10 past the end, so nothing changes.
            if (new string[] { "End Cap" }.Contains(typeName))
            {
                Point3d pipePtPlaneCpy = new Point3d(pipePtPlane.Origin);
                pipePtPlaneCpy.Transform(Transform.Translation(pipePtPlane.Normal * 10));
                double tmpParamAtPoint;
                curve.ClosestPoint(pipePtPlaneCpy, out tmpParamAtPoint);

                if (curve.PointAt(tmpParamAtPoint).DistanceTo(pipePtPlaneCpy) < 0.1)
                {
                    pipePtPlane.Flip();
                }
            }
        }




        /// <summary>
        /// Double-clicking a row works like pressing Add with that row selected.
        /// </summary>
        private void lvFitting_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnAdd.PerformClick();
        }

        /// <summary>
        /// The handlers are detached so that changing both combos triggers one refresh and one
        /// settings save, not one per combo; if no "Not Defined" item exists, that combo keeps its
        /// selection.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.cbType.SelectedIndexChanged -= this.cbType_SelectedIndexChanged;
            this.cbBodyMaterial.SelectedIndexChanged -= this.cbType_SelectedIndexChanged;

            for (int i = 0; i < cbType.Items.Count; i++)
            {
                if ((cbType.Items[i] as BlockType).Name == "Not Defined")
                {
                    cbType.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < cbBodyMaterial.Items.Count; i++)
            {
                if ((cbBodyMaterial.Items[i] as HousingMaterial).Name == "Not Defined")
                {
                    cbBodyMaterial.SelectedIndex = i;
                    break;
                }
            }

            this.cbType.SelectedIndexChanged += this.cbType_SelectedIndexChanged;
            this.cbBodyMaterial.SelectedIndexChanged += this.cbType_SelectedIndexChanged;
            this.cbType_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Takes an existing block instance picked in the document and finds a visible database
        /// block with the same definition name.
        /// </summary>
        private void btnSelFrom_Click(object sender, EventArgs e)
        {
            Result rs = RhinoGet.GetOneObject("Select fitting", false, ObjectType.InstanceReference, out ObjRef reference);
            if (rs != Result.Success) return;
            var blockName = (reference.Object() as InstanceObject).InstanceDefinition.Name;
            using (pipingEntities pe = new pipingEntities())
            {
                var dbBlock = pe.Block.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Name == blockName).FirstOrDefault();
                if (dbBlock == null)
                {
                    csLogger.log("Failed to find selected fitting in the database!");
                    return;
                }

                // The handlers are attached here, so each selection change below also saves the
                // settings and rebuilds the list before the explicit refresh.
                for (int i = 0; i < cbType.Items.Count; i++)
                {
                    var item = cbType.Items[i] as BlockType;
                    if (item.ID == dbBlock.BlockType.ID)
                    {
                        cbType.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbBodyMaterial.Items.Count; i++)
                {
                    var item = cbBodyMaterial.Items[i] as HousingMaterial;
                    if (item.ID == dbBlock.MaterialID)
                    {
                        cbBodyMaterial.SelectedIndex = i;
                        break;
                    }
                }
            }
            cbType_SelectedIndexChanged(null, null);

            // The loop does not break, so every row whose name matches the block is selected and
            // Add runs for each one.
            for (int i = 0; i < lvFitting.Items.Count; i++)
            {
                if (lvFitting.Items[i].SubItems[1].Text == blockName)
                {
                    lvFitting.Items[i].Focused = true;
                    lvFitting.Items[i].Selected = true;
                    lvFitting.Items[i].EnsureVisible();
                    lvFitting.Select();

                    btnAdd.PerformClick();
                }
            }
        }

        // set all attributes for valve
        internal static RhinoObject setAttrs(Guid guid, int pipeLayerIndex, string plkStr, double t,
                                         Curve pipeCurve, int finalAngle, Plane newRefPlane,
                                         string dim, string material,
                                         string name, string type,
                                         string standard, string pressureNominale)
        {
            // The guid is that of an instance just added, so FindId returns that object, whose
            // attributes are then changed.
            var valveIO = RhinoDoc.ActiveDoc.Objects.FindId(guid);
            valveIO.Attributes.LayerIndex = pipeLayerIndex;
            valveIO.Attributes.SetUserString("isNPBlock", "true");
            valveIO.Attributes.SetUserString("onPipe", plkStr);
            // Invariant culture keeps the decimal separator the same under any system locale, so
            // the parameter can be read back consistently.
            valveIO.Attributes.SetUserString("SegPointParam", t.ToString(CultureInfo.InvariantCulture));
            valveIO.Attributes.SetUserString("NPPlaneNormal", pipeCurve.TangentAt(t).ToString());
            valveIO.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(pipeCurve, t).ToString());
            valveIO.Attributes.SetUserString("Angle", finalAngle.ToStr());

            // set ref plane(x axis) as an attribute
            valveIO.Attributes.SetUserString("AngleRefAxis", newRefPlane.XAxis.ToString());

            // find rotation angle(z axis) from x-y plane
            Plane valvePlane = Plane.WorldXY;
            // Applying the instance transform to WorldXY gives the instance's real plane; for a
            // fresh placement it matches newRefPlane, so the stored angle (in radians) is 0.
            valvePlane.Transform((valveIO as InstanceObject).InstanceXform);

            valveIO.Attributes.SetUserString("AngleWithYAx",
                                          Vector3d.VectorAngle(newRefPlane.YAxis, valvePlane.YAxis).ToString());
            

            valveIO.Attributes.SetUserString("NPDimension", dim);
            valveIO.Attributes.SetUserString("NPMaterial", material);
            valveIO.Attributes.SetUserString("NPType", type);
            valveIO.Attributes.SetUserString("NPStandard", standard);
            valveIO.Attributes.SetUserString("NPPressureNominale", pressureNominale);

            // The edited attributes only reach the document through CommitChanges; its result is
            // not checked, and the object is returned either way.
            var success = valveIO.CommitChanges();
            return valveIO;
        }
    }
}
