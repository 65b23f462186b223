/*
 * Opens the changed spools window, top-most and non-modal, only when
 * FormChangedSpools.GetChangedSpoolCodes returns at least one code.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.View.Commands
{
    public class CmdShowChangedSpools : Command
    {
        public static CmdShowChangedSpools Instance { get; private set; }
        public override string EnglishName => "npShowChangedSpools";

        public CmdShowChangedSpools()
        {
            Instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // With no codes the user is told so, and the command still ends with success rather
            // than failure.
            if (FormChangedSpools.GetChangedSpoolCodes().Length == 0)
            {
                csLogger.msgBox("There are no changed spools in the document!");
                return Result.Success;
            }
            
            FormChangedSpools fSpool = new FormChangedSpools();
            fSpool.BringToFront();
            fSpool.TopMost = true;
            fSpool.Show();

            return Result.Success;
        }
    }
}
