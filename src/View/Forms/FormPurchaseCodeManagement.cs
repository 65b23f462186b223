/*
 * Gathers (type, key) pairs from the component repositories: pipes, flanges, inner flanges,
 * valves, then one group for each block type, then cable trays and channels. Each pair is shown
 * with the purchase code looked up by its key. Selecting a row copies its code into the text box.
 * Set Code stores the edited code for that row's type and key and updates only that row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists every library component under the key the BOM looks its purchase code up by, with the company's code,
    /// and sets the code of the selected one.
    /// </summary>
    public partial class FormPurchaseCodeManagement : Form
    {
        public FormPurchaseCodeManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormPurchaseCodeManagement_Load(object sender, EventArgs e)
        {
            loadLv();
        }

        private void loadLv()
        {
            // The order of this list is the order in which the rows are shown.
            var components = new List<(string type, List<string> keys)>
            {
                ("Pipe", repoPipe.GetComponentList()),
                ("Flange", repoFlange.GetComponentList()),
                ("InnerFlange", repoInnerFlange.GetComponentList()),
                ("Valve", repoValve.GetComponentList())
            };
            // Each type from GetTypes becomes its own group, and its name fills the Type column.
            foreach (string type in repoBlock.GetTypes())
                components.Add((type, repoBlock.GetComponentList(type)));
            components.Add(("CableTray", repoCabletray.GetComponentList()));
            components.Add(("Channel", repoChannel.GetComponentList()));

            // Codes are looked up by component key alone, so two types that share a key show the
            // same code, and a key without a code shows an empty cell.
            Dictionary<string, string> codes = repoPurchaseCode.GetDictionary();
            lvPurchaseCode.Items.Clear();
            foreach (var (type, keys) in components)
                foreach (string key in keys)
                    lvPurchaseCode.Items.Add(new ListViewItem(new string[] { type, key, codes.TryGetValue(key, out string code) ? code : "" }));
        }

        private void lvPurchaseCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection is cleared, so the count is
            // checked before reading column 2.
            if (lvPurchaseCode.SelectedItems.Count > 0)
                tbPurchaseCode.Text = lvPurchaseCode.SelectedItems[0].SubItems[2].Text;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected.
            if (lvPurchaseCode.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Check field 'Component' !");
                return;
            }

            ListViewItem item = lvPurchaseCode.SelectedItems[0];
            repoPurchaseCode.Create(new csPurchaseCode() { type = item.Text, component = item.SubItems[1].Text, purchaseCode = tbPurchaseCode.Text });
            // Only this row is patched rather than reloading every repository; an empty text box
            // is stored and shown as an empty code.
            item.SubItems[2].Text = tbPurchaseCode.Text;
        }
    }
}
