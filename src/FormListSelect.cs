using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Picks one item of a list. selectedItem is set by the caller before ShowDialog as the item shown selected, and
    /// holds the pick after the dialog closes; cancelling leaves it unchanged.
    /// </summary>
    public partial class FormListSelect : Form
    {
        internal static string selectedItem;

        public FormListSelect(List<string> items)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            lbItems.DataSource = items;
        }

        private void FormListSelect_Load(object sender, EventArgs e)
        {
            lbItems.SelectedIndex = lbItems.Items.IndexOf(selectedItem ?? "");
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lbItems.SelectedItem != null)
                selectedItem = lbItems.SelectedItem.ToString();
            Close();
        }
    }
}
