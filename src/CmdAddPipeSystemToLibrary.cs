/*
 * Rhino command that opens the pipe-system library form as a top-most blocking dialog, unless the
 * static counter addedPSystemNumber has gone past 50. The constructor keeps the constructed
 * command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddPipeSystemToLibrary : Command
    {
        internal static int addedPSystemNumber = 0;
        private static CmdAddPipeSystemToLibrary _instance;
        public CmdAddPipeSystemToLibrary()
        {
            _instance = this;
        }

        public static CmdAddPipeSystemToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddPipeSystemToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The static counter is not increased here and resets only with a new process; 51 or
            // more returns Failure without opening the form.
            if (addedPSystemNumber > 50) {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }
            FormAddPipeSysToLib f = new FormAddPipeSysToLib();
            f.TopMost = true;
            f.BringToFront();
            // Blocks until the dialog closes; Success does not reflect what happened inside the
            // form.
            f.ShowDialog();
            return Result.Success;
        }
    }
}
