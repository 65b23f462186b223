using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Properties;
using Rhino;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the isometries whose drawn spools changed since their drawing (csEventHandler.controlWarnForSpools keeps
    /// them in a document string); those picked and removed are taken off the list once their drawing is updated.
    /// </summary>
    public partial class FormChangedSpools : Form
    {
        public FormChangedSpools()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
            lbSpools.Items.AddRange(GetChangedSpoolCodes().OrderBy(r => r).ToArray());
        }

        /// <summary>
        /// The changed isometry codes of the active document.
        /// </summary>
        internal static string[] GetChangedSpoolCodes() =>
            (RhinoDoc.ActiveDoc.Strings.GetValue(csEventHandler.changedSpoolsKey) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (var code in lbSpools.SelectedItems.Cast<string>().ToList())
                lbSpools.Items.Remove(code);
            RhinoDoc.ActiveDoc.Strings.SetString(csEventHandler.changedSpoolsKey, string.Join(";", lbSpools.Items.Cast<string>()));
        }
    }
}
