/*
 * Opens a new top-most, non-modal safe area manager window on each run. Because there is no
 * open-form check, repeated runs open further windows.
 */
using Rhino;
using Rhino.Commands;
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;

namespace GarvaVan.View.Commands
{
    public class CmdSafeAreaManager : Command
    {
        public static CmdSafeAreaManager Instance { get; private set; }
        public override string EnglishName => "npSafeAreaManager";

        public CmdSafeAreaManager()
        {
            Instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormSafeAreaManager fManagerSafe = new FormSafeAreaManager();
            fManagerSafe.TopMost = true;
            fManagerSafe.BringToFront();
            fManagerSafe.Show();

            return Result.Success;
        }
    }
}
