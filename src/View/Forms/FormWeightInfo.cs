/*
 * Window that lists weight results per layer and copies them as text. The constructor only stores
 * the dictionary and the summary text; the Load event fills the label and the list from them. The
 * copy button rebuilds tab-separated text from whatever the list currently shows and puts it on
 * the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using static GarvaVan.Properties.Resources;

namespace GarvaVan.View.Forms
{
    public partial class FormWeightInfo : Form
    {
        public FormWeightInfo(
    Dictionary<string, (double Weight, double LCG, double TCG, double VCG, double Length)> _weightsByLayers,
    string _infoText)
        {
            InitializeComponent();
            Icon = valvivellcon;
            weightsByLayers = _weightsByLayers;
            infoText = _infoText;
        }

        Dictionary<string, (double Weight, double LCG, double TCG, double VCG, double Length)> weightsByLayers;
        string infoText;

        private void FormWeightInfo_Load(object sender, EventArgs e)
        {
            lblWeightInfo.Text = infoText;
            lvWeight.Items.Clear();
            // Adds one row per dictionary key; each number uses the F3 format under the current
            // culture, so 12.5 shows as 12.500.
            foreach (string layer in weightsByLayers.Keys)
            {
                lvWeight.Items.Add(new ListViewItem(new string[]
                {
            layer,
            weightsByLayers[layer].Weight.ToString("F3"),
            weightsByLayers[layer].LCG.ToString("F3"),
            weightsByLayers[layer].TCG.ToString("F3"),
            weightsByLayers[layer].VCG.ToString("F3"),
            weightsByLayers[layer].Length.ToString("F3"),
                }));
            }
        }

        /// <summary>
        /// Builds a header line followed by one line per row. Every cell, including the last one,
        /// is followed by a tab, so pasting into a spreadsheet puts each cell in its own column.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {

            StringBuilder sb = new StringBuilder();

            foreach (ColumnHeader column in lvWeight.Columns)
            {
                sb.Append(column.Text + "\t");
            }
            sb.AppendLine();

            foreach (var item in lvWeight.Items)
            {
                if (item is ListViewItem listItem)
                {
                    foreach (ListViewItem.ListViewSubItem subItem in listItem.SubItems)
                        sb.Append(subItem.Text + "\t");
                }
                sb.AppendLine();
            }

            Clipboard.SetDataObject(sb.ToString());

            csLogger.msgBox("Table copied to clipboard!");
        }

    }
}
