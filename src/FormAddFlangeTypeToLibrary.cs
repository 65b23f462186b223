/*
 * Adds one flange of a chosen kind to the library and deletes the company's own normal and
 * thru-hull flanges from the list. The static measures table drives the work for each kind:
 * cbType_SelectedIndexChanged names and shows the measure fields, measureText finds a field by the
 * name's index in that table, ControlFields checks the fields, and btnAdd_Click reads them into a
 * new row of that kind's table. A measure's position in measures is the index of its label and box
 * in measureLabels and measureBoxes. After a save the form raises two static counters and closes,
 * and after a delete it reloads the list.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// The flange library (npAddFlangeTypeToLibrary and the Library Manager's Flange button): adds a flange of each
    /// kind npAddFlange places (its own table each), lists the normal and thru-hull flanges and deletes the company's
    /// own.
    /// </summary>
    public partial class FormAddFlangeTypeToLibrary : Form
    {
        /// <summary>
        /// The measures of each kind, named as its table names them, in the order of the measure fields.
        /// </summary>
        private static readonly Dictionary<string, string[]> measures = new Dictionary<string, string[]>()
        {
            { "Normal", new[] { "D", "k", "d5", "d2", "b", "BoltNumber", "Z", "L" } },
            { "Thru-hull", new[] { "fiB", "H", "C", "fiQ", "fiR", "SW" } },
            { "ShoreConnection", new[] { "D", "D1", "K", "A", "boltD", "boltN" } },
            { "Square", new[] { "D", "L", "f", "InnerDiameter", "K", "b" } },
            { "Inner Flange", new[] { "d2", "d4", "h3", "h1" } },
        };

        private readonly Label[] measureLabels;
        private readonly TextBox[] measureBoxes;

        public FormAddFlangeTypeToLibrary()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            // Label i and box i show the i-th measure of the current kind, so eight pairs cover
            // the longest kind (Normal, with eight measures).
            measureLabels = new[] { lblM1, lblM2, lblM3, lblM4, lblM5, lblM6, lblM7, lblM8 };
            measureBoxes = new[] { tbM1, tbM2, tbM3, tbM4, tbM5, tbM6, tbM7, tbM8 };
        }

        private void FormAddFlangeTypeToLibrary_Load(object sender, EventArgs e)
        {
            // Picking the first kind makes sure cbType.Text names a key of measures before any
            // lookup by kind is made.
            cbType.SelectedIndex = 0;
            // btnAdd_Click turns each of these boxes' SelectedValue into an integer and stores it
            // as the new row's foreign key.
            cbDimension.DataSource = repoDimension.getRecs();
            cbMaterial.DataSource = repoMaterial.GetRecords();
            cbStandard.DataSource = repoStandard.GetRecords();
            cbConnType.DataSource = repoConnectionType.GetRecords();
            // Only pressure nominales with ShowTo 1 or this company's code are offered. ToList
            // runs the query while the context is still open, because it is disposed right after
            // binding.
            using (pipingEntities db = new pipingEntities())
                cbPN.DataSource = db.PressureNominale.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
            loadList();
        }

        /// <summary>
        /// Lists the normal and thru-hull flanges shown to this company; column 0 holds the hidden ID, the tag the ShowTo.
        /// </summary>
        private void loadList()
        {
            // Clearing first keeps a reload after a delete from adding the rows twice.
            lvFlange.Items.Clear();
            // The delete handler parses column 0 as the record ID and reads column 1 to pick the
            // repository, so only these two kinds can be deleted from this form.
            foreach (csFlange f in repoFlange.GetLibrary())
                lvFlange.Items.Add(new ListViewItem(new[] { f.recID.ToString(), "Normal", f.Dimension, f.Material, f.Standard, f.PressureNominale, f.ConnectionType }) { Tag = f.ShowTo });
            foreach (csThruhullFlange f in repoThruhullFlange.GetLibrary())
                lvFlange.Items.Add(new ListViewItem(new[] { f.RecID.ToString(), "Thru-hull", f.Dimension, f.Material, f.Standard, f.PressureNominale, f.ConnectionType }) { Tag = f.ShowTo });
        }

        /// <summary>
        /// Shows the measure fields of the chosen kind, named after its measures.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cbType's item texts must match the keys of measures exactly, or this lookup throws.
            string[] names = measures[cbType.Text];
            for (int i = 0; i < measureBoxes.Length; i++)
            {
                // Boxes past the kind's measure count are hidden and their labels blanked. For
                // example, Inner Flange has four measures, so pairs 5 to 8 are hidden.
                measureLabels[i].Visible = measureBoxes[i].Visible = i < names.Length;
                measureLabels[i].Text = i < names.Length ? names[i] + " : " : "";
            }
        }

        /// <summary>
        /// The text of the measure field of this name, a comma read as a dot.
        /// </summary>
        private string measureText(string name) => measureBoxes[Array.IndexOf(measures[cbType.Text], name)].Text.Replace(",", ".");

        /// <summary>
        /// The parse assumes ControlFields has already accepted the field. With the comma replaced
        /// and the invariant culture, "12,5" gives 12.5 whatever the machine's locale.
        /// </summary>
        private double M(string name) => double.Parse(measureText(name), CultureInfo.InvariantCulture);

        /// <summary>
        /// The first empty required field or measure that is not a number, in the order of the form; Z and L of a
        /// normal flange may stay empty.
        /// </summary>
        private (bool Status, string FieldName) ControlFields()
        {
            // The lookup boxes are checked before the measures, so the message names the first gap
            // in the form's order.
            if (cbDimension.Text == "") return (false, "Dimension");
            else if (cbMaterial.Text == "") return (false, "Material");
            else if (cbStandard.Text == "") return (false, "Standard");
            else if (cbPN.Text == "") return (false, "Pressure Nominale");
            else if (cbConnType.Text == "") return (false, "Connection Type");
            // An empty field fails except Z and L of a normal flange. A filled field must parse as
            // an integer for BoltNumber and boltN, and as a double for any other measure. For
            // example, a BoltNumber of "8.5" fails and returns "BoltNumber".
            foreach (string name in measures[cbType.Text])
                if (measureText(name) == "" ? !(cbType.Text == "Normal" && (name == "Z" || name == "L"))
                    : (name == "BoltNumber" || name == "boltN") ? !int.TryParse(measureText(name), out _) : !double.TryParse(measureText(name), NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    return (false, name);
            return (true, "");
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            (bool status, string fieldName) = ControlFields();
            // Nothing is written unless every field passed, so the parses below cannot meet an
            // empty or non-numeric required measure.
            if (!status)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }

            int dim = Convert.ToInt32(cbDimension.SelectedValue), mat = Convert.ToInt32(cbMaterial.SelectedValue), std = Convert.ToInt32(cbStandard.SelectedValue),
                pn = Convert.ToInt32(cbPN.SelectedValue), conn = Convert.ToInt32(cbConnType.SelectedValue), company = csDbConfig.companyCodeID;
            using (pipingEntities db = new pipingEntities())
            {
                // Each kind is added to its own table. AddedBy and ShowTo are both set to this
                // company, so the row counts as the company's own in the delete check.
                switch (cbType.Text)
                {
                    case "Normal":
                        // Z and L are stored as null when empty. For example, Z "" and L "120"
                        // give Z null and L 120.0.
                        db.Flange.Add(new Flange() { D = M("D"), k = M("k"), d5 = M("d5"), d2 = M("d2"), b = M("b"), BoltNumber = int.Parse(measureText("BoltNumber")),
                            Z = measureText("Z") == "" ? null : M("Z"), L = measureText("L") == "" ? null : M("L"),
                            DimensionID = dim, MaterialID = mat, StandardID = std, pnID = pn, ConnTypeID = conn, AddedBy = company, ShowTo = company });
                        break;
                    case "Thru-hull":
                        db.ThruhullFlange.Add(new ThruhullFlange() { fiB = M("fiB"), H = M("H"), C = M("C"), fiQ = M("fiQ"), fiR = M("fiR"), SW = M("SW"),
                            DimensionID = dim, MaterialID = mat, StandardID = std, pnID = pn, ConnTypeID = conn, AddedBy = company, ShowTo = company });
                        break;
                    case "ShoreConnection":
                        db.ShoreConnectionFlange.Add(new ShoreConnectionFlange() { D = M("D"), D1 = M("D1"), K = M("K"), A = M("A"), boltD = M("boltD"), boltN = int.Parse(measureText("boltN")),
                            DimensionID = dim, MaterialID = mat, StandardID = std, pnID = pn, ConnTypeID = conn, AddedBy = company, ShowTo = company });
                        break;
                    case "Square":
                        db.SquareFlange.Add(new SquareFlange() { D = M("D"), L = M("L"), f = M("f"), InnerDiameter = M("InnerDiameter"), K = M("K"), b = M("b"),
                            DimensionID = dim, MaterialID = mat, StandardID = std, pnID = pn, ConnTypeID = conn, AddedBy = company, ShowTo = company });
                        break;
                    // This branch also receives any cbType text not matched above, which in
                    // measures is only "Inner Flange". It stores the pressure nominale under
                    // PressureNominaleID rather than pnID.
                    default:
                        // An inner flange has no connection type.
                        db.InnerFlange.Add(new InnerFlange() { d2 = M("d2"), d4 = M("d4"), h3 = M("h3"), h1 = M("h1"),
                            DimensionID = dim, MaterialID = mat, StandardID = std, PressureNominaleID = pn, AddedBy = company, ShowTo = company });
                        break;
                }
                db.SaveChanges();
            }
            // Both counters are raised only after SaveChanges returns, so a failed insert does not
            // count.
            CmdAddFlangeTypeToLibrary.addedFTypeNumber++;
            View.Forms.FormLibraryManager.addedFTypeNumber++;
            csLogger.msgBox("Flange '" + cbType.Text + " " + cbDimension.Text + "' added to database!");
            this.Close();
        }

        /// <summary>
        /// Deletes the selected flanges when all are the company's own (ShowTo its code).
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var items = lvFlange.SelectedItems.Cast<ListViewItem>().ToList();
            if (items.Count == 0)
            {
                csLogger.msgBox("Please select a flange from the list!");
                return;
            }
            // Tag holds the ShowTo value that loadList stored. A single shared flange in the
            // selection blocks the whole delete; for example, two own flanges and one with ShowTo
            // 1 delete nothing.
            if (items.Any(r => (int)r.Tag != csDbConfig.companyCodeID))
            {
                csLogger.msgBox("You don't have authorization to delete shared flanges!");
                return;
            }
            if (csLogger.ask("Are you sure to delete " + items.Count + " flange(s) from database?") != DialogResult.Yes)
                return;
            // The selected IDs are split by the kind column, and each repository gets its own
            // list, which may be empty.
            repoFlange.Delete(items.Where(r => r.SubItems[1].Text == "Normal").Select(r => int.Parse(r.Text)).ToList());
            repoThruhullFlange.Delete(items.Where(r => r.SubItems[1].Text == "Thru-hull").Select(r => int.Parse(r.Text)).ToList());
            csLogger.msgBox("Selected flanges are deleted from the database!");
            // Reloading removes the deleted rows from the list.
            loadList();
        }
    }
}
