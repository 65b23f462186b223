/*
 * Rhino command that opens the channel library form in cable-tray mode as a modeless window and
 * reports success straight away. The constructor keeps the constructed command for the static
 * Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddCableTrayToLibray : Command
    {
        private static CmdAddCableTrayToLibray _instance;
        public CmdAddCableTrayToLibray()
        {
            _instance = this;
        }

        public static CmdAddCableTrayToLibray Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddCableTrayToLibray"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // The cableTray flag makes the shared channel form serve cable trays;
            // CmdAddChannelToLibrary opens the same form without it.
            FormAddChannelToLib f = new FormAddChannelToLib(cableTray: true);
            f.BringToFront();
            f.Show();

            return Result.Success;
        }
    }
}
