/*
 * Opens the spool manager as a top-most, non-modal window, or does nothing when csFormHandler
 * reports "FormSpoolManager" already open.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.View.Commands
{
    /// <summary>
    /// The ScriptRunner style lets this command run other Rhino commands as scripts.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdSpoolManager : Command
    {
        public static CmdSpoolManager Instance { get; private set; }

        public override string EnglishName => "npSpoolManager";

        public CmdSpoolManager()
        {
            Instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormSpoolManager", out bool formOpen);
            if (formOpen)
            {
                return Result.Success;
            }

            FormSpoolManager fSpoolManager = new FormSpoolManager();
            fSpoolManager.BringToFront();
            fSpoolManager.TopMost = true;
            fSpoolManager.Show();

            return Result.Success;
        }
    }
}
