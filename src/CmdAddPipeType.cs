/*
 * Rhino command, registered as npAddPipeTypeToLibrary, that opens the pipe-type form as a top-most
 * blocking dialog and then reports success. The constructor keeps the constructed command for the
 * static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdAddPipeType : Command
    {
        private static CmdAddPipeType _instance;
        public CmdAddPipeType()
        {
            _instance = this;
        }

        public static CmdAddPipeType Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddPipeTypeToLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormAddPipeType frm = new FormAddPipeType();
            frm.TopMost = true;
            frm.BringToFront();
            // Success is returned after the dialog closes, whether or not anything was saved.
            frm.ShowDialog();
            return Result.Success;
        }
    }
}
