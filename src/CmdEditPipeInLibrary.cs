/*
 * Rhino command, registered as npEditPipeInLibrary, that opens the pipe library form as a top-most
 * blocking dialog. The constructor keeps the constructed command for the static Instance property.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdEditPipeInLibrary : Command
    {
        private static CmdEditPipeInLibrary _instance;
        public CmdEditPipeInLibrary()
        {
            _instance = this;
        }

        public static CmdEditPipeInLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npEditPipeInLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormPipeLibrary frm = new FormPipeLibrary();
            frm.TopMost = true;
            frm.BringToFront();
            // The command waits here until the user closes the pipe library form.
            frm.ShowDialog();
            return Result.Success;
        }
    }
}
