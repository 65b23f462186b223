/*
 * Opens the library manager form non-modally, so the command returns at once while the window
 * stays open. If csFormHandler reports "FormLibraryManager" already open, no second window is
 * created.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.View.Commands
{
    public class CmdLibraryManager : Command
    {
        private static CmdLibraryManager _instance;
        public CmdLibraryManager()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdLibraryManager command.</summary>
        public static CmdLibraryManager Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npLibraryManager"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormLibraryManager", out bool formOpen);
            if (formOpen) return Result.Success;

            FormLibraryManager fLibraryManager = new FormLibraryManager();
            fLibraryManager.BringToFront();
            // Show, unlike ShowDialog, does not wait, so the command ends with success while the
            // user keeps working in the form.
            fLibraryManager.Show();

            return Result.Success;
        }
    }
}
