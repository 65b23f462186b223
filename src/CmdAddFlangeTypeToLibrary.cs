/*
 * Rhino command that opens the flange-type library form as a blocking dialog, unless the static
 * counter addedFTypeNumber has gone past 50. The constructor keeps the constructed command for the
 * static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddFlangeTypeToLibrary : Command
    {
        private static CmdAddFlangeTypeToLibrary _instance;
        internal static int addedFTypeNumber = 0;

        public CmdAddFlangeTypeToLibrary()
        {
            _instance = this;
        }

        public static CmdAddFlangeTypeToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddFlangeTypeToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The counter is not increased in this command and only resets when the process
            // restarts; any value above 50 refuses the command.
            if (addedFTypeNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }
            FormAddFlangeTypeToLibrary f = new FormAddFlangeTypeToLibrary();
            f.BringToFront();
            f.TopMost = true;
            // ShowDialog blocks until the form closes, so Success is returned only after the user
            // has finished with the dialog.
            f.ShowDialog();
            return Result.Success;
        }
    }
}
