using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Properties;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Picks several items of a list (the isometries whose layouts go to PDF). selectedItems holds the items checked
    /// when Select is clicked; it is empty when the form is closed otherwise.
    /// </summary>
    public partial class FormSpoolLayoutSelect : Form
    {
        internal static List<string> selectedItems = new List<string>();

        public FormSpoolLayoutSelect(List<string> items)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
            selectedItems = new List<string>();
            clbItems.Items.AddRange(items.ToArray());
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            selectedItems = clbItems.CheckedItems.Cast<string>().ToList();
            Close();
        }
    }
}
