/*
 * Rhino command that opens the valve library form as a modeless window, unless the static counter
 * addedValveNumber has gone past 50. The constructor keeps the constructed command for the static
 * Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddValveToLibrary : Command
    {
        internal static int addedValveNumber = 0;
        private static CmdAddValveToLibrary _instance;
        public CmdAddValveToLibrary()
        {
            _instance = this;
        }

        public static CmdAddValveToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddValveToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The counter is static and not increased here; unlike the other add commands, the
            // message gives no hint that restarting resets it.
            if (addedValveNumber > 50)
            {
                csLogger.msgBox("You have reached the limit!");
                return Result.Failure;
            }
            FormAddValveToLibrary f = new FormAddValveToLibrary();
            f.BringToFront();
            // Show returns at once, so the command ends while the form is still open.
            f.Show();
            return Result.Success;
        }
    }
}
