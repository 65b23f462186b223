/*
 * Shows the project selection form as a modeless top-most window, unless csFormHandler reports a
 * FormSelectProject already open.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdSelectProject : Command
    {
        private static CmdSelectProject _instance;
        public CmdSelectProject()
        {
            _instance = this;
        }
        public static CmdSelectProject Instance => _instance;

        public override string EnglishName => "npSelectProject";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormSelectProject", out bool recentOpen);
            if (recentOpen) return Result.Success;

            FormSelectProject frm = new FormSelectProject();
            frm.TopMost = true;
            frm.BringToFront();
            // Show returns at once, so the command ends with Success while the form stays open.
            frm.Show();
            return Result.Success;
        }
    }
}
