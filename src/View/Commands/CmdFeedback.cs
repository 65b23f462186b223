/*
 * Opens the feedback form as a modal dialog. If csFormHandler reports a form named "FormFeedback"
 * already open, it returns success without opening another.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.View.Commands
{
    public class CmdFeedback : Command
    {
        private static CmdFeedback _instance;
        public CmdFeedback()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdFeedback command.</summary>
        public static CmdFeedback Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npFeedback"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormFeedback", out bool formOpen);
            if (formOpen) return Result.Success;

            var form = new FormFeedback();
            form.BringToFront();
            // ShowDialog holds the command until the user closes the form.
            form.ShowDialog();

            return Result.Success;
        }
    }
}
