/*
 * Lets the user pick a library valve by dimension and hands it to the no-pipe placement routine.
 * Loading binds the dimension list, whose first entry "Not Defined" turns off the filter. Each
 * selection change reloads the valves field and refills the list through FormAddValve. Add, or a
 * double-click on a row, reads the selected row's ID, finds that valve in the field and passes its
 * definition, names and an attribute callback to placeWithoutPipe.
 */
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Places library valves with no pipe: the valves of the chosen dimension are listed, and the chosen one is
    /// placed on the world XY plane at each picked point.
    /// </summary>
    public partial class FormAddValveWithoutPipe : Form
    {
        List<csValve> valves;

        public FormAddValveWithoutPipe()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddValveWithoutPipe_Load(object sender, EventArgs e)
        {
            // "Not Defined" comes first and lists the valves of every dimension.
            this.cbDimension.SelectedIndexChanged -= cbDimension_SelectedIndexChanged;
            // The handler is detached while the list is bound, so it runs once, explicitly, after
            // binding.
            this.cbDimension.DataSource = new[] { "Not Defined" }.Concat(FormAddValve.getValves(r => true).Select(r => r.DimensionName).Distinct().OrderBy(r => r)).ToList();
            this.cbDimension.SelectedIndexChanged += cbDimension_SelectedIndexChanged;
            cbDimension_SelectedIndexChanged(null, null);
        }

        private void cbDimension_SelectedIndexChanged(object sender, EventArgs e)
        {
            string dimension = this.cbDimension.Text;
            // valves must stay in step with the list view, because btnAdd_Click looks the selected
            // ID up here.
            valves = dimension == "Not Defined" ? FormAddValve.getValves(r => true) : FormAddValve.getValves(r => r.Dimension1.Name == dimension);
            FormAddValve.fillList(lvValve, valves);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lvValve.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select valve to add!");
                return;
            }
            // Sub-item 0 belongs to the zero-width first column and is read as the valve ID.
            int valveId = Convert.ToInt32(lvValve.SelectedItems[0].SubItems[0].Text);
            var valve = valves.First(r => r.ID == valveId);
            FormAddFittingNoPipe.placeWithoutPipe(this, FormAddValve.addValveDefinition(valveId), valve.DimensionName, valve.BodyMaterialName,
                FormAddValve.valveType(valve), valve.StandardName, valve.PressureNominaleName, r => FormAddValve.setValveAttrs(r, valve));
        }

        private void lvValve_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnAdd.PerformClick();
        }
    }
}
