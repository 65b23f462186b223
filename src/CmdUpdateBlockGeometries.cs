/*
 * Rhino command whose RunCommand always shows a no-access message and returns Failure, without
 * checking the user or touching the document.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdUpdateBlockGeometries : Command
    {
        private static CmdUpdateBlockGeometries _instance;
        public CmdUpdateBlockGeometries()
        {
            _instance = this;
        }

        public static CmdUpdateBlockGeometries Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npUpdateBlockGeometries"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Every call is refused; no company code check is made.
            csLogger.msgBox("You don't have access to this command!");
            return Result.Failure;
        }
    }
}
