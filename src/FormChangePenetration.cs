/*
 * Lets the user pick one penetration record from the database, narrowed by six combo-box filters,
 * and hands the chosen row's values back through static fields. Load resets changeClicked and
 * calls loadCbs, which fills each combo box with a "Not Defined" entry plus the distinct stored
 * values, then runs the filter once. Each combo change builds a LINQ expression in getFinalFilter,
 * queries the Penetration table and refills the list view. The Change button, or a double-click on
 * a row, copies that row into the static fields, sets changeClicked and closes the form, so
 * callers read the values after the form is gone.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;

namespace GarvaVan
{
    public partial class FormChangePenetration : Form
    {
        #region Variables

        /// <summary>
        /// Static so the chosen values stay readable after the form closes, and they are shared by
        /// every instance; they are only written in btnChange_Click.
        /// </summary>
        internal static double width;
        internal static double height;
        internal static double thickness;
        internal static double length;
        internal static double radius;
        internal static String material, type;
        /// <summary>
        /// True only when the form closed through a successful Change; Load resets it, so closing
        /// any other way leaves it false.
        /// </summary>
        internal static bool changeClicked;
        ListViewColumnSorter lvwColumnSorter;
        #endregion
        public FormChangePenetration()
        {
            InitializeComponent();
            lvwColumnSorter = new ListViewColumnSorter();
            lvPen.ListViewItemSorter = lvwColumnSorter;

            this.Icon = Properties.Resources.valvivellcon;
            this.StartPosition = FormStartPosition.Manual;
            // StartPosition must be switched to Manual, or the CenterScreen set in the designer
            // would override the saved Location.
            this.Location = Properties.Settings.Default.lastPositionFormChangePenetration;
        }

        private void FormChangePenetration_Load(object sender, EventArgs e)
        {
            changeClicked = false;
            loadCbs();
        }

        private void loadCbs()
        {
            disableListeners();
            using (var entities = new pipingEntities())
            {
                // Union keeps "Not Defined" first and drops duplicate values, so stored widths
                // 100, 100, 200 give "Not Defined", "100", "200". The database sorts numerically
                // before ToString runs. Only rows with ShowTo equal to 1 or to the current company
                // code are offered.
                cbWidth.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Width).Select(r => r.Width.ToString()).ToList()).ToList();
                cbHeight.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Height).Select(r => r.Height.ToString()).ToList()).ToList();
                cbThickness.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Thickness).Select(r => r.Thickness.ToString()).ToList()).ToList();
                cbLength.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.PenLength).Select(r => r.PenLength.ToString()).ToList()).ToList();
                cbMaterial.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Material).Select(r => r.Material.ToString()).ToList()).ToList();
                cbType.DataSource = (new List<string>() { "Not Defined" }).Union(entities.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.PenType).Select(r => r.PenType.ToString()).ToList()).ToList();
            }
            enableListeners();

            // Listeners were off while binding, so the list is filled once explicitly with every
            // filter at its first entry, "Not Defined".
            cbFilter_SelectedIndexChanged(null, null);
        }

        private void lvPen_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Routes a double-click through the same selection check and copy as the button.
            btnChange.PerformClick();
        }

        private void FormChangePenetration_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on every close, so the constructor can restore the position next time.
            Settings.Default.lastPositionFormChangePenetration = this.Location;
            Settings.Default.Save();
        }

        private void lvPen_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again flips the direction; clicking a new column starts
            // ascending.
            ListView lv = (ListView)sender;
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                    lv.Sorting = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    lv.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
                lv.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            lv.Sort();
        }

        private void disableListeners()
        {
            // Removing with a new delegate works because delegates compare equal when they share a
            // target and a method; this must stay paired with enableListeners, or a handler is
            // lost or added twice.
            this.cbWidth.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            this.cbHeight.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            this.cbThickness.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            this.cbLength.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            this.cbMaterial.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            this.cbType.SelectedIndexChanged -= new System.EventHandler(this.cbFilter_SelectedIndexChanged);
        }

          private void enableListeners()
          {
              this.cbWidth.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
              this.cbHeight.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
              this.cbThickness.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
              this.cbLength.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
              this.cbMaterial.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
              this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
          }

          private void cbFilter_SelectedIndexChanged(object sender, EventArgs e)
          {
              // -1 is the "no filter" marker that getFinalFilter checks for numeric fields. Text
              // is parsed with the current culture, which matches the ToString used to fill the
              // combos.
              var width = -1D;
              if (cbWidth.Text != "Not Defined") width = Convert.ToDouble(cbWidth.Text);
              var height = -1D;
              if (cbHeight.Text != "Not Defined") height = Convert.ToDouble(cbHeight.Text);
              var thickness = -1D;
              if (cbThickness.Text != "Not Defined") thickness = Convert.ToDouble(cbThickness.Text);
              var length = -1D;
              if (cbLength.Text != "Not Defined") length = Convert.ToDouble(cbLength.Text);
              // Text fields are passed unparsed; the "Not Defined" check for them happens in
              // getFinalFilter.
              String material = cbMaterial.Text;
              String type = cbType.Text;

              var filter = getFinalFilter(width, height, thickness, length, material, type);

              using (var entities =  new pipingEntities())
              {
                  // The filter is an expression tree, so the whole condition is translated into
                  // the database query rather than run in memory.
                  List<Penetration> res = entities.Penetration.Where(filter).OrderBy(r=>r.Width).ThenBy(r=>r.Height).ThenBy(r => r.Thickness).ThenBy(r => r.PenLength).ThenBy(r=>r.Material).ToList();
                  lvPen.Items.Clear();

                  // The subitem order must match the columns and the indexes read in
                  // btnChange_Click; ID sits in the zero-width column, so it is carried but
                  // hidden.
                  foreach (var pen in res)
                      lvPen.Items.Add(new ListViewItem(new string[] {pen.Width.ToString(), pen.Height.ToString(), pen.Thickness.ToString(), pen.PenLength.ToString(), pen.Material, pen.Radius.ToString(), pen.PenType, pen.ID.ToString() }));
              }
          }

          /// <summary>
          /// Builds one equality test per field, replaces any test whose value is the "Not Defined"
          /// marker with an always-true test, then ANDs them all. Width 100 with everything else
          /// undefined leaves only Width == 100 plus the ShowTo condition.
          /// </summary>
          private System.Linq.Expressions.Expression<Func<Penetration, bool>> getFinalFilter(double width, double height, double thickness, double length, string material, string type)
        {
            System.Linq.Expressions.Expression<Func<Penetration, bool>> filterWidth, filterHeight, filterThickness, filterLength, filterMaterial, filterType;
            filterWidth = r => r.Width == width;
            filterHeight = r => r.Height == height;
            filterThickness = r => r.Thickness == thickness;
            filterMaterial = r => r.Material == material;
            filterType = r => r.PenType == type;
            filterLength = r => r.PenLength == length;
            // Unlike the others, this visibility condition is never relaxed, so the list matches
            // the rows offered in the combos.
            System.Linq.Expressions.Expression<Func<Penetration, bool>> filterToShow = r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

            if (material == "Not Defined") filterMaterial = r => true;
            if (type == "Not Defined") filterType = r => true;
            if (width == -1) filterWidth = r => true;
            if (height == -1) filterHeight = r => true;
            if (thickness == -1) filterThickness = r => true;
            if (length == -1) filterLength = r => true;

            // Every part is joined with AND, so the chaining order does not change which rows
            // match.
            var filter1 = csFilter.AndAlso<Penetration>(filterWidth, filterHeight);
            var filter2 = csFilter.AndAlso<Penetration>(filter1, filterLength);
            var filter3 = csFilter.AndAlso<Penetration>(filter2, filterMaterial);
            var filter4 = csFilter.AndAlso<Penetration>(filter3, filterType);
            var filter5 = csFilter.AndAlso<Penetration>(filter4, filterToShow);
            var filter6 = csFilter.AndAlso<Penetration>(filter5, filterThickness);
            return filter6;
        }

          private void btnChange_Click(object sender, EventArgs e)
          {
              // Without a selection the form stays open and changeClicked keeps its current value.
              if (lvPen.SelectedItems.Count == 0)
              {
              csLogger.msgBox("Please select a penetration!");
              }
              else
              {
                  // Values are read back from the displayed text by column index; the hidden ID at
                  // index 7 is not copied.
                  width = Convert.ToDouble(lvPen.SelectedItems[0].SubItems[0].Text);
                  height = Convert.ToDouble(lvPen.SelectedItems[0].SubItems[1].Text);
                  thickness = Convert.ToDouble(lvPen.SelectedItems[0].SubItems[2].Text);
                  length = Convert.ToDouble(lvPen.SelectedItems[0].SubItems[3].Text);
                  material = lvPen.SelectedItems[0].SubItems[4].Text;
                  radius = Convert.ToDouble(lvPen.SelectedItems[0].SubItems[5].Text);
                  type = lvPen.SelectedItems[0].SubItems[6].Text;
                  // Set before Close so that, once the form has closed, the caller can tell this
                  // path from a plain close.
                  changeClicked = true;
                  this.Close();
              }
          }
      }
  }
