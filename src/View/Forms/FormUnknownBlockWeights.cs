using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using static GarvaVan.Properties.Resources;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Takes the weights of the blocks the library doesn't know (one row per block, its centre in metres); Calculate
    /// gives their total weight and centre of gravity to npCalculatePipeWeightCenter.
    /// </summary>
    public partial class FormUnknownBlockWeights : Form
    {
        /// <summary>
        /// Whether the dialog was closed by Calculate, and its total as a row of the weight table: Weight (Kg),
        /// Length (m, none), LCG, TCG and VCG (m).
        /// </summary>
        public static bool CalculateClicked;
        public static KeyValuePair<string, (double, double, double, double, double)> PairTotal;

        public FormUnknownBlockWeights(List<(string name, double weight, double x, double y, double z)> blocks)
        {
            InitializeComponent();
            Icon = valvivellcon;
            CalculateClicked = false;
            foreach (var block in blocks)
                dgvBlocks.Rows.Add(block.name, block.weight.ToString(CultureInfo.InvariantCulture), block.x.ToString("F3"), block.y.ToString("F3"), block.z.ToString("F3"));
            this.blocks = blocks;
        }

        readonly List<(string name, double weight, double x, double y, double z)> blocks;

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            var weights = new List<double>();
            foreach (DataGridViewRow row in dgvBlocks.Rows)
            {
                if (!double.TryParse(Convert.ToString(row.Cells[colWeight.Index].Value)?.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out double weight))
                {
                    csLogger.msgBox("Check field 'Weight' !");
                    return;
                }
                weights.Add(weight);
            }
            double total = weights.Sum();
            Func<Func<(string name, double weight, double x, double y, double z), double>, double> centre =
                at => total > 0 ? blocks.Select((b, i) => weights[i] * at(b)).Sum() / total : 0;
            PairTotal = new KeyValuePair<string, (double, double, double, double, double)>("Unknown Blocks", (total, 0, centre(b => b.x), centre(b => b.y), centre(b => b.z)));
            CalculateClicked = true;
            Close();
        }
    }
}
