using System;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Input.Custom;
using static GarvaVan.Properties.Resources;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Marks picked breps as safe areas for npAutoRoute (user string NPIsSafeAreaObj = "true") and unmarks them. A
    /// change of the safe areas clears the stored grid, so npAutoRoute builds it again; a point cloud of the model
    /// can be stored as the grid instead.
    /// </summary>
    public partial class FormSafeAreaManager : Form
    {
        public FormSafeAreaManager()
        {
            InitializeComponent();
            Icon = valvivellcon;
        }

        private void FormSafeAreaManager_Load(object sender, EventArgs e) => showState();

        private void btnAdd_Click(object sender, EventArgs e) => markPicked("Select safe area(s) to add", "true");

        private void btnRemove_Click(object sender, EventArgs e) => markPicked("Select safe area(s) to remove", null);

        private void btnStoreCloud_Click(object sender, EventArgs e)
        {
            csPointCloudHandler.StoreFromSelection(RhinoDoc.ActiveDoc);
            showState();
        }

        private void FormSafeAreaManager_FormClosed(object sender, FormClosedEventArgs e) => csSafeAreaConduitHandler.Disable();

        /// <summary>
        /// Sets the safe-area user string of the picked breps (null removes it) and clears the stored grid.
        /// </summary>
        private void markPicked(string prompt, string value)
        {
            var doc = RhinoDoc.ActiveDoc;
            var go = new GetObject();
            go.SetCommandPrompt(prompt);
            go.GeometryFilter = ObjectType.Brep;
            go.GetMultiple(1, 0);
            if (go.CommandResult() != Rhino.Commands.Result.Success)
                return;
            foreach (var objRef in go.Objects())
            {
                var obj = objRef.Object();
                obj.Attributes.SetUserString("NPIsSafeAreaObj", value);
                obj.CommitChanges();
            }
            doc.Objects.UnselectAll();
            csPointCloudHandler.Clear(doc);
            showState();
        }

        private void showState()
        {
            var safeAreas = csAutoRouteHandler.GetSafeAreaBreps();
            lblState.Text = "Safe areas: " + safeAreas.Count + ", stored grid points: " + csPointCloudHandler.Count(RhinoDoc.ActiveDoc);
            if (AutoRouteSettings.Default.showSafeArea == "Yes")
                csSafeAreaConduitHandler.Update(safeAreas);
        }
    }
}
