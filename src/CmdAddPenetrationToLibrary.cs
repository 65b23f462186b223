/*
 * Rhino command that opens the penetration library form as a top-most blocking dialog, unless the
 * static counter addedPenNumber has gone past 50. The constructor keeps the constructed command
 * for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddPenetrationToLibrary : Command
    {
        internal static int addedPenNumber = 0;
        private static CmdAddPenetrationToLibrary _instance;

        public CmdAddPenetrationToLibrary()
        {
            _instance = this;
        }

        public static CmdAddPenetrationToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddPenetrationToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The counter is not increased in this command; once it is above 50 it stays there
            // until the process restarts, because it is static.
            if (addedPenNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }
            FormAddPenetrationToLibrary f = new FormAddPenetrationToLibrary();
            f.TopMost = true;
            f.BringToFront();
            // ShowDialog keeps the command running until the form closes, then reports Success
            // whatever the user did in the form.
            f.ShowDialog();
            return Result.Success;
        }
    }
}
