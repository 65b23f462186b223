/*
 * A Windows Forms window in Rhino that groups document objects into isometries and numbered
 * spools, and starts layout creation for them. The user strings "NPSpoolIsometryName" and
 * "NPSpoolName" on document objects hold all the grouping; the two list views are rebuilt from
 * those strings, and selecting list entries selects the matching objects in the viewports.
 * Whenever Rhino must pick objects, the form is sent behind Rhino and brought back to the front in
 * a finally block. Layout creation checks the selection, prompts for penetrations and options in a
 * loop, then hands each selected isometry to csSpoolHandler. The last layout Y position is kept in
 * the document strings so the next run continues from it.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan.View.Forms
{
    public partial class FormSpoolManager : Form
    {
        // ==========================================
        // FORM LIFECYCLE & INITIALIZATION
        // ==========================================

        public FormSpoolManager()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
        }

        private void FormSpoolManager_Load(object sender, EventArgs e)
        {
            // Restores the saved checkbox state. Setting Checked to a different value raises
            // cbOnlySpools_CheckedChanged, which saves the same value back.
            cbOnlySpools.Checked = SpoolSettings.Default.spoolManagerOnlySpools;
            loadIsometryList();
        }

        /// <summary>
        /// Rebuilds the isometry list from the names csSpoolHandler finds in the document. The list
        /// is cleared first, so calling this again does not add duplicate rows.
        /// </summary>
        private void loadIsometryList()
        {
            var ret = csSpoolHandler.GetIsometryNamesInDoc();
            lvIsometry.Items.Clear();
            // Names are sorted with the default string comparer, so "ISO10" comes before "ISO2".
            foreach (var n in ret.OrderBy(r => r).ToList())
                lvIsometry.Items.Add(new ListViewItem(new[] { n }));
        }

        // ==========================================
        // LIST VIEW SELECTION EVENTS
        // ==========================================

        private void lvIsometry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears whatever the previous selection left selected in Rhino before the spool list
            // is rebuilt.
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            lvSpool.Items.Clear();
            // With no isometry selected, the spool list stays empty and nothing remains selected
            // in the document.
            if (lvIsometry.SelectedItems.Count == 0) return;

            List<string> isoNames = new List<string>();
            for (int i = 0; i < lvIsometry.SelectedItems.Count; i++)
            {
                isoNames.Add(lvIsometry.SelectedItems[i].SubItems[0].Text);
            }

            // Objects without the isometry user string give null and match no selected name, so
            // they are left out.
            List<RhinoObject> spoolComponents = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => isoNames.Contains(r.Attributes.GetUserString("NPSpoolIsometryName"))).ToList();

            // Objects tagged with an isometry but not yet with a spool are kept in spoolComponents
            // but give no spool name here.
            List<string> spools = spoolComponents
                .Where(r => r.Attributes.GetUserString("NPSpoolName") != null)
                .Select(r => r.Attributes.GetUserString("NPSpoolName"))
                .Distinct().ToList();

            // Sorts by the text before the first underscore, then numerically by the part after
            // the last one. For example, "P1_10" and "P1_2" sort as P1_2, P1_10. Each spool name
            // must end in "_<integer>", as btnAddSpool_Click builds them, or Convert.ToInt32
            // throws.
            var sortedSpools = spools
                .OrderBy(r => r.Split(new[] { '_' })[0])
                .ThenBy(r => Convert.ToInt32(r.Split(new[] { '_' }).Last())).ToList();

            foreach (var sp in sortedSpools)
                lvSpool.Items.Add(new ListViewItem(new[] { sp }));

            // Selects every object of the chosen isometries, including objects that have no spool
            // name yet.
            doc.Objects.UnselectAll();
            doc.Objects.Select(spoolComponents.Select(r => r.Id), true);
            doc.Views.Redraw();
        }

        private void lvSpool_SelectedIndexChanged(object sender, EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            // An empty spool selection leaves nothing selected in the document.
            if (lvSpool.SelectedItems.Count == 0) return;

            List<string> spoolNames = new List<string>();
            for (int i = 0; i < lvSpool.SelectedItems.Count; i++)
            {
                spoolNames.Add(lvSpool.SelectedItems[i].SubItems[0].Text);
            }

            // Matches on spool name alone, so objects of any isometry that carry one of these
            // spool names are selected.
            List<RhinoObject> spoolComponents = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => spoolNames.Contains(r.Attributes.GetUserString("NPSpoolName"))).ToList();

            doc.Objects.UnselectAll();
            doc.Objects.Select(spoolComponents.Select(r => r.Id), true);
            doc.Views.Redraw();
        }

        // ==========================================
        // ISOMETRY & SPOOL CREATION EVENTS
        // ==========================================

        private void btnAddIsometry_Click(object sender, EventArgs e)
        {
            lvSpool.Items.Clear();

            ObjRef r;
            try
            {
                // The button is relabelled and disabled while Rhino waits for the pick. The form
                // goes to the back so the viewport can be reached.
                btnAddIsometry.Text = "Select pipe";
                btnAddIsometry.Enabled = false;
                SendToBack();
                Result ret = RhinoGet.GetOneObject("Select a pipe", false, ObjectType.AnyObject, out r);
                // A cancelled pick returns here, and the finally block still restores the button
                // and the form.
                if (ret != Result.Success) return;
            }
            finally
            {
                btnAddIsometry.Text = "Add Isometry";
                btnAddIsometry.Enabled = true;
                BringToFront();
                TopMost = true;
            }

            // Only objects carrying an "NPCurveGuid" user string are accepted as pipes. r is
            // always set here, because a failed pick has already returned.
            if (r.Object().Attributes.GetUserString("NPCurveGuid") == null)
            {
                csLogger.msgBox("Please select a pipe object!");
                return;
            }

            RhinoObject obj = r.Object();
            // The returned code becomes the isometry name shown in the list. The object is passed
            // by ref to the handler.
            string isoCode = csSpoolHandler.SetPipeCode(ref obj);

            // The handler is detached only around the insertion. Add does not check for an
            // existing row with the same text, and the new row goes at the end rather than in
            // sorted order.
            lvIsometry.SelectedIndexChanged -= lvIsometry_SelectedIndexChanged;
            lvIsometry.Items.Add(isoCode);
            lvIsometry.SelectedIndexChanged += lvIsometry_SelectedIndexChanged;

            // The handler is attached again at this point, so selecting the new row runs
            // lvIsometry_SelectedIndexChanged. That fills the spool list and selects the
            // isometry's objects.
            lvIsometry.SelectedIndices.Clear();
            lvIsometry.FocusedItem = lvIsometry.Items[lvIsometry.Items.Count - 1];
            lvIsometry.FocusedItem.Selected = true;
            // BeginInvoke defers scrolling until the current click has been processed, after the
            // list has applied the new selection.
            lvIsometry.BeginInvoke(new MethodInvoker(() =>
            {
                lvIsometry.FocusedItem.EnsureVisible();
            }));
        }

        private void btnAddSpool_Click(object sender, EventArgs e)
        {
            // Adding a spool needs exactly one isometry, because the new spool name is built from
            // that isometry's name.
            if (lvIsometry.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select an isometry!");
                return;
            }
            if (lvIsometry.SelectedItems.Count > 1)
            {
                csLogger.msgBox("Please select only one isometry!");
                return;
            }

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            string isometryName = lvIsometry.SelectedItems[0].SubItems[0].Text;

            List<RhinoObject> isometryObjects = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => r.Attributes.GetUserString("NPSpoolIsometryName") == isometryName).ToList();

            List<string> existSpoolNames = isometryObjects
                .Where(r => r.Attributes.GetUserString("NPSpoolName") != null)
                .Select(r => r.Attributes.GetUserString("NPSpoolName"))
                .Distinct().ToList();

            // The next spool number is the highest existing numeric suffix plus one. For example,
            // existing "ISO1_1" and "ISO1_3" give 3, so the new spool is "ISO1_4". With no spools
            // it becomes "ISO1_1". Gaps left by deleted spools are not reused.
            int exSpool = 0;
            if (existSpoolNames.Count > 0)
                exSpool = existSpoolNames
                    .Select(r => Convert.ToInt32(r.Split("_".ToArray(), StringSplitOptions.RemoveEmptyEntries).Last()))
                    .ToList()
                    .Max();

            string newSpoolName = string.Format("{0}_{1}", isometryName, exSpool + 1);
            // The row is shown and selected before the pick, and removed again below if the pick
            // is cancelled.
            lvSpool.Items.Add(newSpoolName);

            lvSpool.SelectedIndices.Clear();
            lvSpool.FocusedItem = lvSpool.Items[lvSpool.Items.Count - 1];
            lvSpool.FocusedItem.Selected = true;
            lvSpool.BeginInvoke(new MethodInvoker(() =>
            {
                lvSpool.FocusedItem.EnsureVisible();
            }));

            ObjRef[] refs;
            try
            {
                SendToBack();
                try
                {
                    btnAddSpool.Text = "Select Objects";
                    btnAddSpool.Enabled = false;
                    Result ret = RhinoGet.GetMultipleObjects("Select spool objects", false, ObjectType.AnyObject, out refs);

                    // Returning here runs the inner finally, which restores the button, and then
                    // the outer one, which brings the form back.
                    if (ret != Result.Success)
                    {
                        lvSpool.Items.RemoveAt(lvSpool.Items.Count - 1);
                        this.Refresh();
                        return;
                    }
                }
                finally
                {
                    btnAddSpool.Text = "Add Spool";
                    btnAddSpool.Enabled = true;
                    this.Refresh();
                }
            }
            finally
            {
                this.BringToFront();
                TopMost = true;
            }

            // At least one picked object must be a curve. Otherwise the message is shown and no
            // object is tagged.
            if (refs.Where(r => r.Curve() != null).Count() == 0)
            {
                csLogger.msgBox("Please select pipe curve(s) as well!");
                return;
            }

            // Tagging overwrites any earlier isometry or spool name, so an object picked here
            // moves out of its previous spool.
            foreach (ObjRef r in refs)
            {
                RhinoObject ob = r.Object();
                ob.Attributes.SetUserString("NPSpoolIsometryName", isometryName);
                ob.Attributes.SetUserString("NPSpoolName", newSpoolName);
                ob.CommitChanges();
            }
        }

        // ==========================================
        // LAYOUT GENERATION EVENTS
        // ==========================================

        private void btnCreateLayouts_Click(object sender, EventArgs e)
        {
            // Stops before any prompting if the selection is invalid or the user chose to review
            // changed isometries.
            if (!LayoutCreatePreControlsValid()) return;

            try
            {
                btnCreateLayouts.Text = "Please Wait";
                btnCreateLayouts.Enabled = false;
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                RhinoDoc.ActiveDoc.Views.Redraw();
                SendToBack();

                // Starts empty so that pressing space, with no penetrations picked, passes an
                // empty array on.
                ObjRef[] penRefs = new ObjRef[0];
                bool doReturn;

                GetLayoutCreationInputs(ref penRefs, out doReturn);
                // A cancelled prompt returns here, yet the finally block still logs "Done." and
                // restores the form.
                if (doReturn) return;

                csLogger.log("Creating layouts, please wait..");
                ProcessInputs(penRefs);
            }
            finally
            {
                csLogger.log("Done.");
                btnCreateLayouts.Text = "Create Layouts";
                btnCreateLayouts.Enabled = true;
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Gathers the selected isometries' curves, keeps only penetrations on penetration layers,
        /// maps them to pipes, runs the layouts, and saves the final Y for the next run.
        /// </summary>
        private void ProcessInputs(ObjRef[] penRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double destinationYVal = GetYVal(doc);

            csMethods.ControlStandards(doc, "NTL_REFERENCE");
            // The X coordinate is fixed; only the Y comes from the stored value. The point is
            // passed by ref below, so its final Y is what gets stored at the end.
            Point3d destinationPt = new Point3d(-800000, destinationYVal, 0);

            List<string> isoNames = GetSelectedIsometryNames();
            List<RhinoObject> isoObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => isoNames.Contains(r.Attributes.GetUserString("NPSpoolIsometryName"))).ToList();

            ObjRef[] crvRefs = csMethods.getCurveRefs(isoObjs.Select(r => new ObjRef(r.Id)).ToArray());
            // Keeps penetrations whose layer path has "Penetrations" with levels on both sides.
            // For example, "Ship::Penetrations::Deck1" passes, but "Ship::Penetrations" does not.
            penRefs = penRefs.Where(r => doc.Layers[r.Object().Attributes.LayerIndex].FullPath.Contains("::Penetrations::")).ToArray();

            // The result maps pipe curve ids to their penetrations; ProcessLayouts later picks
            // entries by those ids.
            Dictionary<Guid, List<ObjRef>> pipePens = csSpoolHandler.CategorizePenetrations(crvRefs, penRefs.ToList());

            ProcessLayouts(doc, isoObjs, crvRefs, pipePens, ref destinationPt);

            // Stored with the invariant culture so that GetYVal parses it back the same way on any
            // system locale.
            doc.Strings.SetString("GarvaVan", "spoolLayoutLastYVal",
                destinationPt.Y.ToString(CultureInfo.InvariantCulture));
        }

        // Helper method to cleanly extract inputs from the Rhino prompt
        private void GetLayoutCreationInputs(ref ObjRef[] penRefs, out bool doReturn)
        {
            // The prompt is shown again after each option change, so several options can be set
            // before picking or confirming.
            doReturn = false;
            while (true)
            {
                GetObject gc = new GetObject();
                gc.SetCommandPrompt("Select penetration(s) to include or press space..");
                gc.AcceptNothing(true);
                gc.GeometryFilter = ObjectType.AnyObject;
                // Z_Reference is shown as text only; changing it goes through a separate number
                // prompt in GetOptionInputs.
                gc.AddOption("Z_Reference", Properties.Settings.Default.showDimZReference.ToString(), false);
                gc.AddOption("SpoolLayout", Properties.Settings.Default.spoolLayout);

                // The isometry layout size is offered only when whole isometries will be laid out.
                if (!cbOnlySpools.Checked)
                    gc.AddOption("IsoSpoolLayout", Properties.Settings.Default.isoSpoolLayout);

                gc.AddOption("AddCutLengthsForWelded", Properties.Settings.Default.spoolAddCutLengthsForWelded);

                // A minimum of 1 with a maximum of 0 allows any number of objects. With
                // AcceptNothing, pressing space or Enter returns Nothing instead of requiring a
                // pick.
                GetResult res = gc.GetMultiple(1, 0);

                if (res == GetResult.Option)
                {
                    GetOptionInputs(gc);
                    continue;
                }
                else if (res == GetResult.Object)
                {
                    penRefs = gc.Objects();
                    break;
                }
                else if (res == GetResult.Nothing)
                {
                    // No penetrations picked: penRefs stays empty and layout creation goes on.
                    break;
                }
                else
                {
                    // Cancel or any other result makes the caller return without creating layouts.
                    doReturn = true;
                    break;
                }
            }
        }

        private List<string> GetSelectedIsometryNames()
        {
            List<string> isoNames = new List<string>();
            for (int i = 0; i < lvIsometry.SelectedItems.Count; i++)
                isoNames.Add(lvIsometry.SelectedItems[i].SubItems[0].Text);
            return isoNames;
        }

        private bool LayoutCreatePreControlsValid()
        {
            // The selection required depends on the mode: spools when only selected spools are
            // laid out, isometries otherwise.
            if (cbOnlySpools.Checked)
            {
                if (lvSpool.SelectedItems.Count == 0)
                {
                    csLogger.msgBox("Please select a spool!");
                    return false;
                }
            }
            else
            {
                if (lvIsometry.SelectedItems.Count == 0)
                {
                    csLogger.msgBox("Please select an isometry!");
                    return false;
                }
            }

            List<string> isoNames = GetSelectedIsometryNames();
            // Compares the selected isometry names with the codes FormChangedSpools reports as
            // changed. Answering Yes opens that dialog and aborts layout creation; No continues.
            if (isoNames.Intersect(FormChangedSpools.GetChangedSpoolCodes()).Any())
            {
                DialogResult dr = csLogger.ask("There are changed isometries in selections! Do you want to check them?");
                if (dr == DialogResult.Yes)
                {
                    FormChangedSpools f = new FormChangedSpools();
                    f.BringToFront();
                    f.TopMost = true;
                    f.ShowDialog();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For each selected isometry, the objects and curves are gathered again and kept to those
        /// tagged with that isometry. Each handler call therefore gets only its own pipes and their
        /// penetrations. The same point is passed by ref to every call, so each isometry starts
        /// where the previous call left it.
        /// </summary>
        private void ProcessLayouts(RhinoDoc doc, List<RhinoObject> isoObjs, ObjRef[] crvRefs, Dictionary<Guid, List<ObjRef>> pipePens, ref Point3d destiationPt)
        {
            if (cbOnlySpools.Checked)
            {
                // In this mode, the selected spool names are passed to the handler along with each
                // isometry's curves.
                List<string> spoolNames = new List<string>();
                for (int i = 0; i < lvSpool.SelectedItems.Count; i++)
                    spoolNames.Add(lvSpool.SelectedItems[i].SubItems[0].Text);

                for (int i = 0; i < lvIsometry.SelectedItems.Count; i++)
                {
                    isoObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.GetUserString("NPSpoolIsometryName") == lvIsometry.SelectedItems[i].Text).ToList();
                    crvRefs = csMethods.getCurveRefs(isoObjs.Select(r => new ObjRef(r.Id)).ToArray()).Where(r => r.Object().Attributes.GetUserString("NPSpoolIsometryName") == lvIsometry.SelectedItems[i].Text).ToArray();
                    // Flattens the penetration lists of every curve that belongs to this isometry
                    // into one list.
                    List<ObjRef> pipesRefs = pipePens.Where(r => crvRefs.Select(c => c.ObjectId).Contains(r.Key)).Select(r => r.Value).SelectMany(x => x).ToList();

                    csSpoolHandler.createSelectedSpoolLayouts(crvRefs, pipesRefs, doc, ref destiationPt, spoolNames);
                }
            }
            else
            {
                for (int i = 0; i < lvIsometry.SelectedItems.Count; i++)
                {
                    isoObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.GetUserString("NPSpoolIsometryName") == lvIsometry.SelectedItems[i].Text).ToList();
                    crvRefs = csMethods.getCurveRefs(isoObjs.Select(r => new ObjRef(r.Id)).ToArray()).Where(r => r.Object().Attributes.GetUserString("NPSpoolIsometryName") == lvIsometry.SelectedItems[i].Text).ToArray();
                    List<ObjRef> pipesRefs = pipePens.Where(r => crvRefs.Select(c => c.ObjectId).Contains(r.Key)).Select(r => r.Value).SelectMany(x => x).ToList();

                    csSpoolHandler.createSpoolLayout(crvRefs, pipesRefs, doc, ref destiationPt);
                }
            }
        }

        // ==========================================
        // PROPERTIES & INPUT HELPERS
        // ==========================================

        private double GetYVal(RhinoDoc doc)
        {
            // A missing or blank stored value starts layouts at Y = -100000. A stored value such
            // as "-250000.5" is parsed back exactly.
            string value = doc.Strings.GetValue("GarvaVan", "spoolLayoutLastYVal");
            if (string.IsNullOrWhiteSpace(value)) value = "-100000";
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        private void GetOptionInputs(GetObject getObject)
        {
            // Each option change is saved immediately, so it is used on the next prompt and in
            // later sessions.
            switch (getObject.Option().EnglishName)
            {
                case "Z_Reference":
                    double vD = Settings.Default.showDimZReference;
                    Rhino.Input.RhinoGet.GetNumber("Z_Reference", true, ref vD);
                    Settings.Default.showDimZReference = vD;
                    Settings.Default.Save();
                    break;
                case "SpoolLayout":
                    // Each press cycles A0 → A1 → A2 → A3 → A4 → A0. Any value outside that set
                    // resets to A0.
                    if (Settings.Default.spoolLayout == "A0") Settings.Default.spoolLayout = "A1";
                    else if (Settings.Default.spoolLayout == "A1") Settings.Default.spoolLayout = "A2";
                    else if (Settings.Default.spoolLayout == "A2") Settings.Default.spoolLayout = "A3";
                    else if (Settings.Default.spoolLayout == "A3") Settings.Default.spoolLayout = "A4";
                    else Settings.Default.spoolLayout = "A0";
                    Settings.Default.Save();
                    break;
                case "IsoSpoolLayout":
                    if (Settings.Default.isoSpoolLayout == "A0") Settings.Default.isoSpoolLayout = "A1";
                    else if (Settings.Default.isoSpoolLayout == "A1") Settings.Default.isoSpoolLayout = "A2";
                    else if (Settings.Default.isoSpoolLayout == "A2") Settings.Default.isoSpoolLayout = "A3";
                    else if (Settings.Default.isoSpoolLayout == "A3") Settings.Default.isoSpoolLayout = "A4";
                    else Settings.Default.isoSpoolLayout = "A0";
                    Settings.Default.Save();
                    break;
                case "AddCutLengthsForWelded":
                    // Toggles between "Yes" and "No"; any value other than "Yes" becomes "Yes".
                    if (Settings.Default.spoolAddCutLengthsForWelded == "Yes")
                        Settings.Default.spoolAddCutLengthsForWelded = "No";
                    else
                        Settings.Default.spoolAddCutLengthsForWelded = "Yes";
                    Settings.Default.Save();
                    break;
            }
        }

        // ==========================================
        // SPOOL MANAGEMENT EVENTS
        // ==========================================

        private void btnEditSpool_Click(object sender, EventArgs e)
        {
            // Editing needs exactly one spool and at most one isometry, because the isometry name
            // written below comes from the first selected isometry.
            if (lvSpool.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a spool!");
                return;
            }
            if (lvIsometry.SelectedItems.Count > 1)
            {
                csLogger.msgBox("Please select only one isometry!");
                return;
            }
            if (lvSpool.SelectedItems.Count > 1)
            {
                csLogger.msgBox("Please select only one spool!");
                return;
            }

            string spoolName = lvSpool.SelectedItems[0].SubItems[0].Text;
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            try
            {
                SendToBack();
                {
                    Rhino.Commands.Result ret;
                    ObjRef[] refs;
                    ret = RhinoGet.GetMultipleObjects("Select spool objects", false, ObjectType.AnyObject, out refs);
                    // A cancelled pick returns before any user string is changed.
                    if (ret != Result.Success || refs == null) return;

                    if (refs.Where(r => r.Curve() != null).Count() == 0)
                    {
                        csLogger.msgBox("Please select pipe curve(s) as well!");
                        return;
                    }

                    // Editing a spool removes its name from every object that had it, and then tags
                    // only the newly picked objects. A cancelled pick or one without a curve leaves
                    // the spool as it was.
                    var exSpools = doc.Objects.FindByUserString("NPSpoolName", spoolName, true);
                    // Only the spool name is removed. Objects dropped from the spool keep their
                    // isometry name, so they still show under that isometry.
                    foreach (var obj in exSpools)
                    {
                        obj.Attributes.DeleteUserString("NPSpoolName");
                        obj.CommitChanges();
                    }

                    foreach (ObjRef r in refs)
                    {
                        RhinoObject ob = r.Object();
                        ob.Attributes.SetUserString("NPSpoolName", spoolName);
                        // Newly picked objects are also assigned to the selected isometry, even if
                        // they belonged to another one before.
                        ob.Attributes.SetUserString("NPSpoolIsometryName", lvIsometry.SelectedItems[0].SubItems[0].Text);
                        ob.CommitChanges();
                    }
                }
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        private void btnDeleteSpools_Click(object sender, EventArgs e)
        {
            if (lvSpool.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a spool!");
                return;
            }

            // Names are read before the rows are removed, because removing a row also drops it
            // from SelectedItems.
            List<string> spoolNames = new List<string>();
            for (int i = 0; i < lvSpool.SelectedItems.Count; i++)
            {
                spoolNames.Add(lvSpool.SelectedItems[i].Text);
            }

            // Removes rows from the last selected index down, so the indices still to be visited
            // stay valid.
            for (int i = lvSpool.SelectedItems.Count - 1; i >= 0; i--)
            {
                lvSpool.Items.Remove(lvSpool.SelectedItems[i]);
            }

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] spoolObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => spoolNames.Contains(r.Attributes.GetUserString("NPSpoolName"))).ToArray();

            // Both user strings are removed, so these objects leave the isometry as well as the
            // spool.
            foreach (RhinoObject ob in spoolObjs)
            {
                ob.Attributes.DeleteUserString("NPSpoolName");
                ob.Attributes.DeleteUserString("NPSpoolIsometryName");
                ob.CommitChanges();
            }

            // Rebuilds the isometry list from the document, since the removed tags can change
            // which isometry names are found.
            loadIsometryList();
        }

        private void cbOnlySpools_CheckedChanged(object sender, EventArgs e)
        {
            // Saved immediately, so FormSpoolManager_Load restores this choice when the form is
            // opened again.
            SpoolSettings.Default.spoolManagerOnlySpools = cbOnlySpools.Checked;
            SpoolSettings.Default.Save();
        }
    }
}
