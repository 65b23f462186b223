/*
 * Rhino command "npCreateProject" that opens the project-creation form as a modeless window,
 * refusing demo licenses and doing nothing more when a form named FormCreateProject is already
 * open.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using System.Windows.Forms;

namespace GarvaVan
{
    public class CmdCreateProject : Command
    {
        static CmdCreateProject _instance;
        public CmdCreateProject()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdCreateProject command.</summary>
        public static CmdCreateProject Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npCreateProject"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Demo licenses stop here with a message and a Failure result, before any form lookup
            // runs.
            if (csDbConfig.isDemoLicense)
            {
                csLogger.msgBox("Project creation is not available for demo licenses!");
                return Result.Failure;
            }

            bool isOpen;
            // The out flag reports whether a form with this name is already open; if so the
            // command returns Success without opening a second copy.
            csFormHandler.CheckOpenForm("FormCreateProject", out isOpen);

            if (isOpen)
                return Result.Success;

            FormCreateProject formCreateProject = new FormCreateProject();

            // TopMost keeps the form above Rhino's window, because Show returns at once and the
            // form stays open after the command ends.
            formCreateProject.TopMost = true;
            formCreateProject.BringToFront();
            formCreateProject.Show();

            return Result.Success;
        }
    }
}
