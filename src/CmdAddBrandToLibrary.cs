/*
 * Rhino command that opens the brand library form as a modeless window, unless the static counter
 * addedBrandNumber has gone past 50. The constructor records the constructed command so the static
 * Instance property can return it.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddBrandToLibrary : Command
    {
        internal static int addedBrandNumber = 0;

        private static CmdAddBrandToLibrary _instance;
        public CmdAddBrandToLibrary()
        {
            _instance = this;
        }

        public static CmdAddBrandToLibrary Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            get { return "npAddBrandToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The counter is static and is never increased here, so it only returns to 0 when the
            // process restarts; a value of 51 or more blocks the form.
            if (addedBrandNumber > 50)
            {
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
                return Result.Failure;
            }

            FormAddBrandToLibrary f = new FormAddBrandToLibrary();
            f.BringToFront();
            // Show returns at once, so Success means only that the form opened, not that a brand
            // was added.
            f.Show();

            return Result.Success;
        }
    }
}
