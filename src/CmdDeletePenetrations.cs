/*
 * Rhino command that opens the penetration deletion form as a modeless window and reports success
 * at once. The constructor keeps the constructed command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdDeletePenetrations : Command
    {
        private static CmdDeletePenetrations _instance;
        public CmdDeletePenetrations()
        {
            _instance = this;
        }

        public static CmdDeletePenetrations Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npDeletePenetrations"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormDeletePenetrations f = new FormDeletePenetrations();
            f.BringToFront();
            // Success only means the form was shown; any deletion is left to the form after the
            // command has returned.
            f.Show();
            return Result.Success;
        }
    }
}
