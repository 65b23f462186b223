/*
 * Rhino command that opens the PN library form as a top-most blocking dialog, unless the static
 * counter addedPNNumber has gone past 50. The constructor keeps the constructed command for the
 * static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddPNToLibrary : Command
    {
        internal static int addedPNNumber = 0;
        private static CmdAddPNToLibrary _instance;
        public CmdAddPNToLibrary()
        {
            _instance = this;
        }
        public static CmdAddPNToLibrary Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            get { return "npAddPNToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The static counter is not increased here and lives for the whole process, so a value
            // of 51 or more refuses the command until Rhino is restarted.
            if (addedPNNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }
            FormAddPNToLibrary f = new FormAddPNToLibrary();
            f.TopMost = true;
            f.BringToFront();
            // The dialog blocks the command until it is closed.
            f.ShowDialog();
            return Result.Success;
        }
    }
}
