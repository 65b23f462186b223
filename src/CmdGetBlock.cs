/*
 * Rhino command that opens the block-fetch form as a modeless, top-most window and reports success
 * at once. The constructor keeps the constructed command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdGetBlock : Command
    {
        private static CmdGetBlock _instance;
        public CmdGetBlock()
        {
            _instance = this;
        }

        public static CmdGetBlock Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npGetBlock"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormGetBlock frm = new FormGetBlock();
            frm.TopMost = true;
            // BringToFront is not called here; TopMost alone keeps the form in front.
            frm.Show();

            return Result.Success;
        }
    }
}
