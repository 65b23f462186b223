/*
 * Static Windows Forms helpers for the plugin's dialogs, with no state kept between calls. GetPath
 * asks for a folder and rewrites network paths. CheckOpenForm recentres and raises a form that is
 * already open and reports this through doReturn. GetOwnSelectedIDs gathers the IDs of selected
 * list rows, but only if every selected row is owned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Linq.Expressions;
using GarvaVan.Logic.Objects;

namespace GarvaVan.Logic.Handlers
{
    internal class csFormHandler
    {
        internal static string GetPath()
        {
            // Stays empty when the dialog is cancelled or the selection is blank, so callers get
            // "" rather than null.
            string path = "";
            using (var fbd = new FolderBrowserDialog())
            {
                DialogResult result = fbd.ShowDialog();

                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    // Paths on the C: or D: drive are returned untouched, with their backslashes.
                    if (fbd.SelectedPath.Contains(@"C:\") | fbd.SelectedPath.Contains(@"D:\"))
                    {
                        return fbd.SelectedPath;
                    }
                    if (fbd.SelectedPath.StartsWith(@"\\"))
                        path = fbd.SelectedPath.Substring(2);
                    else
                        path = fbd.SelectedPath;

                    // For a share, the leading "\\" is stripped, put back and all slashes are
                    // flipped. For example, \\srv\share\dir becomes //srv/share/dir.
                    if (!path.StartsWith(@"\")) path = (@"\\" + path).Replace(@"\", @"/");
                }
            }
            return path;
        }
        internal static void CheckOpenForm(string formName, out bool doReturn)
        {
            doReturn = false;
            if (Application.OpenForms[formName] != null)
            {
                var screen = Screen.PrimaryScreen;
                // Picks the screen whose bounds touch a 10x10 box at the cursor. If no screen
                // matches, the primary screen is kept.
                foreach (var scrn in Screen.AllScreens)
                {
                    if (scrn.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                    {
                        screen = scrn;
                        break;
                    }
                }

                // Centres the form on that screen using its PreferredSize. For example, a
                // 1920-wide screen at X 0 and a 600-wide form give x = 660.
                int x = screen.Bounds.X + ((screen.Bounds.Width - Application.OpenForms[formName].PreferredSize.Width) / 2);
                int y = screen.Bounds.Y + ((screen.Bounds.Height - Application.OpenForms[formName].PreferredSize.Height) / 2);

                Application.OpenForms[formName].Location = new Point(x, y);
                Application.OpenForms[formName].WindowState = FormWindowState.Normal;
                Application.OpenForms[formName].BringToFront();
                Application.OpenForms[formName].TopMost = true;
                Application.OpenForms[formName].Focus();
                // Set only when a form was found, so the caller can skip creating another
                // instance.
                doReturn = true;
            }
        }
    
        /// <summary>
        /// The IDs (column idColumn) of the rows selected in a library list for deleting, or null after telling that a
        /// row whose Tag is false is not the company's own: only those are deleted, as FormPipeLibrary deletes pipes.
        /// </summary>
        internal static List<int> GetOwnSelectedIDs(ListView lv, int idColumn, string kind)
        {
            List<int> ids = new List<int>();
            foreach (ListViewItem item in lv.SelectedItems)
            {
                // Tag must hold a bool or the cast throws. The first unowned row aborts the whole
                // request, so earlier owned rows are not returned either.
                if (!(bool)item.Tag)
                {
                    csLogger.msgBox("You don't have authorization to delete " + kind + " '" + item.Text + "'");
                    return null;
                }
                // The ID is read from the text of the idColumn sub-item and must parse as an int.
                ids.Add(Convert.ToInt32(item.SubItems[idColumn].Text));
            }
            return ids;
        }
    }
}
