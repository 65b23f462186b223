/*
 * Rhino command that opens the component library form as a modeless, top-most window, unless the
 * static counter addedComponentNumber has gone past 50. The constructor keeps the constructed
 * command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddComponentToLibrary : Command
    {
        internal static int addedComponentNumber = 0;

        private static CmdAddComponentToLibrary _instance;
        public CmdAddComponentToLibrary()
        {
            _instance = this;
        }

        public static CmdAddComponentToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddComponentToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The counter is static and is not increased here; it lasts for the whole process, so
            // 51 or more blocks the form until Rhino is restarted.
            if (addedComponentNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }

            FormAddComponentToLibrary f = new FormAddComponentToLibrary();
            // TopMost keeps the modeless form above the Rhino window while the user goes on
            // working.
            f.TopMost = true;
            f.BringToFront();
            f.Show();

            return Result.Success;
        }
    }
}
