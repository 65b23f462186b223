/*
 * Rhino command that opens the standard library form as a top-most blocking dialog, unless the
 * static counter addedStandardNumber has gone past 50. The constructor keeps the constructed
 * command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddStandardToLibrary : Command
    {
        internal static int addedStandardNumber = 0;
        private static CmdAddStandardToLibrary _instance;
        public CmdAddStandardToLibrary()
        {
            _instance = this;
        }

        public static CmdAddStandardToLibrary Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            get { return "npAddStandardToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The counter is not increased in this command and lasts for the whole process, so 51
            // or more keeps refusing until Rhino is restarted.
            if (addedStandardNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }
            FormAddStandardToLibrary f= new FormAddStandardToLibrary();
            f.BringToFront();
            f.TopMost = true;
            // ShowDialog holds the command open until the user closes the form.
            f.ShowDialog();
            return Result.Success;
        }
    }
}
