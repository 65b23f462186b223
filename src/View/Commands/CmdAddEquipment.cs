/*
 * Rhino command npAddEquipment opens the equipment form without blocking and returns Success at
 * once, without waiting for the form to close; each construction overwrites the static instance
 * that Instance returns.
 */
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.View.Commands
{
    public class CmdAddEquipment : Rhino.Commands.Command
    {
        static CmdAddEquipment _instance;
        public CmdAddEquipment()
        {
            _instance = this;
        }

        public static CmdAddEquipment Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddEquipment"; }
        }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            FormAddEquipment frm = new FormAddEquipment();
            frm.BringToFront();
            frm.Show();

            return Rhino.Commands.Result.Success;
        }
    }
}
