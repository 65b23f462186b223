/*
 * Opens the settings form as a modal dialog, bringing it to the front and keeping it top-most.
 */
using GarvaVan.Logic;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace GarvaVan
{
    public class CmdSettings : Command
    {
        private static CmdSettings _instance;
        public CmdSettings()
        {
            _instance = this;
        }
        public static CmdSettings Instance => _instance;
        public override string EnglishName => "npSettings";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormSettings frmSettings = new FormSettings();
            frmSettings.BringToFront();
            frmSettings.TopMost = true;
            // ShowDialog blocks until the form closes, so Success is returned only afterwards,
            // whatever the user did in the form.
            frmSettings.ShowDialog();
            return Result.Success;
        }
    }
}
