/*
 * Rhino command that opens the channel library form with its default arguments as a modeless
 * window. The constructor keeps the constructed command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddChannelToLibrary : Command
    {
        private static CmdAddChannelToLibrary _instance;
        public CmdAddChannelToLibrary()
        {
            _instance = this;
        }

        public static CmdAddChannelToLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddChannelToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Show does not block, so the command ends while the form is still open.
            FormAddChannelToLib f = new FormAddChannelToLib();
            f.BringToFront();
            f.Show();

            return Result.Success;
        }
    }
}
